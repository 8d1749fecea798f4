using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the game the way the example does: its scenes, the engine stand-in's frame loop, and a
/// turn of frames for each set of held controls.
/// </summary>
public static class Play
{
    public static Board Board
    {
        get { return Engine.All<Board>().Single(); }
    }

    public static void Start()
    {
        Engine.Reset();
        Scenes.Start();
    }

    /// <summary>
    /// Starts, joins players 1 and 2 and runs the countdown: the next turn is the first that acts.
    /// </summary>
    public static void Ready()
    {
        Start();
        Scenes.PlayTurn("A_1", "A_2");
        for (int i = 0; i < 7; i++)
        {
            Scenes.PlayTurn();
        }
    }

    public static Player Player(int controllerIndex)
    {
        return Engine.All<Player>().Single(p => p.controllerIndex == controllerIndex);
    }

    /// <summary>
    /// Puts a player in a free cell, as a knock-back does.
    /// </summary>
    public static Player Place(int controllerIndex, int x, int y)
    {
        Player player = Player(controllerIndex);
        Assert.True(Board.AttemptMove(player, x, y, false));
        return player;
    }

    /// <summary>
    /// The name of the animation that the player shows.
    /// </summary>
    public static string Shown(Player player)
    {
        return Enum.GetNames(typeof(CharacterAnimation)).Single(name => player.transform.Find(name).gameObject.activeSelf);
    }
}
