/*
 * Popup offered when the player lacks diamonds. It shows current counts and lets the player jump
 * to the investment, store, key card or diamond panels. The callback stored by ShowPanel is passed
 * on to whichever panel opens next, so the original opener's refresh runs when that panel closes.
 * The popup then destroys itself.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PopUpPanel : MonoBehaviour
{
    public static PopUpPanel instance;
    /// <summary>
    /// Kept from the call that built the panel; later ShowPanel calls made while it is open leave
    /// it unchanged.
    /// </summary>
    public static Action myAction;

    public Text textKeyCards;
    public Text textTotalDollars;
    public Text textDiamonds;

    // Use this for initialization
    void Start()
    {
        SetData();
    }

    public static PopUpPanel ShowPanel(Action myAct = null)
    {

        if (instance == null)
        {
            myAction = myAct;
            GameObject pUI = Instantiate(Resources.Load("UI/PopUpPanel")) as GameObject;
            GameObject parent = GameObject.Find("Canvas");
            pUI.transform.SetParent(parent.transform, false);
            instance = pUI.GetComponent<PopUpPanel>();
        }
        return instance;
    }

    private void SetData()
    {
        if (GlobalData.instance != null)
        {
            textKeyCards.text = GlobalData.instance.KeyCards.ToString();
            textTotalDollars.text = GlobalData.instance.TotalDollar.ToString("#,##0");
            textDiamonds.text = GlobalData.instance.Diamonds.ToString();
        }
    }

    public void OnClickButtonInvestment()
    {
        InvestmentPanel.ShowPanel(myAction);
        OnClickButtonBack();
    }

    public void OnClickButtonStore()
    {
        PowerUpgradePanel.ShowPanel(myAction);
        OnClickButtonBack();
    }

    public void OnClickButtonKeyCardPlus()
    {
        KeyCardPanel.ShowPanel(myAction);
        OnClickButtonBack();
    }

    public void OnClickButtonDiamondsPlus()
    {
        // Opens the upgrade panel and switches it straight to its diamond view.
        PowerUpgradePanel.ShowPanel(myAction).OnClickButtonDiamonds();
        OnClickButtonBack();
    }

    public void OnClickButtonDiamondStore()
    {
        PowerUpgradePanel.ShowPanel(myAction).OnClickButtonDiamonds();
        OnClickButtonBack();
    }

    /// <summary>
    /// Unlike the other panels, closing this one directly does not run myAction.
    /// </summary>
    public void OnClickButtonBack()
    {
        if (instance != null)
        {
            instance = null;
        }       
        Destroy(this.gameObject);
    }
}
