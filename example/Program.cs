// The start: does the engine's part for the game's scripts. It loads the menu, runs a frame, loads
// the game, then reads a line of held controls per turn from standard input, runs that turn's
// frames and prints what a player would see.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// Loads the menu, runs a single frame, then loads the game, so the first turn starts in the game
// scene.
Scenes.Start();
string line;
// Each line of standard input is one turn, numbered from 1, and the loop ends when input runs out.
for (int turn = 1; (line = Console.ReadLine()) != null; turn++)
{
    // Repeated spaces give no empty control names, so a blank line plays a turn with nothing held.
    Scenes.PlayTurn(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
    Console.WriteLine($"Turn {turn}");
    // Only the game scene has a Board; without one, the score scene's labels are printed instead.
    Board board = Engine.All<Board>().FirstOrDefault();
    if (board != null)
    {
        PrintGame(board);
    }
    foreach (Text label in board == null ? Engine.All<Text>() : Enumerable.Empty<Text>())
    {
        Console.WriteLine($"{label.gameObject.name}: {label.text}");
    }
    foreach (WinningChest chest in Engine.All<WinningChest>())
    {
        Console.WriteLine($"{chest.gameObject.name}: {chest.GetComponent<SpriteRenderer>().sprite.name}");
    }
    Console.WriteLine();
}

static void PrintGame(Board board)
{
    // The countdown is the first label that is in an active hierarchy and has text; inactive
    // labels are skipped.
    Text countdown = Engine.All<Text>().FirstOrDefault(t => t.gameObject.activeInHierarchy && t.text != null);
    if (countdown != null)
    {
        Console.WriteLine(countdown.text);
    }
    // Rows are printed from the highest y down, so y = 0 is the bottom line.
    for (int y = board.Height - 1; y >= 0; y--)
    {
        char[] row = new char[board.Width];
        for (int x = 0; x < board.Width; x++)
        {
            BoardObject piece = board.At(x, y);
            // A player shows the digit of its controller index (controller 2 prints '2'), any
            // other piece '#', and an empty cell '.'.
            row[x] = piece is Player player ? (char)('0' + player.controllerIndex) : piece != null ? '#' : '.';
        }
        foreach (SpikedFloor spikes in Engine.All<SpikedFloor>().Where(s => s.Y == y && row[s.X] == '.'))
        {
            row[spikes.X] = spikes.transform.Find("spikes out").gameObject.activeSelf ? '*' : ':';
        }
        foreach (Projectile arrow in Engine.All<Projectile>().Where(p => p.Y == y && p.X >= 0 && p.X < board.Width))
        {
            row[arrow.X] = "o^>v<"[(int)arrow.Direction];
        }
        Console.WriteLine(new string(row));
    }
    foreach (Player player in Engine.All<Player>())
    {
        // The shown animation is the first child named after a CharacterAnimation value whose
        // object is active; First throws if none is.
        Transform shown = Enum.GetNames(typeof(CharacterAnimation)).Select(player.transform.Find).First(a => a.gameObject.activeSelf);
        SpriteRenderer sprite = shown.GetComponent<SpriteRenderer>();
        Transform blood = player.transform.Find("blood");
        Console.WriteLine($"player {player.controllerIndex} at ({player.X},{player.Y}) health {player.Health}, direction {player.Direction}, move {player.Move}; "
            + $"shows {sprite.sprite.name} in {sprite.color}{(blood.gameObject.activeSelf ? ", blood " + blood.GetComponent<SpriteRenderer>().sprite.name : "")}");
    }
    // PlayTurn clears Sounds before its frames, so this lists only the current turn's sounds.
    Console.WriteLine($"sounds: {string.Join(", ", Engine.Sounds)}");
    SpriteRenderer cover = Engine.All<FadeOutAndDestroy>().Select(f => f.GetComponent<SpriteRenderer>()).FirstOrDefault();
    AudioSource menuMusic = Engine.All<MainMenuMusic>().Select(m => m.GetComponent<AudioSource>()).FirstOrDefault();
    // Every AudioSource except the menu music counts as a music layer, listed by volume in scene
    // order.
    string music = string.Join(", ", Engine.All<AudioSource>().Where(a => a.GetComponent<MainMenuMusic>() == null).Select(a => a.volume));
    Console.WriteLine($"music layers: {music}; black cover: {(cover == null ? "gone" : "alpha " + cover.color.a)}; menu music: {(menuMusic == null ? "gone" : "volume " + menuMusic.volume)}");
}
