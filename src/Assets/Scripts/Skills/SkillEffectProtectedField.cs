/*
 * Turns each collision or trigger contact, on entry and on every stay step, into a hazard check.
 * An active hazardController that is not activated is reported through runnerController.instance
 * and then told it was destroyed. Subclasses can override the callbacks or respondToCollision.
 */
using UnityEngine;

public class SkillEffectProtectedField : MonoBehaviour {
	
	
	protected virtual void OnCollisionEnter(Collision collision) {
		respondToCollision(collision.gameObject);
		
	}
	
	protected virtual void OnTriggerEnter (Collider collider) {
		respondToCollision(collider.gameObject);
		
	}
	
	protected virtual void OnTriggerStay(Collider collider) {
		respondToCollision(collider.gameObject);
		
	}
	
	protected virtual void OnCollisionStay(Collision collision) {
		respondToCollision(collision.gameObject);
		
	}
	
	protected virtual void respondToCollision (GameObject go) {
		// check object is a "enemy" type hazard game object
		hazardController enemyController = go.GetComponent<hazardController>();
		
		if (enemyController != null) {
			if (enemyController.gameObject.activeInHierarchy) {
				if (!enemyController.getIsActivated()) {

					runnerController.instance.reportHazardDestroyed(enemyController.hazardType);
					enemyController.destroyed();
				}

			}
		}
		
	}
}
