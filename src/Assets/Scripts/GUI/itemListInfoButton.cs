/*
 * Fills one row of an item shop list with an item's name, description and gold cost, and switches
 * the row between an unlocked look and a locked look. AddExtraElements creates any missing icons
 * from prefabs and then calls UpdateButton. SetDetails runs from Start and again on each later
 * OnEnable. It writes the name and cost text, places the gold icon, and also ends in UpdateButton.
 * UpdateButton asks gameController and activeItemData whether the item is unlocked, records the
 * answer in isLocked, and calls updateGroupIcon to tint the row by item group. setDisabled fades
 * the row's parts through their alpha.
 */
using UnityEngine;

public class itemListInfoButton : MonoBehaviour {
	public enum itemShopTypes
	{
		stash,
        skills,
		getMoreGold
	}
	public itemListInfoButton.itemShopTypes itemType = itemListInfoButton.itemShopTypes.stash;	
	public itemShopController skillListCtrl;	
	public itemStashClass.itemStashType itemStashType;		
	public itemStashClass itemStashPrefab;		
	public UIButton itemLockedIconPrefab;	
    public UIListItem shopItemPanelRef;
	public UIButton isConsumableAmountIconPrefab;
	public UIButton whiteSqrPrefab;
	public UIButton padlockImagePrefab;
	public UIButton itemGroupIconCharmPrefab;
	public UIButton itemGroupIconHatPrefab;
	public UIButton itemGroupIconParchmentPrefab;
	public itemShopController shopCtrl;				
	public UIButton padlockImage;
	public SpriteText skillNameTxt;
	public SpriteText skillDetailsTxt;	
	public SpriteText itemGoldCostTxt;
	public UIButton itemNewlyUnlockedIcon;					
	public UIButton whiteSqr;
	public UIButton isConsumableAmountIcon;
	public UIButton itemGroupIconHat;
	public UIButton itemGroupIconCharm;
	public UIButton itemGroupIconParchment;
	public UIButton itemGoldIcon;
	/// <summary>
	/// Must be assigned before SetDetails or AddExtraElements runs. UpdateButton reads its
	/// groupType and its dependency check on both branches.
	/// </summary>
	public itemStashClass.itemData activeItemData = null;
	/// <summary>
	/// Written only by UpdateButton, so it matches whichever branch ran last.
	/// </summary>
	public bool isLocked = false;		
	public UIButton itemIconInstance = null;		
	public UIButton itemIconLockedInstance = null;		
	protected string _name;
	protected string _description;
	protected string _lockedDescription;
	protected int _goldCost;		
	
	public string Name{
		get{return _name;}
		set{_name = value;}
	}	
	
	public string Description{
		get{return _description;}
		set{_description = value;}
	}	
	
	public string LockedDescription{
		get{return _lockedDescription;}
		set{_lockedDescription = value;}
	}


	public int GoldCost{
		get{return _goldCost;}
		set{_goldCost = value;}
	}	
	/// <summary>
	/// Unity calls OnEnable before Start the first time a component is enabled. This flag keeps
	/// SetDetails from running at that first enable, so it runs once from Start and then again on
	/// every re-enable.
	/// </summary>
	protected bool hasStarted;
	protected virtual void Start()
	{
		hasStarted = true;
		SetDetails();
	}	

	protected virtual void OnEnable()
	{
		if(hasStarted){SetDetails();}
	}	

	
	/// <summary>
	/// Each part is created only while its field is still null, so calling this again does not add
	/// duplicates. Each part is parented to this row before its localPosition is set, so positions
	/// are relative to the row.
	/// </summary>
	public void AddExtraElements ()
	{
		if(isConsumableAmountIcon == null)
		{
			isConsumableAmountIcon = (UIButton)Instantiate(isConsumableAmountIconPrefab);
			isConsumableAmountIcon.transform.parent = this.transform;
			isConsumableAmountIcon.transform.localPosition = new Vector3(-112.23f,11.7f,-3);								
		}

		if(whiteSqr == null)
		{
			whiteSqr = (UIButton)Instantiate(whiteSqrPrefab);
			whiteSqr.transform.localScale = new Vector3(0.85f,0.85f,1);
			whiteSqr.transform.parent = this.transform;
			whiteSqr.transform.localPosition = new Vector3(-123,0,-1);
		}

		if(padlockImage == null)
		{
			padlockImage = (UIButton)Instantiate(padlockImagePrefab);
			padlockImage.transform.parent = this.transform;
			padlockImage.transform.localPosition = new Vector3(118,0,-1);
		}

		if(itemGroupIconHat == null)
		{
			itemGroupIconHat = (UIButton)Instantiate(itemGroupIconHatPrefab);
			itemGroupIconHat.transform.localScale = new Vector3(0.8f,0.8f,1);
			itemGroupIconHat.transform.parent = this.transform;
			itemGroupIconHat.transform.localPosition = new Vector3(-157,16,-2.5f);
		}

		if(itemGroupIconCharm == null)
		{
			itemGroupIconCharm = (UIButton)Instantiate(itemGroupIconCharmPrefab);
			itemGroupIconCharm.transform.localScale = new Vector3(0.8f,0.8f,1);
			itemGroupIconCharm.transform.parent = this.transform;
			itemGroupIconCharm.transform.localPosition = new Vector3(-157,16,-2.5f);
		}

		if(itemGroupIconParchment == null)
		{
			itemGroupIconParchment = (UIButton)Instantiate(itemGroupIconParchmentPrefab);
			itemGroupIconParchment.transform.localScale = new Vector3(0.8f,0.8f,1);
			itemGroupIconParchment.transform.parent = this.transform;
			itemGroupIconParchment.transform.localPosition = new Vector3(-157,16,-2.5f);
		}

		if(itemIconInstance == null)
		{
			// The item icon is cloned from the icon that collectItemIcon returns for this row's
			// itemStashType. The locked icon is created in the same block, so the two always exist
			// together.
			UIButton tempItem = itemStashPrefab.collectItemIcon(itemStashType);						
			GameObject tempGO = (GameObject)Instantiate(tempItem.gameObject);
			itemIconInstance = tempGO.transform.GetComponent<UIButton>();												
			itemIconInstance.transform.parent = this.transform;
			itemIconInstance.transform.localPosition = new Vector3(-123,0,-2);
			// Scales the cloned icon down to 48%; for example, a 100 by 100 icon becomes 48 by 48.
			float buildRatio = 0.48f;
			itemIconInstance.SetSize(itemIconInstance.width * buildRatio,itemIconInstance.height * buildRatio);
									
			GameObject tempLockedGO = (GameObject)Instantiate(itemLockedIconPrefab.gameObject);
			itemIconLockedInstance = tempLockedGO.transform.GetComponent<UIButton>();
			itemIconLockedInstance.transform.parent = this.transform;
			itemIconLockedInstance.transform.localPosition = new Vector3(-123,0,-2);
		}

		UpdateButton();
	}
		
	public virtual void  UpdateButton ()
	{	
		//reposition new item icon
		if(itemNewlyUnlockedIcon != null)
		{
			Vector3 tempPos =  itemNewlyUnlockedIcon.transform.localPosition;
			// The badge is moved up and left by 7 to (-136.6, 12.7) and keeps its current z.
			float offsetAmount = 7;
			itemNewlyUnlockedIcon.transform.localPosition = new Vector3(-129.6f - offsetAmount,5.7f + offsetAmount,tempPos.z);
		}		
		// The enum value's name serves as the key for the unlock and viewed lookups in
		// gameController.
		string strName = System.Enum.GetName(typeof(itemStashClass.itemStashType), itemStashType);
		
		//set all the colours
		skillNameTxt.SetColor(new Color(255f/255f, 170f/255f, 51f/255f));			
		itemGoldCostTxt.SetColor(new Color(255f/255f, 224f/255f, 66f/255f));

		
		//reposition name text and details body
		skillNameTxt.transform.localPosition = new Vector3(-104f,8f,-2f);
		skillDetailsTxt.transform.localPosition = new Vector3(-104f,4f,-2f);
								
		//set the consumable icon
		if(isConsumableAmountIcon != null)
		{
			if(activeItemData.isConsumable) 
			{
				isConsumableAmountIcon.Hide(false);
				isConsumableAmountIcon.gameObject.SetActive(true);
			}else
			{
				isConsumableAmountIcon.Hide(true);
				isConsumableAmountIcon.gameObject.SetActive(false);
			}
		}

		// The row counts as unlocked if gameController reports the name as unlocked, or if the
		// item's acquired-dependency check passes.
		if((gameController.retreiveItemIsUnlocked(strName)) || activeItemData.checkAcquiredDependancies() == true)
		{
			updateGroupIcon(activeItemData.groupType,true);			
			if(itemIconInstance != null){
				itemIconInstance.Hide (false);
				itemIconLockedInstance.Hide(true);
			}
			
			//unhide or hide the new item icon
			if(itemNewlyUnlockedIcon != null)
			{
				// The newly-unlocked badge shows only until gameController reports this shop item
				// as viewed.
				if(gameController.checkHasShopItemBeenViewed(strName) == true)				
				{
					itemNewlyUnlockedIcon.Hide(true);
				}else
				{
					itemNewlyUnlockedIcon.Hide(false);	
				}
			}
			
			skillDetailsTxt.Text = Description;
			skillNameTxt.Text = this.Name.ToUpper();						
			skillDetailsTxt.SetColor(Color.black);
			if(padlockImage != null){padlockImage.Hide(true);}
			itemGoldCostTxt.Hide(false);
			itemGoldIcon.Hide(false);
			if(whiteSqr != null){whiteSqr.Hide(false);}
			isLocked = false;		
		}else{
			updateGroupIcon(activeItemData.groupType,false);
			if(itemIconInstance != null){
				itemIconInstance.Hide (true);
				itemIconLockedInstance.Hide(false);
			}			
			
			if(itemNewlyUnlockedIcon != null){itemNewlyUnlockedIcon.Hide(true);}
			
			skillNameTxt.Text = this.Name.ToUpper();	
			// Inline colour tags make "LOCKED -" dark red and the locked description white. The
			// shortened normal description then goes on a new line in black.
			skillDetailsTxt.Text = "[#660000]LOCKED - [#FFFFFF]" + LockedDescription + "\n[#000000]" + getConcatedDescription();			
			skillDetailsTxt.SetColor(Color.white);
			if(padlockImage != null){padlockImage.Hide(false);}
			itemGoldCostTxt.Hide(true);					
			itemGoldIcon.Hide(true);	
			if(whiteSqr != null){whiteSqr.Hide(true);}
			isLocked = true;
		}
	}
	
	/// <summary>
	/// Descriptions longer than 55 characters are cut to 55, then cut back to the last space so no
	/// word is split, and "..." is added. For example, with a 60-character text whose last space in
	/// the first 55 sits at index 50, the result is the first 50 characters plus "...", 53 in all.
	/// Shorter text is returned unchanged.
	/// </summary>
	private string getConcatedDescription()
	{
		string tempStr = Description;
		
		if(tempStr.Length > 55)
		{
			tempStr = tempStr.Substring(0,55);
			int lastSpace = tempStr.LastIndexOf(" ");
			tempStr = tempStr.Substring (0, lastSpace);
			tempStr += "...";
		}	
		
		return tempStr;
	}
	
	/// <summary>
	/// The panel is first reset to brown. Then all three group icons are hidden, and only the icon
	/// matching grpType is shown again, and only when show is true. The white square and the
	/// consumable icon are tinted blue for charm, red for hat and green for parchment. The normal
	/// group shows no group icon and recolours both the square and the panel to a lighter tan.
	/// </summary>
	private void updateGroupIcon (itemStashClass.itemGroup grpType,bool show)
	{		
		if(shopItemPanelRef != null){
			shopItemPanelRef.SetColor(new Color(135f/255f,81f/255f,28f/255f));
		}
		
		// Only the hat icon is null-checked here. The parchment and charm icons are used as if
		// they exist whenever the hat icon does.
		if(itemGroupIconHat != null)
		{
			itemGroupIconHat.Hide(true);	
			itemGroupIconParchment.Hide(true);
			itemGroupIconCharm.Hide(true);
			switch(grpType)
			{
				case itemStashClass.itemGroup.charm:
					itemGroupIconCharm.Hide(!show);
					if(whiteSqr != null)
					{
						whiteSqr.SetColor(new Color(0,109f/255f,255f/255f));
					}
					if(isConsumableAmountIcon != null){isConsumableAmountIcon.SetColor(new Color(0,109f/255f,255f/255f));}
					break;
				case itemStashClass.itemGroup.hat:
					itemGroupIconHat.Hide(!show);
					if(whiteSqr != null)
					{
						whiteSqr.SetColor(new Color(152f/255f,0,0));
					}
					if(isConsumableAmountIcon != null){isConsumableAmountIcon.SetColor(new Color(152f/255f,0,0));}		
					break;
				case itemStashClass.itemGroup.parchment:
					itemGroupIconParchment.Hide(!show);
					if(whiteSqr != null)
					{
						whiteSqr.SetColor(new Color(36f/255f,126f/255f,0));
					}
					if(isConsumableAmountIcon != null){isConsumableAmountIcon.SetColor(new Color(36f/255f,126f/255f,0));}			
					break;
				case itemStashClass.itemGroup.normal:
					if(whiteSqr != null)
					{
						whiteSqr.SetColor(new Color(196f/255f,140f/255f,84f/255f));
					}	
					if(shopItemPanelRef != null)
					{
						shopItemPanelRef.SetColor(new Color(196f/255f,140f/255f,84f/255f));
					}
					if(isConsumableAmountIcon != null){isConsumableAmountIcon.SetColor(new Color(102f/255f,63f/255f,17f/255f));}		
					break;									
			}
		}
	}
	
	/// <summary>
	/// Sets the text first so that TotalWidth below reflects the new cost string.
	/// </summary>
	public virtual void SetDetails ()
	{					
		skillNameTxt.Text = this.Name.ToUpper();		
		itemGoldCostTxt.Text = GoldCost.ToString();
		if(itemGoldIcon != null)
		{
			// Places the gold icon to the left of the cost text by the text's width plus 7. For
			// example, text at x = 50 that is 20 wide puts the icon at x = 23.
			itemGoldIcon.transform.position = itemGoldCostTxt.transform.position - Vector3.right * (itemGoldCostTxt.TotalWidth + 7);
		}
		UpdateButton();
	}
	
	/// <summary>
	/// Alpha becomes 0.1 when disabled and 1 otherwise, and each element keeps its current RGB.
	/// Nothing changes unless shopItemPanelRef is set. In that case the panel turns dark grey
	/// whether disabling or enabling, until the next UpdateButton call restores its group colour
	/// through updateGroupIcon.
	/// </summary>
	public virtual void setDisabled (bool disable)
	{
		float ratio2 = 1;	
		if(disable){ratio2 = 0.1f;}
		if(shopItemPanelRef != null)
		{
			shopItemPanelRef.SetColor(new Color(51f/255f,51f/255f,51f/255f));
			// Only the hat icon is checked. The other icons, the item icon, the white square and
			// the consumable icon are assumed to exist alongside it, as AddExtraElements creates
			// them.
			if(itemGroupIconHat != null)
			{
					itemGroupIconHat.SetColor(new Color(itemGroupIconHat.color.r,itemGroupIconHat.color.g,itemGroupIconHat.color.b,ratio2));
					itemGroupIconParchment.SetColor(new Color(itemGroupIconParchment.color.r,itemGroupIconParchment.color.g,itemGroupIconParchment.color.b,ratio2));
					itemGroupIconCharm.SetColor(new Color(itemGroupIconCharm.color.r,itemGroupIconCharm.color.g,itemGroupIconCharm.color.b,ratio2));
					itemIconInstance.SetColor(new Color(itemIconInstance.color.r,itemIconInstance.color.g,itemIconInstance.color.b,ratio2));	
					whiteSqr.SetColor(new Color(whiteSqr.color.r,whiteSqr.color.g,whiteSqr.color.b,ratio2));
					isConsumableAmountIcon.SetColor(new Color(isConsumableAmountIcon.color.r,isConsumableAmountIcon.color.g,isConsumableAmountIcon.color.b,ratio2));
			}				
		
			skillNameTxt.SetColor(new Color(skillNameTxt.color.r,skillNameTxt.color.g,skillNameTxt.color.b,ratio2));					
			skillDetailsTxt.SetColor(new Color(skillDetailsTxt.color.r,skillDetailsTxt.color.g,skillDetailsTxt.color.b,ratio2));
			itemGoldCostTxt.SetColor(new Color(itemGoldCostTxt.color.r,itemGoldCostTxt.color.g,itemGoldCostTxt.color.b,ratio2));
			itemGoldIcon.SetColor(new Color(itemGoldIcon.color.r,itemGoldIcon.color.g,itemGoldIcon.color.b,ratio2));					
		}

	}
}
