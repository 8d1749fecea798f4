/*
 * A floor trap stepped once per post-move update. It arms when something stands on it and fires
 * two updates later, damaging whatever occupies the cell at that moment.
 */
using UnityEngine;

public class SpikedFloor : BoardObject , INonPhysical
{
    [SerializeField]
    private Transform spikesIn;
    [SerializeField]
    private Transform spikesOut;
    [SerializeField]
    private AudioClip spikeSound;
    [SerializeField]
    private int damage = 1;
    private int standOnCounter = -2;

    public bool UpdatePreMove()
    {
        return true;
    }

    public bool UpdatePostMove()
    {
        // Counter trace: armed at 1, then 0 (spikes still in), then -1 (spikes out, sound,
        // damage), then -2 (spikes in again). The next update checks for an occupant anew.
        if (standOnCounter <= -2)
        {
            standOnCounter = board.At(X, Y) != null ? 1 : -2;
            return true;
        }
        standOnCounter--;
        if (standOnCounter == -1)
        {
            AudioSource.PlayClipAtPoint(spikeSound, Vector3.zero);
            board.Shake(0.10f);
        }
        
        bool spikeOn = standOnCounter == -1;
        spikesOut.gameObject.SetActive(spikeOn);
        spikesIn.gameObject.SetActive(!spikeOn);
        if (spikeOn)
        {
            var destroyableBoardObject = board.At(X, Y) as DestroyableBoardObject;
            if (destroyableBoardObject != null)
            {
                destroyableBoardObject.ChangeHealth(-damage);
            }
            board.Shake(0.15f);
        }

        return true;
    }
}
