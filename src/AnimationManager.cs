using UnityEngine;

public enum Direction { Still, Up, Right, Down, Left }
public enum Move { Step, Melee, Range, Block }
public enum CharacterAnimation { AttackRight, WalkRight, ShieldRight, AttackLeft, WalkLeft, ShieldLeft, AttackUp, WalkUp, ShieldUp, AttackDown, WalkDown, ShieldDown, IdleRight, IdleLeft, IdleUp, IdleDown, Death }

/// <summary>
/// Board objects that don't block movement, with hooks run before and after moves; returning true
/// means continue.
/// </summary>
public interface INonPhysical
{
    bool UpdatePreMove();
    bool UpdatePostMove();
}
