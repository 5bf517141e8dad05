using UnityEngine;
using System.Collections.Generic;

public class skillBaseClass : MonoBehaviour {
	
	public class Skilldata
	{
		public int requiredMadnessTier;
		public int unlockLevelTarget;
		public int displaySortOrder;
		public int baseGoldCost = 10;
		public int goldCost = 10;
		public int numTiers = 3;
		public string[] skillName = new string[3];
		public string[] description = new string[3];
		public string subUnlockDescription = string.Empty;
		public List<skillTypes> dependancies = new List<skillTypes>();
		public List<skillTypes> mutualExlusions = new List<skillTypes>();
		
		public Skilldata(string[] names, string[] descriptions, int reqMadnessTier)
		{
			requiredMadnessTier = reqMadnessTier;
			skillName = names;
			description = descriptions;
		}
	}

	public runnerController runnerCtrl;
	public skillController skillCtrl;
	public roundController roundCtrl;
	public UIButton skillButton;
	public UIProgressArc activeBar;
	public UIProgressArc rechargeBar;
	public UIButton progressStroke;
	public UIButton progressEdgeStroke;
	public GameObject progressEdgeStrokeHolder;
	public GameObject skillUseEffectRef;
	public skillEffect2DController skillUse2DEffectRef;
	protected skillEffect2DController	active2DEffectSkillInst;
	public AudioClip sfxSkillRecharge;
	public AudioClip sfxSkillActivate;
	public AudioClip sfxSkillUse;
	public AudioClip sfxSkillCustomEffect;
	public Skilldata skilldetails = new Skilldata(new string[3] { "NAME A", "NAME B", "NAME C" }, new string[3] { "SKILL DESCRIPTION DETAILS A", "SKILL DESCRIPTION DETAILS B", "SKILL DESCRIPTION DETAILS C" }, 1);
	public UIButton[] skillTierIcons = new UIButton[4];
	public skillState currentState = skillState.active;
	public skillTypes type;
	public skillTiers currentTier;
	public skillActivationType usingMeterType;
	public bool showUIElements = true;
	public static float rechargeRateMultiplier = 1.0f;
	protected float currentCharge;
	protected float rechargeRate = 1.0f;
	protected float usingRate = 1.0f;
	protected float warningChargeStart = 0.3f;
	
	private bool warningFlashing;
	private bool hasStarted = false;
	
	public enum skillTypes
	{
		none,
		tnt,
		airJump,
		airWalker,
		forcefield,
		speedBoost,
		slowTime,
		madnessPulse,
		alchemy
	}
	
	public enum skillActivationType
	{
		chargeDown,
		setToZero,
		chargeDownByEvent,
	}
	
	public enum skillTiers
	{
		zero,
		one,
		two,
		three,
		four,
		five
	}
	
	public enum skillState
	{
		locked,
		active,
		isUsing,
		recharging,
		disabled,
		paused,
	}
	
	#region Setup Methods

	// Initialization.
	protected virtual void Start()
	{
		runnerCtrl = runnerController.instance;
		roundCtrl = roundController.instance;
		this.performSetup();
		this.hasStarted = true;
	}

	/// <summary>
	/// We must ensure that performSetup is called after the first game start because this will happen not in Start() but in OnEnable() always.
	/// </summary>
	protected virtual void OnEnable()
	{
		if(hasStarted)
			performSetup();
	}

	public void performSetup()
	{
		if(skillCtrl == null)
		{
			skillCtrl = skillController.instance;
		}

		if(!hasStarted)
			SetupEventSubscription();

		if(!checkIsUnlocked())
		{
			SetupEventSubscriptionUnlocks();
		}
		else
		{
			setSkillToMadnessTier();
		}

		updateSkillIconsState();

		RunTierUpdates();
	}

	/// <summary>
	/// Registers Skill Events
	/// </summary>
	protected virtual void SetupEventSubscription()
	{
		EventManager.OnChangeActiveSkill += OnChangeActiveSkillSkill;
		EventManager.OnUpgradeSkill += OnUpgradeSkillSkill;
		EventManager.OnEndRound += OnEndRoundSkill;
		EventManager.OnRestartRound += OnRestartRoundSkill;
		
		EventManager.OnCharacterCreated += OnCharacterCreatedSkill;
		EventManager.OnPlayerDie += OnPlayerDieSkill;
		EventManager.OnPauseRound += OnPauseRoundSkill;
		EventManager.OnUnPauseRound += OnUnPauseRoundSkill;
		
		EventManager.OnSkillRenderedInactive += OnSkillRenderedInactiveSkill;
		EventManager.OnSkillRenderedActive += OnSkillRenderedActiveSkill;
	}

	/// <summary>
	/// Registers Unlocks Events
	/// </summary>
	protected virtual void SetupEventSubscriptionUnlocks()
	{
		EventManager.OnPlayerLevelUp += HandleOnPlayerLevelUpSkill;
	}

	protected virtual void HandleOnPlayerLevelUpSkill(int currentLevel)
	{
		// Only unlock the skill if it hasn't been unlocked before.
		if (currentLevel >= skilldetails.unlockLevelTarget)
		{
			string skillType = System.Enum.GetName(typeof(skillBaseClass.skillTypes), (int)type);

			// Check if the skill is already unlocked so we don't add to the queue twice or initialize the skill twice
			if(!gameController.retreiveSkillIsUnlocked(skillType))
			{
				gameController.saveSkillData(skillType, 1);
				this.skillUnlocked();
			}
		}
	}
	
	protected virtual void skillUnlocked()
	{
		itemUnlocksManager.instance.addUnlockedSkillToQue(type);
	}
	
	#endregion Setup Methods
	
	#region Properties
	
	// Gets the total recharge time for the skill in its current tier.
	public float getSkillTotalRechargeTime()
	{
		setSkillToMadnessTier();
		RunTierUpdates();
		
		float time = 1f / rechargeRate;
		return time;
	}
	
	// Gets the total using time for the skill in its current tier.
	public float getSkillTotalUsingTime()
	{
		setSkillToMadnessTier();
		RunTierUpdates();
		
		float time = 1f / usingRate;
		return time;
	}
	
	// Gets the skill description.
	public virtual string getSkillDescription()
	{
		return skilldetails.description[0];
	}

	// Gets a custom context-specific string based on the tier.
	public virtual string getSkillRankCustomString()
	{
		setSkillToMadnessTier();
		RunTierUpdates();
		
		float skillRunTime = 1f / usingRate;
		string skillTimeStr = "DURATION: " + skillRunTime.ToString("n1");
		return skillTimeStr;
	}

	// Resets the skill.
	protected virtual void ResetSkill()
	{
		this.currentTier = skillTiers.zero;
		this.currentState = skillState.locked;
		this.updateSkillIconsState();
		
		this.Remove2DSkillEffect();
		this.stopSkillFlashWarning();
	}

#region Skill Effects
	private void AnimateOutActiveSKill()
	{
		this.skillButton.transform.localScale = Vector3.zero * 0.3f;
		this.skillButton.Hide(false);
		
		AnimateScale.Do( this.skillButton.gameObject,
		                 EZAnimation.ANIM_MODE.By,
		                 Vector3.one * 0.2f,
		                 Vector3.one,
		                 EZAnimation.elasticOut,
		                 0.8f );
	}
#endregion Skill Effects
	
	#endregion Properties

	// Sets the skill to the active state.
	public void SetSkillActive()
	{
		if(this.currentState == skillState.isUsing)
		{
			this.isUsingSkillEnd();
		}
		
		this.currentState = skillState.active;
		
		setSkillToMadnessTier();
		
		// Flag if the player has this skill equipped at the max tier.
		if ((int)this.currentTier >= skillController.maxMadnessTier)
		{
			roundController.playerHasEquippedMaxTierSkill = 1;
		}
		
		updateSkillIconsState();
		RunTierUpdates();
	}

	// Sets the skill to the current madness tier.
	public void setSkillToMadnessTier()
	{
		int skillTierBasedOnMadness = skillController.activeMadnessTier - this.skilldetails.requiredMadnessTier + 1;

		if(skillTierBasedOnMadness > skillController.maxMadnessTier)
			skillTierBasedOnMadness = skillController.maxMadnessTier;
		else if(skillTierBasedOnMadness < 0)
			skillTierBasedOnMadness = 0;
		
		this.currentTier = (skillBaseClass.skillTiers)(skillTierBasedOnMadness);
	}

	// Get the gold cost of the specified skill.
	public virtual int getGoldCost()
	{
		return this.calculateGoldCost();
	}

	#region Unlockables
	// Calculates the cost of the specified skill.  This increases by the base cost per playerLevel difference.
	protected virtual int calculateGoldCost()
	{
		playerXPController.levelData levelData = playerXPController.getPlayerCurrentLevel();
		
		// Get the difference in player level vs skill unlock level
		int levelDiff = skilldetails.unlockLevelTarget - levelData.level;
		levelDiff = levelDiff < 0 ? 0 : levelDiff;
		
		// Find cost
		int cost = (int)Mathf.Ceil(skilldetails.baseGoldCost + (levelDiff * skilldetails.baseGoldCost));

		return cost;
	}

	public virtual string getUnlockConditionInfo()
	{
		return string.Concat("[#f5a0ff]Reach [#FFFFFF]Level ", this.skilldetails.unlockLevelTarget, " [#f5a0ff]to unlock this skill ", this.skilldetails.subUnlockDescription );
	}
	#endregion Unlockables

	#region Skill Checks
	// Checks if the skill is unlocked.
	public virtual bool checkIsUnlocked()
	{
		if (gameController.retreiveSkillIsUnlocked(System.Enum.GetName(typeof(skillTypes), (int)this.type)))
		{
			return true;
		}

		return false;
	}

	public List<skillTypes> getSkillDependancyList()
	{
		return skilldetails.dependancies;
	}

	// Checks if the skill is available.
	public bool checkIsSkillAvailable(skillController skillCtrlRef)
	{
		int i;
		// Check the mutual exclusions
		for (i = 0; i < this.skilldetails.mutualExlusions.Count; i++)
		{
			int result = skillCtrlRef.checkPlayerHasSkill(this.skilldetails.mutualExlusions[i]);
			if (result > 0) 
			{
				return false;
			}
		}

		// Check the set skill dependencies
		for (i = 0; i < this.skilldetails.dependancies.Count; i++)
		{
			int result = skillCtrlRef.checkPlayerHasSkill(this.skilldetails.dependancies[i]);
			if (result < 1) 
			{
				return false;
			}
		}

		return true;
	}

	// Checks if not mutual with the specified skill.
	public bool checkNotMutualWithSkill(skillController skillCtrlRef, skillTypes skillToCheckAgainst)
	{
		// Check the mutual exclusions
		for (int i = 0; i < this.skilldetails.mutualExlusions.Count; i++)
		{
			if (this.skilldetails.mutualExlusions[i] == skillToCheckAgainst) 
			{
				return false;
			}					
		}

		return true;
	}
	
	// Checks if the skill has been acquired.
	public bool checkIsAcquired()
	{
		if (checkIsUnlocked())
		{
			return true;
		}

		return false;
	}

	// Checks if the upgradeTier is greater than num tiers for the skill.
	public bool IsSkillUpgradeAtMaxTier(int upgradeTier)
	{
		if (upgradeTier >= this.skilldetails.numTiers)
			return true;

		return false;
	}

	// Checks if currentTier is greater than num tiers for the skill.
	public bool IsSkillAtMaxTier()
	{
		if ((int)this.currentTier >= this.skilldetails.numTiers)
			return true;
		
		return false;
	}

	#endregion Skill Checks

	public virtual void RunTierUpdates() { }
	
	#region Skill State
	
	// Updates the skill icons states.
	public virtual void updateSkillIconsState()
	{
		// If we can show UI elements, and the current skill is selected, and the skill has been unlocked, show the tiers.
		if(this.showUIElements && skillController.currentActiveSkill == this.type && this.currentState != skillState.locked)
		{
			this.skillButton.gameObject.SetActive(true);
			this.skillButton.Hide(false);
			this.skillTierIcons[0].Hide(true);
			this.skillTierIcons[1].Hide(true);
			this.skillTierIcons[2].Hide(true);
			this.skillTierIcons[3].Hide(true);

			int tier = (int)this.currentTier;
			
			switch(tier)
			{
				case 2: this.skillTierIcons[0].Hide(false); break;
				case 3: this.skillTierIcons[1].Hide(false); break;
				case 4: this.skillTierIcons[2].Hide(false); break;
				case 5: this.skillTierIcons[3].Hide(false); break;
			}

		}
		// We can't show UI elements, or the current skill is not selected, or the skill has not been unlocked, don't show any tiers.
		else
		{
			this.skillTierIcons[0].Hide(true);
			this.skillTierIcons[1].Hide(true);
			this.skillTierIcons[2].Hide(true);
			this.skillTierIcons[3].Hide(true);
			
			if(this.activeBar != null)
				this.activeBar.Hide(true);
			
			if(this.rechargeBar != null)
				this.rechargeBar.Hide(true);

			this.progressStroke.Hide(true);
			this.progressEdgeStroke.Hide(true);
			this.skillButton.gameObject.SetActive(false);

			this.skillButton.Hide(true);
		}
	}

	public static void modifySkillRechargeMult(float val)
	{
		rechargeRateMultiplier *= val;
	}

	#endregion Skill State
	
	protected virtual void FixedUpdate()
	{
	}

	// Update is called once per frame.
	protected virtual void Update()
	{
		this.runOngoingSkillUseEffect();

		switch(this.currentState)
		{
			case skillState.active:
			{
				if(this.showUIElements)
				{
					if(!this.rechargeBar.IsHidden())
						this.rechargeBar.Hide(true);

					if(!this.activeBar.IsHidden())
						this.activeBar.Hide(true);

					if(!this.progressStroke.IsHidden())
						this.progressStroke.Hide(true);

					if(!this.progressEdgeStroke.IsHidden())
						this.progressEdgeStroke.Hide(true);

					if(!this.skillButton.controlIsEnabled)
						this.skillButton.controlIsEnabled = true;
				}
				break;
			}

			case skillState.isUsing:
			{
				if(this.showUIElements)
				{
					if(this.activeBar.IsHidden())
						this.activeBar.Hide(false);

					if(this.progressStroke.IsHidden())
						this.progressStroke.Hide(false);

					if(this.progressEdgeStroke.IsHidden())
						this.progressEdgeStroke.Hide(false);

					if(!this.rechargeBar.IsHidden())
						this.rechargeBar.Hide(true);

					if(this.skillButton.controlIsEnabled)
						this.skillButton.controlIsEnabled = false;
				}
				
				this.isUsingSkill();
				this.UpdateUsingMeter();
				break;
			}

			case skillState.recharging:
			{
				if(this.showUIElements)
				{
					if(this.rechargeBar.IsHidden())
						this.rechargeBar.Hide(false);

					if(this.progressStroke.IsHidden())
						this.progressStroke.Hide(false);

					if(this.progressEdgeStroke.IsHidden())
						this.progressEdgeStroke.Hide(false);

					if(!this.activeBar.IsHidden())
						this.activeBar.Hide(true);

					if(this.skillButton.controlIsEnabled)
						this.skillButton.controlIsEnabled = false;
				}
				
				this.rechargeSkill();
				break;
			}

			case skillState.disabled:
			{
				if(this.showUIElements)
				{
					if(!this.rechargeBar.IsHidden())
						this.rechargeBar.Hide(true);
					
					if(!this.activeBar.IsHidden())
						this.activeBar.Hide(true);

					if(!this.progressStroke.IsHidden())
						this.progressStroke.Hide(true);

					if(!this.progressEdgeStroke.IsHidden())
						this.progressEdgeStroke.Hide(true);

					if(this.skillButton.controlIsEnabled)
						this.skillButton.controlIsEnabled = false;
				}
				break;
			}
			
			case skillState.paused:
			{
				if(this.showUIElements)
				{
					if(!this.rechargeBar.IsHidden())
						this.rechargeBar.Hide(true);
					
					if(!this.activeBar.IsHidden())
						this.activeBar.Hide(true);

					if(!this.progressStroke.IsHidden())
						this.progressStroke.Hide(true);

					if(!this.progressEdgeStroke.IsHidden())
						this.progressEdgeStroke.Hide(true);

					if(this.skillButton.controlIsEnabled)
						this.skillButton.controlIsEnabled = false;
				}
				break;
			}
		}
	}
	
	// Used for 'custom effect' control.
	public virtual void activateExtraControl()
	{
		
	}

	#region Activation Methods

	// Activates the skill.
	public virtual void activateSkill()
	{
		if(this.currentState != skillState.active || this.runnerCtrl.currentBehaviour == runnerController.behaviourTypes.dying)
		{
			return;
		}

		if (this.currentState == skillState.locked || this.currentTier == skillTiers.zero)
		{
			return;
		}

		this.playSFX(this.sfxSkillUse);
		
		switch(this.usingMeterType)
		{
			case skillActivationType.chargeDown:
			{
				this.currentState = skillState.isUsing;
				this.currentCharge = 1f;
				break;
			}

			case skillActivationType.chargeDownByEvent:
			{
				this.currentState = skillState.isUsing;
				this.currentCharge = 1f;
				break;
			}
			
			case skillActivationType.setToZero:
			{
				this.isUsingSkillEnd();
				break;
			}
		}
		
		if(this.runnerCtrl.currentBehaviour != runnerController.behaviourTypes.dying)
		{
			EventManager.instance.DispatchOnSkillUsed(this.type);

			this.Add2DSkillEffect();
			this.warningFlashing = false;
			this.useSkill();
		}
	}

	protected virtual void Add2DSkillEffect()
	{
		this.Remove2DSkillEffect();
		
		if(this.skillUse2DEffectRef != null)
		{
			this.active2DEffectSkillInst = (skillEffect2DController)Instantiate(this.skillUse2DEffectRef);
			this.active2DEffectSkillInst.SetTrackingObject(this.runnerCtrl.gameObject);
		}
	}
	
	protected virtual void Remove2DSkillEffect()
	{
		if(this.active2DEffectSkillInst != null)
		{
			this.active2DEffectSkillInst.DestroyObject();
			Destroy(this.active2DEffectSkillInst.gameObject);
			this.active2DEffectSkillInst = null;
		}
	}
	
	// Uses the skill.
	public virtual void useSkill()
	{
	}
	
	// Runs a skill effect that needs to be run after the skill has been activated while it's also being used.
	public virtual void runOngoingSkillUseEffect()
	{
	}

	// Skill is recharging.
	public virtual void rechargeSkill()
	{
		this.currentCharge += Time.deltaTime * this.rechargeRate * rechargeRateMultiplier;
		this.rechargeBar.Value = this.currentCharge;
		this.updateEdgeStroke();
		
		if(this.currentCharge >= 1f)
		{
			this.rechargeSkillEnd();
		}
	}

	// Skill has finished recharging.
	protected virtual void rechargeSkillEnd()
	{
		this.currentCharge = 1f;
		
		// Remove the 2d effect.
		this.Remove2DSkillEffect();
		
		// Set the state to active, play the sfx.
		this.currentState = skillState.active;
		this.playSFX(this.sfxSkillActivate);
	}

	// Skill is using.
	public virtual void isUsingSkill()
	{
		if(this.usingMeterType == skillActivationType.chargeDown)
		{
			this.currentCharge -= Time.deltaTime * this.usingRate;
		}
	}

	// Skill is using end.
	protected virtual void isUsingSkillEnd()
	{
		this.currentState = skillState.recharging;
		this.Remove2DSkillEffect();
		
		this.currentCharge = 0f;
		
		// Stop the warning flash, play rechage sfx.
		this.stopSkillFlashWarning();
		this.playSFX(this.sfxSkillRecharge);
	}

	// Skill is using pause.
	protected virtual void isUsingSkillPause()
	{
		this.currentState = skillState.paused;
		this.Remove2DSkillEffect();

		this.stopSkillFlashWarning();
	}

	// Skill is using resume.
	protected virtual void isUsingSkillResume()
	{
		this.currentState = skillState.isUsing;
		this.Add2DSkillEffect();
	}
	
	// Updates the using UI meter.
	protected virtual void UpdateUsingMeter()
	{
		if(this.showUIElements)
			this.activeBar.Value = this.currentCharge;

		this.updateEdgeStroke();
		
		if(this.currentCharge <= 0f)
		{
			this.isUsingSkillEnd();
		}
		else if(this.currentCharge <= this.warningChargeStart)
		{
			this.startSkillFlashWarning();
		}
	}

	// Updates the edge stroke data.
	private void updateEdgeStroke()
	{
		this.progressEdgeStrokeHolder.transform.localRotation = Quaternion.AngleAxis( (-134f * this.currentCharge) + 112f, Vector3.forward);
	}

	// Starts the flash warning when the skill is about to expire.
	protected virtual void startSkillFlashWarning()
	{
		if(!this.warningFlashing)
		{
			EZAnimator.instance.Stop(this.progressStroke);
			this.warningFlashing = true;
		}
	}
	
	// Stops the flash warning.
	protected virtual void stopSkillFlashWarning()
	{
		EZAnimator.instance.Stop(this.progressStroke);
		this.progressStroke.SetColor(Color.white);
		this.warningFlashing = false;
	}

	#endregion Activation Methods
	
	#region Event Handlers
	
	// Called when the round has been restarted.
	private void OnRestartRoundSkill()
	{
		rechargeRateMultiplier = 1f;
		this.ResetSkill();
	}
	
	// Called when the round has ended.
	private void OnEndRoundSkill()
	{
		rechargeRateMultiplier = 1f;
		this.ResetSkill();
	}

	// Called when character is created.
	protected virtual void OnCharacterCreatedSkill(GameObject obj)
	{
		this.runnerCtrl = obj.GetComponent<runnerController>();
	}
	
	// Called when the skill mode is being exited.
	protected virtual void OnExitMadnessModeSkill()
	{

	}
	
	// Called when the skill mode is being entered.
	protected virtual void OnEnterMadnessModeSkill()
	{

	}
	
	// Called when the round is paused.
	protected virtual void OnPauseRoundSkill()
	{
		this.setSkillToMadnessTier();
	}
	
	// Called when the round is resumed.
	protected virtual void OnUnPauseRoundSkill()
	{
		this.setSkillToMadnessTier();
		this.updateSkillIconsState();
		RunTierUpdates();
	}

	// Called when the active skill is changed.
	protected virtual void OnChangeActiveSkillSkill(skillTypes skilltype)
	{
		if (this.type == skilltype)
		{
			this.showUIElements = true;

			// Show active state.
			SetSkillActive();
			AnimateOutActiveSKill();
		}
		else
		{
			this.ResetSkill();
			this.showUIElements = false;
		}

		this.updateSkillIconsState();
	}
	
	// Called when the skill is upgraded.
	protected virtual void OnUpgradeSkillSkill(skillTypes skilltype)
	{
		if (this.type == skilltype)
		{
			this.showUIElements = true;

			// Show active state.
			SetSkillActive();
		}
		else
		{
			this.showUIElements = false;
		}

		this.updateSkillIconsState();
	}
	
	// Called when a player dies.
	protected virtual void OnPlayerDieSkill()
	{
		this.Remove2DSkillEffect();
		
		if(this.currentState == skillState.isUsing)
		{
			SetSkillActive();
		}		
	}
	
	// Called when the skill is rendered inactive.
	protected virtual void OnSkillRenderedInactiveSkill()
	{
		if(this.currentState == skillState.isUsing)
		{
			this.isUsingSkillPause();
		}
	}
	
	// Called when the skill is rendered active again.
	protected virtual void OnSkillRenderedActiveSkill()
	{
		if(this.currentState == skillState.paused)
		{
			this.isUsingSkillResume();
		}
	}

	#endregion Event Handlers

	protected virtual void playSFX(AudioClip clip)
	{
		this.playSFX(clip, false);
	}
	
	protected virtual void playSFX(AudioClip clip, bool forcePlay)
	{
		if(clip != null)
		{
			if(this.showUIElements || forcePlay)
				AudioSource.PlayClipAtPoint(clip, Vector3.zero);
		}
	}
	
	public virtual void resetSkillData()
	{
		this.Remove2DSkillEffect();
		
		this.currentTier = skillTiers.zero;
		this.currentState = skillState.locked;
	}
}
