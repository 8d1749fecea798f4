using UnityEngine;

/// <summary>
/// A piece on the board's grid; a plain one is a wall. The board calls its turn hooks, which
/// Player overrides.
/// </summary>
public class BoardObject : MonoBehaviour
{
    public Board board;
    public int X;
    public int Y;
    /// <summary>
    /// Cells a second that the sprite glides toward its cell.
    /// </summary>
    [SerializeField]
    private float glideSpeed = 4.0f;

    public virtual void Start()
    {
        transform.position = new Vector3(this.X, this.Y, 0.0f);
        board.Add(this);
    }

    public virtual void HandleInput()
    {
    }
    public virtual void HandleCountdownTurnEnd()
    {
    }
    public virtual void HandleTurnEnd()
    {
    }
    public virtual void HandleGapHalf()
    {
    }
    public virtual void HandleGapEnd()
    {
    }

    void Update()
    {
        transform.position = Vector3.MoveTowards(transform.position, new Vector3(this.X, this.Y, 0.0f), glideSpeed * Time.deltaTime);
    }
}
