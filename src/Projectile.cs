/*
 * A shot that moves one cell per physics step along its Direction and acts on whatever it reaches.
 * It is removed when it leaves the board or enters an occupied cell. The one exception is a player
 * who faces the shot while blocking, which turns it around instead.
 */
using UnityEngine;

public class Projectile : MonoBehaviour 
{
    public Board board;
    [SerializeField]
    private int damage;
    private int loop;

    public Direction Direction {get; set;}
    public int X {get; set;}
    public int Y {get; set;}

    void LateUpdate()
    {
        // Drawn at z = -1 so it sits in front of objects placed at z = 0.
        transform.position = new Vector3(X, Y, -1.0f);
    }

    void FixedUpdate()
    {
        // loop rises to 1 and is reset to 0 on every call, so the move below runs each
        // FixedUpdate.
        loop++;
        if (loop <= 1)
        {
            loop = 0;
        }
        else
        {
            return;
        }
        switch (Direction)
        {
            case Direction.Up:
                Y++;
                break;
            case Direction.Right:
                X++;
                break;
            case Direction.Down:
                Y--;
                break;
            case Direction.Left:
                X--;
                break;
        }
        CheckHit();
    }

    private void CheckHit()
    {
        if (X < 0 || Y < 0 || X >= board.Width || Y >= board.Height)
        {
            Destroy(gameObject);
            return;
        }
        var boardObject = board.At(X, Y);
        if (boardObject != null)
        {
            var destroyableBoardObject = boardObject as DestroyableBoardObject;
            if (destroyableBoardObject != null)
            {
                var player = destroyableBoardObject as Player;
                if (player != null)
                {
                    // A blocking player facing the shot sends it back the way it came. A player
                    // facing it without blocking, or facing any other way, takes damage.
                    if (Player.CheckOpposite(Direction, player.Direction))
                    {
                        switch (player.Move)
                        {
                            case Move.Block:
                                Direction = Player.GetOpposite(Direction);
                                return;
                        }
                        destroyableBoardObject.ChangeHealth(-damage);
                    }
                    else
                    {
                        destroyableBoardObject.ChangeHealth(-damage);
                    }
                }
                else
                {
                    destroyableBoardObject.ChangeHealth(-damage);
                }
            }
            // Any occupied cell stops the shot, even one whose object cannot be damaged.
            Destroy(gameObject);
        }
    }
}
