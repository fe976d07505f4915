/*
 * Drives the asset pop-ups. ShowJourneyPopUp stores the offered asset and opens the journey panel.
 * The journey button unlocks that asset, then shows the unlock panel with the sprite of the next
 * asset in the chain. The unlock button sends the money counter asset back to AssetScreenPanel.
 * All four panels are hidden at wake and whenever the component is disabled.
 */
using UnityEngine;
using UnityEngine.UI;

// for pop up messages on opening any asset
public class PopUpAssets : MonoBehaviour
{
    public static PopUpAssets instance;

    public GameObject panelDollarShortage, panelPowerOfMoney, panelAssetUnlock, panelNewJourney;
    
    public Sprite spEstates, spJetLimbo, spNightClub, spBlackCard;

    public Image imageAssets;

    AssetObjPanel assetObj = new AssetObjPanel();

    private void Awake()
    {
        if (instance == null)
            instance = this;

        // Hides every panel at wake so none shows before a pop-up is requested.
        OnDisable();
    }

    public void OnDisable()
    {
        panelDollarShortage.SetActive(false);
        panelPowerOfMoney.SetActive(false);
        panelAssetUnlock.SetActive(false);
        panelNewJourney.SetActive(false);
    }

    public void ShowJourneyPopUp(AssetObjPanel panelDetail)
    {
        assetObj = panelDetail;
        gameObject.SetActive(true);
        
        panelNewJourney.SetActive(true);
    }

    public void OnClickButtonJourneyPopUp()
    {        
        AssetScreenPanel.instance.SetAssetUnlocked(assetObj);

        // All panels are hidden first, so only the unlock panel chosen below is left visible.
        OnDisable();

        // Each asset maps to the next one's sprite: money counter shows estates, estates shows jet
        // limbo, and so on; any other asset closes the whole pop-up.
        if (assetObj.assetName.Equals(AssetScreenPanel.instance.assetMoneyCounter.assetName))
        {
            imageAssets.sprite = spEstates;
            panelAssetUnlock.SetActive(true);
        }
        else if (assetObj.assetName.Equals(AssetScreenPanel.instance.assetEstates.assetName))
        {
            imageAssets.sprite = spJetLimbo;
            panelAssetUnlock.SetActive(true);
        }
        else if (assetObj.assetName.Equals(AssetScreenPanel.instance.assetJetLimbo.assetName))
        {
            imageAssets.sprite = spNightClub;
            panelAssetUnlock.SetActive(true);
        }
        else if (assetObj.assetName.Equals(AssetScreenPanel.instance.assetNightClub.assetName))
        {
            imageAssets.sprite = spBlackCard;
            panelAssetUnlock.SetActive(true);
        }        
        else
        {
            gameObject.SetActive(false);
        }
    }

    //this function is only for money counter
    public void OnClickButtonUnlockAsset()
    {
        if (assetObj != null && assetObj.assetName.Equals(AssetScreenPanel.instance.assetMoneyCounter.assetName))
        {
            AssetScreenPanel.instance.OnClickButtonMoneyCounter();
        }
    }    
}
