/*
 * Sells a fixed-size pack of one power-up for diamonds from a store row. Start caches the shared
 * PowersDataManager and shows the stored count. The buy handler checks and deducts GlobalData
 * diamonds, refreshes the store panel's currency header, adds the pack to the matching counter and
 * redraws the count label. GetPowerUpCount and SetPowerUpCount branch on whichPower in the same
 * way, so the count that is read is the one that gets raised.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerPackPurchase : MonoBehaviour {

    public PowerUpType whichPower;
    public int packCost;
    /// <summary>
    /// Units added per purchase; with packCount 5 a stored count of 3 becomes 8.
    /// </summary>
    public int packCount = 5;
    public Text textPowerCount;

    PowersDataManager powersDataManager;

    // Use this for initialization
    void Start () {

        // Must be assigned before Init, because GetPowerUpCount reads through this cached
        // reference.
        powersDataManager = PowersDataManager.instance;

        Init();
    }

    void Init()
    {
        textPowerCount.text = GetPowerUpCount().ToString();
    }

    public void OnClickButtonBuy()
    {

        // An equal balance is enough: 20 diamonds buy a pack costing 20 and leave 0.
        if (GlobalData.instance.Diamonds >= packCost)
        {
            GlobalData.instance.Diamonds -= packCost;
            // Goes through the store panel's static instance, so a store panel must be open; it
            // redraws the header with the lowered diamond total.
            PowerUpgradePanel.instance.SetData();

            SetPowerUpCount();
            Init();
        }else
        {
            // With too few diamonds nothing is changed, and a popup opens with the store header
            // refresh as its callback.
            PopUpPanel.ShowPanel(PowerUpgradePanel.instance.SetData);
        }
          
    }

    int GetPowerUpCount()
    {
        int count = 0;
        switch (whichPower)
        {
            case PowerUpType.MoneyMint:
                count = powersDataManager.powerUpData.powerUpCount.countMoneyMint;
                break;

            case PowerUpType.MoneyMinute:
                count = powersDataManager.powerUpData.powerUpCount.countMoneyMinute;

                break;

            case PowerUpType.CashBlast:
                count = powersDataManager.powerUpData.powerUpCount.countCashBlast;
                break;

            case PowerUpType.MikeyHands:
                count = powersDataManager.powerUpData.powerUpCount.countMickeHand;
                break;

            case PowerUpType.FreddySnatch:
                count = powersDataManager.powerUpData.powerUpCount.countFreddySnatch;
                break;

            case PowerUpType.GoMichael:
                count = powersDataManager.powerUpData.powerUpCount.countGoMichael;
                break;

            case PowerUpType.CheckBook:
                count = powersDataManager.powerUpData.powerUpCount.countCheckBook;
                break;

            // Any unmatched type reports zero.
            default:
                break;
        }

        return count;
    }

    void SetPowerUpCount()
    {
        switch (whichPower)
        {
            case PowerUpType.MoneyMint:
                powersDataManager.powerUpData.powerUpCount.countMoneyMint += packCount;
                break;

            case PowerUpType.MoneyMinute:
                powersDataManager.powerUpData.powerUpCount.countMoneyMinute += packCount;

                break;

            case PowerUpType.CashBlast:
                powersDataManager.powerUpData.powerUpCount.countCashBlast += packCount;
                break;

            case PowerUpType.MikeyHands:
                powersDataManager.powerUpData.powerUpCount.countMickeHand += packCount;
                break;

            case PowerUpType.FreddySnatch:
                powersDataManager.powerUpData.powerUpCount.countFreddySnatch += packCount;
                break;

            case PowerUpType.GoMichael:
                powersDataManager.powerUpData.powerUpCount.countGoMichael += packCount;
                break;

            case PowerUpType.CheckBook:
                powersDataManager.powerUpData.powerUpCount.countCheckBook += packCount;
                break;

            default:
                break;
        }
    }
}
