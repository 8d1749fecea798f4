/*
 * Declares the shared direction, move and animation enums and a two-step update interface, and
 * switches a character's sprite animations. The serialized array must follow CharacterAnimation's
 * order, because each value is used directly as an index.
 */
using UnityEngine;

public enum Direction { Still, Up, Right, Down, Left }
public enum Move { Step, Melee, Range, Block }
public enum CharacterAnimation { AttackRight, WalkRight, ShieldRight, AttackLeft, WalkLeft, ShieldLeft, AttackUp, WalkUp, ShieldUp, AttackDown, WalkDown, ShieldDown, IdleRight, IdleLeft, IdleUp, IdleDown, Death }

public interface INonPhysical
{
    bool UpdatePreMove();
    bool UpdatePostMove();
}

/// <summary>
/// Shows one of a player's animations at a time.
/// </summary>
public class AnimationManager : MonoBehaviour
{
    /// <summary>
    /// One per CharacterAnimation, in the enum's order.
    /// </summary>
    [SerializeField]
    private SpriteAnimation[] animations;

    public void StartAnimation(CharacterAnimation animation)
    {
        for (int i = 0; i < animations.Length; i++)
        {
            // Only the child whose index equals the enum value stays active, so exactly one pose
            // is visible; for example, IdleUp (14) leaves only element 14 on.
            animations[i].gameObject.SetActive(i == (int)animation);
        }
        animations[(int)animation].Restart();
    }

    public void SetColor(Color color, CharacterAnimation animation)
    {
        foreach (SpriteAnimation spriteAnimation in animations)
        {
            // Every child is tinted, not just the one started, so later pose changes keep the
            // colour.
            spriteAnimation.GetComponent<SpriteRenderer>().color = color;
        }
        StartAnimation(animation);
    }
}
