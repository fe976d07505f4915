using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// A seven-day streak of diamond rewards, one claim a day. Claiming on the day after the last claim
/// continues the streak; missing a day starts it again at day 1, and day 7 is followed by day 1.
/// The date and day of the last claim are kept in PlayerPrefs.
/// </summary>
public class DailyBonus : MonoBehaviour
{
    public static DailyBonus instance;

    const string LAST_CLAIM_DATE = "DailyBonusLastClaimDate";
    const string LAST_CLAIM_DAY = "DailyBonusLastClaimDay";
    const string DATE_FORMAT = "yyyy-MM-dd";

    /// <summary>
    /// Today's day of the streak, 1-7.
    /// </summary>
    public int dayCount = 1;

    /// <summary>
    /// Diamonds for days 1 to 7.
    /// </summary>
    public int[] dayRewards = { 2, 3, 4, 5, 6, 8, 10 };

    /// <summary>
    /// True while today's reward has not been claimed.
    /// </summary>
    public bool CanClick
    {
        get { return PlayerPrefs.GetString(LAST_CLAIM_DATE, string.Empty) != GetDate(DateTime.Today); }
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    /// <summary>
    /// Works out today's day of the streak from the last claim.
    /// </summary>
    public void GetDayProgress()
    {
        string lastClaimDate = PlayerPrefs.GetString(LAST_CLAIM_DATE, string.Empty);
        int lastClaimDay = PlayerPrefs.GetInt(LAST_CLAIM_DAY, 0);

        if (lastClaimDate == GetDate(DateTime.Today))
        {
            // Already claimed today: today is the day claimed.
            dayCount = lastClaimDay;
        }
        else if (lastClaimDate == GetDate(DateTime.Today.AddDays(-1)))
        {
            dayCount = lastClaimDay % dayRewards.Length + 1;
        }
        else
        {
            dayCount = 1;
        }
    }

    /// <summary>
    /// Gives today's diamonds once a day; dayCount stays today's day, so the panel can tick it.
    /// </summary>
    public void OnClickButtonClaimReward()
    {
        if (!CanClick)
        {
            return;
        }

        GetDayProgress();
        GlobalData.instance.Diamonds += dayRewards[dayCount - 1];

        PlayerPrefs.SetString(LAST_CLAIM_DATE, GetDate(DateTime.Today));
        PlayerPrefs.SetInt(LAST_CLAIM_DAY, dayCount);
        PlayerPrefs.Save();
    }

    string GetDate(DateTime date)
    {
        return date.ToString(DATE_FORMAT, CultureInfo.InvariantCulture);
    }
}
