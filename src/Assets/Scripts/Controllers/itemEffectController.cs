/*
 * Base for item and charm effects attached to the runner. Start subscribes to round events, claims
 * the HUD icon for the item's group and runs the tutorial hook. Round intro completion then calls
 * runItemEffect, which subclasses override to apply their change. Round end or restart
 * unsubscribes, leaving the effect inert, and consumeItem spends one of the item from the stash;
 * runnerCtrl comes from SetRunnerCtrl.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class itemEffectController : MonoBehaviour
{
	public itemStashClass.itemStashType itemType;
	public itemStashClass.activeItemEffectTypes itemEffect;
	public itemStashClass.itemGroup itemGroupType;
	
	protected runnerController runnerCtrl;
	protected gameHUDController gameHudCtrl;
	protected UIButton activeEffectIcon;

	//handle the base class create the visual effect..
	private Vector3 effectIconScale = Vector3.one;
	protected bool isFlashing;
	protected float flashingStartDelay;

	public itemEffectController ()
	{

	}

	// Use this for initialization
	protected virtual void Start ()
	{
		// Runs once per component; a subclass that overrides Start must call base, or nothing
		// subscribes and no icon is claimed.
		setupEventSubscriptions();
		addItemEffectIcon();
		runTutorialFudgeCode();
	}
	
	public virtual void updateSubElements()
	{
	}

	protected virtual void consumeItemByDelay()
	{
		// The coroutine is started by name, so the string must match consumeDelay exactly.
		StartCoroutine("consumeDelay");
	}

	private IEnumerator consumeDelay()
	{
		yield return new WaitForSeconds(2.0f);
		consumeItem();
	}
	
	protected virtual void addItemEffectIcon()
	{
		// The itemGroupType set here is also what removeItemEffectIcon and consumeItem switch on.
		itemGroupType = itemStashController.collectItemGroupType( itemType );
		activeEffectIcon = gameHUDController.instance.collectItemEffectIcon( itemGroupType );
		
		effectIconScale = Vector3.one;
		
		activeEffectIcon.gameObject.transform.localScale = Vector3.one;
	}
	
	protected virtual void removeItemEffectIcon()
	{
		this.stopIconFlashing();
		
		if(activeEffectIcon != null)
		{
			gameHUDController.instance.hideItemEffectIcon( itemGroupType );
		}
		
		activeEffectIcon = null;
	}
	
	protected virtual void startIconFlashing()
	{
		// isFlashing stops a second scale tween from being stacked on one that is already running.
		if(activeEffectIcon != null && isFlashing == false)
		{
			EZAnimator.instance.Stop(this.activeEffectIcon.gameObject);
			isFlashing = true;
			
			//perform this from 1.0 always...
			activeEffectIcon.gameObject.transform.localScale = Vector3.one;
			
			AnimateScale.Do( this.activeEffectIcon.gameObject, EZAnimation.ANIM_MODE.To,
			                effectIconScale, effectIconScale * 1.5f,
			                EZAnimation.linear, -0.2f, 0, null, null );
		}
	}
	
	protected virtual void stopIconFlashing()
	{
		this.isFlashing = false;
		
		if(activeEffectIcon != null)
		{
			EZAnimator.instance.Stop(this.activeEffectIcon.gameObject, true);
			activeEffectIcon.gameObject.transform.localScale = effectIconScale;
		}
	}
	
	protected virtual void performIconPulse()
	{
		if(activeEffectIcon != null)
	    {
			// Two chained tweens: the icon grows to 1.5× over 0.2 seconds, then the second tween,
			// delayed by 0.2 seconds, shrinks it back over 0.3.
			AnimateScale.Do( this.activeEffectIcon.gameObject, EZAnimation.ANIM_MODE.To,
			                effectIconScale, effectIconScale * 1.5f,
			                EZAnimation.linear, 0.2f, 0, null, null );
			
			AnimateScale.Do( this.activeEffectIcon.gameObject, EZAnimation.ANIM_MODE.To,
			                effectIconScale * 1.5f, effectIconScale,
			                EZAnimation.linear, 0.3f, 0.2f, null, null );
		}
	}
	
	public virtual void consumeItem()
	{
		// Only consumable items with stock left are touched.
		itemStashClass.itemData data = itemStashController.collectItemData(itemType);
		if (data.isConsumable && data.amount > 0)
		{
			data.amount--;

			// remove effect on last item...
			switch (itemGroupType)
			{
			// For charms and parchments, the runner's active slot is cleared only when this was
			// the last one and it is the active item, but the runner's active effect is removed
			// either way.
			case itemStashClass.itemGroup.charm:
				if (data.amount <= 0 && itemType == runnerController.activeCharmItem)
				{
					runnerController.activeCharmItem = itemStashClass.itemStashType.none;
				}
				runnerCtrl.removeActiveCharm();
				break;
			case itemStashClass.itemGroup.parchment:
				if (data.amount <= 0 && itemType == runnerController.activeParchmentItem)
				{
					runnerController.activeParchmentItem = itemStashClass.itemStashType.none;
				}
				runnerCtrl.removeActiveParchment();
				break;
			}
			gameController.instance.SaveActiveCharmHatItem();
			
			// At zero, the item is reset by its enum name so it can be bought again.
			if (data.amount <= 0) //0 is not there
			{
				string itemStr = System.Enum.GetName(typeof(itemStashClass.itemStashType), itemType);
				itemStashClass.resetItemForRePurchase(itemStr);
			}
			
			gameController.saveItemAmount( data.type );
		}
	}

	protected virtual void runTutorialFudgeCode()
	{
		//do nothing
	}
	
	protected virtual void runItemEffect()
	{}
	
	public void SetGameHudCtrl(gameHUDController ctrl)
	{
		this.gameHudCtrl = ctrl;
	}
	
	public void SetRunnerCtrl(runnerController ctrl)
	{
		this.runnerCtrl = ctrl;
	}
	
	protected virtual void FixedUpdate()
	{}

	/// <summary>
	/// Base effects always report that they are running; subclasses may override this.
	/// </summary>
	public virtual bool isItemRunningEffect()
	{
		return true;
	}

	public virtual void DestroyObject()
	{
		// Removing subscriptions a second time is harmless, since -= on an absent handler does
		// nothing.
		removeItemEffectIcon();
		removeEventSubscriptions();
	}
	
	/// <summary>
	/// Every handler added here must be removed in removeEventSubscriptions; subclasses extend both
	/// methods in pairs.
	/// </summary>
	protected virtual void setupEventSubscriptions()
	{
		EventManager.OnRoundIntroComplete += OnRoundIntroCompleteEffect;
		EventManager.OnRestartRound += OnRestartRoundItemEffect;
		EventManager.OnEndRound += OnEndRoundItemEffect;
		
		EventManager.OnEndTutorialModeMode += HandleOnEndTutorialModeMode;
	}
	
	protected virtual void removeEventSubscriptions()
	{
		EventManager.OnRoundIntroComplete -= OnRoundIntroCompleteEffect;
		EventManager.OnRestartRound -= OnRestartRoundItemEffect;
		EventManager.OnEndRound -= OnEndRoundItemEffect;
		
		EventManager.OnEndTutorialModeMode -= HandleOnEndTutorialModeMode;
	}

	protected virtual void OnRoundIntroCompleteEffect()
	{
		runItemEffect();
	}
	
	protected virtual void OnEndRoundItemEffect()
	{
		// Ending the round unsubscribes, so no later intro or round end reaches this effect.
		if(isFlashing)
		{
			stopIconFlashing();
		}
		
		removeEventSubscriptions();
	}
	
	private void OnRestartRoundItemEffect()
	{
		removeEventSubscriptions();
	}
	
	protected virtual void HandleOnEndTutorialModeMode()
	{
		runTutorialFudgeCode();
	}

}
