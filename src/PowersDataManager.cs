using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the power-up table (inspector data) and the player's power-up charges and levels, saved in
/// powerups.dat.
/// </summary>
public class PowersDataManager : MonoBehaviour
{
    public static PowersDataManager instance;

    /// <summary>
    /// Diamond price of one use of each power-up, and per power-up five levels (0-4) with the
    /// description, the diamonds to upgrade to that level and the value at that level.
    /// </summary>
    public PowerUpsDetail powerUpsDetail;

    [HideInInspector]
    public PowerUpData powerUpData;
    private string fileName = "powerups.dat";
    private DataPrefsFile dataPrefsFile;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        dataPrefsFile = GlobalData.instance.dataPrefsFile;
        powerUpData = dataPrefsFile.LoadData<PowerUpData>(new PowerUpData(), fileName);
    }

    public void OnDisable()
    {
        dataPrefsFile.SaveData<PowerUpData>(powerUpData, fileName);
    }

    /// <summary>
    /// Saves on pause because a paused mobile app can be killed without OnDisable running.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            OnDisable();
        }
    }

    /// <summary>
    /// The value at the power-up's current level: seconds for the timed ones and MoneyMinute,
    /// dollars for CashBlast, bills for CheckBook.
    /// </summary>
    public int GetPowerUpValue(PowerUpType powerUpType)
    {
        PowerUpLevels levels = powerUpData.powerUpsLevels;

        switch (powerUpType)
        {
            case PowerUpType.MoneyMint:
                return GetValueAt(powerUpsDetail.moneyMintDetail, levels.moneyMintLevels);

            case PowerUpType.MoneyMinute:
                return GetValueAt(powerUpsDetail.moneyMinuteDetail, levels.moneyMinuteLevels);

            case PowerUpType.CashBlast:
                return GetValueAt(powerUpsDetail.cashBlastDetail, levels.cashBlastLevels);

            case PowerUpType.MikeyHands:
                return GetValueAt(powerUpsDetail.mickeyHandDetail, levels.mickeyHandLevels);

            case PowerUpType.FreddySnatch:
                return GetValueAt(powerUpsDetail.freddySnatch, levels.freddySnatchLevels);

            case PowerUpType.GoMichael:
                return GetValueAt(powerUpsDetail.goMichaelDetail, levels.goMichaelLevel);

            case PowerUpType.CheckBook:
                return GetValueAt(powerUpsDetail.checkBookDetail, levels.checkBookLevels);

            default:
                return 0;
        }
    }

    int GetValueAt(List<LevelElement> details, int level)
    {
        return details[level].value;
    }
}
