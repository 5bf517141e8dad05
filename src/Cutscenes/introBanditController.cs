/*
 * Moves a pooled intro bandit forward along z with a random size, speed and running phase. Once it
 * leaves the right of the main camera's view, it hides its model and dust, waits out dyingDuration
 * and hands itself back to objectRecycleManager. Round end hands it back at once, and performSetup
 * must run on each reuse.
 */
using UnityEngine;

public class introBanditController : MonoBehaviour {

	public ObjectRecycler recylerControl;

	public GameObject FBXRef;
	public ParticleEmitter dustCloud;

	private bool dieByDelay = false;

	private float speedMult = 11f;
	private float animationMult = 1f;
	private float speed = 1f;
	private float dyingDuration = 1.5f;

	// Use this for initialization
	void Start () {
		setupEventSubscriptions();
	}

	void setupEventSubscriptions(){

		EventManager.OnEndRound += OnEndRoundBandit;

	}


	public void performSetup(){

		float scale = Random.Range(0.85f,1.15f);
		transform.localScale = Vector3.one*scale;


		speed = Random.Range(1f,1.3f);
		base.animation["running"].time = Random.Range(0f, base.animation["running"].length);
		base.animation.Play("running");
		// Dividing by scale matches stride to size: scale 1.15 at speed 1.15 plays the run at 1.0
		// times.
		base.animation["running"].speed = speed/scale*animationMult;

		// This replaces the 1.5 default, so a reused bandit lingers 3 seconds out of view before
		// it is freed.
		dyingDuration = 3f;
		dieByDelay = false;


		dustCloud.emit = true;

		FBXRef.SetActive(true);
	
	}


	// Update is called once per frame
	void Update () {
		if(!dieByDelay){
			transform.position = new Vector3(transform.position.x, transform.position.y ,transform.position.z + speed*speedMult*Time.deltaTime);
			
			Vector3 posInViewport = Camera.main.WorldToViewportPoint(transform.position);
			// Viewport x above 1.1 is a tenth of the screen past the right edge.
			if(posInViewport.x > 1.1f){
				dieByDelay=true;

				dustCloud.emit = false;
				FBXRef.SetActive(false);
			}

		}
		else{
			dyingDuration -= Time.deltaTime;
			
			if(dyingDuration<=0){
				objectRecycleManager.FreeUpIntroBandit(this);
			}
		}

	}
	
	public void resetObject(){
		
		dustCloud.ClearParticles();
		dustCloud.emit = false;
		
		base.animation.Stop("running");
		
		
	}

	private void OnEndRoundBandit(){
	
			objectRecycleManager.FreeUpIntroBandit(this);

	}

}
