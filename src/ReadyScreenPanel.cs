/*
 * Pre-level screen showing the chosen level, its goal and the player's currencies, with links to
 * the store, investments and key-card purchase. Start captures the current level and checks key
 * cards. The ready button either starts gameplay by initializing the gameplay singletons in
 * sequence and destroying this screen, or sends the player to the key-card panel. SetData is
 * handed to each sub-panel so the header can be redrawn.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReadyScreenPanel : MonoBehaviour {

    public static ReadyScreenPanel instance;

    public Text textLevel;
    public Text textKeyCards;
    public Text textTotalDollar;
    public Text textDiamonds;
    public Text textLevelGoal;
    public GameObject exclanationInvestment;


    int currLevel;
    int levelCompleted;

    // Use this for initialization
    void Start () {

        // A level above LevelCompleted is new and needs a key card; with none left, the key-card
        // panel opens at once.
        if (GlobalData.instance.CurrentLevel > GlobalData.instance.LevelCompleted && GlobalData.instance.KeyCards <= 0)
        {
            KeyCardPanel.ShowPanel(SetData);
        }

        // Cached once, so SetData keeps showing this level even if GlobalData.CurrentLevel changes
        // while the panel is open.
        currLevel = GlobalData.instance.CurrentLevel;
        levelCompleted = GlobalData.instance.LevelCompleted;

        SetData();
    }

    void InitExclanation()
    {
        bool showExlanation = PlayerPrefs.GetInt("InvestmentClaim_PawnShop", 0) != 0 || PlayerPrefs.GetInt("InvestmentClaim_Bank", 0) != 0 || PlayerPrefs.GetInt("InvestmentClaim_Casino", 0) != 0 || PlayerPrefs.GetInt("InvestmentClaim_Jewlry", 0) != 0 || PlayerPrefs.GetInt("InvestmentClaim_StockMarket", 0) != 0;
        exclanationInvestment.SetActive(showExlanation);
    }

    public static ReadyScreenPanel ShowPanel()
    {
        if (instance == null)
        {
            var go = Instantiate(Resources.Load("UI/ReadyScreenPanel")) as GameObject;
            GameObject canvas = GameObject.Find("Canvas");
            go.transform.SetParent(canvas.transform, false);
            instance = go.GetComponent<ReadyScreenPanel>();
        }

        return instance;

    }

    void SetData()
    {
        InitExclanation();
        if (GlobalData.instance != null)
        {
            textKeyCards.text = GlobalData.instance.KeyCards.ToString();
            textTotalDollar.text = GlobalData.instance.TotalDollar.ToString("#,##0");
            textDiamonds.text = GlobalData.instance.Diamonds.ToString("#,##0");
            // The rich-text tag colors only the word "Level"; level 7 shows as "Level - 7".
            textLevel.text = "<color=#5bf4d8>Level</color> - " + currLevel.ToString();
            textLevelGoal.text = GlobalData.instance.levelGoal.GetLevelGoal(currLevel).ToString("#,##0");
        }else
        {
            Debug.Log("Global.instance is Null");
        }
    }

    public void OnClickButtonBack()
    {
        // Opens LevelUI before clearing the instance and destroying this panel.
        LevelUI.ShowPanel();

        if (instance != null)
        {
            instance = null;
        }

        Destroy(gameObject);
    }

    public void OnClickButtonReady()
    {
        // Replaying a completed level is always allowed, while a new one needs at least one key
        // card. Example: LevelCompleted 3, CurrentLevel 4, KeyCards 0 fails, so the key-card panel
        // opens.
        if (GlobalData.instance.CurrentLevel <= GlobalData.instance.LevelCompleted || (GlobalData.instance.CurrentLevel > GlobalData.instance.LevelCompleted && GlobalData.instance.KeyCards > 0))
        {
            // Initializing Coin Fall
            CoinFall.instance.Initialize();

            GamePlayHUD.ShowPanel();

            // Initializing Dollar Handler
            DollarHandler.instance.Initialize();

            // Initializing Dollars
            DollarHandler.instance.StartGeneratingBill();

            // Activating Level Hazards Generator
            LevelHazardsManager.instance.Initialize();

            // Initializing Game Manager and Starting Game
            GameManager.instance.Initialize();

            // Setting Game Background
            BGScript.instance.SetBG(GlobalData.instance.CurrentLevel);

            // Gameplay is set up at this point, so the ready screen removes itself.
            Destroy(gameObject);
        }else
        {
            KeyCardPanel.ShowPanel(SetData);
            Debug.Log("Not enough keycards");
        }
    }

    public void OnClickButtonInvestment()
    {
        InvestmentPanel.ShowPanel(SetData);        
    }

    public void OnClickButtonStore()
    {
        PowerUpgradePanel.ShowPanel(SetData);
    }

    public void OnClickButtonKeyCardsPlus()
    {
        KeyCardPanel.ShowPanel(SetData);
    }

    public void OnClickButtonDiamondsPlus()
    {
        // Opens the store straight on its diamond tab.
        PowerUpgradePanel.ShowPanel(SetData).OnClickButtonDiamonds();
    }

}
