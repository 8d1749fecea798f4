/*
 * Drives one controller-bound fighter on the turn grid, where board phase callbacks read its stick
 * and buttons and then resolve the chosen move in stages. GetInput sets Direction and Move.
 * HandleTurnEnd starts steps and the opening stage of blocks and melee, and HandleGapHalf lands
 * melee hits and spawns projectiles. lastDirection keeps the facing whenever the stick is neutral,
 * so idle poses and button moves without a stick direction still point somewhere. Other fighters
 * and projectiles read the public Direction and Move to decide clashes, blocks and reflections.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Player : DestroyableBoardObject
{
    [SerializeField]
    private Projectile projectilePrefab;
    /// <summary>
    /// Joystick number from 1 to 4. It selects the input axes and buttons ending in this number and
    /// the colour at playerColors[controllerIndex - 1].
    /// </summary>
    public int controllerIndex;

    [SerializeField]
    private int meleeDamage = 2;
    [SerializeField]
    private Color[] playerColors;

    public Direction Direction
    {
        get;
        private set;
    }
    public Move Move
    {
        get;
        private set;
    }
    [SerializeField]
    private AnimationManager animationManager;
    [SerializeField]
    private BloodExplosion bloodExplosion;
    [SerializeField]
    private AudioClip swingSound;
    [SerializeField]
    private AudioClip clashSound;
    [SerializeField]
    private AudioClip clangSound;
    [SerializeField]
    private AudioClip wallSound;
    /// <summary>
    /// The last non-Still facing. It starts as Right or Left and is only ever assigned a non-Still
    /// value, so it is the fallback whenever the stick is neutral.
    /// </summary>
    private Direction lastDirection;
    /// <summary>
    /// Not used yet.
    /// </summary>
    private int energy = 6;
    public override void Start()
    {
        base.Start();
        int playerCount = board.GetComponent<PlayerManager>().PlayerCount;
        // PlayerManager increments its count right after AddPlayer, so the first player (count 1,
        // spawned in the left column) faces right and the second (count 2, right column) faces
        // left, toward each other.
        lastDirection = playerCount % 2 ==1 ? Direction.Right : Direction.Left;
        this.Direction = lastDirection;
        // Tints every pose and shows the idle pose that matches the starting facing.
        animationManager.SetColor(playerColors[controllerIndex - 1], playerCount % 2 == 1 ? CharacterAnimation.IdleRight : CharacterAnimation.IdleLeft);
    }
    public override void ChangeHealth(int change)
    {
        base.ChangeHealth(change);
        // Only losses trigger the blood effect; heals and zero changes do not.
        if (change < 0)
        {
            bloodExplosion.Hit();
        }
    }
    /// <summary>
    /// Refreshes Direction and Move from the controller without acting on them.
    /// </summary>
    public override void HandleInput()
    {
        GetInput();
    }
    /// <summary>
    /// During the countdown a player can only turn: a non-neutral stick becomes the new facing and
    /// the matching idle pose is shown, but nothing moves.
    /// </summary>
    public override void HandleCountdownTurnEnd()
    {
        GetInput();
        if (this.Direction != Direction.Still)
        {
            lastDirection = this.Direction;
        }
        switch (lastDirection)
        {
            case Direction.Up:
                animationManager.StartAnimation(CharacterAnimation.IdleUp);
                break;
            case Direction.Right:
                animationManager.StartAnimation(CharacterAnimation.IdleRight);
                break;
            case Direction.Down:
                animationManager.StartAnimation(CharacterAnimation.IdleDown);
                break;
            case Direction.Left:
                animationManager.StartAnimation(CharacterAnimation.IdleLeft);
                break;
        }
    }
    public override void HandleTurnEnd()
    {
        // Dead players keep their last pose and do nothing.
        if (Health <= 0)
        {
            return;
        }
        // With a neutral stick and no button the player stands idle; with a button held but a
        // neutral stick, the move is aimed along lastDirection instead.
        if (this.Direction == Direction.Still)
        {
            if (this.Move == Move.Step)
            {
                switch (lastDirection)
                {
                    case Direction.Up:
                        animationManager.StartAnimation(CharacterAnimation.IdleUp);
                        break;
                    case Direction.Right:
                        animationManager.StartAnimation(CharacterAnimation.IdleRight);
                        break;
                    case Direction.Down:
                        animationManager.StartAnimation(CharacterAnimation.IdleDown);
                        break;
                    case Direction.Left:
                        animationManager.StartAnimation(CharacterAnimation.IdleLeft);
                        break;
                }
                return;
            }
            else
            {
                // Filling Direction here also keeps HandleGapHalf and HandleGapEnd from skipping
                // the move, since both return early on Still.
                this.Direction = lastDirection;
            }
        }
        // Range does its work in HandleGapHalf, where the projectile is spawned.
        switch (this.Move)
        {
            case Move.Melee:
                MeleeCharge();
                break;
            case Move.Range:
                RangeCharge();
                break;
            case Move.Step:
                Step();
                break;
            case Move.Block:
                BlockCharge();
                break;
        }

        if (this.Direction != Direction.Still)
        {
            lastDirection = this.Direction;
        }
    }
    public override void HandleGapHalf()
    {
        // Players who stood idle this turn keep Still and do nothing at the gap half.
        if (this.Direction == Direction.Still)
        {
            return;
        }
        // Step has no gap-half stage; it finished in HandleTurnEnd.
        switch (this.Move)
        {
            case Move.Melee:
                Melee();
                break;
            case Move.Range:
                Range();
                break;
            case Move.Block:
                Block();
                break;
        }
    }
    public override void HandleGapEnd()
    {
        if (this.Direction == Direction.Still)
        {
            return;
        }
        switch (this.Move)
        {
            case Move.Melee:
                MeleeEnd();
                break;
            case Move.Range:
                RangeEnd();
                break;
            case Move.Block:
                BlockEnd();
                break;
        }
    }


    public void GetInput()
    {
        // Resetting first means a dead player or a released stick always ends up as Still with
        // Step.
        this.Direction = Direction.Still;
        this.Move = Move.Step;
        if (Health <= 0)
        { 
            return;
        }
        float xRaw = Input.GetAxis("L_XAxis_" + controllerIndex);
        float yRaw = Input.GetAxis("L_YAxis_" + controllerIndex);

        float xAbs = Mathf.Abs(xRaw);
        float yAbs = Mathf.Abs(yRaw);
        // The larger axis wins and must exceed 0.25 to count. For example, x = 0.3 and y = -0.6
        // picks the y axis, and the negative y gives Up. Equal magnitudes fall to the y branch.
        if (xAbs > yAbs)
        {
            if (xAbs > 0.25f)
            {
                if (xRaw > 0)
                {
                    this.Direction = Direction.Right;
                }
                else
                {
                    this.Direction = Direction.Left;
                }
            }
        }
        else
        {
            if (yAbs > 0.25f)
            {
                // A positive stick Y means Down, and GetTarget maps Down to Y - 1, so on the board
                // Up is Y + 1.
                if (yRaw > 0)
                {
                    this.Direction = Direction.Down;
                }
                else
                {
                    this.Direction = Direction.Up;
                }
            }
        }

        // B is checked first, so X or A held with it wins over Range.
        if (Input.GetButton("B_" + controllerIndex))
        {
            this.Move = Move.Range;
        }
        if (Input.GetButton("X_" + controllerIndex))
        {
            this.Move = Move.Block;
        }
        // A is read last, so it also beats X.
        if (Input.GetButton("A_" + controllerIndex))
        {
            this.Move = Move.Melee;
        }
    }

    /// <summary>
    /// Returns the cell opposite GetTarget; nothing calls it yet.
    /// </summary>
    private void GetBack(out int x, out int y)
    {
        x = this.X;
        y = this.Y;
        switch (this.Direction)
        {
            case Direction.Up:
                x = this.X;
                y = this.Y - 1;
                break;
            case Direction.Right:
                x = this.X - 1;
                y = this.Y;
                break;
            case Direction.Down:
                x = this.X;
                y = this.Y + 1;
                break;
            case Direction.Left:
                x = this.X + 1;
                y = this.Y;
                break;
        }
    }

    /// <summary>
    /// Gives the neighbouring cell in Direction; for example, at (3, 4) facing Up it gives (3, 5).
    /// </summary>
    private void GetTarget(out int x, out int y)
    {
        x = this.X;
        y = this.Y;
        switch (this.Direction)
        {
            case Direction.Up:
                x = this.X;
                y = this.Y + 1;
                break;
            case Direction.Right:
                x = this.X + 1;
                y = this.Y;
                break;
            case Direction.Down:
                x = this.X;
                y = this.Y - 1;
                break;
            case Direction.Left:
                x = this.X - 1;
                y = this.Y;
                break;
        }
        // Unchanged coordinates mean Direction was Still, so the facing is used instead; this
        // keeps a move from targeting the player's own cell.
        if (x == this.X && y == this.Y)
        {
            switch (lastDirection)
            {
                case Direction.Up:
                    x = this.X;
                    y = this.Y + 1;
                    break;
                case Direction.Right:
                    x = this.X + 1;
                    y = this.Y;
                    break;
                case Direction.Down:
                    x = this.X;
                    y = this.Y - 1;
                    break;
                case Direction.Left:
                    x = this.X - 1;
                    y = this.Y;
                    break;
            }
        }
    }

    /// <summary>
    /// True only for the pairs Up/Down and Left/Right; Still is opposite to nothing.
    /// </summary>
    public static bool CheckOpposite(Direction d1, Direction d2)
    {
        switch (d1)
        {
            case Direction.Up:
                return (d2 == Direction.Down);
            case Direction.Right:
                return (d2 == Direction.Left);
            case Direction.Down:
                return (d2 == Direction.Up);
            case Direction.Left:
                return (d2 == Direction.Right);
        }
        return false;
    }

    /// <summary>
    /// Still maps to Still.
    /// </summary>
    public static Direction GetOpposite(Direction d1)
    {
        switch (d1)
        {
            case Direction.Up:
                return Direction.Down;
            case Direction.Right:
                return Direction.Left;
            case Direction.Down:
                return Direction.Up;
            case Direction.Left:
                return Direction.Right;
        }
        return Direction.Still;
    }

    // Step
    private void Step()
    {
        int x, y;
        GetTarget(out x, out y);
        // On success the walk animation plays. On a blocked cell the player stays put but turns to
        // face that way and shows the idle pose.
        if (board.AttemptMove(this, x, y, true))
        {
            switch (Direction)
            {
                case Direction.Up:
                    animationManager.StartAnimation(CharacterAnimation.WalkUp);
                    break;
                case Direction.Right:
                    animationManager.StartAnimation(CharacterAnimation.WalkRight);
                    break;
                case Direction.Down:
                    animationManager.StartAnimation(CharacterAnimation.WalkDown);
                    break;
                case Direction.Left:
                    animationManager.StartAnimation(CharacterAnimation.WalkLeft);
                    break;
            }
        }
        else
        {
            switch (Direction)
            {
                case Direction.Up:
                    animationManager.StartAnimation(CharacterAnimation.IdleUp);
                    break;
                case Direction.Right:
                    animationManager.StartAnimation(CharacterAnimation.IdleRight);
                    break;
                case Direction.Down:
                    animationManager.StartAnimation(CharacterAnimation.IdleDown);
                    break;
                case Direction.Left:
                    animationManager.StartAnimation(CharacterAnimation.IdleLeft);
                    break;
            }
            // Remembering the attempted direction keeps later idle turns facing where the player
            // tried to go.
            lastDirection = Direction;
        }
    }

    // Block
    private void BlockCharge()
    {
        int x, y;
        GetTarget(out x, out y);
        Player player = board.At(x, y) as Player;
        if (player != null)
        {
            // Recoil happens only when the target player is blocking and faces straight back at
            // this one.
            if (player.Move == Move.Block && player.Direction == GetOpposite(Direction))
            {
                AudioSource.PlayClipAtPoint(clangSound, Vector3.zero);
                // this.X * 2 - x is the cell directly behind; for example, at (3, 4) with target
                // (4, 4), the recoil goes to (2, 4).
                if (!board.AttemptMove(this, this.X * 2 - x, this.Y * 2 - y, false))
                {
                    // When the cell behind is blocked, the sprite is placed halfway toward it, at
                    // (2.5, 4) in that example, as a bump against the wall, and the hit costs 1
                    // health.
                    transform.position = (new Vector3(this.X, this.Y, 0.0f) + new Vector3(this.X * 2 - x, this.Y * 2 - y, 0.0f)) / 2.0f;
                    ChangeHealth(-1);
                    board.Shake(0.15f);
                    AudioSource.PlayClipAtPoint(wallSound, Vector3.zero);
                }
            }
        }
        switch (Direction)
        {
            case Direction.Up:
                animationManager.StartAnimation(CharacterAnimation.ShieldUp);
                break;
            case Direction.Right:
                animationManager.StartAnimation(CharacterAnimation.ShieldRight);
                break;
            case Direction.Down:
                animationManager.StartAnimation(CharacterAnimation.ShieldDown);
                break;
            case Direction.Left:
                animationManager.StartAnimation(CharacterAnimation.ShieldLeft);
                break;
        }
    }

    // Melee
    private void MeleeCharge()
    {
        // The swing sound plays for every melee, whether or not anything is hit.
        AudioSource.PlayClipAtPoint(swingSound, Vector3.zero, 0.3f);
        int x, y;
        GetTarget(out x, out y);
        Player player = board.At(x, y) as Player;
        if (player != null)
        {
            // This uses the same recoil as BlockCharge: swinging into a block that faces this
            // player knocks it back one cell, or into the wall for 1 damage. The hit itself is
            // settled later in Melee.
            if (player.Move == Move.Block && player.Direction == GetOpposite(Direction))
            {
                AudioSource.PlayClipAtPoint(clangSound, Vector3.zero);
                if (!board.AttemptMove(this, this.X * 2 - x, this.Y * 2 - y, false))
                {
                    transform.position = (new Vector3(this.X, this.Y, 0.0f) + new Vector3(this.X * 2 - x, this.Y * 2 - y, 0.0f)) / 2.0f;
                    ChangeHealth(-1);
                    board.Shake(0.15f);
                    AudioSource.PlayClipAtPoint(wallSound, Vector3.zero);
                }
            }
        }
        switch (Direction)
        {
            case Direction.Up:
                animationManager.StartAnimation(CharacterAnimation.AttackUp);
                break;
            case Direction.Right:
                animationManager.StartAnimation(CharacterAnimation.AttackRight);
                break;
            case Direction.Down:
                animationManager.StartAnimation(CharacterAnimation.AttackDown);
                break;
            case Direction.Left:
                animationManager.StartAnimation(CharacterAnimation.AttackLeft);
                break;
        }
    }

    // Range
    private void RangeCharge()
    {
    }

    /// <summary>
    /// Damage is decided at the gap half from both players' Direction and Move at that point.
    /// </summary>
    private void Melee()
    {
        int x, y;
        GetTarget(out x, out y);
        DestroyableBoardObject destroyableBoardObject = board.At(x, y) as DestroyableBoardObject;
        if (destroyableBoardObject != null)
        {
            // The board shakes for any destroyable target, even when a clash or block stops the
            // damage.
            board.Shake(0.15f);
            Player player = destroyableBoardObject as Player;
            if (player != null)
            {
                // Only a defender facing straight back can stop the hit. Two players swinging at
                // each other clash and neither is hurt, and a block facing the attacker absorbs
                // the hit. Hits from the side or behind land.
                if (CheckOpposite(this.Direction, player.Direction))
                {
                    switch (player.Move)
                    {
                        case Move.Melee:
                            AudioSource.PlayClipAtPoint(clashSound, Vector3.zero, 0.1f);
                            return;
                        case Move.Block:
                            return;
                        default:
                            destroyableBoardObject.ChangeHealth(-meleeDamage);
                            break;
                    }
                }
                else
                {
                    destroyableBoardObject.ChangeHealth(-meleeDamage);
                }
            }
            else
            {
                destroyableBoardObject.ChangeHealth(-meleeDamage);
            }
        }
    }

    private void Range()
    {
        // The projectile starts on the shooter's own cell. Projectile moves before its first hit
        // check, so its first step does not hit the shooter.
        Projectile projectile = Instantiate(projectilePrefab.gameObject).GetComponent<Projectile>();
        projectile.board = this.board;
        projectile.X = this.X;
        projectile.Y = this.Y;
        projectile.Direction = this.Direction;
    }
    private void Block()
    {

    }
    private void MeleeEnd()
    {

    }
    private void RangeEnd()
    {
    }
    private void BlockEnd()
    {
    }
    protected override void Die()
    {
        // Death runs in a coroutine so the board removal waits until the end of the frame.
        StartCoroutine(DieAtFrameEnd());
    }
    IEnumerator DieAtFrameEnd()
    {
        // Shows the death pose first. After the frame ends the player is removed and counted in
        // Deaths, which Timer uses to bring in more music.
        animationManager.StartAnimation(CharacterAnimation.Death);
        yield return new WaitForEndOfFrame();
        board.Shake(0.75f);
        board.Remove(this, true);
        board.Deaths++;
    }
}
