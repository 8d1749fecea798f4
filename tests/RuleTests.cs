/*
 * Sets held controls with Scenes.Hold and calls Player.GetInput directly, without running a frame,
 * to check how one reading becomes a Direction and a Move.
 */
using UnityEngine;
using Xunit;

public class RuleTests
{
    private static Player Read(params string[] controls)
    {
        Player player = Play.Player(1);
        Scenes.Hold(controls);
        player.GetInput();
        return player;
    }

    [Fact]
    public void StickReadsTheLargerAxisPastTheDeadZone()
    {
        Play.Ready();
        // 0.25 is inside the dead zone and 0.3 is past it. The larger axis wins: 0.6 against -0.5
        // gives Right. Negative Y is Up and positive Y is Down.
        Assert.Equal(Direction.Still, Read("L_XAxis_1=0.25").Direction);
        Assert.Equal(Direction.Right, Read("L_XAxis_1=0.6", "L_YAxis_1=-0.5").Direction);
        Assert.Equal(Direction.Up, Read("L_XAxis_1=0.5", "L_YAxis_1=-0.6").Direction);
        Assert.Equal(Direction.Down, Read("L_YAxis_1=0.3").Direction);
    }

    [Fact]
    public void ButtonsRankAOverXOverB()
    {
        Play.Ready();
        Assert.Equal(Move.Range, Read("B_1").Move);
        Assert.Equal(Move.Block, Read("B_1", "X_1").Move);
        Assert.Equal(Move.Melee, Read("B_1", "X_1", "A_1").Move);
        Assert.Equal(Move.Step, Read().Move);
    }

    [Fact]
    public void HealthChangeDiesOnlyOnce()
    {
        Play.Ready();
        Player player = Play.Player(2);
        // 6 damage kills player 2. A further hit after that death does not raise Deaths above 1.
        player.ChangeHealth(-6);
        Engine.Frame();
        player.ChangeHealth(-1);
        Engine.Frame();
        Assert.Equal(1, Play.Board.Deaths);
    }
}
