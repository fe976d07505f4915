/*
 * Runs the store screen: a header with key cards, dollars and diamonds, three tabs for upgrades,
 * bundles and diamonds, and links to the investment and key-card panels. ShowPanel creates one
 * copy from a Resources prefab under the scene object named "Canvas" and records it in the static
 * instance, which store rows use to refresh the header after spending. SetData rereads GlobalData,
 * and it is handed to the sub-panels this one opens so they can refresh the header. The back
 * button clears the instance, runs the caller's callback and destroys the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class PowerUpgradePanel : MonoBehaviour {

    public static PowerUpgradePanel instance;

    /// <summary>
    /// Static, and set only when ShowPanel creates a new panel, so a call made while one is open
    /// keeps the earlier callback.
    /// </summary>
    public static Action onButtonBack;

    public Text textKeyCards;
    public Text textTotalDollars;
    public Text textDiamonds;
    public Sprite disableButtonSprite;
    public Sprite enableButtonSprite;

    public Button buttonPowerUp;
    public Image imageIconPowerUp;
    public Text textPowerUp;

    public Button buttonPowerBundle;
    public Image imageIconPowerUpBundle;
    public Text textPowerUpBundle;

    public Button buttonDiamond;
    public Image imageIconDimond;
    public Text textDiamond;

    public GameObject upgradePanel;
    public GameObject powerBundlePanel;
    public GameObject diamondPanel;

    /// <summary>
    /// Toggled by InitExclanation whenever the header is refreshed.
    /// </summary>
    public GameObject exclanationInvestment;
    
    // Use this for initialization
    void Start () {
        GlobalData.instance.IsVisitedStoreScreen = true;

        if (instance == null)
        {
            instance = this;
        }

        SetData();
    }

    void InitExclanation()
    {
        // True when any of the five PlayerPrefs keys holds a nonzero value; a missing key counts
        // as 0.
        bool showExlanation = PlayerPrefs.GetInt("InvestmentClaim_PawnShop", 0) != 0 || PlayerPrefs.GetInt("InvestmentClaim_Bank", 0) != 0 || PlayerPrefs.GetInt("InvestmentClaim_Casino", 0) != 0 || PlayerPrefs.GetInt("InvestmentClaim_Jewlry", 0) != 0 || PlayerPrefs.GetInt("InvestmentClaim_StockMarket", 0) != 0;
        exclanationInvestment.SetActive(showExlanation);
    }

    public static PowerUpgradePanel ShowPanel(Action onBackButton = null)
    {
        if(instance == null)
        {
            onButtonBack = onBackButton;
            var go = Instantiate(Resources.Load("UI/PowerUpgradePanel")) as GameObject;
            GameObject canvas = GameObject.Find("Canvas");
            go.transform.SetParent(canvas.transform, false);
            // Assigned here and not only in Start, so a caller can chain a call such as
            // OnClickButtonDiamonds on the returned panel before Start has run.
            instance = go.GetComponent<PowerUpgradePanel>();
        }

        return instance;

    }

    public void SetData()
    {
        InitExclanation();
        if (GlobalData.instance != null)
        {
            textKeyCards.text = GlobalData.instance.KeyCards.ToString();
            // The "#,##0" format groups thousands with no decimals, so 1234567 prints as
            // 1,234,567.
            textTotalDollars.text = GlobalData.instance.TotalDollar.ToString("#,##0");
            textDiamonds.text = GlobalData.instance.Diamonds.ToString("#,##0");
        }
        else
        {
            Debug.Log("GlobalVars.instance is NULL");
        }
    }

    /// <summary>
    /// Marks the upgrade tab button as selected (enabled sprite, full alpha on icon and label) or
    /// unselected (disabled sprite, half alpha); the two methods below do the same for the bundle
    /// and diamond buttons.
    /// </summary>
    void SetButtonPowerUpUpgradeState(bool value)
    {
        Debug.Log("Upgrade " + value);
        if (value)
        {

            buttonPowerUp.image.sprite = enableButtonSprite;
            // Color is a struct, so it is copied, edited and written back; only alpha changes and
            // the tint is kept.
            Color color = imageIconPowerUp.color;
            color.a = 1;
            imageIconPowerUp.color = color;

            color = textPowerUp.color;
            color.a = 1;
            textPowerUp.color = color;

        }
        else
        {
            buttonPowerUp.image.sprite = disableButtonSprite;
            Color color = imageIconPowerUp.color;
            color.a = 0.5f;
            imageIconPowerUp.color = color;

            color = textPowerUp.color;
            color.a = 0.5f;
            textPowerUp.color = color;

        
        }

    }

    void SetButtonBundlePowerUpState(bool value)
    {
        Debug.Log("Bundle " + value);
        if (value)
        {

            buttonPowerBundle.image.sprite = enableButtonSprite;
            Color color = imageIconPowerUpBundle.color;
            color.a = 1;
            imageIconPowerUpBundle.color = color;

            color = textPowerUpBundle.color;
            color.a = 1;
            textPowerUpBundle.color = color;

        }
        else
        {
            buttonPowerBundle.image.sprite = disableButtonSprite;
            Color color = imageIconPowerUpBundle.color;
            color.a = 0.5f;
            imageIconPowerUpBundle.color = color;

            color = textPowerUpBundle.color;
            color.a = 0.5f;
            textPowerUpBundle.color = color;


        }

    }

    void SetButtonDiamondPurchaseState(bool value)
    {
        Debug.Log("Diamond " + value);
        if (value)
        {

            buttonDiamond.image.sprite = enableButtonSprite;
            Color color = imageIconDimond.color;
            color.a = 1;
            imageIconDimond.color = color;

            color = textDiamond.color;
            color.a = 1;
            textDiamond.color = color;

        }
        else
        {
            buttonDiamond.image.sprite = disableButtonSprite;
            Color color = imageIconDimond.color;
            color.a = 0.5f;
            imageIconDimond.color = color;

            color = textDiamond.color;
            color.a = 0.5f;
            textDiamond.color = color;


        }

    }

    /// <summary>
    /// Each tab handler turns on one content panel and highlights its button while turning the
    /// other two off, so exactly one tab is shown after any of them runs.
    /// </summary>
    public void OnClickButtonPowerUp()
    {
        Debug.Log("upgrade");
        upgradePanel.SetActive(true);
        powerBundlePanel.SetActive(false);
        diamondPanel.SetActive(false);

        SetButtonPowerUpUpgradeState(true);
        SetButtonBundlePowerUpState(false);
        SetButtonDiamondPurchaseState(false);

    }

    public void OnClickButtonPowerUpBundle()
    {
        Debug.Log("bundle");
        upgradePanel.SetActive(false);
        powerBundlePanel.SetActive(true);
        diamondPanel.SetActive(false);

        SetButtonPowerUpUpgradeState(false);
        SetButtonBundlePowerUpState(true);
        SetButtonDiamondPurchaseState(false);

    }

    public void OnClickButtonDiamonds()
    {
        Debug.Log("Diamonds");
        upgradePanel.SetActive(false);
        powerBundlePanel.SetActive(false);
        diamondPanel.SetActive(true);

        SetButtonPowerUpUpgradeState(false);
        SetButtonBundlePowerUpState(false);
        SetButtonDiamondPurchaseState(true);

    }

    public void OnClickButtonInvestmentPanel()
    {
        // Passes SetData so the opened panel can refresh this header.
        InvestmentPanel.ShowPanel(SetData);
    }

    public void OnClickButtonKeyCardPlus()
    {
        KeyCardPanel.ShowPanel(SetData);
    }

    public void OnClickButtonDiamondPlus()
    {
        // With this panel already registered, ShowPanel returns it unchanged and ignores the
        // callback, so this only switches to the diamond tab.
        ShowPanel(SetData).OnClickButtonDiamonds();
    }
    
    public void OnClickButtonBack()
    {

        if (instance != null)
        {
            // Clearing the instance lets the next ShowPanel build a fresh panel.
            instance = null;
        }

        // Return The Control Back To Previous Panel
        if (onButtonBack != null)
        {
            // Runs before Destroy; the shown callers pass their own SetData, so their headers pick
            // up diamonds spent here.
            onButtonBack();
        }


        Destroy(gameObject);
    }
}
