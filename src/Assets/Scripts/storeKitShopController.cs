/*
 * Drives the shop screen, which follows the shop flow each time it is enabled. On enable it
 * subscribes to the store controller's static events, shows the loader panel in the loading state,
 * and waits two frames. It then re-reads the gold panel position, lays out the item buttons,
 * slides the back button and gold panel in, shows the gold total and starts the store connection.
 * Store events write the shared static loader state (response, title, message), and
 * showLoaderComponent reads that state to decide what to show. Product data fills each button by
 * matching its SKU enum name against the fetched product list.
 */
using UnityEngine;
using System.Collections;

public class storeKitShopController : MonoBehaviour
{
    /// <summary>
    /// Only toSkillSelector gets special handling in EventCloseShop, and it is set back to normal
    /// after use.
    /// </summary>
    public enum closeMethod
    {
        normal,
        toSkillSelector,
        toCharacterSelector
    }
    /// <summary>
    /// It is static, so the value is shared and persists while the shop object is disabled.
    /// </summary>
    public static closeMethod storeCloseMethod = closeMethod.normal;

	public static storeKitShopController instance;

	/// <summary>
	/// Index 3 is the gold doubler listing: OnEnable hides it, and UPdateListedItems shows it only
	/// when goldCoinsDoubler is not above 1. scaleContentForIpad indexes 0 to 3, so four entries
	/// are required.
	/// </summary>
	public storeKitShopItemListing[] storeButtons = new storeKitShopItemListing[4];
	
	public SpriteText PlayerGoldReading;

	public AudioClip Audio_purchaseSuccessClip;

	public static bool purchaseProductOccured = false;
	//loader options
	public UIButton loaderBackground;
	public UIButton loaderPanel;
	public UIButton loaderButton;
	
	public SpriteText loaderTitleTxt;
	public SpriteText loaderInfoTxt;
	
	public UIButton backBtn;
	public UIButton goldPanel;
	
	public evdanorLoaderSprites loaderIndicator;
	
	/// <summary>
	/// These are captured in Start; OnEnable treats a zero backBtnStartPos as meaning Start has not
	/// run yet.
	/// </summary>
	private Vector3 backBtnStartPos;
	private Vector3 goldPanelStartPos;
	
	/// <summary>
	/// These are world-space x offsets: the back button is pushed this far right and the gold panel
	/// the other amount left.
	/// </summary>
	private float arrowOffScreen = 25;
	private float goldPanelOffScreen = 30;
	
	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		// Scaling runs before the start positions are captured.
		scaleContentForIpad();

		//update our cameras
		goldPanel.transform.GetComponent<EZScreenPlacement>().UpdateCamera();
		backBtnStartPos = backBtn.transform.position;
		goldPanelStartPos = goldPanel.transform.position;
		// On first enable, OnEnable runs before Start with zero positions, so the off-screen reset
		// happens here instead.
		resetMenuANimations();
	}

    void OnEnable()
    {
        //if our position isn't zero (we've already been setup) set our menu animations
        if (backBtnStartPos != Vector3.zero)
        {
            resetMenuANimations();
        }

		EventManager.OnPlayerGoldChange += HandleEventManagerOnPlayerGoldChange;
		
		//register our callback events
        storeKitMyController.OnNoInternetConnection += OnNoInternetConnectionLoader;
		storeKitMyController.OnProductDataCollected += OnProductDataCollectedLoader;
		storeKitMyController.OnProductDataFailed += OnProductDataFailedLoader;
		storeKitMyController.OnPurchaseCancelled += OnPurchaseCancelledLoader;
		storeKitMyController.OnPurchaseFailed += OnPurchaseFailedLoader;
		storeKitMyController.OnPurchaseSuccess += OnPurchaseSuccessLoader;
		storeKitMyController.OnRestoreSuccess += OnRestoreSuccessLoader;
		
		
		// Resets the shared loader state so a message left from an earlier visit is not shown.
		storeKitMyController.loaderResponse = storeKitMyController.loaderErrorResponseTypes.loading;
		storeKitMyController.loaderTitle = string.Empty;
		storeKitMyController.loaderMessage = "LOADING PRODUCTS";
		
		
		showLoaderComponent(true);
		
		//fire off our login
		StartCoroutine("setupDelay");
		
		// The doubler button stays hidden until setupDelay calls UPdateListedItems.
		storeButtons[3].transform.gameObject.SetActive(false);
	}

    public void UPdateListedItems()
    {
        // With the doubler listing hidden, the first three buttons are restacked at local y 40, 0
        // and -40.
        if (gameController.goldCoinsDoubler > 1)
        {
            //don't show the gold doublerm then
            storeButtons[3].transform.gameObject.SetActive(false);

            //push the other buttons up a litte
            float currentYpos = 40;
            float decrementARate = 40;
            for (int i = 0; i < 3; i++)
            {
                storeButtons[i].transform.localPosition = new Vector3(storeButtons[i].transform.localPosition.x, currentYpos, storeButtons[i].transform.localPosition.z);
                currentYpos -= decrementARate;
            }
        }
        else
        {
            storeButtons[3].transform.gameObject.SetActive(true);
        }
    }
	
	void OnDisable()
	{
		EventManager.OnPlayerGoldChange -= HandleEventManagerOnPlayerGoldChange;
        
		storeKitMyController.OnNoInternetConnection -= OnNoInternetConnectionLoader;
		storeKitMyController.OnProductDataCollected -= OnProductDataCollectedLoader;
		storeKitMyController.OnProductDataFailed -= OnProductDataFailedLoader;
		storeKitMyController.OnPurchaseCancelled -= OnPurchaseCancelledLoader;
		storeKitMyController.OnPurchaseFailed -= OnPurchaseFailedLoader;
		storeKitMyController.OnPurchaseSuccess -= OnPurchaseSuccessLoader;
		storeKitMyController.OnRestoreSuccess -= OnRestoreSuccessLoader;
	}
	
	/// <summary>
	/// Places the back button arrowOffScreen to the right and the gold panel goldPanelOffScreen to
	/// the left of their start positions, and hides the gold panel and reading.
	/// </summary>
	public void resetMenuANimations()
	{
		backBtn.transform.position = backBtnStartPos + (Vector3.right * arrowOffScreen);
		goldPanel.transform.position = goldPanelStartPos - (Vector3.right * goldPanelOffScreen);
		goldPanel.Hide(true);
		PlayerGoldReading.Hide(true);
	}
	
	
	private void setupMenuAnimations()
	{
		// Stopping any running animation first keeps a new slide from competing with an old one.
		EZAnimator.instance.Stop(backBtn.gameObject);
		Vector3 fromVector = backBtnStartPos;
		Vector3 toVector = backBtnStartPos +Vector3.right * arrowOffScreen;
		backBtn.transform.position = toVector;
		// Here toVector holds the off-screen point, so the button springs from off-screen back to
		// its start position over 0.5 seconds.
		AnimatePosition.Do(backBtn.gameObject, EZAnimation.ANIM_MODE.FromTo, toVector, fromVector, EZAnimation.spring, .5f, 0, null, null);
		
		
		
		EZAnimator.instance.Stop(goldPanel.gameObject);
		// The panel and reading hidden by resetMenuANimations are shown again before sliding in.
		goldPanel.Hide(false);
		PlayerGoldReading.Hide(false);
		
		fromVector = goldPanelStartPos;
		toVector = goldPanelStartPos - Vector3.right * goldPanelOffScreen;
		goldPanel.transform.position = toVector;
		AnimatePosition.Do(goldPanel.gameObject, EZAnimation.ANIM_MODE.FromTo, toVector, fromVector, EZAnimation.spring, 0.5f, 0f, null,null);
	}
	
	IEnumerator setupDelay()
	{
		// After two end-of-frame waits, the gold panel position is read again and replaces the one
		// captured in Start.
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		
		//update our cameras
		goldPanel.transform.GetComponent<EZScreenPlacement>().UpdateCamera();
		goldPanelStartPos = goldPanel.transform.position;
		UPdateListedItems();
		setupMenuAnimations();
		// A change of 0 just refreshes the reading with the current total.
		HandleEventManagerOnPlayerGoldChange(0,runnerController.playerActiveGold);
		// The connection starts only after layout, so the loader and product events arrive with
		// the buttons already placed.
		storeKitMyController.instance.beginConnectionProcess();
	}

	void Update()
	{

	}

	void scaleContentForIpad()
	{
		//check our aspect ratio - do this to scale in controlls that overlap on the iphone
		float deviceAspectr =  gameController.getDeviceAspect();
		// The exact float comparison means any aspect other than precisely 1.5 shrinks all four
		// buttons to 0.9; for example, 4:3 gives 1.333 and is scaled.
		if (deviceAspectr != 1.5f)
		{
			//scale in
			for (int i = 0; i < 4; i++)
			{
				storeButtons[i].transform.localScale = Vector3.one * 0.9f;
			}
		}
	}

	private void populateItems()
	{
        // When the list is empty, the buttons keep whatever they showed before.
        if (storeKitMyController.activeProductList.Count > 0)
        {
            //set our purcahse identifiers and items
            for (int i = 0; i < storeButtons.Length; i++)
            {
                //get our sku
                int productIndex = getProductBySku(storeButtons[i].productSKU);
                // Buttons whose SKU was not returned by the store are left unchanged.
                if (productIndex < 0) continue;
                storeButtons[i].productIdentifier = storeKitMyController.activeProductList[productIndex].productId;
                storeButtons[i].title = storeKitMyController.activeProductList[productIndex].title;
                storeButtons[i].description = storeKitMyController.activeProductList[productIndex].description;
                storeButtons[i].price = storeKitMyController.activeProductList[productIndex].price;
                // The currency code, not a symbol, is stored in currencySymbol.
                storeButtons[i].currencySymbol = storeKitMyController.activeProductList[productIndex].priceCurrencyCode;
				storeButtons[i].itemDetailsUpdate();
            }
        }
	}
    private int getProductBySku(storeKitMyController.produtSkus sku)
    {
        // The enum name, such as mdiap02, is compared with == against productId, so the match is
        // case-sensitive. The first match wins, and -1 is returned when there is none.
        string skuIdentityString = System.Enum.GetName(typeof(storeKitMyController.produtSkus), sku);
        int skuInList = -1;
        for (int i = 0; i < storeKitMyController.activeProductList.Count; i++)
        {
            if (storeKitMyController.activeProductList[i].productId == skuIdentityString)
            {
                skuInList = i;
                break;
            }
        }
        return skuInList;
    }
	//method to show our loader scene
	public void showLoaderComponent(bool show)
	{
		//update all our components
		loaderBackground.gameObject.SetActive(show);
		// All loader parts are first shown or hidden together; the switch below then overrides
		// single parts by response type.
		loaderPanel.gameObject.SetActive(show);
		loaderBackground.Hide(!show);
		loaderBackground.controlIsEnabled = show;
		loaderInfoTxt.Hide(!show);
		loaderTitleTxt.Hide(!show);
		loaderPanel.Hide(!show);
		

		//test our different loader states
		switch (storeKitMyController.loaderResponse)
		{
			//still loading something
		case storeKitMyController.loaderErrorResponseTypes.loading:
			// In the loading state the indicator carries the message, so the title and info text
			// stay hidden even when show is true.
			loaderIndicator.setLoaderMsg(storeKitMyController.loaderMessage);
			loaderTitleTxt.Hide(true);
			loaderInfoTxt.Hide(true);
			loaderButton.Hide(true);
			loaderButton.controlIsEnabled = false;
			break;
		case storeKitMyController.loaderErrorResponseTypes.success:
			loaderButton.Hide(true);
			loaderButton.controlIsEnabled = false;
			break;
		// Error states show the loader button and make it clickable only while the loader itself
		// is shown.
		default:
			loaderButton.Hide(!show);
			loaderButton.controlIsEnabled = show;
			break;
		}
		
		//check if we're showing this at all
		if (show) {
			// The texts are refreshed even in the loading state, where they remain hidden.
			loaderInfoTxt.Text = storeKitMyController.loaderMessage;
			loaderTitleTxt.Text = storeKitMyController.loaderTitle;
			
			//for some activities we want to animate the loading indicator
			if (storeKitMyController.loaderResponse == storeKitMyController.loaderErrorResponseTypes.loading)
			{
				// The indicator is given the loader background width.
				loaderIndicator.StartANimation(loaderBackground.width);
			}
			else
			{
				
				loaderIndicator.stopAnimation();
			}
		} else {
			
			loaderIndicator.stopAnimation();
		}
	}

	//handle our return button clicked. for the most part return to the main menu. for others, it might be something else
	public void EventLoaderBtnPress()
	{
		//check state of the return button - different categories will have different return pages
		switch (storeKitMyController.loaderResponse)
		{
		// No internet and data errors close the shop, a purchase failure only hides the loader,
		// and loading and success do nothing.
		case storeKitMyController.loaderErrorResponseTypes.noInternet:
			//close the screen - let the user try and repurchase later
			EventCloseShop();
			break;
		case storeKitMyController.loaderErrorResponseTypes.dataError:
			EventCloseShop();
			break;
		case storeKitMyController.loaderErrorResponseTypes.purchaseFailure:
			showLoaderComponent(false);
			break;
		}
	}

	public void EventCloseShop()
	{
		// The menu is reset off-screen before leaving, so the next enable starts from hidden
		// positions.
		resetMenuANimations();
        gameController.instance.menuGoBack();

        // Only after the normal back navigation is the skill selector panel reactivated and
        // transitioned in.
        if (storeCloseMethod == closeMethod.toSkillSelector)
        {
            storeCloseMethod = closeMethod.normal;
            skillController.instance.skillSelectorPanel.gameObject.SetActive(true);
            skillController.instance.skillSelectorPanel.StartTransition("Bring In Forward");
        }
	}

	private void HandleEventManagerOnPlayerGoldChange (int changeVal, int totalVal)
	{
		string goldPrintReading = totalVal.ToString();
		// Totals of 100000 or more use the capped reading from gameController; smaller totals
		// print as plain digits.
		if (totalVal >= 100000)
		{
			goldPrintReading = gameController.CapTextReadingToOneHundredK(totalVal);
		}
		PlayerGoldReading.Text = goldPrintReading;
    }

	//store kit callback events
	private void OnNoInternetConnectionLoader()
	{
		//update our loader panel
		storeKitMyController.loaderResponse = storeKitMyController.loaderErrorResponseTypes.noInternet;
		// The response type is set before showLoaderComponent so the return button is shown and
		// clickable.
		storeKitMyController.loaderTitle = "NO INTERNET CONNECTION ";
		storeKitMyController.loaderMessage = "Unable to connect to store. Please ensure your internet connection is available.";
		
		showLoaderComponent(true);
	}
	
	private void OnPurchaseCancelledLoader()
	{
		//no need to show our loader here. If it's on, turn it off
		showLoaderComponent(false);
	}
	
	private void OnProductDataCollectedLoader()
	{
		// The loader is hidden before the buttons are filled from the product list.
		showLoaderComponent(false);
		//populate our store buttons ie item listings
		populateItems();
	}
	
	private void OnProductDataFailedLoader()
	{
		//update our loader panel
		storeKitMyController.loaderResponse = storeKitMyController.loaderErrorResponseTypes.dataError;
		storeKitMyController.loaderTitle = "CONNECTION ERROR ";
		storeKitMyController.loaderMessage = "Failed to load product data! Please try again later";
		
		showLoaderComponent(true);
	}
	
	private void OnPurchaseFailedLoader()
	{
		//update our loader panel
		storeKitMyController.loaderResponse = storeKitMyController.loaderErrorResponseTypes.purchaseFailure;
		storeKitMyController.loaderTitle = string.Empty;
		storeKitMyController.loaderMessage = "Product purchase failed!";
		
		showLoaderComponent(true);
	}
	
	private void OnPurchaseSuccessLoader()
	{
		//update our loader panel
		showLoaderComponent(false);
		//show a happi success
		gameController.instance.PlayOneShotAtPoint(Audio_purchaseSuccessClip, Camera.main.transform.position, 1);
		// The gold reading scales from 1.5 down to 1 over half a second.
		AnimateScale.Do(PlayerGoldReading.gameObject, EZAnimation.ANIM_MODE.FromTo, Vector3.one * 1.5f, Vector3.one, EZAnimation.linear, .5f, 0, null, null);
		
		//if we buy the gold doubler, we need to hide the store it
		UPdateListedItems();
        // Listings are filled again after UPdateListedItems, which may have hidden the doubler and
        // moved the other buttons.
        populateItems();
	}
	
	private void OnRestoreSuccessLoader()
	{
		//let the user know this was completed
		storeKitMyController.loaderResponse = storeKitMyController.loaderErrorResponseTypes.success;
		storeKitMyController.loaderTitle = string.Empty;
		// Success hides the loader button, so the panel stays shown until another call hides it.
		storeKitMyController.loaderMessage = "Purchase Restored Successfully";
		showLoaderComponent(true);
    }
}
