/*
 * A checkpoint that counts only when a lap counter enters after its first checkpoint, or after the
 * boat has passed the start. It then disables its own trigger so it is collected once. Free
 * destroys the whole object instead of only its children.
 */
using UnityEngine;

public class SailboatBouyCastaway : SailboatBouyCheckpoint
{
    protected override void OnTriggerEnter(Collider collider)
    {
        SailboatLapCounter counter = collider.GetComponent<SailboatLapCounter>();
        if (counter != null)
        {
            if (counter.CurrentCheckpoint > 0 || counter.BoatPassedStart)
            {
                Rigidbody r = collider.attachedRigidbody;

                if (counter != null)
                    counter.OnCheckPoint(this);
                
                if (r.GetComponent<Boat>() || r.GetComponent<Plane>())
                    SailboatLevel.Current.OnCheckpoint(this);

                // With the collider off, no further trigger events arrive, so later entries are
                // ignored.
                this.collider.enabled = false;
            }
        }
    }

    public override void Free()
    {
        Destroy(gameObject);
    }
}
