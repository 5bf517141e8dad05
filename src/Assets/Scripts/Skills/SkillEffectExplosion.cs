/*
 * Grows and spins the explosion each physics step and fades its child past scale 2.5. At scale 3
 * it reports completion to its TNT controller. Hazards it touches while growing go through the
 * inherited collision checks.
 */
using UnityEngine;

public class SkillEffectExplosion : SkillEffectProtectedField {
	
	public GameObject explosionChild;
	public skillEffectTNT controller;


	private bool complete = false;
	private Vector3 randomRotation;

	private float scaleSPeed = 10f;
	private float rotationSpeed = 5f;

	
	void Start () {
		randomRotation = Random.onUnitSphere*rotationSpeed;
	}

	void FixedUpdate () {
		// The complete flag stops growth and also stops ExplosionComplete from being called twice.
		if (complete)
			return;

		transform.Rotate(randomRotation);
		
		transform.localScale += new Vector3(scaleSPeed*Time.deltaTime,scaleSPeed*Time.deltaTime,scaleSPeed*Time.deltaTime);
		
		if (transform.localScale.x > 2.5f) {
			float newAlpha = scaleSPeed*Time.deltaTime;
			Material mat = explosionChild.renderer.material;
			Color newAlphaCol = new Color(mat.color.r,mat.color.g,mat.color.b,mat.color.a-newAlpha);
			explosionChild.renderer.material.color = newAlphaCol;
		}

		if (transform.localScale.x > 3f) {
			complete = true;
			controller.ExplosionComplete();
		}
	}


}
