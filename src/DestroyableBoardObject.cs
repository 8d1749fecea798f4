using UnityEngine;

/// <summary>
/// A board piece with health, which dies once when its health runs out.
/// </summary>
public class DestroyableBoardObject : BoardObject
{
    [SerializeField]
    private int health;

    public int Health
    {
        get { return health; }
    }

    /// <summary>
    /// Die runs only on the change that takes health from above 0 to 0 or less.
    /// </summary>
    public virtual void ChangeHealth(int change)
    {
        bool wasAlive = health > 0;
        health += change;
        if (wasAlive && health <= 0)
        {
            Die();
        }
    }

    protected virtual void Die()
    {
        board.Remove(this, false);
    }
}
