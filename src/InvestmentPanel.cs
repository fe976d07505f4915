/*
 * Shows the player's key cards, dollar total and diamonds, and links to the key card and upgrade
 * panels. ShowPanel creates one copy from a Resources prefab under the Canvas and keeps it in the
 * static instance. The back button clears that reference, runs the caller's stored callback and
 * destroys the panel. SetData is public so other code, such as floating dollar text, can refresh
 * the counts while the panel is open.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class InvestmentPanel : MonoBehaviour
{
    public static InvestmentPanel instance;
    /// <summary>
    /// Set only when ShowPanel builds a new panel; a callback passed while one is already open is
    /// dropped.
    /// </summary>
    public static Action onButtonBack;

    public Text textKeyCards;
    public Text textTotalDollars;
    public Text textDiamonds;
    public GameObject textParticle;

    private void Start()
    {
        if (instance == null)
        {
            instance = this;
        }
        // Marks the panel as seen, which MainMenu's tutorial checks before offering the investment
        // tutorial.
        GlobalData.instance.IsVisitedInvestment = true;
        SetData();
    }

    public static InvestmentPanel ShowPanel(Action onBackButton = null)
    {
        if (instance == null)
        {
            onButtonBack = onBackButton;
            GameObject pUI = Instantiate(Resources.Load("UI/InvestmentPanel")) as GameObject;
            GameObject parent = GameObject.Find("Canvas");
            pUI.transform.SetParent(parent.transform, false);
            instance = pUI.GetComponent<InvestmentPanel>();
        }
        return instance;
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

    public void OnClickButtonShop()
    {
        PowerUpgradePanel.ShowPanel();
        OnClickButtonBack();
    }

    public void OnClickButtonKeyCardPlus()
    {
        KeyCardPanel.ShowPanel(SetData).transform.SetAsLastSibling();
    }

    public void OnClickButtonDiamondsPlus()
    {
        PowerUpgradePanel.ShowPanel(SetData).OnClickButtonDiamonds();
        OnClickButtonBack();
    }

    public void SetData()
    {
        if (GlobalData.instance != null)
        {
            textKeyCards.text = GlobalData.instance.KeyCards.ToString();
            textTotalDollars.text = GlobalData.instance.TotalDollar.ToString("#,##0");
            textDiamonds.text = GlobalData.instance.Diamonds.ToString();
        }
        else
        {
            Debug.Log("GlobalVars.instance is NULL");
        }
    }
}
