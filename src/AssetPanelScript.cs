/*
 * Shows four asset slots that unlock at dollar thresholds and can then be bought with diamonds.
 * Start unlocks the slots the dollar total allows and then fills the three counters. Purchases are
 * stored in PlayerPrefs as PurchasedAsset plus the slot index. ShowPanel loads the prefab under
 * Canvas and reuses a live panel. The child panels it opens get SetData as their callback so the
 * counters refresh.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class AssetPanelScript : MonoBehaviour {

	public static AssetPanelScript instance;
	public static Action onButtonBack;
	/// <summary>
	/// asset, locks and purchaseButtons are parallel arrays indexed by slot and need at least four
	/// entries each, since the code indexes up to 3.
	/// </summary>
	public GameObject[] asset;
	public GameObject[] locks;
	public GameObject[] purchaseButtons;
	public Animator moneyCounterAnimator;
	public Text keyCard;
	public Text diamonds;
	public Text totalDollars;

	void Start ()
	{
        Initialize();
        SetData();
	}

	void SetData()
	{
		keyCard.text = GlobalData.instance.KeyCards.ToString("#,##0");
		diamonds.text = GlobalData.instance.Diamonds.ToString("#,##0");
		totalDollars.text = GlobalData.instance.TotalDollar.ToString("#,##0");
	}

    /// <summary>
    /// Thresholds are cumulative: a total of 600,000 unlocks slots 0 and 1. Slots below their
    /// threshold keep their lock and purchase button as set in the prefab.
    /// </summary>
    void Initialize()
    {
        if (GlobalData.instance.TotalDollar >= 250000)
        {
            ResetAsset(0);
        }
        if (GlobalData.instance.TotalDollar >= 500000)
        {
            ResetAsset(1);
        }
        if (GlobalData.instance.TotalDollar >= 750000)
        {
            ResetAsset(2);
        }
        if (GlobalData.instance.TotalDollar >= 1000000)
        {
            ResetAsset(3);
        }
    }
	public static AssetPanelScript ShowPanel(Action onBackButton = null)
	{
		if (instance == null)
		{
			onButtonBack = onBackButton;
			GameObject o = Instantiate(Resources.Load("UI/AssetsPanel")) as GameObject;
			GameObject canvas = GameObject.Find("Canvas");
			o.transform.SetParent(canvas.transform, false);
			instance = o.GetComponent<AssetPanelScript> ();
		}
		return instance;
	}
	#region Buttons
	public void HeaderBackButton()
    {
        OnClickButtonBack();
    }

    public void OnClickButtonBack()
    {
        if (instance != null)
        {
            instance = null;
        }
        if (onButtonBack != null)
        {
            onButtonBack();
        }
        Destroy(gameObject);
    }

    public void OnClickButtonInvestmentPanel()
    {
	    InvestmentPanel.ShowPanel(SetData);
	}

	public void OnClickButtonKeyCardPlus()
	{
		KeyCardPanel.ShowPanel(SetData);
	}

	public void OnClickButtonDiamondPlus()
	{
		PowerUpgradePanel panel = PowerUpgradePanel.ShowPanel(SetData);
		panel.OnClickButtonDiamonds();
	}
		
	/// <summary>
	/// Only the presence of the key is checked, not its value. A purchased slot is tinted white and
	/// loses its purchase button.
	/// </summary>
	void ResetAsset(int i)
	{
		locks[i].gameObject.SetActive(false);
		if(PlayerPrefs.HasKey("PurchasedAsset" + i))
		{
			asset[i].gameObject.GetComponent<Image>().color = Color.white;
			purchaseButtons[i].SetActive(false);
		}
		else
		{
			purchaseButtons[i].SetActive(true);
		}
	}

	/// <summary>
	/// Costs are 150, 250, 500 and 1000 diamonds for slots 0 to 3; too few diamonds opens
	/// PopUpPanel instead. The dollar threshold is not checked here, so a purchase relies on
	/// ResetAsset showing the button only for unlocked slots. SetData runs after every branch.
	/// </summary>
	public void PurchaseAsset(int i)
	{
		switch (i)
		{
			case 0:
				if (GlobalData.instance.Diamonds >= 150)
				{
					GlobalData.instance.Diamonds -= 150;
					asset[i].gameObject.GetComponent<Image>().color = Color.white;
					purchaseButtons[i].SetActive(false);
					
					PlayerPrefs.SetInt("PurchasedAsset0", 1);
					PlayerPrefs.Save();
				}
				else
				{
					PopUpPanel.ShowPanel();
				}
				break;
			case 1:
				if (GlobalData.instance.Diamonds >= 250)
				{
					GlobalData.instance.Diamonds -= 250;
					asset[i].gameObject.GetComponent<Image>().color = Color.white;
					purchaseButtons[i].SetActive(false);
					
					PlayerPrefs.SetInt("PurchasedAsset1", 1);
					PlayerPrefs.Save();
				}
				else
				{
					PopUpPanel.ShowPanel();
				}
				break;
			case 2:
				if (GlobalData.instance.Diamonds >= 500)
				{
					GlobalData.instance.Diamonds -= 500;
					asset[i].gameObject.GetComponent<Image>().color = Color.white;
					purchaseButtons[i].SetActive(false);
					
					PlayerPrefs.SetInt("PurchasedAsset2", 1);
					PlayerPrefs.Save();
				}
				else
				{
					PopUpPanel.ShowPanel();
				}
				break;
			case 3:
				if (GlobalData.instance.Diamonds >= 1000)
				{
					GlobalData.instance.Diamonds -= 1000;
					asset[i].gameObject.GetComponent<Image>().color = Color.white;
					purchaseButtons[i].SetActive(false);
					
					PlayerPrefs.SetInt("PurchasedAsset3", 1);
					PlayerPrefs.Save();
				}
				else
				{
					PopUpPanel.ShowPanel();
				}
				break;
		}
		SetData();
	}

	public void OnClickMoneyCounter()
	{
		// Layer -1 with time 0 restarts the MoneyCounter state from its beginning, even if it is
		// already playing.
		moneyCounterAnimator.Play ("MoneyCounter",-1, 0f);
	}
	#endregion
}

[Serializable]
public class AssetObjPanel
{
	public int dollarNeededTOUnlock;
	public string assetName;
	public Image imageAsset;
	public Button buttonPurchase;
	public Image imageLock;
}
