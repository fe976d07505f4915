/*
 * Keeps achievement counters and opened-place flags in one serializable record. The record is
 * loaded through GlobalData's dataPrefsFile under achievement.dat at Start, and written back on
 * disable or when the app pauses. The first instance to wake becomes the shared instance.
 */
using UnityEngine;

[System.Serializable]
public class AchievementsData
{    
    public int moneyMintUsedCount;
    public int moneyMinuteUsedCount;
    public int cashBlashUsedCount;
    public int fakeOutUsedCount;
    public int freddySnatcherUsedCount;
    public int goMichaelUsedCount;
 
    public bool isPawnShopOpened;
    public bool isBankOpened;
    public bool isCasinoOpened;
    public bool isJewelryShopOpened;
    public bool isStockMarketOpened;

    public int rewardCountFromInvestments;
    public long totalRewardCollectedFromInvestments;
}
public class AchievementManager : MonoBehaviour
{
    public static AchievementManager instance;

    [HideInInspector]
    public AchievementsData achievementData;
    private string fileName = "achievement.dat";

    void Awake()
    {
        // A later copy leaves the shared instance pointing at the first one.
        if (instance == null)
        {
            instance = this;
        }
    }

    void Start()
    {
        achievementData = GlobalData.instance.dataPrefsFile.LoadData<AchievementsData>(new AchievementsData(), fileName);
    }

    public void OnDisable()
    {
        Debug.Log("OnDisable called");
        GlobalData.instance.dataPrefsFile.SaveData<AchievementsData>(achievementData, fileName);
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // Only a pause (true) saves; resuming passes false and does nothing.
        if (pauseStatus)
        {
            OnDisable();
        }
    }
}
