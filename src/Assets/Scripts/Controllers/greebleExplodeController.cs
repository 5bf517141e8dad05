/*
 * Pieces of an exploding prop that can be used again. Awake records each child's local position,
 * world rotation and local scale. Explode throws every child's rigidbody along z with random
 * scatter and spin. FixedUpdate ages the effect, shrinks the pieces after shrinkAge and hands the
 * effect back to objectRecycleManager at maxAge or when the round ends. resetObject puts the
 * recorded pose back and stops all motion so the effect can be reused.
 */
using UnityEngine;
using System.Collections.Generic;
public class greebleExplodeController : MonoBehaviour {
	
	public ObjectRecycler recylerControl;
	
	private List<GameObject> ExplosObjects;
	private List<Vector3> ExplosPosSetup;
	private List<Quaternion> ExplosRotSetup;
	private List<Vector3> ExplosScaleSetup;
	
	
	
	/// <summary>
	/// Ages in seconds: shrinking starts after 2 and the effect is freed at 3, so each piece loses
	/// about one unit of scale before release.
	/// </summary>
	private float shrinkAge = 2.0f;	
	private float maxAge = 3.0f;
	private float age;
	
	void Awake() {
		ExplosObjects = new List<GameObject>(this.transform.childCount);
		ExplosPosSetup = new List<Vector3>(this.transform.childCount);
		ExplosRotSetup = new List<Quaternion>(this.transform.childCount);
		ExplosScaleSetup = new List<Vector3>(this.transform.childCount);
		
		foreach (Transform child in transform) {
			ExplosObjects.Add(child.gameObject);
			ExplosPosSetup.Add(child.localPosition);
			ExplosRotSetup.Add(child.rotation);
			ExplosScaleSetup.Add(child.localScale);
		}
		
		EventManager.OnEndRound += OnEndRoundExplode;
	}
	
	/// <summary>
	/// val scales and signs the throw: 0.3 gives a forward speed of 3.6 plus up to 2.4 of random
	/// scatter, and -1 throws the pieces backwards.
	/// </summary>
	public void Explode(float val) {
		foreach( Transform child in transform) {
			child.rigidbody.velocity = val * (Vector3.forward*12 + Random.insideUnitSphere*8);
			child.rigidbody.AddTorque(Random.insideUnitSphere*Random.Range(200f,500f));
		}
	}
	
	public void Explode() {
		Explode(1);
	}
	
	public void reverseExplode() {
		Explode(-1);			
	}
	
	void FixedUpdate () {
		if (this.gameObject.activeInHierarchy) {
			if (age > shrinkAge) {
				foreach( Transform child in transform) {
					Vector3 v = child.transform.localScale;
					// Only x is checked, so shrinking stops on all three axes once x reaches zero
					// or below.
					if(v.x > 0) {
						child.transform.localScale-= new Vector3(1*Time.fixedDeltaTime,1*Time.fixedDeltaTime,1*Time.fixedDeltaTime);
					}
				}
			}
			age+=Time.fixedDeltaTime;
			if (age >= maxAge) {
				objectRecycleManager.FreeUpGreebleExplode(this);
			}
		}
	}
	
	public void resetObject() {
		age = 0.0f;
		// The recorded lists share one index per child, in the order Awake read them.
		for (int i = 0; i < ExplosObjects.Count; i++) {
			ExplosObjects[i].transform.localPosition = ExplosPosSetup[i];
			ExplosObjects[i].transform.rotation = ExplosRotSetup[i];
			ExplosObjects[i].transform.localScale = ExplosScaleSetup[i];
			ExplosObjects[i].rigidbody.velocity = Vector3.zero;
			ExplosObjects[i].rigidbody.angularVelocity = Vector3.zero;
		}
	}
	
	private void OnEndRoundExplode() {
		if (this.gameObject.activeInHierarchy) {
			objectRecycleManager.FreeUpGreebleExplode(this);
		}
	}
}
