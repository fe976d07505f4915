/*
 * Builds the level select screen. It reads completed levels and the star total from GlobalData,
 * sets each level button to completed, current or locked, hides city map locks by star total, and
 * writes star progress and currency counts. Start must run Init before UpdateLevelLockSystem and
 * SetMapLockerText, since both read starEarned, which Init fills. Picking a level stores it and
 * hands over to the ready screen. Other buttons open shop, key card and investment panels with
 * SetData as their close callback, so counts refresh.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelUI : MonoBehaviour
{
    public static LevelUI instance;
    public Sprite enbaleSprite;
    public Sprite disableSprite;
    public ScrollSnapper scrollSnapper;
    public List<LevelButton> buttonList;
    public GameObject newYorkCityLock;
    public GameObject parisLock;
    public GameObject dubaiLock;
    public GameObject tokyoCity;
    public Text textNewYorkNeeded;
    public Text textParis;
    public Text textDubai;
    public Text textTokyo;
    public Text textKeyCards;
    public Text textTotalDollar;
    public Text textDiamonds;
    public GameObject exclanationInvestment;
    private int levelCompleted;
    private int starEarned;

    // Use this for initialization
    void Start()
    {
        // Falls back to a ScrollSnapper on the same object when none is assigned in the inspector.
        if (scrollSnapper == null)
        {
            scrollSnapper = GetComponent<ScrollSnapper>();
        }
        SetData();
        Init();
        UpdateLevelLockSystem();
        SetMapLockerText();

    }

    private void Init()
    {
        buttonList = GetLevelButtonList();
        // Without GlobalData both counts stay at 0, so no level counts as completed and level 1
        // becomes current.
        if (GlobalData.instance != null)
        {
            levelCompleted = GlobalData.instance.LevelCompleted;
            starEarned = GlobalData.instance.GetTotalStarEarned;
        }
        SetLevelButtonState();
    }

    private void InitExclanation()
    {
        bool IsExclaim = PlayerPrefs.GetInt("InvestmentClaim_PawnShop",0)!=0 ||
                   PlayerPrefs.GetInt("InvestmentClaim_Bank",0) !=0 ||
                   PlayerPrefs.GetInt("InvestmentClaim_Casino" ,0)!=0 ||
                   PlayerPrefs.GetInt("InvestmentClaim_Jewlry" ,0)!=0 ||
                   PlayerPrefs.GetInt("InvestmentClaim_StockMarket",0)!=0;
                    
        exclanationInvestment.SetActive(IsExclaim);
    }

    private void SetMapLockerText()
    {
        // With 40 stars the labels read 40/22, 40/57, 40/87 and 40/117.
        textNewYorkNeeded.text = starEarned + "/22";
        textParis.text = starEarned + "/57";
        textDubai.text = starEarned + "/87";
        textTokyo.text = starEarned + "/117";
    }

    /// <summary>
    /// This is logic for 
    /// get 22 star = new york is unlock ,get 57 star = paris unlock , get 87star= dubail unlock , get 117 star = tokyo unlock etc.
    /// if 117 is completed we don't need to activate any city lock
    /// </summary>
    private void UpdateLevelLockSystem()
    {
        Debug.Log("star earned is: " + starEarned);
        // The 117 check stands apart from the chain below so it can also hide the Tokyo lock. A
        // total of 60 stars hides only the New York and Paris locks, leaving Dubai and Tokyo as
        // the prefab set them.
        if (starEarned >= 117)
        {
            newYorkCityLock.SetActive(false);
            parisLock.SetActive(false);
            dubaiLock.SetActive(false);
            tokyoCity.SetActive(false);
        }

        if (starEarned >= 87)
        {
            newYorkCityLock.SetActive(false);
            parisLock.SetActive(false);
            dubaiLock.SetActive(false);
        }
        else if (starEarned >= 57)
        {
            newYorkCityLock.SetActive(false);
            parisLock.SetActive(false);

        }
        else if (starEarned >= 22)
        {
            newYorkCityLock.SetActive(false);
        }
    }

    public static LevelUI ShowPanel()
    {
        if (instance == null)
        {
            GameObject pUI = Instantiate(Resources.Load("UI/LevelUI")) as GameObject;
            GameObject parent = GameObject.Find("Canvas");
            pUI.transform.SetParent(parent.transform, false);
            instance = pUI.GetComponent<LevelUI>();
        }
        return instance;
    }

    private void SetData()
    {
        InitExclanation();
        if (GlobalData.instance != null)
        {
            textKeyCards.text = GlobalData.instance.KeyCards.ToString();
            textTotalDollar.text = GlobalData.instance.TotalDollar.ToString("#,##0");
            textDiamonds.text = GlobalData.instance.Diamonds.ToString("#,##0");
        }
        else
        {
            Debug.Log("GlobalVars.instance is NULL");
        }
    }

    private List<LevelButton> GetLevelButtonList()
    {
        List<LevelButton> l = new List<LevelButton>();
       
        // FindObjectsOfType returns active LevelButtons in no set order, so the state loop keys
        // off each button's own level rather than its list position.
        LevelButton[] buttons= GameObject.FindObjectsOfType<LevelButton>();
        Debug.Log("the count : "+ buttons.Length);
        for (int i = 0; i < buttons.Length; i++)
        {
            l.Add(buttons[i]);
        }
        return l;
    }

    private void SetLevelButtonState()
	{

		for (int i = 0; i < buttonList.Count; i++)
		{
            Debug.Log("levelCompleted : "+levelCompleted);
			// levelStars is zero-based while levels start at 1, so level 3 reads levelStars[2].
			if (buttonList[i].level <= levelCompleted)
			{
                buttonList[i].CompletedWithStars(GlobalData.instance.starsData.levelStars[buttonList[i].level-1]);
			}
			else
			{
				// Only the button right after the last completed level can be current. It becomes
				// playable unless the last completed level is 10, 20, 30 or 40 and the star total
				// is under 22, 57, 87 or 117 for that step. For example, 20 completed with 50
				// stars leaves level 21 locked, while 21 completed makes level 22 current whatever
				// the stars.
				if (buttonList[i].level == levelCompleted + 1 )
				{
                    if((levelCompleted < 10) ||
                       (levelCompleted == 10 && starEarned>=22 )||
                        (levelCompleted == 20 && starEarned >= 57 ) ||
                        (levelCompleted == 30 && starEarned >= 87) ||
                        (levelCompleted== 40 && starEarned>=117)||
                        ((levelCompleted!=10 && levelCompleted !=20 && levelCompleted !=30 && levelCompleted !=40)))
                    {
                        buttonList[i].SetAsCurrentLevel();
                    }
                    else
                    {
                        buttonList[i].SetAsUnComplete();
                    }
				}
				else
				{
					buttonList[i].SetAsUnComplete();
				}
			}
		}
	}

    public void OnClickButtonLevel(int level)
    {
        Debug.Log("Button Clicked of level :" + level);
        // The choice is stored in both PlayerPrefs and GlobalData before the ready screen opens
        // and this screen is destroyed.
        PlayerPrefs.SetInt("CurrentLevel", level);
        GlobalData.instance.CurrentLevel = level;
        ReadyScreenPanel.ShowPanel();
        Destroy(this.gameObject);
    }

    public void OnClickButtonInvestment()
    {
        Debug.Log("Investment is Clicked");
        InvestmentPanel.ShowPanel(SetData);
    }

    public void OnClickButtonShop()
    {
        PowerUpgradePanel.ShowPanel(SetData);
    }

    public void OnClickButtonKeyCardsPlus()
    {
        KeyCardPanel.ShowPanel(SetData);
    }

    public void OnClickButtonDiamondsPlus()
    {
        PowerUpgradePanel.ShowPanel(SetData).OnClickButtonDiamonds();
    }

    public void OnClickButtonBack()
    {
        if (instance != null)
        {
            instance = null;
        }
        // Clearing instance first lets ShowPanel build a fresh level screen next time.
        MainMenu.ShowPanel();
        Destroy(gameObject);
    }
}
