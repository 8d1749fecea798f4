using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The grid of pieces and their turns; Timer calls the turn events, and the round ends when one
/// player is left.
/// </summary>
public class Board : MonoBehaviour
{
    [SerializeField]
    private int width;
    [SerializeField]
    private int height;
    [SerializeField]
    private ScreenShake screenShake;
    private BoardObject[,] grid;
    /// <summary>
    /// Every piece, in the order they were added; non-physical ones are also kept apart for their
    /// hooks and are not in the grid.
    /// </summary>
    private readonly List<BoardObject> pieces = new List<BoardObject>();
    private readonly List<INonPhysical> nonPhysicals = new List<INonPhysical>();
    private bool isRoundOver;

    public int Width
    {
        get { return width; }
    }
    public int Height
    {
        get { return height; }
    }
    public int Deaths
    {
        get;
        set;
    }
    public int PlayerCount
    {
        get;
        set;
    }

    void Awake()
    {
        grid = new BoardObject[width, height];
    }

    void Update()
    {
        // PlayerCount is 0 until GO!, so the round can't end during the countdown.
        if (isRoundOver || PlayerCount == 0 || Deaths < PlayerCount - 1)
        {
            return;
        }
        isRoundOver = true;
        foreach (BoardObject piece in pieces)
        {
            Player player = piece as Player;
            if (player != null)
            {
                AddPoint(player.controllerIndex);
            }
        }
        GetComponent<Timer>().GameOver();
        StartCoroutine(LoadScore());
    }

    private static void AddPoint(int controllerIndex)
    {
        switch (controllerIndex)
        {
            case 1:
                Score.Player1++;
                break;
            case 2:
                Score.Player2++;
                break;
            case 3:
                Score.Player3++;
                break;
            case 4:
                Score.Player4++;
                break;
        }
    }

    IEnumerator LoadScore()
    {
        yield return new WaitForSeconds(2.0f);
        SceneManager.LoadScene("Score");
    }

    public void Add(BoardObject piece)
    {
        pieces.Add(piece);
        INonPhysical nonPhysical = piece as INonPhysical;
        if (nonPhysical != null)
        {
            nonPhysicals.Add(nonPhysical);
        }
        else
        {
            grid[piece.X, piece.Y] = piece;
        }
    }

    /// <summary>
    /// The physical piece in the cell, or null; off the board there is none.
    /// </summary>
    public BoardObject At(int x, int y)
    {
        return IsOnBoard(x, y) ? grid[x, y] : null;
    }

    /// <summary>
    /// Moves the piece to a free cell on the board. A step lets the sprite glide over; a
    /// knock-back puts it there at once.
    /// </summary>
    public bool AttemptMove(BoardObject piece, int x, int y, bool isStep)
    {
        if (!IsOnBoard(x, y) || grid[x, y] != null)
        {
            return false;
        }
        grid[piece.X, piece.Y] = null;
        piece.X = x;
        piece.Y = y;
        grid[x, y] = piece;
        if (!isStep)
        {
            piece.transform.position = new Vector3(x, y, 0.0f);
        }
        return true;
    }

    /// <summary>
    /// Takes the piece off the grid and out of the turns; keepObject leaves its GameObject in the
    /// scene, otherwise it is destroyed.
    /// </summary>
    public void Remove(BoardObject piece, bool keepObject)
    {
        if (grid[piece.X, piece.Y] == piece)
        {
            grid[piece.X, piece.Y] = null;
        }
        pieces.Remove(piece);
        nonPhysicals.Remove(piece as INonPhysical);
        if (!keepObject)
        {
            Destroy(piece.gameObject);
        }
    }

    public void Shake(float time)
    {
        screenShake.Shake(time);
    }

    public void CountdownTurnEnded()
    {
        ForEachPiece(piece => piece.HandleCountdownTurnEnd());
    }

    /// <summary>
    /// Every piece reads its input before any of them acts, so each sees the others' moves of this
    /// turn.
    /// </summary>
    public void TurnEnded()
    {
        RunHooks(nonPhysical => nonPhysical.UpdatePreMove());
        ForEachPiece(piece => piece.HandleInput());
        ForEachPiece(piece => piece.HandleTurnEnd());
        RunHooks(nonPhysical => nonPhysical.UpdatePostMove());
    }

    public void GapHalf()
    {
        ForEachPiece(piece => piece.HandleGapHalf());
    }

    public void GapEnded()
    {
        ForEachPiece(piece => piece.HandleGapEnd());
    }

    /// <summary>
    /// Runs over a copy, so a piece added or removed on the way breaks nothing.
    /// </summary>
    private void ForEachPiece(Action<BoardObject> handle)
    {
        foreach (BoardObject piece in pieces.ToArray())
        {
            handle(piece);
        }
    }

    /// <summary>
    /// A hook that returns false takes its piece out of the hooks.
    /// </summary>
    private void RunHooks(Func<INonPhysical, bool> hook)
    {
        foreach (INonPhysical nonPhysical in nonPhysicals.ToArray())
        {
            if (!hook(nonPhysical))
            {
                nonPhysicals.Remove(nonPhysical);
            }
        }
    }

    private bool IsOnBoard(int x, int y)
    {
        return x >= 0 && y >= 0 && x < width && y < height;
    }
}
