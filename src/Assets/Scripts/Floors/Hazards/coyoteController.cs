/*
 * A coyote hazard that waits on a platform until the runner comes close, then charges, turns,
 * leaps between platforms and slows the runner when it catches up. FixedUpdate moves the minimap
 * marker, brings the coyote back at the left screen edge once it falls far behind, runs one step
 * of the currentBehaviour state machine and shifts the camera while the coyote chases. Platform
 * origins are Vector2 values whose x is compared with world z and whose y is a world height.
 * offsetAddedToCamera records the camera shift applied so far, so it can be taken back later.
 * FixedUpdate does nothing until a runner reference arrives through setCharacterRef or the
 * character-created event.
 */
using System;
using UnityEngine;

public class coyoteController : hazardController
{
	/// <summary>
	/// States for the FixedUpdate machine; none matches no case in behaviourPattern, so a coyote in
	/// that state only changes through performSetup or the off-screen return in FixedUpdate.
	/// </summary>
	public enum coyoteBehaviour
	{
		none,
		standBy,
		beginCharge,
		chargeLeft,
		chargeRight,
		dying,
		jumping,
		turningRight,
		turningLeft,
	}

	public AudioClip Audio_CoyoteDie;

	public AudioClip Audio_CoyoteAttack;

	public AudioClip Audio_CoyoteTurn;

	public AudioClip Audio_CoyoteCharge;

	public UIButton UI_miniMapIconPrefab;

	private coyoteController.coyoteBehaviour currentBehaviour = coyoteController.coyoteBehaviour.standBy;

	private runnerController character;

	/// <summary>
	/// Seconds between the start of a death and the return of the coyote to the recycle pool.
	/// </summary>
	private float dyingDuration = 2f;

	/// <summary>
	/// Negative because a left charge moves toward lower z.
	/// </summary>
	private float chargeSpeed = -8f;

	private float runSpeedOffset = 3f;

	/// <summary>
	/// Distance before the end of the active platform at which a jump begins.
	/// </summary>
	private float jumpBeginOffset = 1.5f;

	/// <summary>
	/// Distance before the next platform's start used as that platform's edge when shaping the jump
	/// arc.
	/// </summary>
	private float jumpFutureOffset = 2f;

	public ParticleEmitter dustCloud;

	private float cameraOffsetZToAdd = 3f;

	/// <summary>
	/// Units per second the camera is shifted forward, capped in total by cameraOffsetZToAdd.
	/// </summary>
	private float cameraOffsetZStep = 8f;

	private float cameraOffsetRemoveZStep = 16f;

	/// <summary>
	/// The runner reaching this distance behind a standing coyote starts its charge.
	/// </summary>
	private float beginChargeDistance = 5.5f;

	private float beginDeathTime;

	private float runSpeed;

	/// <summary>
	/// x is the platform start in world z and y its height; width extends it along z.
	/// </summary>
	private Vector2 activePlatformOrigin;

	private float activePlatformWidth;

	private Vector2 futurePlatformOrigin;

	private float futurePlatformWidth;

	private Vector3 edgeA;

	private Vector3 contactPointA;

	private Vector3 edgeB;

	private Vector3 contactPointB;

	private float timeJumpDelta;

	private Vector3 jumpMoveDelta;

	private float offsetLeftFromEvdanor = -1.0f;

	private float offsetRightFromEvdanor = 8.0f;

	/// <summary>
	/// Net z shift this coyote has applied to the runner's camera; each add or remove updates it so
	/// the whole shift can be undone.
	/// </summary>
	public float offsetAddedToCamera;

	private float scareSpeedAdj = 5f;

	private float scareTime;

	/// <summary>
	/// Seconds over which the scare slowdown falls from scareSpeedAdj to zero.
	/// </summary>
	private float scareTimeMax = 2f;

	public Animation coyoteFBXRef;

	protected override void Start()
	{
		// The base start runs first; the looped run sound is then stopped so it only plays while
		// charging.
		base.Start();
		base.audio.Stop();
		UI_miniMapDisplay = objectRecycleManager.GetMiniMapCoyote();
		UI_miniMapDisplay.name = "miniMapCoyote";
		UI_miniMapDisplay.transform.parent = miniMapCtrl.transform;
		UI_miniMapDisplay.Hide(true);
		gameHUDController.instance.GameHudSpriteManager.AddSprite(UI_miniMapDisplay);
		// These handlers stay registered for the object's lifetime, so pooled reuse keeps
		// receiving round events.
		EventManager.OnUnPauseRound += OnUnPauseRoundCoyote;
		EventManager.OnPauseRound += OnPauseRoundCoyote;
		EventManager.OnEndRound += OnEndRoundCoyote;
		EventManager.OnCharacterCreated += OnCharacterCreatedCoyote;
	}

	/// <summary>
	/// Puts a pooled coyote back into its waiting state, facing toward lower z.
	/// </summary>
	public override void performSetup()
	{
		activated = false;
		offsetAddedToCamera = 0f;
		dustCloud.ClearParticles();
		dustCloud.emit = false;
		currentBehaviour = coyoteController.coyoteBehaviour.standBy;
		base.rigidbody.MoveRotation(Quaternion.LookRotation(-Vector3.forward));
		coyoteFBXRef.Play("Standing", PlayMode.StopAll);
	}

	/// <summary>
	/// Stops all motion and sound and hands back any camera shift before the object is reused.
	/// </summary>
	public void resetObject()
	{
		dustCloud.emit = false;
		base.audio.Stop();
		base.audio.volume = 0f;
		activated = false;
		scareTime = 0f;
		currentBehaviour = coyoteController.coyoteBehaviour.none;
		restoreRemainderCameraOffset();
		base.rigidbody.useGravity = false;
		base.rigidbody.velocity = Vector3.zero;
		base.rigidbody.angularVelocity = Vector3.zero;
		if (UI_miniMapDisplay != null)
		{
			UI_miniMapDisplay.Hide(true);
		}
	}

	public void setCharacterRef(runnerController evdanorRef)
	{
		character = evdanorRef;
	}

	public void setParentPlatformOriginWidth(Vector2 platformOrigin, float platformWidth)
	{
		activePlatformOrigin = platformOrigin;
		activePlatformWidth = platformWidth;
	}

	private void OnDisable()
	{
		if (UI_miniMapDisplay != null)
		{
			UI_miniMapDisplay.Hide(true);
		}
	}

	/// <summary>
	/// Per physics step: minimap marker, off-screen handling, one state step, then camera
	/// adjustment.
	/// </summary>
	private void FixedUpdate()
	{
		if (!base.gameObject.activeInHierarchy || !(character != null))
		{
			return;
		}
		Vector3 viewportPos = Camera.main.WorldToViewportPoint(base.transform.position);
		// In madness mode a coyote just past the left edge dies; the dying state then skips the
		// return-to-screen branch below.
		if (roundController.inMadnessMode && viewportPos.x < -0.05f && currentBehaviour != coyoteController.coyoteBehaviour.dying)
		{
			dieSilently();
		}
		// The marker is drawn no more than 3 units behind the runner, e.g. runner at z 50 and
		// coyote at 40 puts the marker at 47.
		float miniMapMinZ = character.rigidbody.position.z - 3f;
		float z = ((!(base.transform.position.z < miniMapMinZ)) ? base.transform.position.z : miniMapMinZ);
		if (currentBehaviour != coyoteController.coyoteBehaviour.dying)
		{
			if (UI_miniMapDisplay.IsHidden())
			{
				UI_miniMapDisplay.Hide(false);
			}
			miniMapCtrl.UpdateMiniMapPointDisplay(UI_miniMapDisplay, new Vector3(base.transform.position.x, base.transform.position.y, z));
		}
		else if (!UI_miniMapDisplay.IsHidden())
		{
			UI_miniMapDisplay.Hide(true);
		}
		dustCloud.transform.position = new Vector3(base.rigidbody.position.x, base.rigidbody.position.y, base.rigidbody.position.z);
		// A coyote well off the left edge of the view is moved onto the runner's platform just
		// inside the screen and set charging to the right.
		if (currentBehaviour != coyoteController.coyoteBehaviour.dying && viewportPos.x < -0.1f)
		{
			platformController currentPlatformFromPoint = roundController.instance.getCurrentPlatformFromPoint(character.rigidbody.position);
			if (currentPlatformFromPoint != null)
			{
				Vector3 platformViewportPos = Camera.main.WorldToViewportPoint(new Vector3(0f, currentPlatformFromPoint.platformOrigin.y, currentPlatformFromPoint.platformOrigin.x));
				Vector3 position = Camera.main.ViewportToWorldPoint(new Vector3(0.005f, platformViewportPos.y, Camera.main.transform.position.x));
				activePlatformOrigin = currentPlatformFromPoint.platformOrigin;
				activePlatformWidth = currentPlatformFromPoint.platformWidth;
				base.rigidbody.position = new Vector3(0f, currentPlatformFromPoint.platformOrigin.y, position.z);
				base.audio.Play();
				coyoteFBXRef["Running"].time = 0f;
				coyoteFBXRef.Play("Running");
				currentBehaviour = coyoteController.coyoteBehaviour.chargeRight;
				base.rigidbody.MoveRotation(Quaternion.LookRotation(Vector3.forward));
			}
		}
		if (character != null && base.gameObject.activeInHierarchy)
		{
			behaviourPattern();
		}
		// While the runner is ahead of a coyote chasing to the right, the camera is eased forward;
		// once the runner is behind it, the shift is eased back.
		if (character.transform.position.z > base.transform.position.z && (currentBehaviour == coyoteController.coyoteBehaviour.chargeRight || currentBehaviour == coyoteController.coyoteBehaviour.turningRight))
		{
			addToCameraOffset();
			return;
		}
		if (character.transform.position.z < base.transform.position.z)
		{
			removeFromCameraOffset();
		}
	}

	private void behaviourPattern()
	{
		switch (currentBehaviour)
		{
		case coyoteController.coyoteBehaviour.standBy:
			standByBehaviour();
			break;
		case coyoteController.coyoteBehaviour.beginCharge:
			beginChargeBehaviour();
			break;
		case coyoteController.coyoteBehaviour.chargeLeft:
			chargeLeftBehaviour();
			break;
		case coyoteController.coyoteBehaviour.chargeRight:
			chargeRightBehaviour();
			break;
		case coyoteController.coyoteBehaviour.turningLeft:
			turnBehaviour();
			break;
		case coyoteController.coyoteBehaviour.turningRight:
			turnBehaviour();
			break;
		case coyoteController.coyoteBehaviour.jumping:
			jumpingBehaviour();
			break;
		case coyoteController.coyoteBehaviour.dying:
			dyingBehaviour();
			break;
		}
	}

	/// <summary>
	/// With beginChargeDistance 5.5 and the coyote at z 20, the charge starts once the runner
	/// reaches z 14.5.
	/// </summary>
	private void standByBehaviour()
	{
		if (!(character != null) || roundController.forceCoyoteToSleep)
		{
			return;
		}
		float distancePastChargeStart = character.transform.position.z - (base.rigidbody.position.z - beginChargeDistance);
		if (!(distancePastChargeStart >= 0f))
		{
			return;
		}
		character.PlayMyClipAtPoint(Audio_CoyoteCharge, base.rigidbody.position, 1f);
		coyoteFBXRef.animation.Play("Attack");
		currentBehaviour = coyoteController.coyoteBehaviour.beginCharge;
	}

	/// <summary>
	/// Waits for the attack clip to finish before moving into the right turn.
	/// </summary>
	private void beginChargeBehaviour()
	{
		if (!coyoteFBXRef.isPlaying)
		{
			base.audio.Play();
			base.audio.volume = 1f;
			dustCloud.emit = true;
			currentBehaviour = coyoteController.coyoteBehaviour.turningRight;
			coyoteFBXRef.CrossFade("Turning", 0.1f);
		}
	}

	/// <summary>
	/// Turns back to the right once the runner is no more than 1 unit behind, or when the coyote
	/// reaches the start of its platform.
	/// </summary>
	private void chargeLeftBehaviour()
	{
		if (character.rigidbody.position.z > base.rigidbody.position.z + offsetLeftFromEvdanor && character.currentBehaviour != runnerController.behaviourTypes.dying)
		{
			coyoteFBXRef.CrossFade("Turning", 0.2f);
			base.audio.Stop();
			base.rigidbody.velocity = Vector3.zero;
			character.PlayMyClipAtPoint(Audio_CoyoteTurn, base.rigidbody.position, 1f);
			currentBehaviour = coyoteController.coyoteBehaviour.turningRight;
		}
		else if (base.rigidbody.position.z <= activePlatformOrigin.x)
		{
			character.PlayMyClipAtPoint(Audio_CoyoteTurn, base.rigidbody.position, 1f);
			coyoteFBXRef.CrossFade("Turning", 0.2f);
			base.audio.Stop();
			base.rigidbody.velocity = Vector3.zero;
			currentBehaviour = coyoteController.coyoteBehaviour.turningRight;
		}
		else
		{
			// Running animation speed follows the negative charge speed, 8 × 0.15 = 1.2 in
			// magnitude.
			base.rigidbody.velocity = Vector3.forward * chargeSpeed;
			base.rigidbody.MoveRotation(Quaternion.LookRotation(-Vector3.forward));
			coyoteFBXRef["Running"].speed = chargeSpeed * 0.15f;
		}
	}

	/// <summary>
	/// Turns left when the coyote is more than 8 units ahead of a living runner; otherwise it
	/// chases and checks for a jump.
	/// </summary>
	private void chargeRightBehaviour()
	{
		if (character.rigidbody.position.z < base.rigidbody.position.z - offsetRightFromEvdanor && character.currentBehaviour != runnerController.behaviourTypes.dying)
		{
			coyoteFBXRef.CrossFade("Turning", 0.2f);
			base.audio.Stop();
			base.rigidbody.velocity = Vector3.zero;
			character.PlayMyClipAtPoint(Audio_CoyoteTurn, base.rigidbody.position, 1f);
			currentBehaviour = coyoteController.coyoteBehaviour.turningLeft;
			return;
		}
		if (!roundController.inMadnessMode && character.currentBehaviour != runnerController.behaviourTypes.dying)
		{
			// Within 3 units the coyote matches the runner's speed and slows it; farther back it
			// runs 3 units per second faster to close the gap.
			float scareDistance = 3f;
			float distanceToCharacter = character.rigidbody.position.z - base.rigidbody.position.z;
			if (distanceToCharacter <= scareDistance)
			{
				runSpeed = character.rigidbody.velocity.z;
				scareEvdanor();
			}
			else
			{
				runSpeed = character.rigidbody.velocity.z + runSpeedOffset;
			}
		}
		else
		{
			// In madness mode or with the runner dying, speed decays by 2% each step.
			runSpeed *= 0.98f;
		}
		base.rigidbody.velocity = new Vector3(0f, 0f, runSpeed);
		float y = Mathf.Lerp(base.rigidbody.position.y, activePlatformOrigin.y, Time.fixedDeltaTime * 10f);
		base.rigidbody.position = new Vector3(base.rigidbody.position.x, y, base.rigidbody.position.z);
		base.rigidbody.MoveRotation(Quaternion.LookRotation(Vector3.forward));
		// Animation speed tracks run speed, e.g. runSpeed 10 plays the run at 1.5.
		coyoteFBXRef["Running"].speed = runSpeed * 0.15f;
		checkToJump();
	}

	/// <summary>
	/// The slowdown falls linearly with time spent close, e.g. 5 at first, 2.5 after 1 s and 0 from
	/// 2 s; scareTime is cleared only by resetObject and destroyed.
	/// </summary>
	private void scareEvdanor()
	{
		if (character.currentBehaviour == runnerController.behaviourTypes.running)
		{
			scareTime += Time.fixedDeltaTime;
			float speedChange = (0f - scareSpeedAdj) / scareTimeMax * scareTime + scareSpeedAdj;
			if (speedChange < 0f)
			{
				speedChange = 0f;
			}
			character.modifySpeed(speedChange * Time.fixedDeltaTime);
		}
	}

	/// <summary>
	/// Once the turn clip ends, restarts the run clip and faces the direction the turn state names.
	/// </summary>
	private void turnBehaviour()
	{
		if (!coyoteFBXRef.isPlaying)
		{
			base.audio.Play();
			coyoteFBXRef["Running"].time = 0f;
			coyoteFBXRef.Play("Running");
			if (currentBehaviour == coyoteController.coyoteBehaviour.turningLeft)
			{
				base.rigidbody.MoveRotation(Quaternion.LookRotation(-Vector3.forward));
				currentBehaviour = coyoteController.coyoteBehaviour.chargeLeft;
			}
			else
			{
				base.rigidbody.MoveRotation(Quaternion.LookRotation(Vector3.forward));
				currentBehaviour = coyoteController.coyoteBehaviour.chargeRight;
			}
		}
	}

	/// <summary>
	/// With a platform starting at 0 and 20 wide, the jump starts at z 18.5; with no next platform,
	/// the coyote stops and waits again.
	/// </summary>
	private void checkToJump()
	{
		if (!(base.rigidbody.position.z >= activePlatformOrigin.x + activePlatformWidth - jumpBeginOffset))
		{
			return;
		}
		platformController nextPlatformFromPoint = roundController.instance.getNextPlatformFromPoint(base.rigidbody.position);
		if (nextPlatformFromPoint != null)
		{
			futurePlatformOrigin = nextPlatformFromPoint.platformOrigin;
			futurePlatformWidth = nextPlatformFromPoint.platformWidth;
			coyoteFBXRef.Play("Jump");
			base.audio.Stop();
			timeJumpDelta = 0f;
			dustCloud.emit = false;
			// Jump geometry: takeoff at contactPointA, landing at the next platform's start, with
			// edgeA and edgeB marking where the arc peaks.
			jumpMoveDelta = new Vector2(base.rigidbody.position.z, base.rigidbody.position.y);
			edgeA = new Vector3(0f, activePlatformOrigin.y, activePlatformOrigin.x + activePlatformWidth);
			contactPointA = new Vector3(0f, activePlatformOrigin.y, activePlatformOrigin.x + activePlatformWidth - jumpBeginOffset);
			edgeB = new Vector3(0f, futurePlatformOrigin.y, futurePlatformOrigin.x - jumpFutureOffset);
			contactPointB = new Vector3(0f, futurePlatformOrigin.y, futurePlatformOrigin.x);
			currentBehaviour = coyoteController.coyoteBehaviour.jumping;
		}
		else
		{
			base.audio.Stop();
			base.rigidbody.velocity = Vector3.zero;
			coyoteFBXRef.CrossFade("Standing", 0.2f);
			currentBehaviour = coyoteController.coyoteBehaviour.standBy;
			base.rigidbody.MoveRotation(Quaternion.LookRotation(Vector3.forward));
		}
	}

	private void jumpingBehaviour()
	{
		performJumpMovement();
	}

	/// <summary>
	/// Moves the coyote in a straight line from A to B at runSpeed and adds the arc height from
	/// performJumpYOffset.
	/// </summary>
	private void performJumpMovement()
	{
		Vector3 normalized = (contactPointB - contactPointA).normalized;
		float magnitude = (contactPointB - contactPointA).magnitude;
		// The jump clip is scaled to last the whole flight, e.g. 6 units at runSpeed 12 takes 0.5
		// s, so a 1 s clip plays at speed 2.
		float jumpDuration = magnitude / runSpeed;
		coyoteFBXRef["Jump"].speed = coyoteFBXRef["Jump"].length / jumpDuration;
		jumpMoveDelta = contactPointA + normalized * timeJumpDelta * runSpeed;
		timeJumpDelta += Time.fixedDeltaTime;
		float yOffset = performJumpYOffset();
		base.rigidbody.position = new Vector3(base.rigidbody.position.x, jumpMoveDelta.y + yOffset, jumpMoveDelta.z);
		float distanceToLanding = Vector3.Distance(contactPointB, base.rigidbody.position);
		// Lands when within 0.05 units of B or once past B in z, so a large step cannot overshoot
		// the landing.
		if (!(distanceToLanding <= 0.05f) && !(base.rigidbody.position.z >= contactPointB.z))
		{
			return;
		}
		jumpToRun();
	}

	/// <summary>
	/// Gives a tent-shaped lift that peaks at the next platform's edge when jumping up and at the
	/// current platform's edge when jumping down.
	/// </summary>
	private float performJumpYOffset()
	{
		float yOffset = 0f;
		float angle = Vector3.Angle(contactPointB - contactPointA, Vector3.forward);
		// Steeper jumps rise higher, e.g. a rise of 3 over 4 units gives sin 0.6 and a peak of
		// 1.2.
		float arcHeight = Mathf.Abs(Mathf.Sin(angle * Mathf.Deg2Rad)) * 2f;
		if (contactPointA.y < contactPointB.y)
		{
			if (jumpMoveDelta.z < edgeB.z)
			{
				float span = edgeB.z - contactPointA.z;
				float progress = jumpMoveDelta.z - contactPointA.z;
				float progressPct = progress / span;
				yOffset = arcHeight * progressPct;
			}
			else
			{
				// Both span and progress are negative past the peak, so the fraction falls from 1
				// at the edge to 0 at B.
				float span = edgeB.z - contactPointB.z;
				float progress = jumpMoveDelta.z - contactPointB.z;
				float progressPct = progress / span;
				yOffset = arcHeight * progressPct;
			}
		}
		else if (jumpMoveDelta.z < edgeA.z)
		{
			float span = edgeA.z - contactPointA.z;
			float progress = jumpMoveDelta.z - contactPointA.z;
			float progressPct = progress / span;
			yOffset = arcHeight * progressPct;
		}
		else
		{
			float span = edgeA.z - contactPointB.z;
			float progress = jumpMoveDelta.z - contactPointB.z;
			float progressPct = progress / span;
			yOffset = arcHeight * progressPct;
		}
		return yOffset;
	}

	/// <summary>
	/// Snaps exactly onto the new platform's start and makes it the active platform before resuming
	/// the chase.
	/// </summary>
	private void jumpToRun()
	{
		base.audio.Play();
		dustCloud.emit = true;
		base.rigidbody.position = new Vector3(0f, futurePlatformOrigin.y, futurePlatformOrigin.x);
		activePlatformOrigin = futurePlatformOrigin;
		activePlatformWidth = futurePlatformWidth;
		currentBehaviour = coyoteController.coyoteBehaviour.chargeRight;
		coyoteFBXRef.Play("Running");
	}

	/// <summary>
	/// Hands back any camera shift while dying and recycles the object after dyingDuration.
	/// </summary>
	private void dyingBehaviour()
	{
		if (offsetAddedToCamera > 0f)
		{
			removeFromCameraOffset();
		}
		float timeDying = Time.time - beginDeathTime;
		if (timeDying >= dyingDuration)
		{
			DestroyObject();
		}
	}

	private void OnCollisionEnter(Collision collision)
	{
		respondToCollision(collision.gameObject);
	}

	private void OnTriggerEnter(Collider collider)
	{
		respondToCollision(collider.gameObject);
	}

	/// <summary>
	/// activated makes the response happen once. A hazard other than a rock or another coyote kills
	/// this coyote, brain bags are destroyed too, and items are removed. The runner is only hit
	/// when the coyote is not standing by.
	/// </summary>
	private void respondToCollision(GameObject go)
	{
		if (activated)
		{
			return;
		}
		hazardController hazard = go.GetComponent<hazardController>();
		if (hazard != null && hazard.hazardType != hazardController.hazardTypes.rock)
		{
			if (hazard.hazardType != hazardController.hazardTypes.coyote && base.gameObject.activeInHierarchy)
			{
				destroyed(true);
			}
			if (hazard.hazardType == hazardController.hazardTypes.brainBag && hazard.gameObject.activeInHierarchy)
			{
				hazard.destroyed();
			}
		}
		itemController item = go.GetComponent<itemController>();
		if (item != null)
		{
			item.DestroyItem();
		}
		if (currentBehaviour == coyoteController.coyoteBehaviour.standBy)
		{
			return;
		}
		runnerController runner = go.GetComponent<runnerController>();
		if (!(runner != null) || runner.currentBehaviour == runnerController.behaviourTypes.dying)
		{
			return;
		}
		activated = true;
		runner.hazardCollisionResponse(this);
		if (currentBehaviour != coyoteController.coyoteBehaviour.dying)
		{
			character.PlayMyClipAtPoint(Audio_CoyoteAttack, character.rigidbody.position, 1f);
		}
	}

	/// <summary>
	/// Like destroyed but with no death sound and a stronger backward and upward knock.
	/// </summary>
	public void dieSilently()
	{
		activated = true;
		base.audio.Stop();
		if (UI_miniMapDisplay != null)
		{
			UI_miniMapDisplay.Hide(true);
		}
		dustCloud.emit = false;
		beginDeathTime = Time.time;
		base.rigidbody.velocity = Vector3.zero;
		// Velocity change of about −8 to −3 in z-facing x and 8 to 13 upward, with a random spin.
		base.rigidbody.AddForce(new Vector3(-6f + UnityEngine.Random.Range(-2f, 3f), 10f + UnityEngine.Random.Range(-2f, 3f), 0f), ForceMode.VelocityChange);
		base.rigidbody.AddTorque(UnityEngine.Random.onUnitSphere * 150f);
		base.rigidbody.useGravity = true;
		coyoteFBXRef["Running"].speed = -0.75f;
		currentBehaviour = coyoteController.coyoteBehaviour.dying;
	}

	/// <summary>
	/// A coyote already dying or without a runner is ignored, so a death cannot restart.
	/// </summary>
	public override void destroyed(bool reverse)
	{
		if (currentBehaviour == coyoteController.coyoteBehaviour.dying || !(character != null))
		{
			return;
		}
		scareTime = 0f;
		activated = true;
		base.audio.Stop();
		character.PlayMyClipAtPoint(Audio_CoyoteDie, character.rigidbody.position, 1f);
		dustCloud.emit = false;
		beginDeathTime = Time.time;
		base.rigidbody.velocity = Vector3.zero;
		base.rigidbody.AddForce(new Vector3(-3f + UnityEngine.Random.Range(-2f, 3f), 4f + UnityEngine.Random.Range(-2f, 3f), 0f), ForceMode.VelocityChange);
		base.rigidbody.AddTorque(UnityEngine.Random.onUnitSphere * 150f);
		base.rigidbody.useGravity = true;
		coyoteFBXRef["Running"].speed = -0.75f;
		currentBehaviour = coyoteController.coyoteBehaviour.dying;
	}

	/// <summary>
	/// Returns the coyote to the recycle pool only while it is active in the hierarchy.
	/// </summary>
	public void DestroyObject()
	{
		if (UI_miniMapDisplay != null)
		{
			UI_miniMapDisplay.Hide(true);
		}
		base.audio.Stop();
		dustCloud.emit = false;
		if (base.gameObject.activeInHierarchy)
		{
			objectRecycleManager.FreeUpCoyote(this);
		}
	}

	private void restoreRemainderCameraOffset()
	{
		if (offsetAddedToCamera > 0f && character != null)
		{
			character.camCtrl.modifyCameraOffset(new Vector3(0f, 0f, offsetAddedToCamera));
			offsetAddedToCamera = 0f;
		}
	}

	/// <summary>
	/// Eases the camera back by up to 16 units per second, capped at the remaining shift so the
	/// total reaches zero.
	/// </summary>
	private void removeFromCameraOffset()
	{
		float step = cameraOffsetRemoveZStep * Time.fixedDeltaTime;
		if (offsetAddedToCamera < step)
		{
			step = offsetAddedToCamera;
		}
		if (offsetAddedToCamera < 0f)
		{
			offsetAddedToCamera = 0f;
		}
		if (offsetAddedToCamera > 0f)
		{
			if ((bool)character)
			{
				character.camCtrl.modifyCameraOffset(new Vector3(0f, 0f, step));
			}
		}
		offsetAddedToCamera -= step;
	}

	/// <summary>
	/// Shifts the camera toward lower z by up to 8 units per second until the total reaches 3, e.g.
	/// 0.16 per 0.02 s step, about 19 steps.
	/// </summary>
	private void addToCameraOffset()
	{
		float step = cameraOffsetZStep * Time.fixedDeltaTime;
		if (offsetAddedToCamera + step > cameraOffsetZToAdd)
		{
			step = cameraOffsetZToAdd - offsetAddedToCamera;
		}
		if (offsetAddedToCamera > cameraOffsetZToAdd)
		{
			offsetAddedToCamera = cameraOffsetZToAdd;
		}
		if (offsetAddedToCamera < cameraOffsetZToAdd && (bool)character)
		{
			character.camCtrl.modifyCameraOffset(new Vector3(0f, 0f, 0f - step));
		}
		offsetAddedToCamera += step;
	}

	private void OnCharacterCreatedCoyote(GameObject character)
	{
		if (character != null)
		{
			setCharacterRef(character.GetComponent<runnerController>());
		}
	}

	/// <summary>
	/// A missing sound setting counts as 1; the looped run sound resumes only while charging.
	/// </summary>
	private void OnUnPauseRoundCoyote()
	{
		float soundSetting = ((!PlayerPrefs.HasKey("sound")) ? 1f : PlayerPrefs.GetFloat("sound"));
		if (soundSetting > 0f)
		{
			if (currentBehaviour == coyoteController.coyoteBehaviour.chargeRight || currentBehaviour == coyoteController.coyoteBehaviour.chargeLeft)
			{
				base.audio.Play();
				return;
			}
		}
		base.audio.Stop();
	}

	private void OnPauseRoundCoyote()
	{
		base.audio.Stop();
	}

	private void OnEndRoundCoyote()
	{
		DestroyObject();
	}

	protected override void OnUseLifeContinueHarzard()
	{
		base.OnUseLifeContinueHarzard();
		if (base.gameObject.activeInHierarchy)
		{
			destroyed();
		}
	}
}
