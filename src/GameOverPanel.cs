/*
 * Shows the result of a finished level: the win panel or the retry panel. The choice depends on
 * the static status, which ShowPanel sets before creating the prefab so that Start can read it.
 * Start picks the panel and charges a key card on a loss, refreshes the counters and score bar,
 * starts tutorials, and may show the rate or asset popup. SetStar, called from outside, records
 * stars, awards diamonds and adds the score to TotalDollar. The replay, next and level buttons
 * rebuild the game flow and destroy this panel.
 */
using UnityEngine;
using UnityEngine.UI;
public class GameOverPanel : MonoBehaviour
{
    public static GameOverPanel instance;

    /// <summary>
    /// 1 means the level was won; any other value shows the retry panel.
    /// </summary>
    public static int status;

    public GameObject winPanel;
    public GameObject retryAgainPanel;

    public Text textKeyCards;
    public Text textTotalDollars;
    public Text textDiamonds;
    public Text textDimondsAchieved;
    public Text textDollarEarned;
    public Image imageFillLevelFailed;
    public Text textLevelTarget;
    public Stars stars;
    public Sprite starEnable;
    public Sprite starDisable;

    public GameObject       exclanationInvestment;

    void Start ()
    {
        Init();
        SetData();
        SetLevelFailedData();
        InitTutorial();

        // Rate-us is only considered after a win, with more than 5 levels completed, below level
        // 49 and at prestige 0.
        if(status == 1 && GlobalData.instance.LevelCompleted > 5 && GlobalData.instance.CurrentLevel <49 && GlobalData.instance.PresitigeLevel < 1)
        {
            // Shown when the page was never visited. Otherwise it needs no RateDone key and a
            // lucky roll: Random.Range(0,50) gives 0 to 49, and only 46 to 49 pass, 4 chances in
            // 50.
            if(!GlobalData.instance.IsVisitedRateUs || (!PlayerPrefs.HasKey("RateDone") && Random.Range(0,50) > 45))
            {
                Debug.Log("Rate US Popup");
                RateUS.ShowPanel();
            }
        }
        if(status == 1 && GlobalData.instance.CurrentLevel >=50 && !GlobalData.instance.IsVisitedAssetPopUp)
        {
            // Prestige is raised before the asset popup opens.
            GlobalData.instance.PresitigeLevel += 1;
            AssetPopUp.ShowPanel();
        }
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
    private void InitTutorial()
    {
        if(GlobalData.instance.IsOpenedFirstTime)
        {
            TutorialPanel.instance.ShowWelcomePanel();
            GlobalData.instance.IsOpenedFirstTime = false;
        }
        // Because of the else if, at most one of the investment and store tutorials starts per
        // call, and the investment one comes first.
        if(GlobalData.instance.LevelCompleted >=1 && !GlobalData.instance.IsVisitedInvestment)
        {
            TutorialPanel.instance.ShowInvestmentTut();
        }
        else if(GlobalData.instance.LevelCompleted >=5 && !GlobalData.instance.IsVisitedStoreScreen)
        {
            TutorialPanel.instance.ShowStoreTut();
        }
    }
    private void Init()
    {
        if(status == 1)
        {
            winPanel.SetActive(true);
        }
        else

        {
            retryAgainPanel.SetActive(true);
            // A key card is taken only for a loss on a level not yet completed, and only if one is
            // left. With LevelCompleted 7, CurrentLevel 8 and 3 cards, 2 remain; losing on level 5
            // costs nothing.
            if(GlobalData.instance.KeyCards > 0 && GlobalData.instance.CurrentLevel > GlobalData.instance.LevelCompleted) 
            GlobalData.instance.KeyCards -=1;
        }
    }
    #region showMethode
    public static GameOverPanel ShowPanel( int status )
    {
        if(instance == null)
        {
            GameOverPanel.status = status;
            GameObject game = Instantiate(Resources.Load("UI/GameOverPanel")) as GameObject;

            GameObject canvas = GameObject.Find("Canvas");
            game.transform.SetParent(canvas.transform, false );

            instance = game.GetComponent<GameOverPanel>();
        }
        return instance;
    }
    #endregion

    #region setData
    private void SetData()
    {
        InitExclanation();
        if( GlobalData.instance != null )
        {
            // Key cards are shown without grouping, unlike the other counters.
            textKeyCards.text       = GlobalData.instance.KeyCards.ToString();  
            textTotalDollars.text   = GlobalData.instance.TotalDollar.ToString("#,##0");  //formatting
            textDiamonds.text       = GlobalData.instance.Diamonds.ToString("#,##0");

            // TotalDollar is posted to the leaderboard every time SetData runs, including after
            // rewards.
            GoogleGameServiceHandler.Instance.PostToHighSocreLeaderboard(GlobalData.instance.TotalDollar);
        }
    }

    private void SetLevelFailedData()
    {
        textLevelTarget.text = GameManager.instance.Score.ToString("#,##0")+"/"+GameManager.instance.LevelGoal.ToString("#,##0");
        // The float cast avoids integer division: a score of 750 against a goal of 1000 fills 0.75
        // instead of 0.
        imageFillLevelFailed.fillAmount = (float)GameManager.instance.Score/GameManager.instance.LevelGoal;
    }

    #endregion

    public void SetStar( int starCount ) // SET stars and CALCULATE Diamonds won
    {
       
        // Read before SetLevelCompleted and SetLevelStars update the data, so the reward compares
        // against the old record. Levels are 1-based while the array is 0-based.
        int previousStarEarned = GlobalData.instance.starsData.levelStars[ GlobalData.instance.CurrentLevel-1];
        GlobalData.instance.SetLevelCompleted(GlobalData.instance.CurrentLevel);
        Debug.Log("level completed : "+GlobalData.instance.LevelCompleted);
        GlobalData.instance.SetLevelStars( GlobalData.instance.CurrentLevel-1, starCount );
        CalculateDiamondRewards( starCount, previousStarEarned );
        // puts the Star on UI
        switch( starCount )
        {
            // Star counts other than 1 to 3 leave the sprites as the prefab has them.
            case 1:
                stars.star01.sprite = starEnable;
                stars.star02.sprite = starDisable;
                stars.star03.sprite = starDisable;
                break;
            case 2:
                stars.star01.sprite = starEnable;
                stars.star02.sprite = starEnable;
                stars.star03.sprite = starDisable;
                break;
            case 3:
                stars.star01.sprite = starEnable;
                stars.star02.sprite = starEnable;
                stars.star03.sprite = starEnable;
                break;
        }
    }

    private void CalculateDiamondRewards( int starEarned, int previousStarEarned ) // calcualtes the Diamond Reward won and sets it , in globalData
    {
        int diamondEarned = 0;
        // Diamonds are given only when CurrentLevel is within LevelCompleted and the old record is
        // below 3 stars. The amount is 2 per star of this run, not of the gain: an old record of 1
        // and a new one of 3 gives 6, while an old record of 3 gives 0.
        if( GlobalData.instance.CurrentLevel <= GlobalData.instance.LevelCompleted ) //is Level has already been won
        {
            if( previousStarEarned < 3 ) // is it a new record
            {
                diamondEarned = starEarned *2; //earned 2 diamonds for each star
                GlobalData.instance.Diamonds +=diamondEarned;

            }
           
        }
        // The score is added to dollars whether or not diamonds were given.
        GlobalData.instance.TotalDollar +=GameManager.instance.Score; //Increase the TotalDollars

        SetData();
        SetEarnedData(diamondEarned);
    }
    private void SetEarnedData( int diamondsEarned )
    {
        textDimondsAchieved.text = "+ "+diamondsEarned;
        textDollarEarned.text = "+ "+GameManager.instance.Score.ToString("#,##0");
        GlobalData.instance.OnDisable();
    }
    #region OnClickButtonMethod
    public void OnClickButtonReplay() //Starting current level again
    {
        // Replaying a completed level is free. A new level needs at least one key card; otherwise
        // the key card shop opens.
        if( GlobalData.instance.CurrentLevel <= GlobalData.instance.LevelCompleted || 
          (GlobalData.instance.CurrentLevel > GlobalData.instance.LevelCompleted && GlobalData.instance.KeyCards > 0))
        {
            SetData();

            // Restarts the play systems in this order before the panel goes away;
            // TutorialPanel.instance is cleared as well.
            GamePlayHUD.ShowPanel();
            DollarHandler.instance.Initialize();
            DollarHandler.instance.StartGeneratingBill();
            LevelHazardsManager.instance.Initialize();
            GameManager.instance.Initialize();
            TutorialPanel.instance = null;
            Destroy( gameObject );
        }
        else
        {
            KeyCardPanel.ShowPanel( SetData );
            Debug.Log("Not eough keycards");
        }
    }

    public void OnClickButtonNext() //loding into next level
    {
        // Every tenth level returns to the level screen without advancing CurrentLevel. Level 20
        // opens LevelUI, while level 21 moves to 22 and the ready screen.
        if(GlobalData.instance.CurrentLevel%10 == 0)
        {
            LevelUI.ShowPanel(); // After each 10 levels loads the LevelScreen
        }
        else
        {
            GlobalData.instance.CurrentLevel += 1;
            ReadyScreenPanel.ShowPanel();
        }
        TutorialPanel.instance = null;
        Destroy( gameObject );

        Debug.Log("OnClickButtonNext");
    }

    public void DestroySelf()
    {
        Destroy( gameObject );
    }
    public void OnClickButtonShop()
    {
        // TutorialPanel.instance must exist; it is told about the store visit before the panel
        // opens.
        TutorialPanel.instance.OnClickButtonStore();
        PowerUpgradePanel.ShowPanel( SetData );
    }

    public void OnClickButtonInvestment()
    {
        TutorialPanel.instance.OnClickButtonInvestment();
        InvestmentPanel.ShowPanel( SetData );
    }
    #endregion
    #region KeyCardDiamondPlus
    public void OnClickButtonKeyCardsPlus()
    {
        KeyCardPanel.ShowPanel( SetData );
    }
    public void OnClickButtonDiamondsPlus()
    {
        PowerUpgradePanel.ShowPanel( SetData ).OnClickButtonDiamonds();
    }
    #endregion
    public void OnClickButtonLevels()
    {
        LevelUI.ShowPanel();
        // Clearing instance lets the next ShowPanel create a new panel.
        if( instance != null )
        {
            instance = null;
        }
        TutorialPanel.instance = null;
        Destroy(gameObject);
    }
}
