/*
 * Runs one investment shop. The player buys it with gems, and after that it pays dollarAwarded
 * each time a timer of timeInterval minutes runs out. Whether the shop is open is saved in
 * PlayerPrefs under Shop_TAG, and the due time under Shop_TAG + "_Time". Start restores both.
 * While the timer runs, the UpdateProgressBar coroutine calls CheckAndUpdateProgressOfReward each
 * second to refresh the countdown and the gem price for skipping. When time is up, it shows the
 * Collect button. The Skip/Purchase button either opens the shop or pays gems to make the reward
 * due now. Collect records the reward and starts the next interval.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class ShopSystem : MonoBehaviour
{

    public string Shop_TAG;//Purpose to store data in playerPrefs
    /// <summary>
    /// Minutes between rewards, added to the current time by SetShopOpenTime.
    /// </summary>
    public int timeInterval = 1;
      public int dollarAwarded;
    public int gemsRequired;
    /// <summary>
    /// Compared with GlobalData.instance.LevelCompleted in Init to decide whether the lock or the
    /// skip button shows.
    /// </summary>
    public int unlockAtLevel;
    public Sprite enableSprite;
    public Sprite disableSprite;
    public Image imageShop;
    public GameObject clockTimer;
    public Image clockNeedle;
    /// <summary>
    /// Last seconds value drawn, so the clock needle turns only when the shown second changes.
    /// </summary>
    int prevSeconds;
    public Image imageLock;
    public Button buttonCollect;
    public Text textTimer;
    public SkipButton skipButton;
    public bool isShopOpened;

    /// <summary>
    /// Moment the next reward becomes due; CheckAndUpdateProgressOfReward compares it with
    /// DateTime.Now.
    /// </summary>
    DateTime timeToReward;

    DateTime curr;

    bool canCollect;
    public GameObject textParticle;
    
    static Dictionary<string, int> ld;

    void Start()
    {
        // The claim marker is cleared on each start; CheckAndUpdateProgressOfReward writes it
        // again if the reward is still due.
        if (PlayerPrefs.HasKey("InvestmentClaim_" + Shop_TAG))
        {
            PlayerPrefs.DeleteKey("InvestmentClaim_" + Shop_TAG);
        }
        imageShop.sprite = disableSprite;
        canCollect = false;
        // Any stored value above 0 means the shop was bought; a missing key reads as 0, which
        // means not bought.
        isShopOpened = PlayerPrefs.GetInt(Shop_TAG, 0) > 0;
        // Init must run after isShopOpened is read, because that flag picks the "Skip" or
        // "Purchase" label.
        Init();
        try
        {
            // The time is saved and read back in the invariant culture, so it stays readable when
            // the device's culture changes. When the key is missing the parse fails, the catch logs
            // it, and timeToReward stays DateTime.MinValue, which reads as already due.
            timeToReward = DateTime.Parse(PlayerPrefs.GetString(Shop_TAG + "_Time"), CultureInfo.InvariantCulture);
            Debug.Log(Shop_TAG + "timeToReward : " + Shop_TAG + " : " + timeToReward.ToString());
        }
        catch (Exception e)
        {
            Debug.Log(Shop_TAG + "format is wrong in playerprefs : " + e.Message);
        }

        // An unopened shop runs no timer; it waits for a purchase through
        // OnClickButtonSkipOrPurchase.
        if (isShopOpened)
        {
            clockTimer.SetActive(true);         
                SetLockState(false);
            CheckAndUpdateProgressOfReward();
                // Coroutines are started and stopped by name. Stopping first keeps only one
                // refresh loop running.
                StopCoroutine("UpdateProgressBar");
            StartCoroutine("UpdateProgressBar");
          
        }
      
    }
    
    void Init()
    {
        // The lock and the skip button depend only on the level reached, not on whether the shop
        // is open.
        if (GlobalData.instance.LevelCompleted >= unlockAtLevel)
        {
            imageLock.gameObject.SetActive(false);
            skipButton.button.gameObject.SetActive(true);
        }
        else
        {
            imageLock.gameObject.SetActive(true);
            skipButton.button.gameObject.SetActive(false);
        }
        if (isShopOpened)
        {
            skipButton.textSkip.text = "Skip";
        }
        else
        {
            skipButton.textSkip.text = "Purchase";
        }
    }

    void SetLockState(bool value)
    {
        imageLock.gameObject.SetActive(value);
    }

    IEnumerator UpdateProgressBar()
    {
        while (true)
        {
            // The loop waits before each check, so callers run one check themselves to refresh the
            // display straight away.
            yield return new WaitForSeconds(1f);
            CheckAndUpdateProgressOfReward();
        }
    }

    /// <summary>
    /// Costs one gem per whole 10 minutes left, plus one if there are leftover minutes or seconds.
    /// Example: 25 min 30 s gives 2 + 1 = 3, and 5 min gives 0 + 1 = 1. The skip handler later
    /// parses this text back as the price.
    /// </summary>
    void SetGemsNeeded(int totalMinutes, int seconds = 0)
    {
        int value = (totalMinutes / 10) + (totalMinutes % 10 > 0 || seconds > 0 ? 1 : 0);
        skipButton.textGems.text = value.ToString();
    }
    

    void CheckAndUpdateProgressOfReward()
    {
        // A positive difference means time is left. With 90 s left, TotalMinutes is 1.5, so
        // SetGemsNeeded(1, 30) sets the price to 1 gem and the timer reads 0:1:30.
        TimeSpan diff = timeToReward.Subtract(DateTime.Now);

        // Any time left, even a few seconds, keeps the countdown branch.
        if (diff.TotalMinutes > 0)
        {
            SetGemsNeeded((int)diff.TotalMinutes, diff.Seconds);
            SetTimerText(diff);
        }
        else
        {
            // Sets the claim marker key that Start and OnClickButtonCollect delete.
            PlayerPrefs.SetInt("InvestmentClaim_" + Shop_TAG, 23);//так задумано 
            clockTimer.SetActive(false);
            buttonCollect.gameObject.SetActive(true);
            skipButton.button.gameObject.SetActive(false);
            imageShop.sprite = enableSprite;
            canCollect = true;
            Debug.Log(Shop_TAG + "TIme is Done : " + diff.TotalMinutes);
            // Stops the refresh loop once the reward is due; collecting or skipping decides what
            // happens next.
            StopCoroutine("UpdateProgressBar");
        }
    }

    void SetTimerText(TimeSpan timeSpan)
    {
        // Fields are not zero-padded, so 5 minutes 7 seconds reads 0:5:7. TimeSpan.Hours holds
        // only the hour part, so whole days are not shown.
        textTimer.text = timeSpan.Hours + ":" + timeSpan.Minutes + ":" + timeSpan.Seconds;
        if (prevSeconds != timeSpan.Seconds)
        {
            prevSeconds = timeSpan.Seconds;
            // A -90 degree step on each new second gives the needle a quarter turn per second
            // while the loop runs.
            clockNeedle.rectTransform.Rotate(new Vector3(0, 0, -90));
        }
    }

    void OpenShop()
    {
        // The guard makes repeat calls do nothing, so the gem deduction in
        // OnClickButtonSkipOrPurchase leads to one opening.
        if (!isShopOpened)
        {
            isShopOpened = true;
            imageShop.sprite = enableSprite;
            PlayerPrefs.SetInt(Shop_TAG, 1);
            PlayerPrefs.Save();
            SetOpenAchievementStatus();
            SetShopOpenTime();
            CheckAndUpdateProgressOfReward();
            StopCoroutine("UpdateProgressBar");
            StartCoroutine("UpdateProgressBar");
        }
    }

    void SetOpenAchievementStatus()
    {
        // Tags must match these strings exactly; any other Shop_TAG sets no achievement flag.
        switch (Shop_TAG)
        {
            case "PawnShop":
                AchievementManager.instance.achievementData.isPawnShopOpened = true;
                break;
            case "Bank":
                AchievementManager.instance.achievementData.isBankOpened = true;
                break;
            case "Casino":
                AchievementManager.instance.achievementData.isCasinoOpened = true;
                break;
            case "Jewlry":
                AchievementManager.instance.achievementData.isJewelryShopOpened = true;
                break;
            case "StockMarket":
                AchievementManager.instance.achievementData.isStockMarketOpened = true;
                break;
        }

    }

    void SetShopOpenTime()
    {
        // With timeInterval 1, the reward is due one minute from now. The invariant culture
        // matches the parse in Start.
        DateTime nextRewardTime = DateTime.Now.AddMinutes(timeInterval);
        PlayerPrefs.SetString(Shop_TAG + "_Time", nextRewardTime.ToString(CultureInfo.InvariantCulture));
        timeToReward = nextRewardTime;
        PlayerPrefs.Save();
        Debug.Log("time to reward : " + nextRewardTime.ToString());
    }

    public void OnClickButtonSkipOrPurchase()
    {
        if (isShopOpened)
        {
            Debug.Log("shop opened");
            // The price is read back from the label that SetGemsNeeded last wrote.
            int demondsToRemove = int.Parse(skipButton.textGems.text);
            if (GlobalData.instance.Diamonds >= demondsToRemove)
            {
                // Saving "now" as the due time means that, after a restart, Start finds the reward
                // already due.
                timeToReward = DateTime.Now;
                PlayerPrefs.SetString(Shop_TAG + "_Time", timeToReward.ToString(CultureInfo.InvariantCulture));
                GlobalData.instance.Diamonds -= demondsToRemove;
                clockTimer.SetActive(false);
                buttonCollect.gameObject.SetActive(true);
                imageShop.sprite = enableSprite;
                skipButton.button.gameObject.SetActive(false);
                canCollect = true;
                StopCoroutine("UpdateProgressBar");
                InvestmentPanel.instance.SetData();
            }
            else
            {
                // Not enough gems: shows PopUpPanel with the investment panel's SetData as its
                // callback.
                PopUpPanel.ShowPanel(InvestmentPanel.instance.SetData);
            }
        }
        else
        {
            Debug.Log("shop else" + gemsRequired + " && " + GlobalData.instance.Diamonds);
            // Purchase path: takes gemsRequired, then OpenShop saves the open flag and starts the
            // first interval.
            if (GlobalData.instance.Diamonds >= gemsRequired)
            {
                Debug.Log("shop opened");
                GlobalData.instance.Diamonds -= gemsRequired;
                InvestmentPanel.instance.SetData();
                clockTimer.SetActive(true);
                textTimer.transform.parent.gameObject.SetActive(true);
                OpenShop();
                skipButton.textSkip.text = "Skip";
            }
            else
            {
                PopUpPanel.ShowPanel(InvestmentPanel.instance.SetData);
            }
        }
    }

    public void OnClickButtonCollect()
    {
        // canCollect is set only when the reward is due or skipped and is cleared below, so one
        // reward is paid per interval.
        if (canCollect)
        {
            if (PlayerPrefs.HasKey("InvestmentClaim_" + Shop_TAG))
            {
                PlayerPrefs.DeleteKey("InvestmentClaim_" + Shop_TAG);
            }
            GameObject obj = Instantiate(textParticle);
            // The floating text is placed under the shop's parent at the shop's position and is
            // given the awarded amount.
            obj.transform.SetParent(gameObject.transform.parent, false );
            obj.transform.position = gameObject.transform.position;
            obj.GetComponent<Text>().text = "$" + dollarAwarded;          
            obj.SetActive(true);
            obj.GetComponent<ParticleText>().UpdateDollars(dollarAwarded);
            AchievementManager.instance.achievementData.rewardCountFromInvestments++;
            buttonCollect.gameObject.SetActive(false);
            clockTimer.SetActive(true);
            skipButton.button.gameObject.SetActive(true);
            imageShop.sprite = disableSprite;
            AchievementManager.instance.achievementData.totalRewardCollectedFromInvestments += dollarAwarded;
            InvestmentPanel.instance.SetData();
            canCollect = false;
            // Collecting starts a new interval from now and restarts the refresh loop.
            SetShopOpenTime();
            StopCoroutine("UpdateProgressBar");
            StartCoroutine("UpdateProgressBar");
        }
    }

    /// <summary>
    /// Waits 2 seconds, then adds dollarAwarded to the total and refreshes the investment panel.
    /// </summary>
    public IEnumerator AddDollar()
    {
        yield return new WaitForSeconds(2);
        GlobalData.instance.TotalDollar += dollarAwarded;
        InvestmentPanel.instance.SetData();
    }
}
