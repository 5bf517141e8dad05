/*
 * Shows a purchase prompt for the shop item held in gameController.activeShopItemDetails: it fills
 * in the player's gold and the item's name, description and cost, places a copy of the item's
 * icon, and hides the confirm button when the player cannot afford the item. Setup runs on Start
 * and again on each later enable, and each run replays slide-in animations for the back button and
 * gold panel. Confirming buys the item, subtracts a positive cost, clears the stored item name and
 * goes back a menu; cancelling does the same clearing and going back without buying.
 */
using UnityEngine;

public class buyPromptController : MonoBehaviour {
	
	public gameController gameCtrl;
	public itemStashClass itemStashPrefab;
	
	public SpriteText playerGoldTxt;
	public SpriteText skillNameTxt;
	public SpriteText skillGoldCostTxt;
	public SpriteText itemDescriptionTxt;
	
	public UIButton confirmBtn;
	public UIButton cancelBtn;
	
	public GameObject itemIconSlot;
	
	GameObject itemIconInstance;
	bool hasStarted = false;
	
	public UIButton backBtn;
	public UIButton goldPanel;
	public UIButton storeKitBtn;
	
	/// <summary>
	/// Resting positions captured in Start; the slide animations and the reset are offsets from
	/// these.
	/// </summary>
	Vector3 backBtnStartPos;
	Vector3 goldPanelStartPos;
	float arrowOffScreen = 25;
	float goldPanelOffScreen = 30;
	
	void Start(){
		gameCtrl = gameController.instance;
		
		hasStarted = true;
		
		goldPanel.gameObject.GetComponent<EZScreenPlacement>().UpdateCamera();
		goldPanel.UpdateCamera();
		backBtnStartPos = backBtn.transform.position;
		goldPanelStartPos = goldPanel.transform.position;
		
		PerformSetup();
	}
	
	/// <summary>
	/// Unity calls OnEnable before Start on the first activation, so the flag keeps setup from
	/// running before the resting positions and gameCtrl are assigned.
	/// </summary>
	void OnEnable(){
		if(hasStarted){
			PerformSetup();
		}
	}
	
	void PerformSetup(){
		setupMenuAnimations();
		
		// Removes the icon from the previous showing so icons don't pile up in the slot across
		// reopenings.
		if(itemIconInstance != null){
			itemIconInstance.GetComponent<UIButton>().Delete();
			Destroy(itemIconInstance);
		}
		
		int playerGold = runnerController.playerActiveGold;
		
		string playerGoldString = playerGold.ToString();
		// The check is strict: 100000 prints as is, while 100001 goes through the capping helper.
		if(playerGold > 100000){
			playerGoldString = gameController.CapTextReadingToOneHundredK(runnerController.playerActiveGold);
		}
		
		playerGoldTxt.Text = playerGoldString;
		itemDescriptionTxt.Text = gameController.activeShopItemDetails.info;
		skillNameTxt.Text = gameController.activeShopItemDetails.itemName;
		
		if(gameController.activeShopItemDetails.itemType == itemListInfoButton.itemShopTypes.skills){
			
			// The item's type string must match a skillTypes name exactly, or Enum.Parse throws.
			skillBaseClass.skillTypes skill = (skillBaseClass.skillTypes)System.Enum.Parse(typeof(skillBaseClass.skillTypes), gameController.activeShopItemDetails.type);
			UIButton itemIcon = itemShopController.instance.collectSkillItemIcon(skill);
            
			itemIconInstance = (GameObject)Instantiate(itemIcon.gameObject);
			UIButton itemIconInstanceButton = itemIconInstance.transform.GetComponent<UIButton>();
            
			itemIconInstance.transform.parent = itemIconSlot.transform;
			itemIconInstance.transform.localPosition = new Vector3(0,0,-2);
			
			float scale = 0.8f;
			// Shrinks the copied skill icon to 80%, e.g. 100 by 60 becomes 80 by 48.
			itemIconInstanceButton.SetSize(itemIconInstanceButton.width*scale, itemIconInstanceButton.height*scale);
		}else if(gameController.activeShopItemDetails.itemType == itemListInfoButton.itemShopTypes.stash){
			itemStashClass.itemStashType type = (itemStashClass.itemStashType)System.Enum.Parse(typeof(itemStashClass.itemStashType), gameController.activeShopItemDetails.type);
            
			UIButton itemIcon = itemStashPrefab.collectItemIcon(type);
            
			itemIconInstance = (GameObject)Instantiate(itemIcon.gameObject);
			
            
			itemIconInstance.transform.parent = itemIconSlot.transform;
			itemIconInstance.transform.localPosition = new Vector3(0,0,-1);
		}
		
		bool confirmBtnActive = true;
		int goldCost = gameController.activeShopItemDetails.goldCost;
		if(goldCost > 0){
			skillGoldCostTxt.Hide(false);
			
			skillGoldCostTxt.Text = goldCost.ToString();
			
			// With 40 gold and a cost of 50 the cost turns red and confirm is hidden; with exactly
			// 50 it stays available.
			if(runnerController.playerActiveGold < goldCost){
				skillGoldCostTxt.SetColor(Color.red);
				confirmBtnActive = false;
			}else{
				skillGoldCostTxt.SetColor(new Color(1f, 0.8784314f, 0.25882354f));
			}
		}else{
			skillGoldCostTxt.Hide(true);
		}
		
		if(!confirmBtnActive){
			confirmBtn.Hide(true);
			confirmBtn.spriteText.Hide(true);
		}else{
			confirmBtn.Hide(false);
			confirmBtn.spriteText.Hide(false);
		}
	}
	
	
	/// <summary>
	/// The skill branch never reads the type string, while the stash branch passes it on; gold is
	/// taken only after the item is granted.
	/// </summary>
	void PerformPurchase(){
		switch(gameController.activeShopItemDetails.itemType){
			case itemListInfoButton.itemShopTypes.skills:
				skillController.instance.processRapidSKillUnlock();
				break;
			case itemListInfoButton.itemShopTypes.stash:
				itemStashClass.buyItemStash(gameController.activeShopItemDetails.type);
				break;
		}
		
		if(gameController.activeShopItemDetails.goldCost > 0){
			gameCtrl.modifyPlayerGold(-gameController.activeShopItemDetails.goldCost);
		}
		
		// Clearing the name marks that no item is pending in the shared details.
		gameController.activeShopItemDetails.itemName = string.Empty;
		
		GameCenterController.ReportShopAchievements();
		
		gameCtrl.menuGoBack();
	}
	
	void setupMenuAnimations(){
		EZAnimator.instance.Stop(storeKitBtn.gameObject);
		storeKitBtn.Hide(true);
		
		EZAnimator.instance.Stop(backBtn.gameObject);
		Vector3 animStartPos = backBtnStartPos;
	    // The back button starts 25 units to the right and springs back to rest in 0.5 seconds.
	    Vector3 animEndPos = backBtnStartPos + Vector3.right*arrowOffScreen;
		backBtn.transform.position = animEndPos;
		AnimatePosition.Do(backBtn.gameObject,EZAnimation.ANIM_MODE.FromTo, animEndPos, animStartPos,new EZAnimation.Interpolator(EZAnimation.spring),0.5f, 0, null, null);
		
		
		EZAnimator.instance.Stop(goldPanel.gameObject);
		goldPanel.Hide(false);
		playerGoldTxt.Hide(false);
		animStartPos = goldPanelStartPos;
	    // The gold panel starts 30 units to the left; its finish callback reveals the store kit
	    // button.
	    animEndPos = goldPanelStartPos - Vector3.right*goldPanelOffScreen;
		goldPanel.transform.position = animEndPos;
		AnimatePosition.Do(goldPanel.gameObject,EZAnimation.ANIM_MODE.FromTo, animEndPos, animStartPos,new EZAnimation.Interpolator(EZAnimation.spring),0.5f, 0, null, goldPanelCompleted);
	}
	
	void goldPanelCompleted(EZAnimation anim){
		// Zeroing the scale keeps the button from showing at full size before its scale animation,
		// which grows it from 0.2 to 1 over 0.8 seconds, begins.
		storeKitBtn.transform.localScale = Vector3.zero;
		storeKitBtn.Hide(false);
		AnimateScale.Do(storeKitBtn.gameObject,EZAnimation.ANIM_MODE.FromTo, Vector3.one*0.2f, Vector3.one,new EZAnimation.Interpolator(EZAnimation.elasticOut),0.8f, 0, null, null);
	}
	
	/// <summary>
	/// Puts the back button and gold panel at their offscreen start points and hides the panel, its
	/// text and the store kit button.
	/// </summary>
	public void resetMenuANimations(){
		backBtn.transform.position = backBtnStartPos + Vector3.right*arrowOffScreen;
		goldPanel.transform.position = goldPanelStartPos - Vector3.right*goldPanelOffScreen;
		storeKitBtn.Hide(true);
		goldPanel.Hide(true);
		playerGoldTxt.Hide(true);
	}
	
	public void EventOpenStoreKitShop(){
		resetMenuANimations();
	}
	
	public void EventBuyItem(){
		PerformPurchase();
	}
	
	public void EventCancel(){
		resetMenuANimations();
		gameController.activeShopItemDetails.itemName = string.Empty;
		gameCtrl.menuGoBack();
	}
}
