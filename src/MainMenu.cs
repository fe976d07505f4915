/*
 * Runs the main menu. It shows currency counts, investment and achievement markers and first-run
 * tutorials, and keeps a timer that grants a free key card each time a deadline passes while the
 * player has fewer than five. The deadline lives in timeToReward and is saved in PlayerPrefs under
 * KeyGettingTime, so it survives restarts. SetData starts the once-per-second coroutine, and the
 * coroutine calls SetData again after each grant. Panels opened from here get SetData as their
 * close callback.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
public class MainMenu : MonoBehaviour
{
    public static MainMenu instance;
    public Button AssetButton;
    public Text textKeyCards;
    public Text textTotalDollar;
    public Text textDiamonds;
    public Text textKeyTime;
    public GameObject exclanationInvestment;
    public GameObject exlanationAchievent;


    private DateTime timeToReward;
    /// <summary>
    /// Minutes between free key cards; used both for new deadlines and for the staleness check in
    /// SetData.
    /// </summary>
    private int timeInterval = 1; //This can be a inspector control option, as time can be changed time to time.
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        // The asset button is only ever switched on here; if the popup was never visited, it keeps
        // its inspector state.
        if (GlobalData.instance.IsVisitedAssetPopUp)
        {
            AssetButton.interactable = true;
        }
    }

    // Use this for initialization
    void Start()
    {
        InitTutorial();
        // The stored string is read with the invariant culture, matching how it is written. When
        // no key exists, the default parses to the earliest DateTime, which SetData then treats as
        // stale.
        timeToReward = DateTime.Parse(PlayerPrefs.GetString("KeyGettingTime", "01/01/0001 00:00:00"), CultureInfo.InvariantCulture);
        SetData();
    }

    private void InitExclanation()
    {
        Debug.Log(" exclanation : " + PlayerPrefs.GetInt("AchievementClaim", 0));
        bool IsExclaim = PlayerPrefs.GetInt("InvestmentClaim_PawnShop", 0) != 0 ||
                    PlayerPrefs.GetInt("InvestmentClaim_Bank", 0) != 0 ||
                    PlayerPrefs.GetInt("InvestmentClaim_Casino", 0) != 0 ||
                    PlayerPrefs.GetInt("InvestmentClaim_Jewlry", 0) != 0 ||
                    PlayerPrefs.GetInt("InvestmentClaim_StockMarket", 0) != 0;

        bool IsAchieventExcla    = PlayerPrefs.GetInt("AchievementClaim",0) > 0;



        exclanationInvestment.SetActive(IsExclaim);
        exlanationAchievent.SetActive(IsAchieventExcla);
    }

    private void InitTutorial()
    {
        // Tutorials apply only before the first prestige. The welcome panel shows once; after
        // that, at most one of the investment or store tutorials shows per start, with investment
        // taking priority.
        if (GlobalData.instance.IsOpenedFirstTime && GlobalData.instance.PresitigeLevel < 1)
        {
            TutorialPanel.instance.ShowWelcomePanel();
            GlobalData.instance.IsOpenedFirstTime = false;
        }
        if (GlobalData.instance.LevelCompleted >= 1 && !GlobalData.instance.IsVisitedInvestment && GlobalData.instance.PresitigeLevel < 1)
        {
            TutorialPanel.instance.ShowInvestmentTut();
        }
        else if (GlobalData.instance.LevelCompleted >= 5 && !GlobalData.instance.IsVisitedStoreScreen && GlobalData.instance.PresitigeLevel < 1)
        {
            TutorialPanel.instance.ShowStoreTut();
        }
    }

    IEnumerator UpdateProgressBar()  // To Update Progress, start a coroutine
    {
        while (true)
        {
            CheckAndUpdateProgressOfReward();
            yield return new WaitForSeconds(1f);
        }
    }

    private void CheckAndUpdateProgressOfReward()  //Called by Coroutine
    {
        TimeSpan duration = timeToReward.Subtract(DateTime.Now); //Getting Diff

        if (duration.TotalSeconds > 0)
        {
            // Fields are not padded, so 1 minute 5 seconds shows as 0 : 1 : 5.
            textKeyTime.text = duration.Hours + " : " + duration.Minutes + " : " + duration.Seconds;
        }
        else
        {
            GlobalData.instance.KeyCards++;
            // The next card counts from now, so SetData does not pay the same run-out time again.
            timeToReward = DateTime.Now.AddMinutes(timeInterval);
            PlayerPrefs.SetString("KeyGettingTime", timeToReward.ToString(CultureInfo.InvariantCulture));
            // Stopping here ends this coroutine; SetData restarts it if cards are still below
            // five.
            StopCoroutine("UpdateProgressBar");
            SetData();
        }
    }

    public void SetData()
    {
        // When FB reports a login, the saved stars.dat and player.dat files from
        // persistentDataPath are posted as form data with the player's FbId. The request is not
        // awaited and its reply is never read. If either file is missing, ReadAllBytes throws and
        // the rest of SetData does not run.
        if (Facebook.Unity.FB.IsLoggedIn)
        {
            string url = "https://savegame.example/moneyrules_api/save_file.php";
            byte[] binaryStars = File.ReadAllBytes(Application.persistentDataPath + "/stars.dat");
            byte[] binaryPlayer = File.ReadAllBytes(Application.persistentDataPath + "/player.dat");

            WWWForm form = new WWWForm();
            form.AddBinaryData("stars.dat", binaryStars);
            form.AddBinaryData("player.dat", binaryPlayer);
            form.AddField("FbId", GlobalData.fbID);

            new WWW(url, form);
            print("Sent to Jordan0");
        }
        InitExclanation();
        textKeyCards.text = GlobalData.instance.KeyCards.ToString();
        // The free-card timer runs only below five cards. At five or more, the countdown text is
        // cleared and the stored deadline is reset to its default string.
        if (GlobalData.instance.KeyCards < 5)
        {
            TimeSpan duration = timeToReward.Subtract(DateTime.Now);
            Debug.Log("tm : " + duration.TotalMinutes);
            //Check if we are using this the first time, or something wrong with the time, OR more than time interval
            if (Mathf.Abs((float)duration.TotalMinutes) > timeInterval)
            {
                timeToReward = DateTime.Now.AddMinutes(timeInterval);
                PlayerPrefs.SetString("KeyGettingTime", timeToReward.ToString(CultureInfo.InvariantCulture));
                StopCoroutine("UpdateProgressBar");
                StartCoroutine("UpdateProgressBar");  //Let's update the Progress using Coroutine with 1 sec delay
            }
            else
            {
                // A valid deadline is kept, and the coroutine is restarted so only one copy runs.
                StopCoroutine("UpdateProgressBar");
                StartCoroutine("UpdateProgressBar");
            }
        }
        else
        {
            textKeyTime.text = string.Empty;
            StopCoroutine("UpdateProgressBar");
            PlayerPrefs.SetString("KeyGettingTime", "01/01/0001 00:00:00");
            PlayerPrefs.Save(); //Save the PlayerPref
        }
        textDiamonds.text = GlobalData.instance.Diamonds.ToString("#,##0");
        textTotalDollar.text = GlobalData.instance.TotalDollar.ToString("#,##0");
    }

    public void OnClickButtonPlay()
    {

        LevelUI.ShowPanel();
        // Both static references are cleared before the menu object is destroyed, so a later
        // ShowPanel builds a new menu.
        TutorialPanel.instance = null;
        instance = null;
        Destroy(this.gameObject);
    }

    public static MainMenu ShowPanel()
    {
        if (instance == null)
        {
            GameObject pUI = Instantiate(Resources.Load("UI/MainMenu")) as GameObject;
            GameObject parent = GameObject.Find("Canvas");
            pUI.transform.SetParent(parent.transform, false);
            instance = pUI.GetComponent<MainMenu>();
        }
        return instance;
    }

    public void OnClickButtonDailyBonus()
    {
        if (DailyBonus.instance.CanClick)
        {
            DailyBonus.instance.GetDayProgress();
            DailyBonusPanel.ShowPanel(SetData);
        }
    }

    public void OnClickButtonAchievement()
    {
        AchievementPanel.ShowPanel(SetData);
    }

    public void OnClickButtonSettings()
    {

        SettingPanel.ShowPanel();
    }

    public void OnClickButtonInvestments()
    {
        TutorialPanel.instance.OnClickButtonInvestment();
        InvestmentPanel.ShowPanel(SetData);
    }

    public void OnClickButtonLeaderBoard()
    {
        // Uses the Google service handler when already signed in. Otherwise it signs in through
        // Unity's Social API and shows that leaderboard only on success.
        if (GoogleGameServiceHandler.Instance.Authenticated)
        {
            GoogleGameServiceHandler.Instance.ShowLeaderboardUI();
        }
        else
        {
            Social.localUser.Authenticate(SocialHandler);
        }
    }

    void SocialHandler(bool success)
    {
        if (success)
        {
            Social.ShowLeaderboardUI();
        }
    }

    public void OnClickButtonShop()
    {
        TutorialPanel.instance.OnClickButtonStore();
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

    public void OnClickAssetButton()
    {
        AssetScreenPanel.ShowPanel(SetData);
    }
}
