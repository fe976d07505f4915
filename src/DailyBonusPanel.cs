/*
 * Shows the currency counters and a row of day ticks for the daily bonus, and lets the player
 * claim the day's reward through DailyBonus. An exclamation mark appears when any of five
 * investment claim keys in PlayerPrefs is nonzero. It is re-evaluated with the counters each time
 * SetData runs, and SetData is also passed as the callback of panels opened from here.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class DailyBonusPanel : MonoBehaviour
{

    public static DailyBonusPanel instance;
    public  static Action onButtonBack;

    public Text             textKeyCards;
    public Text             textTotalDollars;
    public Text             textDiamonds;
    public Image[]          imageDones;
    public Button           buttonClaim;
    public GameObject       exclanationInvestment;

    void Start()
    {
        SetData();
        // dayCount-1 ticks the days before the current one; e.g. dayCount 3 ticks the first two.
        ShowImageDone( DailyBonus.instance.dayCount-1);
    }

    private void InitExclanation()
    {
        bool investmentClaim =  PlayerPrefs.GetInt("InvestmentClaim_PawnShop",0) != 0 ||
                                PlayerPrefs.GetInt("InvestmentClaim_Bank",0) != 0 ||
                                PlayerPrefs.GetInt("InvestmentClaim_Casino",0) != 0 ||
                                PlayerPrefs.GetInt("InvestmentClaim_Jewlry",0) != 0 ||
                                PlayerPrefs.GetInt("InvestmentClaim_StockMarket",0) != 0;

        exclanationInvestment.SetActive(investmentClaim);
    }
    #region showPanel
    private void ShowImageDone(int index)
    {
        // Ticks the first index days; index equal to the length ticks them all.
        if( index >= 0 && index <= imageDones.Length )
        {
            // An index below 0 or above the array length skips this loop, so nothing is ticked.
            for(int i=0; i<index; i++)
            {
                imageDones[i].gameObject.SetActive(true);
            }
        }
    }
    public  static DailyBonusPanel ShowPanel( Action onBackButton = null  )
    {
        if( instance == null )
        {
            // Assigned only when a new panel is created.
            onButtonBack = onBackButton;

            GameObject popUp = Instantiate(Resources.Load("UI/DailyBonusPanel")) as GameObject;
            GameObject canvas = GameObject.Find("Canvas");
            popUp.transform.SetParent(canvas.transform, false);

            instance = popUp.GetComponent<DailyBonusPanel>();
        }

        return instance;
    }
    #endregion

    #region SetData
    private void SetData()
    {
        InitExclanation();

        textKeyCards.text       = GlobalData.instance.KeyCards.ToString("#,##0");
        textTotalDollars.text   = GlobalData.instance.TotalDollar.ToString("#,##0");
        textDiamonds.text       = GlobalData.instance.Diamonds.ToString("#,##0");
    }
    #endregion

    #region Investments
    public void OnClickButtonInvestment()
    {
        InvestmentPanel.ShowPanel( SetData);
    }
    #endregion

    #region MyRegion
    public void OnClickButtonShop()
    {
        PowerUpgradePanel.ShowPanel( SetData );
    }

    public void OnClickButtonBack()
    {
        if( instance != null )
        {
            // Cleared so that the next ShowPanel creates a new panel; the callback runs before the
            // object is destroyed.
            instance = null;
        }
        if(onButtonBack != null)
        {
            onButtonBack.Invoke();
        }

        Destroy(gameObject);
    }

    public void OnClickButtonClaim()
    {
        DailyBonus.instance.OnClickButtonClaimReward();
        SetData();
        // Ticks one more day than Start does for the same dayCount value.
        ShowImageDone( DailyBonus.instance.dayCount );
        // Disabled only on this panel object; a newly shown panel starts with the button as the
        // prefab sets it.
        buttonClaim.interactable = false;
    }
    #endregion

    public void OnClickButtonKeyCardsPlus()
    {
        KeyCardPanel.ShowPanel( SetData );
    }
    public void OnClickButtonDiamondsPlus()
    {
        PowerUpgradePanel.ShowPanel( SetData ).OnClickButtonDiamonds();
    }
}
