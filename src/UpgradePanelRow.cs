/*
 * One row of the upgrade tab for a single power-up type, showing the current level as highlighted
 * pips, the description for that level and the diamond cost of the next one. Levels live in
 * PowersDataManager's powerUpData, while costs and descriptions come from its per-level detail
 * arrays. Start recomputes the level, the max flag and the cost, then redraws. The upgrade handler
 * spends diamonds, raises the level by one and reruns Start so the row reflects the new level.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradePanelRow : MonoBehaviour {

    public PowerUpType whichPower;
    public Color currLevelColor;
    public Text textPowerDesc;
    public Text textGemsForUpgrade;
    /// <summary>
    /// Parallel to imageLevelBase; SetLevelData indexes both with the same i, so levelText needs at
    /// least as many elements.
    /// </summary>
    public Text[] levelText;
    public Image[] imageLevelBase;
    public GameObject buttonUpgrade;
    public GameObject maxLevel;

    PowersDataManager powersDataManager;

    int currLevel;
    /// <summary>
    /// Keeps its last value once the max level is reached, because it is only recomputed below that
    /// level.
    /// </summary>
    int diamondsNeedeedToUpgrade;
    bool isMaxLevel;

	// Use this for initialization
	void Start () {

        powersDataManager = PowersDataManager.instance;

        currLevel = GetCurrLevel();

        // Level 4 is the cap here. Levels count from 0, so a row has five steps, and because the
        // cost lookup is skipped at the cap it never reads past entry 4.
        if(currLevel >= 4)
        {
            isMaxLevel = true;
        }

        if (!isMaxLevel)
        {
            diamondsNeedeedToUpgrade = GetDiamondsNeededToUpgrade();
        }
            UpdateData();
	}

    void UpdateData()
    {
        // Written even at max level, then replaced by "maxLevel" just below.
        textGemsForUpgrade.text = diamondsNeedeedToUpgrade.ToString();

        if (isMaxLevel)
        {
            textGemsForUpgrade.text = "maxLevel";
            textGemsForUpgrade.fontSize = 30;
            buttonUpgrade.SetActive(false);
            maxLevel.SetActive(true);
        }

        textPowerDesc.text = GetPowerUpDesc();

        SetLevelData();
    }

    void SetLevelData()
    {
        // Pips 0 through currLevel inclusive are highlighted, so at level 2 pips 0, 1 and 2 get
        // currLevelColor with white text. Colors are never reset, so pips above the level keep
        // their prefab look.
        for (int i = 0; i < imageLevelBase.Length; i++)
        {
            if (i <= currLevel)
            {
                imageLevelBase[i].color = currLevelColor;
                levelText[i].color = Color.white;
            }
        }
    }

    public void OnClickButtonUpgrade()
    {

        if (!isMaxLevel)
        {
            // An equal balance is enough; otherwise nothing changes and a popup opens with the
            // store header refresh as its callback.
            if (GlobalData.instance.Diamonds >= diamondsNeedeedToUpgrade)
            {
                GlobalData.instance.Diamonds -= diamondsNeedeedToUpgrade;
                // Goes through the store panel's static instance, so the store panel must be open.
                PowerUpgradePanel.instance.SetData();
                UpgradeLevel();

                // Rerunning Start rereads the raised level, sets the max flag and fetches the next
                // cost before redrawing. Example: upgrading from level 3 makes it 4, so isMaxLevel
                // becomes true and the button is hidden.
                Start();
                UpdateData();
            }
            else
            {
                PopUpPanel.ShowPanel(PowerUpgradePanel.instance.SetData);
            }
        }
    }

    void UpgradeLevel()
    {
        switch (whichPower)
        {
            case PowerUpType.MoneyMint:
                powersDataManager.powerUpData.powerUpsLevels.moneyMintLevels++;
                break;

            case PowerUpType.MoneyMinute:
                powersDataManager.powerUpData.powerUpsLevels.moneyMinuteLevels++;

                break;

            case PowerUpType.CashBlast:
                powersDataManager.powerUpData.powerUpsLevels.cashBlastLevels++;
                break;

            case PowerUpType.MikeyHands:
                powersDataManager.powerUpData.powerUpsLevels.mickeyHandLevels++;
                break;

            case PowerUpType.FreddySnatch:
                powersDataManager.powerUpData.powerUpsLevels.freddySnatchLevels++;
                break;

            case PowerUpType.GoMichael:
                powersDataManager.powerUpData.powerUpsLevels.goMichaelLevel++;
                break;

            case PowerUpType.CheckBook:
                powersDataManager.powerUpData.powerUpsLevels.checkBookLevels++;
                break;

            default:
                break;
        }
    }

    string GetPowerUpDesc()
    {
        string desc = string.Empty;
        switch (whichPower)
        {
            case PowerUpType.MoneyMint:           
                // Indexed by the current level while the cost uses level + 1, so at level 4 the
                // description reads entry 4 of the detail array.
                desc = PowersDataManager.instance.powerUpsDetail.moneyMintDetail[GetCurrLevel()].desc;
                break;

            case PowerUpType.MoneyMinute:
                desc = PowersDataManager.instance.powerUpsDetail.moneyMinuteDetail[GetCurrLevel()].desc;

                break;

            case PowerUpType.CashBlast:
                desc = PowersDataManager.instance.powerUpsDetail.cashBlastDetail[GetCurrLevel()].desc;
                break;

            case PowerUpType.MikeyHands:
                desc = PowersDataManager.instance.powerUpsDetail.mickeyHandDetail[GetCurrLevel()].desc;
                break;

            case PowerUpType.FreddySnatch:
                desc = PowersDataManager.instance.powerUpsDetail.freddySnatch[GetCurrLevel()].desc;
                break;

            case PowerUpType.GoMichael:
                desc = PowersDataManager.instance.powerUpsDetail.goMichaelDetail[GetCurrLevel()].desc;
                break;

            case PowerUpType.CheckBook:
                desc = PowersDataManager.instance.powerUpsDetail.checkBookDetail[GetCurrLevel()].desc;
                break;

            default:
                break;
        }

        return desc;
    }

    int GetCurrLevel()
    {
        int level = 0;
        switch (whichPower)
        {
            case PowerUpType.MoneyMint:
                level = powersDataManager.powerUpData.powerUpsLevels.moneyMintLevels;
                break;

            case PowerUpType.MoneyMinute:
                level = powersDataManager.powerUpData.powerUpsLevels.moneyMinuteLevels;

                break;

            case PowerUpType.CashBlast:
                level = powersDataManager.powerUpData.powerUpsLevels.cashBlastLevels;
                break;

            case PowerUpType.MikeyHands:
                level =  powersDataManager.powerUpData.powerUpsLevels.mickeyHandLevels;
                break;

            case PowerUpType.FreddySnatch:
                level = powersDataManager.powerUpData.powerUpsLevels.freddySnatchLevels ;
                break;

            case PowerUpType.GoMichael:
                level = powersDataManager.powerUpData.powerUpsLevels.goMichaelLevel;
                break;

            case PowerUpType.CheckBook:
                level = powersDataManager.powerUpData.powerUpsLevels.checkBookLevels;
                break;

            // An unmatched type reports level 0, just as the other switches give a cost of 0 and
            // an empty description.
            default:
                break;
        }

        return level;
    }

    int GetDiamondsNeededToUpgrade()
    {
        int diamond = 0;
        switch (whichPower)
        {
            case PowerUpType.MoneyMint:
                // The cost is the diamond field of the next level's entry, so at level 1 it reads
                // entry 2.
                diamond = powersDataManager.powerUpsDetail.moneyMintDetail[powersDataManager.powerUpData.powerUpsLevels.moneyMintLevels + 1].diamond;
                break;

            case PowerUpType.MoneyMinute:
                diamond = powersDataManager.powerUpsDetail.moneyMinuteDetail[powersDataManager.powerUpData.powerUpsLevels.moneyMinuteLevels + 1].diamond;

                break;

            case PowerUpType.CashBlast:
                diamond = powersDataManager.powerUpsDetail.cashBlastDetail[powersDataManager.powerUpData.powerUpsLevels.cashBlastLevels + 1].diamond;
                break;

            case PowerUpType.MikeyHands:
                diamond = powersDataManager.powerUpsDetail.mickeyHandDetail[powersDataManager.powerUpData.powerUpsLevels.mickeyHandLevels + 1].diamond;
                break;

            case PowerUpType.FreddySnatch:
                diamond = powersDataManager.powerUpsDetail.freddySnatch[powersDataManager.powerUpData.powerUpsLevels.freddySnatchLevels + 1].diamond;
                break;

            case PowerUpType.GoMichael:
                diamond = powersDataManager.powerUpsDetail.goMichaelDetail[powersDataManager.powerUpData.powerUpsLevels.goMichaelLevel + 1].diamond;
                break;

            case PowerUpType.CheckBook:
                diamond = powersDataManager.powerUpsDetail.checkBookDetail[powersDataManager.powerUpData.powerUpsLevels.checkBookLevels + 1].diamond;
                break;

            default:
                break;
        }

        return diamond;

    }


}
