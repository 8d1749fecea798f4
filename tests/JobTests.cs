/*
 * Runs the game a turn at a time through Play and Scenes, with the listed controls held, and
 * checks what each turn leaves behind: positions, health, the animation shown, the labels, the
 * names that Engine.Sounds records and the scores. Every test begins with Play.Start or
 * Play.Ready, which reset the engine first, because Engine, Input and Score keep static state from
 * one test to the next.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class JobTests
{
    /// <summary>
    /// The corner spawns below sit one cell in from each edge, at 1 and W - 2 across and 1 and H -
    /// 2 down.
    /// </summary>
    private const int W = Scenes.Width;
    private const int H = Scenes.Height;

    /// <summary>
    /// Returns null while the single label's object is inactive, so a test can tell a hidden label
    /// apart from its text.
    /// </summary>
    private static string Label()
    {
        Text label = Engine.All<Text>().Single();
        return label.gameObject.activeSelf ? label.text : null;
    }

    [Fact]
    public void JoiningSpawnsEachControllerOnceByJoinOrder()
    {
        // The first joiner leaves the Timer off and the second turns it on. Holding A_2 again on
        // the next turn spawns nothing, so there are four players in all.
        Play.Start();
        Scenes.PlayTurn("A_2");
        Assert.False(Engine.All<Timer>().Single().enabled);
        Scenes.PlayTurn("A_4", "A_2");
        Assert.True(Engine.All<Timer>().Single().enabled);
        Scenes.PlayTurn("A_1");
        Scenes.PlayTurn("A_3", "A_1");
        Assert.Equal(4, Engine.All<Player>().Count());
        // Spawns follow join order, not controller index: first (1,1), second (W-2,H-2), third
        // (1,H-2), fourth (W-2,1). Facing alternates right, left, right, left.
        Assert.Equal((1, 1), (Play.Player(2).X, Play.Player(2).Y));
        Assert.Equal((W - 2, H - 2), (Play.Player(4).X, Play.Player(4).Y));
        Assert.Equal((1, H - 2), (Play.Player(1).X, Play.Player(1).Y));
        Assert.Equal((W - 2, 1), (Play.Player(3).X, Play.Player(3).Y));
        Assert.Equal(new[] { "IdleRight", "IdleLeft", "IdleRight", "IdleLeft" }, new[] { 2, 4, 1, 3 }.Select(n => Play.Shown(Play.Player(n))));
    }

    [Fact]
    public void CountdownTurnsPlayersInPlaceThenClosesJoining()
    {
        Play.Start();
        Scenes.PlayTurn("A_1", "A_2");
        // The join turn shows 8 and each later turn counts down by one. The board holds no players
        // until the "GO!" turn, when both joiners are added.
        Assert.Equal("8", Label());
        // During the countdown the stick only turns player 1 to face up and does not move it.
        Scenes.PlayTurn("L_YAxis_1=-1");
        Assert.Equal("7", Label());
        Assert.Equal((1, 1), (Play.Player(1).X, Play.Player(1).Y));
        Assert.Equal("IdleUp", Play.Shown(Play.Player(1)));
        for (int i = 0; i < 6; i++)
        {
            Scenes.PlayTurn();
        }
        Assert.Equal("1", Label());
        Assert.Equal(0, Play.Board.PlayerCount);
        Scenes.PlayTurn();
        Assert.Equal("GO!", Label());
        Assert.Equal(2, Play.Board.PlayerCount);
        // Once "GO!" has shown, the label hides and a late A_3 spawns nobody.
        Scenes.PlayTurn("A_3");
        Assert.Null(Label());
        Assert.Equal(2, Engine.All<Player>().Count());
    }

    [Fact]
    public void StepMovesOneCellUntilAWallOrPlayerStopsIt()
    {
        Play.Ready();
        Player player = Play.Player(1);
        Scenes.PlayTurn("L_XAxis_1=1");
        Assert.Equal((2, 1), (player.X, player.Y));
        Assert.Equal("WalkRight", Play.Shown(player));
        // Player 1 stays at (2,1) and only turns to face down, so the cell below is expected to be
        // blocked. At 318 player 2 at (3,1) blocks the step to the right.
        Scenes.PlayTurn("L_YAxis_1=1");
        Assert.Equal((2, 1), (player.X, player.Y));
        Assert.Equal("IdleDown", Play.Shown(player));
        Play.Place(2, 3, 1);
        Scenes.PlayTurn("L_XAxis_1=1");
        Assert.Equal((2, 1), (player.X, player.Y));
    }

    [Fact]
    public void StrikeDoesTwoDamageAndHeadOnStrikesClash()
    {
        Play.Ready();
        // Player 1 at (1,1) strikes right into player 2 at (2,1): 6 - 2 = 4. At 328 both strike
        // each other head-on, so neither takes damage and "clash" is recorded.
        Player target = Play.Place(2, 2, 1);
        Scenes.PlayTurn("L_XAxis_1=1", "A_1");
        Assert.Equal(4, target.Health);
        Scenes.PlayTurn("L_XAxis_1=1", "A_1", "L_XAxis_2=-1", "A_2");
        Assert.Equal((6, 4), (Play.Player(1).Health, target.Health));
        Assert.Contains("clash", Engine.Sounds);
    }

    [Fact]
    public void ShieldTakesNothingAndKnocksTheStrikerBack()
    {
        Play.Ready();
        Player striker = Play.Place(1, 2, 1);
        Player shield = Play.Place(2, 3, 1);
        // Striker player 1 at (2,1) hits player 2's left-facing shield at (3,1). The striker is
        // knocked back to (1,1) unharmed.
        Scenes.PlayTurn("L_XAxis_1=1", "A_1", "L_XAxis_2=-1", "X_2");
        Assert.Equal((1, 1, 6), (striker.X, striker.Y, striker.Health));
        Assert.Equal(6, shield.Health);
        Assert.Contains("clang", Engine.Sounds);
        Play.Place(2, 2, 1);
        // Now the wall is behind the striker, so it cannot be knocked back. It stays at (1,1),
        // loses one health and "wall" is recorded.
        Scenes.PlayTurn("L_XAxis_1=1", "A_1", "L_XAxis_2=-1", "X_2");
        Assert.Equal((1, 1, 5), (striker.X, striker.Y, striker.Health));
        Assert.Contains("wall", Engine.Sounds);
        // Two shields pushing against each other: player 1, against the wall, drops to 4, and
        // player 2 is pushed from (2,1) to (3,1) unharmed.
        Scenes.PlayTurn("L_XAxis_1=1", "X_1", "L_XAxis_2=-1", "X_2");
        Assert.Equal((1, 1, 4), (striker.X, striker.Y, striker.Health));
        Assert.Equal((3, 1, 6), (shield.X, shield.Y, shield.Health));
    }

    [Fact]
    public void ArrowHitsTheFirstPlayerInLineAndAFacingShieldTurnsItBack()
    {
        Play.Ready();
        Player shooter = Play.Player(1);
        Player target = Play.Place(2, 6, 1);
        // The arrow fired from (1,1) stands at x = 5 after its first turn. It hits the target at
        // (6,1) on the next turn for one damage (6 to 5) and is then removed.
        Scenes.PlayTurn("L_XAxis_1=1", "B_1");
        Assert.Equal(5, Engine.All<Projectile>().Single().X);
        Scenes.PlayTurn();
        Assert.Equal((6, 5), (shooter.Health, target.Health));
        Assert.Empty(Engine.All<Projectile>());
        // A shield facing the arrow turns it back, so the shooter takes the damage instead.
        Scenes.PlayTurn("L_XAxis_1=1", "B_1", "L_XAxis_2=-1", "X_2");
        Scenes.PlayTurn();
        Assert.Equal((5, 5), (shooter.Health, target.Health));
        // Fired left from x = 1 into the edge, the arrow leaves no projectile behind.
        Scenes.PlayTurn("L_XAxis_1=-1", "B_1");
        Assert.Empty(Engine.All<Projectile>());
    }

    [Fact]
    public void SpikeTileHurtsWhoeverStandsOnItTwoTurnsAfterItArms()
    {
        Play.Ready();
        (int x, int y) = Scenes.Spikes[0];
        Player player = Play.Place(1, x, y);
        // Health is still 6 after two turns on the spike cell and drops to 5 on the third, when
        // the "spikes out" child is shown.
        Scenes.PlayTurn();
        Scenes.PlayTurn();
        Assert.Equal(6, player.Health);
        Scenes.PlayTurn();
        Assert.Equal(5, player.Health);
        Assert.Contains("spikes", Engine.Sounds);
        Assert.True(Engine.All<SpikedFloor>().First(s => s.X == x).transform.Find("spikes out").gameObject.activeSelf);
    }

    [Fact]
    public void LastPlayerStandingScoresAndTheScoreSceneLoads()
    {
        Play.Ready();
        Player fallen = Play.Place(2, 2, 1);
        // Three strikes take the fallen player from 6 to 0. It then shows Death, its cell is
        // emptied, the winner's score becomes 1 and the music's volume drops to 0.
        for (int i = 0; i < 3; i++)
        {
            Scenes.PlayTurn("L_XAxis_1=1", "A_1");
        }
        Assert.Equal("Death", Play.Shown(fallen));
        Assert.Null(Play.Board.At(2, 1));
        Assert.Equal(1, Play.Board.Deaths);
        Assert.Equal((1, 0), (Score.Player1, Score.Player2));
        Assert.Equal(0, Engine.All<AudioSource>().First(a => a.gameObject.name == "music").volume);
        // The score scene loads two turns after the death.
        Scenes.PlayTurn();
        Scenes.PlayTurn();
        Assert.Single(Engine.All<Score>());
    }

    [Fact]
    public void ScoreScreenShowsScoresAndRanksAndTheMenuClearsThem()
    {
        Play.Start();
        (Score.Player1, Score.Player2, Score.Player3, Score.Player4) = (3, 1, 3, 0);
        Engine.LoadScene("Score");
        Engine.Frame();
        Assert.Equal(new[] { "3", "1", "3", "0" }, Engine.All<Text>().Select(t => t.text));
        // Tied scores share a rank: 3 and 3 are both first, and 1 comes third, not second. A score
        // of 0 shows "no score".
        Assert.Equal(new[] { "first", "third", "first", "no score" }, Engine.All<WinningChest>().Select(c => c.GetComponent<SpriteRenderer>().sprite.name));
        Engine.LoadScene("Menu");
        Engine.Frame();
        // Loading the menu sets all four scores back to zero.
        Assert.Equal(0, Score.Player1 + Score.Player2 + Score.Player3 + Score.Player4);
    }

    [Fact]
    public void WhatIsSeenFollowsEachAction()
    {
        Play.Start();
        Scenes.PlayTurn("A_1", "A_2");
        // After the join turn, the fade's alpha and the menu music's volume are both 0.125. Seven
        // more turns destroy both objects.
        Assert.Equal(0.125f, Engine.All<FadeOutAndDestroy>().Single().GetComponent<SpriteRenderer>().color.a);
        Assert.Equal(0.125f, Engine.All<MainMenuMusic>().Single().GetComponent<AudioSource>().volume);
        for (int i = 0; i < 7; i++)
        {
            Scenes.PlayTurn();
        }
        Assert.Empty(Engine.All<FadeOutAndDestroy>());
        Assert.Empty(Engine.All<MainMenuMusic>());
        Scenes.PlayTurn();
        // The turn that shows "GO!" moves the screen shake off zero, and player 1 is tinted red.
        Assert.NotEqual(Vector3.zero, Engine.All<ScreenShake>().Single().transform.position);
        Player player = Play.Player(1);
        Transform blood = player.transform.Find("blood");
        Assert.Equal(new Color(1, 0, 0), player.transform.Find("IdleLeft").GetComponent<SpriteRenderer>().color);
        Play.Place(2, 2, 1);
        Scenes.PlayTurn("L_XAxis_1=1", "X_1");
        Assert.Equal("ShieldRight", Play.Shown(player));
        // Blood stays hidden until player 1 is struck (6 to 4). It then shows the "blood 2"
        // sprite.
        Assert.False(blood.gameObject.activeSelf);
        Scenes.PlayTurn("L_XAxis_2=-1", "A_2");
        Assert.True(blood.gameObject.activeSelf);
        Assert.Equal("blood 2", blood.GetComponent<SpriteRenderer>().sprite.name);
    }
}
