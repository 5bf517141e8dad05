/*
 * Shows one unlocked stash item on the end menu as a label, a child icon spawned from the stash
 * prefab's lookup by item type, and a button with a box collider. updateDisplay colours the label
 * gold for a recent purchase. Otherwise it uses white, or dark red when the player's gold is below
 * the item's cost. hideItem shows or hides the icon, button, collider and label together.
 */
using UnityEngine;

public class endMenu_unlockedItem : MonoBehaviour {
	public UIButton groupIconHatPrefab,groupIconCharmPrefab,groupIconParchmentPrefab;
	public itemStashClass itemStashPrefab;
	public itemStashClass.itemData activeData;
	public itemStashClass.itemStashType type;
	public SpriteText labelTxt;
	public UIButton iconInst;
	public UIButton buttonControl;
	public bool recentPurchase;
	
	// Use this for initialization
	void Start () {
		buttonControl=GetComponent<UIButton>();
	}
	
	public void SetLabel (string txt)
	{
		labelTxt.Text=txt;
	}
	public void SetLabelColor (Color col)
	{
		labelTxt.SetColor(col);
	}
	public void hideItem(bool hide)
	{
		if(iconInst != null){
			iconInst.Hide(hide);
		}
		if(buttonControl!=null)
		{
			buttonControl.controlIsEnabled=!hide;
			GetComponent<BoxCollider>().enabled=!hide;
		}else
		{
			// Fetches the button here when Start has not yet assigned it, so hiding works right
			// after the object is created.
			buttonControl=GetComponent<UIButton>();
			buttonControl.controlIsEnabled=!hide;
			GetComponent<BoxCollider>().enabled=!hide;
		}
		labelTxt.Hide(hide);
	}
	
	public void updateDisplay()
	{
		if(recentPurchase)
		{
			labelTxt.SetColor(new Color(191f/255f,146f/255f,80f/255f));
		}else
		{
			labelTxt.SetColor (Color.white);
			// The dark red replaces the white set just above, so white stays only when the player
			// can afford the item.
			if (runnerController.playerActiveGold < activeData.goldCost)
			{
				SetLabelColor(new Color(0.6f,0f,0f));
			}
		}
	}
	 
	public void addItemIcon()
	{
		// Removes any earlier icon so repeated calls leave exactly one child icon.
		if (iconInst != null) {
			iconInst.Delete ();
			Destroy (iconInst.gameObject);
		}
		
		//collect correct Sprite Prefab
		UIButton spritePrefabLookup=itemStashPrefab.collectItemIcon(type);
		
		iconInst = (UIButton)Instantiate (spritePrefabLookup);
		iconInst.transform.parent = transform;
		// Places the icon 12 units to the left of the entry's origin and scales it to 0.4 in x and
		// y.
		iconInst.transform.localPosition = new Vector3 (-12f, 0f, 0f);
		iconInst.transform.localScale = new Vector3 (0.4f,0.4f,1f);
	}
}
