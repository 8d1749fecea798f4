/*
 * Builds the menu, game and score scenes in code and registers them with the engine. It also
 * drives the game from a host: Start reaches the game scene, and PlayTurn holds one turn's
 * controls and runs that turn's frames. Fields are filled with Set before LoadScene wakes the
 * scripts, so each Awake already sees its data; Board's Awake, for example, sizes its grid from
 * the width and height set here. Input and Sounds are the shared state between this code and the
 * host.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's three scenes, built in code in place of the engine's scene files. The art is blank
/// placeholder sprites that have only names, and the sounds are named clips.
/// </summary>
public static class Scenes
{
    public const int Width = 10;
    public const int Height = 6;
    public const float TurnTimer = 0.5f;
    public const float TurnGap = 0.5f;
    /// <summary>
    /// The spike tiles' cells.
    /// </summary>
    public static readonly (int X, int Y)[] Spikes = { (3, 2), (6, 3) };

    /// <summary>
    /// Frames in one turn: the engine's step is an eighth of a second.
    /// </summary>
    public static int FramesPerTurn
    {
        // With the step set in Register, this gives (0.5 + 0.5) / 0.125 = 8 frames a turn. Read
        // before Register runs, it divides by whatever step Time holds.
        get { return (int)Math.Round((TurnTimer + TurnGap) / Time.deltaTime); }
    }

    public static void Register()
    {
        // The step is set before any scene loads, so FramesPerTurn and every glide and fade use
        // the same eighth of a second.
        Time.deltaTime = 0.125f;
        Engine.RegisterScene("Menu", Menu);
        Engine.RegisterScene("Game", Game);
        Engine.RegisterScene("Score", Score);
    }

    /// <summary>
    /// Loads the menu, runs a frame, then loads the game (the menu's start button is not in these
    /// sources).
    /// </summary>
    public static void Start()
    {
        Register();
        Engine.LoadScene("Menu");
        Engine.Frame();
        Engine.LoadScene("Game");
    }

    /// <summary>
    /// Holds the controls, each a button's name or an axis's name=value, for one turn of frames.
    /// </summary>
    public static void PlayTurn(params string[] controls)
    {
        // The controls are set before the frames run, and they stay held for all eight frames of
        // the turn.
        Hold(controls);
        Engine.Sounds.Clear();
        for (int frame = 0; frame < FramesPerTurn; frame++)
        {
            Engine.Frame();
        }
    }

    public static void Hold(params string[] controls)
    {
        // Clearing first releases every control the new turn does not name.
        Input.Held.Clear();
        foreach (string control in controls)
        {
            string[] parts = control.Split('=');
            // "fire" holds a button at 1, and "horizontal=-1" holds an axis at -1. The invariant
            // culture parses "0.5" the same in any locale, and a bad number throws. If a name
            // repeats, its last value wins.
            Input.Held[parts[0]] = parts.Length > 1 ? float.Parse(parts[1], CultureInfo.InvariantCulture) : 1;
        }
    }

    private static void Menu()
    {
        Add<ScoreReset>("score reset");
        // MainMenuMusic calls DontDestroyOnLoad in Awake, so this music outlives the load of the
        // game scene.
        Add<AudioSource>("menu music").gameObject.AddComponent<MainMenuMusic>();
    }

    private static void Game()
    {
        ScreenShake camera = Add<ScreenShake>("camera");
        Text countdown = Add<Text>("countdown");
        SpriteRenderer cover = Add<SpriteRenderer>("black cover");
        cover.sprite = new Sprite { name = "black" };
        // The cover starts opaque black, and its fade is added disabled, so it stays opaque until
        // something enables it.
        cover.color = new Color(0, 0, 0);
        FadeOutAndDestroy fade = cover.gameObject.AddComponent<FadeOutAndDestroy>();
        fade.enabled = false;

        Board board = Add<Board>("board").Set("width", Width).Set("height", Height).Set("screenShake", camera);
        Timer timer = board.gameObject.AddComponent<Timer>()
            .Set("board", board).Set("turnTimer", TurnTimer).Set("turnGap", TurnGap)
            .Set("music", Add<AudioSource>("music")).Set("music2", Add<AudioSource>("music 2")).Set("music3", Add<AudioSource>("music 3"))
            .Set("screenShake", camera).Set("countdownLabel", countdown).Set("blackFade", fade);
        // The Timer is added disabled, so it gets no Start or Update until it is enabled.
        timer.enabled = false;
        board.gameObject.AddComponent<PlayerManager>().Set("board", board).Set("playerPrefab", PlayerPrefab());

        for (int x = 0; x < Width; x++)
        {
            for (int y = 0; y < Height; y++)
            {
                // Only the border cells get walls, which is 2·10 + 2·4 = 28 on a 10 by 6 board.
                if (x == 0 || y == 0 || x == Width - 1 || y == Height - 1)
                {
                    Place(Add<BoardObject>("wall"), board, x, y);
                }
            }
        }
        foreach ((int x, int y) in Spikes)
        {
            SpikedFloor spikes = Place(Add<SpikedFloor>("spiked floor"), board, x, y);
            Add<SpriteRenderer>("spikes in", spikes.transform);
            // "spikes out" starts inactive, and Program.cs draws ':' or '*' from its active state;
            // both children are found by these exact names.
            Add<SpriteRenderer>("spikes out", spikes.transform).gameObject.SetActive(false);
            spikes.Set("spikesIn", spikes.transform.Find("spikes in")).Set("spikesOut", spikes.transform.Find("spikes out"))
                .Set("spikeSound", Clip("spikes"));
        }
    }

    private static Player PlayerPrefab()
    {
        // As a prefab, this player and its children are left out of the frame loop and of
        // Engine.All; only its copies run.
        Player player = Engine.Prefab(Add<Player>("player"));
        string[] names = Enum.GetNames(typeof(CharacterAnimation));
        SpriteAnimation[] animations = new SpriteAnimation[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            // There is one child animation per CharacterAnimation name, and every one loops except
            // "Death".
            animations[i] = Animation(names[i], player.transform, names[i] != "Death");
        }
        SpriteAnimation blood = Animation("blood", player.transform, false);
        blood.gameObject.SetActive(false);
        // The arrow is also a prefab, so only its copies fly.
        Projectile arrow = Engine.Prefab(Add<Projectile>("arrow")).Set("damage", 1);
        return player.Set("health", 6).Set("meleeDamage", 2).Set("projectilePrefab", arrow)
            .Set("playerColors", new[] { new Color(1, 0, 0), new Color(0, 0, 1), new Color(0, 1, 0), new Color(1, 1, 0) })
            .Set("animationManager", player.gameObject.AddComponent<AnimationManager>().Set("animations", animations))
            .Set("bloodExplosion", blood.gameObject.AddComponent<BloodExplosion>())
            .Set("swingSound", Clip("swing")).Set("clashSound", Clip("clash"))
            .Set("clangSound", Clip("clang")).Set("wallSound", Clip("wall"));
    }

    private static void Score()
    {
        Add<Score>("score").Set("score1Label", Add<Text>("score 1")).Set("score2Label", Add<Text>("score 2"))
            .Set("score3Label", Add<Text>("score 3")).Set("score4Label", Add<Text>("score 4"));
        for (int number = 1; number <= 4; number++)
        {
            // Each chest gets its own array of four rank sprites and a player number from 1 to 4.
            Sprite[] sprites = Array.ConvertAll(new[] { "first", "second", "third", "no score" }, rank => new Sprite { name = rank });
            Add<SpriteRenderer>("chest " + number).gameObject.AddComponent<WinningChest>()
                .Set("sprites", sprites).Set("playerNumber", number);
        }
    }

    /// <summary>
    /// A child with a sprite and a SpriteAnimation over two placeholder frames.
    /// </summary>
    private static SpriteAnimation Animation(string name, Transform parent, bool isLooping)
    {
        SpriteRenderer renderer = Add<SpriteRenderer>(name, parent);
        // A child named "x" shows the frames "x 1" and "x 2".
        Sprite[] sprites = { new Sprite { name = name + " 1" }, new Sprite { name = name + " 2" } };
        return renderer.gameObject.AddComponent<SpriteAnimation>().Set("sprites", sprites).Set("isLooping", isLooping);
    }

    private static T Place<T>(T piece, Board board, int x, int y) where T : BoardObject
    {
        // This sets only the fields. The piece joins the board's grid when its Start runs on the
        // first frame, so the cell must be free by then.
        piece.board = board;
        piece.X = x;
        piece.Y = y;
        return piece;
    }

    private static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }

    private static T Add<T>(string name, Transform parent = null) where T : Component, new()
    {
        GameObject gameObject = new GameObject(name);
        // A null parent makes the object a scene root, and roots are what LoadScene clears.
        gameObject.transform.parent = parent;
        return gameObject.AddComponent<T>();
    }
}
