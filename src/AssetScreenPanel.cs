/*
 * Shows the player's key cards, diamonds and dollars and five purchasable assets, each of which is
 * locked, open for purchase or owned. Start first resets every asset to locked with no purchase
 * button. Init then opens purchase buttons up to the prestige level. SetLockUnlockedState hides
 * the lock and the button for assets whose PlayerPrefs entry, keyed by asset name, is positive; it
 * runs last so that owned assets override Init. A purchase passes through OnClickButtonPurchase,
 * which checks funds and opens the journey popup, while SetAssetUnlocked charges for the asset and
 * records it.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class AssetScreenPanel : MonoBehaviour
{

    /// <summary>
    /// Holds the single live panel; ShowPanel returns it instead of creating another, and the back
    /// handler clears it.
    /// </summary>
    public  static AssetScreenPanel instance;
    /// <summary>
    /// Invoked when the panel is closed through the back button. It is assigned only when ShowPanel
    /// creates a new panel, so a callback passed while one is already open is dropped.
    /// </summary>
    public  static Action onButtonBack;

    public  Text            textKeyCard;
    public  Text            textDiamonds;
    public  Text            textTotalDollar;

    public AssetObjPanel    assetMoneyCounter;
    public AssetObjPanel    assetEstates;
    public AssetObjPanel    assetJetLimbo;
    public AssetObjPanel    assetNightClub;
    public AssetObjPanel    assetBlackCard;
    public Button           moneyControlButton;
    public GameObject       popUpAssets;

    /// <summary>
    /// Copied from GlobalData in Start; it stays 0, so no asset opens for purchase, when GlobalData
    /// has no instance.
    /// </summary>
    private int presitigeLevel;
    
    void Awake() //Initiates the popUpAssets
    {
        // Activating once and then deactivating makes Unity run the popup's Awake and OnEnable
        // while it ends up hidden; the purchase handlers later call PopUpAssets.instance without
        // activating it first.
        popUpAssets.SetActive(true);
        popUpAssets.SetActive(false);
    }
    // Use this for initialization
    void Start() //Start method, magic happens
    {
        // Stays disabled unless SetLockUnlockedState finds the Money Counter owned.
        moneyControlButton.interactable = false;
        // Covers a panel placed in the scene rather than created by ShowPanel.
        if( instance == null )
        {
            instance = this;
        }
        SetData(); //Displays the amount of keyCards , diamonds, totalDollars
        EnableLockScreen(); //Enables Locked screen on locked Assets
        DisablePurchaseButton(); //Disables Purchase button for all assets
        if( GlobalData.instance != null )
        {
            presitigeLevel = GlobalData.instance.PresitigeLevel; //Check the current presitige level of the player
        }
        Init(); // Turns off lock icon and turns on the purchase button for available assets at current golalLevel
        SetLockUnlockedState(); // Check if there are any new assets available or not , and unlocks them
    }
    
    #region showPanel
    public  static AssetScreenPanel ShowPanel( Action onBackButton = null  )
    {
        if( instance == null )
        {
            onButtonBack = onBackButton;

            // Loads the UI/AssetScreen resource and parents it under the object named Canvas;
            // passing false keeps its local layout instead of its world position.
            GameObject asset = Instantiate(Resources.Load("UI/AssetScreen")) as GameObject;
            GameObject canvas = GameObject.Find("Canvas");
            asset.transform.SetParent(canvas.transform, false);

            instance = asset.GetComponent<AssetScreenPanel>();
        }

        return instance;
    }
    #endregion

    #region SetData
    private void SetData()
    {
        // "#,##0" groups thousands with the current culture's separator and drops decimals, e.g.
        // 1234567 becomes 1,234,567.
        textKeyCard.text    = GlobalData.instance.KeyCards.ToString("#,##0");
        textDiamonds.text       = GlobalData.instance.Diamonds.ToString("#,##0");
        textTotalDollar.text    = GlobalData.instance.TotalDollar.ToString("#,##0");  //formatting
    }
    #endregion
    public void OnClickButtonMoneyCounter() //Function to Control Money Counter
    {
        // The Animator is switched on before the trigger so that the trigger takes effect even if
        // the component was left disabled.
        Animator anim = assetMoneyCounter.imageAsset.gameObject.GetComponent<Animator>();
        anim.enabled = true;
        anim.SetTrigger("anim");
    }
    #region MyRegion
    public void OnClickButtonBack()
    {
        // The very first press only shows the popup's power-of-money panel and keeps this panel
        // open. The stored value just has to be nonzero for later presses to close the panel.
        if( PlayerPrefs.GetInt("AssetBackButtonPressed",0) == 0 )
        {
            popUpAssets.SetActive(true);
            popUpAssets.GetComponent<PopUpAssets>().panelPowerOfMoney.SetActive(true);
            PlayerPrefs.SetInt("AssetBackButtonPressed",23);
        }
        else
        {
            if( instance != null )
            {
                // Cleared before destroying so that the next ShowPanel builds a fresh panel.
                instance = null;
            }
            if(onButtonBack != null)
            {
                onButtonBack.Invoke();
            }

            // The main menu is moved in front of the other canvas children before this panel is
            // destroyed.
            MainMenu.ShowPanel().transform.SetAsLastSibling();
            Destroy(gameObject);
        }
    }

    public void OnClickButtonStore()
    {
        PowerUpgradePanel.ShowPanel( SetData ).transform.SetAsLastSibling();
    }

    public void OnClickButtonDiamondPlus()
    {
        PowerUpgradePanel.ShowPanel( SetData ).OnClickButtonBack();
        PowerUpgradePanel.ShowPanel( SetData ).transform.SetAsLastSibling();
    }

    public void OnClickButtonKeyCardPlus()
    {
        KeyCardPanel.ShowPanel( SetData ).transform.SetAsLastSibling();
    }
    #endregion

    #region AssetControl

    /// <summary>
    /// Hides the parent object of each purchase button, which takes the button with it.
    /// </summary>
    private void DisablePurchaseButton() //Disables Purchase button for all assets
    {
        SetObjState(assetMoneyCounter.buttonPurchase.transform.parent.gameObject,false);
        SetObjState(assetEstates.buttonPurchase.transform.parent.gameObject,false);
        SetObjState(assetJetLimbo.buttonPurchase.transform.parent.gameObject,false);
        SetObjState(assetNightClub.buttonPurchase.transform.parent.gameObject,false);
        SetObjState(assetBlackCard.buttonPurchase.transform.parent.gameObject,false);
    }

    private void EnableLockScreen() //Enables Locked screen on locked Assets
    {
        SetObjState(assetMoneyCounter.imageLock.gameObject,true);
        SetObjState(assetEstates.imageLock.gameObject,true);
        SetObjState(assetJetLimbo.imageLock.gameObject,true);
        SetObjState(assetNightClub.imageLock.gameObject,true);
        SetObjState(assetBlackCard.imageLock.gameObject,true);
    }

    private void Init() // Turns off lock icon and turns on the purchase button for available assets at current golalLevel
    {
        // Levels above 5 are clamped to 5; with five assets, level 5 already opens all of them.
        if( presitigeLevel > 5)
        {
            presitigeLevel = 5;
        }
        // Each check is independent, so a level opens its own asset and every lower one. For
        // example, level 3 opens Money Counter, Estates and JetLimbo, while NightClub and
        // BlackCard keep their locks.
        if( presitigeLevel >= 5 )
        {
            SetObjState(assetBlackCard.buttonPurchase.transform.parent.gameObject,true);
            SetObjState(assetBlackCard.imageLock.gameObject,false);
        }
        if( presitigeLevel >= 4 )
        {
            SetObjState(assetNightClub.buttonPurchase.transform.parent.gameObject,true);
            SetObjState(assetNightClub.imageLock.gameObject,false);
        }
        if( presitigeLevel >= 3 )
        {
            SetObjState(assetJetLimbo.buttonPurchase.transform.parent.gameObject,true);
            SetObjState(assetJetLimbo.imageLock.gameObject,false);
        }
        if( presitigeLevel >= 2 )
        {
            SetObjState(assetEstates.buttonPurchase.transform.parent.gameObject,true);
            SetObjState(assetEstates.imageLock.gameObject,false);
        }
        if( presitigeLevel >= 1 )
        {
            SetObjState(assetMoneyCounter.buttonPurchase.transform.parent.gameObject,true);
            SetObjState(assetMoneyCounter.imageLock.gameObject,false);
        }
    }

    private void SetLockUnlockedState() // Check if there are any new assets available or not , and unlocks them
    {
        // An owned asset loses both its lock and its purchase button, even if Init just turned the
        // button on. Its image color is set to white, which shows the sprite in its own colors.
        if(IsAssetUnlocked(assetMoneyCounter.assetName))
        {
            // The money control button becomes usable only when the Money Counter is owned.
            moneyControlButton.interactable = true;
            SetObjState(assetMoneyCounter.buttonPurchase.transform.parent.gameObject,false);
            SetObjState(assetMoneyCounter.imageLock.gameObject,false);
            assetMoneyCounter.imageAsset.color = Color.white;
        }

        if(IsAssetUnlocked(assetEstates.assetName))
        {
            SetObjState(assetEstates.buttonPurchase.transform.parent.gameObject,false);
            SetObjState(assetEstates.imageLock.gameObject,false);
            assetEstates.imageAsset.color = Color.white;
        }
        if(IsAssetUnlocked(assetJetLimbo.assetName))
        {
            SetObjState(assetJetLimbo.buttonPurchase.transform.parent.gameObject,false);
            SetObjState(assetJetLimbo.imageLock.gameObject,false);
            assetJetLimbo.imageAsset.color = Color.white;
        }
        if(IsAssetUnlocked(assetNightClub.assetName))
        {
            SetObjState(assetNightClub.buttonPurchase.transform.parent.gameObject,false);
            SetObjState(assetNightClub.imageLock.gameObject,false);
            assetNightClub.imageAsset.color = Color.white;
        }
        if(IsAssetUnlocked(assetBlackCard.assetName))
        {
            SetObjState(assetBlackCard.buttonPurchase.transform.parent.gameObject,false);
            SetObjState(assetBlackCard.imageLock.gameObject,false);
            assetBlackCard.imageAsset.color = Color.white;
        }
    }

    private bool IsAssetUnlocked( string assetName) //Checks if a particular asset is unlocked
    {
        // Any positive stored value counts as owned; a missing key reads as 0.
        return PlayerPrefs.GetInt(assetName,0) > 0;
    }
    private void UnlockedAsset( string assetName )
    {
        // Any positive value marks ownership. Save writes PlayerPrefs to disk at once instead of
        // waiting for the application to quit.
        PlayerPrefs.SetInt(assetName,32);
        PlayerPrefs.Save();
    }
    private void SetObjState(GameObject obj, bool value) // simply sets the GameObject state to true or false
    {
        obj.SetActive(value);
    }
    /// <summary>
    /// Takes the asset's price off TotalDollar without comparing it to the funds itself.
    /// OnClickButtonPurchase makes that comparison for types 1 to 4 before the journey popup opens.
    /// </summary>
    public void SetAssetUnlocked(AssetObjPanel assetPanel) //Unlocks the Asset after the Purchase is successful
    {
        if( GlobalData.instance != null)
        {
            GlobalData.instance.TotalDollar -= assetPanel.dollarNeededTOUnlock; //Reduce the money from the player as specified in the price of the asset
        }
        // True when this purchase is the Money Counter or it was owned earlier. It is evaluated
        // before UnlockedAsset stores the new asset, which is why the first operand is needed.
        moneyControlButton.interactable = assetPanel == assetMoneyCounter || IsAssetUnlocked(assetMoneyCounter.assetName);
        UnlockedAsset(assetPanel.assetName); // is stored in local
        SetObjState(assetPanel.buttonPurchase.transform.parent.gameObject,false);
        SetObjState(assetPanel.imageLock.gameObject,false);
        assetPanel.imageAsset.color = Color.white;
        // Every purchase clears level progress through GlobalData.
        GlobalData.instance.DeleteLevelProgress();

        // Refreshes the counters so that the reduced dollar total shows.
        SetData(); // set the new data
    }
    #endregion
    /// <summary>
    /// type picks the asset: 0 Money Counter, 1 Estates, 2 JetLimbo, 3 NightClub, 4 BlackCard; any
    /// other value does nothing.
    /// </summary>
    public void OnClickButtonPurchase(int type) //On clcik event for all the purchase button
    {
        switch( type )
        {
            case 0:
                // The Money Counter goes straight to the journey popup, with no dollar comparison
                // here.
                PopUpAssets.instance.ShowJourneyPopUp(assetMoneyCounter);
                break;
            case 1:
                // The comparison is strictly greater, so an exact balance is enough. A price of
                // 5000 with 5000 dollars opens the journey popup; with 4999 dollars the shortage
                // panel opens.
                if(assetEstates.dollarNeededTOUnlock > GlobalData.instance.TotalDollar) // if not enough dollars
                {
                    popUpAssets.SetActive(true);
                    popUpAssets.GetComponent<PopUpAssets>().panelDollarShortage.SetActive(true);
                }
                else
                    PopUpAssets.instance.ShowJourneyPopUp(assetEstates);
                break;
            case 2:
                if(assetJetLimbo.dollarNeededTOUnlock > GlobalData.instance.TotalDollar)
                {
                    popUpAssets.SetActive(true);
                    popUpAssets.GetComponent<PopUpAssets>().panelDollarShortage.SetActive(true);
                }
                else
                    PopUpAssets.instance.ShowJourneyPopUp(assetJetLimbo);
                break;
            case 3:
                if(assetNightClub.dollarNeededTOUnlock > GlobalData.instance.TotalDollar)
                {
                    popUpAssets.SetActive(true);
                    popUpAssets.GetComponent<PopUpAssets>().panelDollarShortage.SetActive(true);
                }
                else
                    PopUpAssets.instance.ShowJourneyPopUp(assetNightClub);
                break;
            case 4:
                if(assetBlackCard.dollarNeededTOUnlock > GlobalData.instance.TotalDollar)
                {
                    popUpAssets.SetActive(true);
                    popUpAssets.GetComponent<PopUpAssets>().panelDollarShortage.SetActive(true);
                }
                else
                    PopUpAssets.instance.ShowJourneyPopUp(assetBlackCard);
                break;
        }
    }
	
}
