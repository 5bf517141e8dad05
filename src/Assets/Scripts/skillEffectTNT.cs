/*
 * A TNT object in the world that goes off on its first trigger or collision contact. It stops its
 * rigidbody, plays the explosion sound and spawns a half-scale explosion that reports back to it.
 * It also spawns a 2D screen effect that tracks it. The activated flag ignores further contacts
 * until resetObject clears it along with the spawned instances. The object hands itself back to
 * objectRecycleManager when the explosion reports completion or a round restarts.
 */
using UnityEngine;

public class skillEffectTNT : MonoBehaviour
{
    /* Skill UI Effect Refs */
    public AudioClip Audio_Explode;
    public skillEffect2DController skillUse2DEffectRef;
    private skillEffect2DController active2DEffectSkillInst;  

    public GameObject ExplodePrefab;
    private GameObject ExplodeInst;

    public ObjectRecycler recylerControl;

    /// <summary>
    /// Latches on the first contact so later triggers or collisions can't spawn a second explosion.
    /// </summary>
    private bool activated = false;
    private EZAnimation animInst;

	void Start()
	{
        EventManager.OnRestartRound += OnRestartRoundHazard;
	}

	/// <summary>
	/// Stops the animation, then destroys the explosion and the 2D effect. The effect's
	/// DestroyObject runs before its GameObject is destroyed, so its animations are stopped first.
	/// Finally the object is re-armed for reuse.
	/// </summary>
	public void resetObject()
	{
        if (animInst != null)
        {
            animInst.Stop();
            animInst = null;
        }

        if (ExplodeInst != null)
		{
			Destroy(ExplodeInst);
			ExplodeInst = null;
		}

        if (active2DEffectSkillInst != null)
        {
            active2DEffectSkillInst.DestroyObject();
            Destroy(active2DEffectSkillInst.gameObject);
            active2DEffectSkillInst = null;
        }

        activated = false;
    }

    void OnTriggerEnter(Collider collider)
    {
        if (activated)
            return;

        respondToCollision(collider.gameObject);
    }

	void OnCollisionEnter(Collision collision)
	{
        if (activated)
            return;

        respondToCollision(collision.gameObject);
	}

    private void respondToCollision(GameObject obj)
    {
        activated = true;

        rigidbody.velocity = Vector3.zero;

        if (ExplodePrefab != null)
        {
			runnerController.instance.PlayMyClipAtPoint(Audio_Explode, rigidbody.position, 1.0f);
            ExplodeInst = (GameObject)Instantiate(ExplodePrefab, rigidbody.position, Quaternion.identity);
            ExplodeInst.transform.localScale = Vector3.one * 0.5f;
			// The explosion gets a reference back to this object, so it can report completion,
			// which leads to ExplosionComplete.
			ExplodeInst.GetComponent<SkillEffectExplosion>().controller = this;
        }

        if (skillUse2DEffectRef != null)
        {
            active2DEffectSkillInst = (skillEffect2DController)Instantiate(skillUse2DEffectRef);
            // Passing this GameObject makes the screen effect read the rigidbody of this object.
            active2DEffectSkillInst.SetTrackingObject(gameObject);
        }
    }

    public void ExplosionComplete()
    {
        objectRecycleManager.FreeUpTNT(this);
    }

    private void OnRestartRoundHazard()
    {
        objectRecycleManager.FreeUpTNT(this);
    }
}
