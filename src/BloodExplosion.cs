using UnityEngine;

/// <summary>
/// The blood splash on a hit: a non-looping SpriteAnimation on this object.
/// </summary>
public class BloodExplosion : MonoBehaviour
{
    public void Hit()
    {
        gameObject.SetActive(true);
        GetComponent<SpriteAnimation>().Restart();
    }
}
