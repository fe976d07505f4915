/*
 * Lets the player trade diamonds for key cards or watch a rewarded ad for one card, and shows
 * current key cards, dollars and diamonds. ShowPanel builds one copy under the Canvas and stores
 * the caller's callback. OnClickButtonBack runs that callback before destroying the panel, so the
 * opener can refresh its counts. When diamonds run short, or when the player moves to the shop,
 * the panel hands over to another panel and closes itself.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class KeyCardPanel : MonoBehaviour
{
    public static KeyCardPanel instance;
    public static Action onButtonBack;
    public GameObject exclanationInvestment;
    public Text textKeyCards;
    public Text textTotalDollar;
    public Text textDiamonds;

    // Use this for initialization
    void Start()
    {
        SetData();
        InitExclanation();
    }

    public static KeyCardPanel ShowPanel(Action onBackButton = null)
    {
        if (instance == null)
        {
            // The callback is kept only when a new panel is built; if one already exists, its
            // earlier callback stays.
            onButtonBack = onBackButton;
            GameObject pUI = Instantiate(Resources.Load("UI/KeyCardPanel")) as GameObject;
            GameObject parent = GameObject.Find("Canvas");
            pUI.transform.SetParent(parent.transform, false);
            instance = pUI.GetComponent<KeyCardPanel>();
        }
        return instance;
    }

    private void SetData()
    {
        textKeyCards.text = GlobalData.instance.KeyCards.ToString();
        textTotalDollar.text = GlobalData.instance.TotalDollar.ToString("#,##0");
        textDiamonds.text = GlobalData.instance.Diamonds.ToString("#,##0");
    }

    /// <summary>
    /// Shows the investment marker when any of the five investment claim flags in PlayerPrefs is
    /// non-zero; missing keys read as 0.
    /// </summary>
    private void InitExclanation()
    {
        bool IsExclaim = PlayerPrefs.GetInt("InvestmentClaim_PawnShop",0)!=0 ||
                   PlayerPrefs.GetInt("InvestmentClaim_Bank",0) !=0 ||
                   PlayerPrefs.GetInt("InvestmentClaim_Casino" ,0)!=0 ||
                   PlayerPrefs.GetInt("InvestmentClaim_Jewlry" ,0)!=0 ||
                   PlayerPrefs.GetInt("InvestmentClaim_StockMarket",0)!=0;

        exclanationInvestment.SetActive(IsExclaim);
    }

    /// <summary>
    /// Diamond packs: 2 diamonds buy 5 cards, 5 buy 10, and 10 buy 15. With 3 diamonds this pack
    /// leaves 1 and adds 5 cards; with 1 diamond nothing is spent and PopUpPanel opens instead.
    /// </summary>
    public void OnClickButton2D()
    {
        if (GlobalData.instance.Diamonds >= 2)
        {
            GlobalData.instance.Diamonds -= 2;
            GlobalData.instance.KeyCards += 5;
            SetData();
        }
        else
        {
            // The popup opens before this panel closes, and closing runs this panel's own back
            // callback.
            PopUpPanel.ShowPanel(SetData);
            OnClickButtonBack();
        }
    }

    public void OnClickButton5D()
    {
        if (GlobalData.instance.Diamonds >= 5)
        {
            GlobalData.instance.Diamonds -= 5;
            GlobalData.instance.KeyCards += 10;
            SetData();
        }
        else
        {
            PopUpPanel.ShowPanel(SetData);
            OnClickButtonBack();
        }
    }

    public void OnClickButton10D()
    {
        if (GlobalData.instance.Diamonds >= 10)
        {
            GlobalData.instance.Diamonds -= 10;
            GlobalData.instance.KeyCards += 15;
            SetData();
        }
        else
        {
            PopUpPanel.ShowPanel(SetData);
            OnClickButtonBack();
        }
    }

    public void OnClickButtonFreeVideo()
    {
        AdManager.instance.ShowAd(OnCallbackRewardedVideo, AdManager.rewardedZone);
    }

    /// <summary>
    /// Only a finished ad grants a card; skipped or failed views just log.
    /// </summary>
    private void OnCallbackRewardedVideo(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                GlobalData.instance.KeyCards++;
                SetData();
                Debug.Log("Ad Finished. Rewarding player...");
                break;
            case ShowResult.Skipped:
                Debug.Log("Ad skipped. Son, I am dissapointed in you");
                break;
            case ShowResult.Failed:
                Debug.Log("I swear this has never happened to me before");
                break;
        }
    }

    public void OnClickButtonShop()
    {
        PowerUpgradePanel.ShowPanel(SetData).transform.SetAsLastSibling();
        OnClickButtonBack();
    }

    public void OnClickButtonInvestment()
    {
        // The investment panel opens on top without closing this one, so both stay in the Canvas.
        InvestmentPanel.ShowPanel(SetData).transform.SetAsLastSibling();
    }

    public void OnClickButtonDiamondPlus()
    {
        PowerUpgradePanel.ShowPanel(SetData).OnClickButtonDiamonds();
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

        Destroy(this.gameObject);
    }
}
