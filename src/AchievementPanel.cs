/*
 * Displays the achievement list together with the key card, dollar and diamond counters. ShowPanel
 * loads the panel prefab from Resources and parents it under the scene object named Canvas. Start
 * then caches the completed level count, fills the counters and runs Init, which sets each
 * achievement row from a progress value read from GlobalData or AchievementManager. Claim state is
 * kept in PlayerPrefs under each row's name. Claiming a row adds diamonds and reruns Init and
 * SetData. The static instance makes ShowPanel reuse a live panel, and the back button clears it,
 * invokes the stored callback and destroys the panel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class AchievementPanel : MonoBehaviour
{
    /// <summary>
    /// Set by ShowPanel, or by Start for a panel created some other way. It is cleared only in
    /// OnClickButtonBack, so until back is pressed every ShowPanel call returns this same panel.
    /// </summary>
    public static AchievementPanel instance;
    /// <summary>
    /// Only stored when ShowPanel creates a new panel, so a later call that passes a different
    /// callback while a panel is open leaves the first callback in place.
    /// </summary>
    public static Action onButtonBack;
    public Text textKeyCards, textTotalDollar, textDiamonds;
    /// <summary>
    /// Shown by InitExclanation when any of the five investment claim flags in PlayerPrefs is
    /// nonzero.
    /// </summary>
    public GameObject exclanationInvestment;
    /// <summary>
    /// Rows are matched to conditions only by array position: Init's switch ties indices 0 to 24 to
    /// fixed checks. Reordering rows in the inspector therefore changes which condition unlocks
    /// which row. A row past index 24 is reset but never unlocked. Each row's name doubles as its
    /// PlayerPrefs claim key.
    /// </summary>
    public AchievementPanelData[] achievementPanelData;
    /// <summary>
    /// Assigned only in Start, so the Init calls made after a claim reuse this cached value rather
    /// than reading GlobalData again.
    /// </summary>
    int levelCompleted;

    void Start()
    {
        if (instance == null)
        {
            instance = this;
        }
        // Must be read before Init, because cases 0 to 3 compare against it.
        levelCompleted = GlobalData.instance.LevelCompleted;
        SetData();
        Init();
    }
    void InitExclanation()
    {
        // A missing key reads as 0, so a flag that was never written counts as nothing to claim. A
        // single nonzero flag out of the five is enough to show the marker.
        bool investmentClaim = ((PlayerPrefs.GetInt("InvestmentClaim_PawnShop", 0) != 0) ||
            (PlayerPrefs.GetInt("InvestmentClaim_Bank", 0) != 0) ||
                (PlayerPrefs.GetInt("InvestmentClaim_Casino", 0) != 0) ||
                (PlayerPrefs.GetInt("InvestmentClaim_Jewlry", 0) != 0) ||
                (PlayerPrefs.GetInt("InvestmentClaim_StockMarket", 0) != 0)
            );
        exclanationInvestment.SetActive(investmentClaim);
    }
    /// <summary>
    /// When a panel already exists it is returned unchanged and onBackButton is ignored. Creating a
    /// panel requires a prefab with an AchievementPanel component at this Resources path and a
    /// scene object named Canvas; otherwise a null reference is thrown. Start has not yet run when
    /// this returns, so the text fields are still unfilled at that point.
    /// </summary>
    public static AchievementPanel ShowPanel(Action onBackButton = null)
    {
        if (instance == null)
        {
            onButtonBack = onBackButton;
            GameObject o = Instantiate(Resources.Load("UI/AchievementPanel")) as GameObject;
            GameObject canvas = GameObject.Find("Canvas");
            // Passing false keeps the prefab's local layout rather than its world position once it
            // sits under the canvas.
            o.transform.SetParent(canvas.transform, false);
            instance = o.GetComponent<AchievementPanel>();
        }

        return instance;
    }

    /// <summary>
    /// Child panels receive this as their callback, so the counters and the investment marker
    /// refresh when those panels close. "#,##0" groups thousands, so 1234567 shows as 1,234,567
    /// with the current culture's separator. Key cards use plain ToString, so they show without
    /// grouping.
    /// </summary>
    void SetData()
    {
        InitExclanation();
        textKeyCards.text = GlobalData.instance.KeyCards.ToString();
        textTotalDollar.text = GlobalData.instance.TotalDollar.ToString("#,##0");
        textDiamonds.text = GlobalData.instance.Diamonds.ToString("#,##0");
    }

    /// <summary>
    /// The AchievementClaim key is deleted first and written again only by a row that is unlocked
    /// but not yet collected. After Init the key therefore exists exactly when at least one reward
    /// is waiting to be claimed. Each row is first put into the default state: claim button shown
    /// but disabled, reward shown, completed label hidden. A row whose condition is not met stays
    /// in that state.
    /// </summary>
    void Init()
    {
        if (PlayerPrefs.HasKey("AchievementClaim"))
        {
            PlayerPrefs.DeleteKey("AchievementClaim");
        }
        for (int i = 0; i < achievementPanelData.Length; i++)
        {
            achievementPanelData[i].buttonClaim.gameObject.SetActive(true);
            achievementPanelData[i].buttonClaim.interactable = false;
            achievementPanelData[i].lvlReward.gameObject.SetActive(true);
            achievementPanelData[i].textAchievementCompleted.gameObject.SetActive(false);
            // A row counts as collected when its name key holds a value above 0. A missing key
            // reads as 0, so the row starts uncollected.
            achievementPanelData[i].isCollected = PlayerPrefs.GetInt(achievementPanelData[i].name, 0) > 0;
            // Every case follows the same pattern. When the condition holds, the unlock is
            // reported again on each Init run. A collected row then swaps its button and reward
            // for the completed label, and an uncollected row gets an enabled claim button.
            switch (i)
            {
                case 0:
	                // Cases 0 to 3 use level thresholds of 5, 15, 25 and 45. For example,
	                // levelCompleted 20 unlocks rows 0 and 1 and leaves rows 2 and 3 locked.
	                if (levelCompleted >= 5)
					{
		                GoogleGameServiceHandler.Instance.UnlockAchievement("YOUR_ACHIEVEMENT_ID_00");
						if (achievementPanelData[i].isCollected)
						{
							achievementPanelData[i].buttonClaim.gameObject.SetActive(false);
							achievementPanelData[i].lvlReward.gameObject.SetActive(false);
							achievementPanelData[i].textAchievementCompleted.gameObject.SetActive(true);
						}
						else
						{
							// The same value is written in every case; only the presence of the
							// key matters to the deletion at the start of Init.
							PlayerPrefs.SetInt("AchievementClaim", 23);
							achievementPanelData[i].buttonClaim.interactable = true;
						}
					}
                    break;
                case 1:
	                if (levelCompleted >= 15)
	                {
		                GoogleGameServiceHandler.Instance.UnlockAchievement("YOUR_ACHIEVEMENT_ID_01");
		                if (achievementPanelData[i].isCollected)
		                {
			                achievementPanelData[i].buttonClaim.gameObject.SetActive(false);
			                achievementPanelData[i].lvlReward.gameObject.SetActive(false);
			                achievementPanelData[i].textAchievementCompleted.gameObject.SetActive(true);
		                }
		                else
		                {
			                PlayerPrefs.SetInt("AchievementClaim", 23);
			                achievementPanelData[i].buttonClaim.interactable = true;
		                }
	                }

	                break;
                case 2:
                    if (levelCompleted >= 25)
                    {
	                    GoogleGameServiceHandler.Instance.UnlockAchievement("YOUR_ACHIEVEMENT_ID_02");
						if (achievementPanelData[i].isCollected)
						{
							achievementPanelData[i].buttonClaim.gameObject.SetActive(false);
							achievementPanelData[i].lvlReward.gameObject.SetActive(false);
							achievementPanelData[i].textAchievementCompleted.gameObject.SetActive(true);
						}
						else
						{
							PlayerPrefs.SetInt("AchievementClaim", 23);
							achievementPanelData[i].buttonClaim.interactable = true;
						}
					}
                    break;
                case 3:
	                if (levelCompleted >= 45)
	                {
		                GoogleGameServiceHandler.Instance.UnlockAchievement("YOUR_ACHIEVEMENT_ID_03");
		                if (achievementPanelData[i].isCollected)
		                {
			                achievementPanelData[i].buttonClaim.gameObject.SetActive(false);
			                achievementPanelData[i].lvlReward.gameObject.SetActive(false);
			                achievementPanelData[i].textAchievementCompleted.gameObject.SetActive(true);
		                }
		                else
		                {
			                PlayerPrefs.SetInt("AchievementClaim", 23);
			                achievementPanelData[i].buttonClaim.interactable = true;
		                }
	                }

	                break;
                case 4:
	                // From this case on AchievementManager.instance must exist, or a null
	                // reference is thrown. Cases 4 to 15 pair each usage counter with a threshold
	                // of 1 and then a higher one. For example, moneyMintUsedCount 3 unlocks row 4
	                // but not row 5.
	                if (AchievementManager.instance.achievementData.moneyMintUsedCount >= 1)
	                {
		                GoogleGameServiceHandler.Instance.UnlockAchievement("YOUR_ACHIEVEMENT_ID_04");
						if (achievementPanelData[i].isCollected)
						{
							achievementPanelData[i].buttonClaim.gameObject.SetActive(false);
							achievementPanelData[i].lvlReward.gameObject.SetActive(false);
							achievementPanelData[i].textAchievementCompleted.gameObject.SetActive(true);
						}
						else
						{
							PlayerPrefs.SetInt("AchievementClaim", 23);
							achievementPanelData[i].buttonClaim.interactable = true;
						}
					}
	                break;
                case 5:
	                // The second moneyMint threshold is 10, while each other usage pair uses 15.
	                if (AchievementManager.instance.achievementData.moneyMintUsedCount >= 10)
	                {
		                GoogleGameServiceHandler.Instance.UnlockAchievement("YOUR_ACHIEVEMENT_ID_05");
						if (achievementPanelData[i].isCollected)
						{
							achievementPanelData[i].buttonClaim.gameObject.SetActive(false);
							achievementPanelData[i].lvlReward.gameObject.SetActive(false);
							achievementPanelData[i].textAchievementCompleted.gameObject.SetActive(true);
						}
						else
						{
							PlayerPrefs.SetInt("AchievementClaim", 23);
							achievementPanelData[i].buttonClaim.interactable = true;
						}
					}

	                break;
                case 6:
	                if (AchievementManager.instance.achievementData.moneyMinuteUsedCount >= 1)
	                {
		                GoogleGameServiceHandler.Instance.UnlockAchievement("YOUR_ACHIEVEMENT_ID_06");
						if (achievementPanelData[i].isCollected)
						{
							achievementPanelData[i].buttonClaim.gameObject.SetActive(false);
							achievementPanelData[i].lvlReward.gameObject.SetActive(false);
							achievementPanelData[i].textAchievementCompleted.gameObject.SetActive(true);
						}
						else
						{
							PlayerPrefs.SetInt("AchievementClaim", 23);
							achievementPanelData[i].buttonClaim.interactable = true;
						}
					}

					break;
                case 7:
	                if (AchievementManager.instance.achievementData.moneyMinuteUsedCount >= 15)
	                {
		                GoogleGameServiceHandler.Instance.UnlockAchievement("YOUR_ACHIEVEMENT_ID_07");
						if (achievementPanelData[i].isCollected)
						{
							achievementPanelData[i].buttonClaim.gameObject.SetActive(false);
							achievementPanelData[i].lvlReward.gameObject.SetActive(false);
							achievementPanelData[i].textAchievementCompleted.gameObject.SetActive(true);
						}
						else
						{
							PlayerPrefs.SetInt("AchievementClaim", 23);
							achievementPanelData[i].buttonClaim.interactable = true;
						}
					}

					break;
                case 8:
	                if (AchievementManager.instance.achievementData.cashBlashUsedCount >= 1)
	                {
		                GoogleGameServiceHandler.Instance.UnlockAchievement("YOUR_ACHIEVEMENT_ID_08");
						if (achievementPanelData[i].isCollected)
						{
							achievementPanelData[i].buttonClaim.gameObject.SetActive(false);
							achievementPanelData[i].lvlReward.gameObject.SetActive(false);
							achievementPanelData[i].textAchievementCompleted.gameObject.SetActive(true);
						}
						else
						{
							PlayerPrefs.SetInt("AchievementClaim", 23);
							achievementPanelData[i].buttonClaim.interactable = true;
						}
					}

	                break;
                case 9:
	                if (AchievementManager.instance.achievementData.cashBlashUsedCount >= 15)
	                {
		                GoogleGameServiceHandler.Instance.UnlockAchievement("YOUR_ACHIEVEMENT_ID_09");
						if (achievementPanelData[i].isCollected)
						{
							achievementPanelData[i].buttonClaim.gameObject.SetActive(false);
							achievementPanelData[i].lvlReward.gameObject.SetActive(false);
							achievementPanelData[i].textAchievementCompleted.gameObject.SetActive(true);
						}
						else
						{
							PlayerPrefs.SetInt("AchievementClaim", 23);
							achievementPanelData[i].buttonClaim.interactable = true;
						}
					}

	                break;
                case 10:
	                if (AchievementManager.instance.achievementData.fakeOutUsedCount >= 1)
	                {
		                GoogleGameServiceHandler.Instance.UnlockAchievement("YOUR_ACHIEVEMENT_ID_10");
						if (achievementPanelData[i].isCollected)
						{
							achievementPanelData[i].buttonClaim.gameObject.SetActive(false);
							achievementPanelData[i].lvlReward.gameObject.SetActive(false);
							achievementPanelData[i].textAchievementCompleted.gameObject.SetActive(true);
						}
						else
						{
							PlayerPrefs.SetInt("AchievementClaim", 23);
							achievementPanelData[i].buttonClaim.interactable = true;
						}
					}
                    break;
                case 11:
	                if (AchievementManager.instance.achievementData.fakeOutUsedCount >= 15)
	                {
		                GoogleGameServiceHandler.Instance.UnlockAchievement("YOUR_ACHIEVEMENT_ID_11");
						if (achievementPanelData[i].isCollected)
						{
							achievementPanelData[i].buttonClaim.gameObject.SetActive(false);
							achievementPanelData[i].lvlReward.gameObject.SetActive(false);
							achievementPanelData[i].textAchievementCompleted.gameObject.SetActive(true);
						}
						else
						{
							PlayerPrefs.SetInt("AchievementClaim", 23);
							achievementPanelData[i].buttonClaim.interactable = true;
						}
					}
                    break;
                case 12:
	                if (AchievementManager.instance.achievementData.freddySnatcherUsedCount >= 1)
	                {
		                GoogleGameServiceHandler.Instance.UnlockAchievement("YOUR_ACHIEVEMENT_ID_12");
						if (achievementPanelData[i].isCollected)
						{
							achievementPanelData[i].buttonClaim.gameObject.SetActive(false);
							achievementPanelData[i].lvlReward.gameObject.SetActive(false);
							achievementPanelData[i].textAchievementCompleted.gameObject.SetActive(true);
						}
						else
						{
							PlayerPrefs.SetInt("AchievementClaim", 23);
							achievementPanelData[i].buttonClaim.interactable = true;
						}
					}

	                break;
                case 13:
	                if (AchievementManager.instance.achievementData.freddySnatcherUsedCount >= 15)
	                {
		                GoogleGameServiceHandler.Instance.UnlockAchievement("YOUR_ACHIEVEMENT_ID_13");
						if (achievementPanelData[i].isCollected)
						{
							achievementPanelData[i].buttonClaim.gameObject.SetActive(false);
							achievementPanelData[i].lvlReward.gameObject.SetActive(false);
							achievementPanelData[i].textAchievementCompleted.gameObject.SetActive(true);
						}
						else
						{
							PlayerPrefs.SetInt("AchievementClaim", 23);
							achievementPanelData[i].buttonClaim.interactable = true;
						}
					}
	                break;
                case 14:
	                if (AchievementManager.instance.achievementData.goMichaelUsedCount >= 1)
	                {
		                GoogleGameServiceHandler.Instance.UnlockAchievement("YOUR_ACHIEVEMENT_ID_14");
						if (achievementPanelData[i].isCollected)
						{
							achievementPanelData[i].buttonClaim.gameObject.SetActive(false);
							achievementPanelData[i].lvlReward.gameObject.SetActive(false);
							achievementPanelData[i].textAchievementCompleted.gameObject.SetActive(true);
						}
						else
						{
							PlayerPrefs.SetInt("AchievementClaim", 23);
							achievementPanelData[i].buttonClaim.interactable = true;
						}
					}

	                break;
                case 15:
	                if (AchievementManager.instance.achievementData.goMichaelUsedCount >= 15)
	                {
		                GoogleGameServiceHandler.Instance.UnlockAchievement("YOUR_ACHIEVEMENT_ID_15");
						if (achievementPanelData[i].isCollected)
						{
							achievementPanelData[i].buttonClaim.gameObject.SetActive(false);
							achievementPanelData[i].lvlReward.gameObject.SetActive(false);
							achievementPanelData[i].textAchievementCompleted.gameObject.SetActive(true);
						}
						else
						{
							PlayerPrefs.SetInt("AchievementClaim", 23);
							achievementPanelData[i].buttonClaim.interactable = true;
						}
					}

	                break;
                case 16:
	                // Cases 16 to 20 test boolean flags instead of counts, so each of these rows
	                // unlocks as soon as its flag is true.
	                if (AchievementManager.instance.achievementData.isPawnShopOpened)
	                {
		                GoogleGameServiceHandler.Instance.UnlockAchievement("YOUR_ACHIEVEMENT_ID_16");
						if (achievementPanelData[i].isCollected)
						{
							achievementPanelData[i].buttonClaim.gameObject.SetActive(false);
							achievementPanelData[i].lvlReward.gameObject.SetActive(false);
							achievementPanelData[i].textAchievementCompleted.gameObject.SetActive(true);
						}
						else
						{
							PlayerPrefs.SetInt("AchievementClaim", 23);
							achievementPanelData[i].buttonClaim.interactable = true;
						}
					}
                    break;
                case 17:
	                if (AchievementManager.instance.achievementData.isBankOpened)
	                {
		                GoogleGameServiceHandler.Instance.UnlockAchievement("YOUR_ACHIEVEMENT_ID_17");
						if (achievementPanelData[i].isCollected)
						{
							achievementPanelData[i].buttonClaim.gameObject.SetActive(false);
							achievementPanelData[i].lvlReward.gameObject.SetActive(false);
							achievementPanelData[i].textAchievementCompleted.gameObject.SetActive(true);
						}
						else
						{
							PlayerPrefs.SetInt("AchievementClaim", 23);
							achievementPanelData[i].buttonClaim.interactable = true;
						}
					}

	                break;
                case 18:
	                if (AchievementManager.instance.achievementData.isCasinoOpened)
	                {
		                GoogleGameServiceHandler.Instance.UnlockAchievement("YOUR_ACHIEVEMENT_ID_18");
						if (achievementPanelData[i].isCollected)
						{
							achievementPanelData[i].buttonClaim.gameObject.SetActive(false);
							achievementPanelData[i].lvlReward.gameObject.SetActive(false);
							achievementPanelData[i].textAchievementCompleted.gameObject.SetActive(true);
						}
						else
						{
							PlayerPrefs.SetInt("AchievementClaim", 23);
							achievementPanelData[i].buttonClaim.interactable = true;
						}
					}
                    break;
                case 19:
	                if (AchievementManager.instance.achievementData.isJewelryShopOpened)
	                {
		                GoogleGameServiceHandler.Instance.UnlockAchievement("YOUR_ACHIEVEMENT_ID_19");
						if (achievementPanelData[i].isCollected)
						{
							achievementPanelData[i].buttonClaim.gameObject.SetActive(false);
							achievementPanelData[i].lvlReward.gameObject.SetActive(false);
							achievementPanelData[i].textAchievementCompleted.gameObject.SetActive(true);
						}
						else
						{
							PlayerPrefs.SetInt("AchievementClaim", 23);
							achievementPanelData[i].buttonClaim.interactable = true;
						}
					}
                    break;
                case 20:
	                if (AchievementManager.instance.achievementData.isStockMarketOpened)
	                {
		                GoogleGameServiceHandler.Instance.UnlockAchievement("YOUR_ACHIEVEMENT_ID_20");
						if (achievementPanelData[i].isCollected)
						{
							achievementPanelData[i].buttonClaim.gameObject.SetActive(false);
							achievementPanelData[i].lvlReward.gameObject.SetActive(false);
							achievementPanelData[i].textAchievementCompleted.gameObject.SetActive(true);
						}
						else
						{
							PlayerPrefs.SetInt("AchievementClaim", 23);
							achievementPanelData[i].buttonClaim.interactable = true;
						}
					}
                    break;
                case 21:
	                // Cases 21 and 22 count investment rewards, at 15 and 25 respectively.
	                if (AchievementManager.instance.achievementData.rewardCountFromInvestments >= 15)
	                {
		                GoogleGameServiceHandler.Instance.UnlockAchievement("YOUR_ACHIEVEMENT_ID_21");
						if (achievementPanelData[i].isCollected)
						{
							achievementPanelData[i].buttonClaim.gameObject.SetActive(false);
							achievementPanelData[i].lvlReward.gameObject.SetActive(false);
							achievementPanelData[i].textAchievementCompleted.gameObject.SetActive(true);
						}
						else
						{
							PlayerPrefs.SetInt("AchievementClaim", 23);
							achievementPanelData[i].buttonClaim.interactable = true;
						}
					}
                    break;
                case 22:
	                if (AchievementManager.instance.achievementData.rewardCountFromInvestments >= 25)
	                {
		                GoogleGameServiceHandler.Instance.UnlockAchievement("YOUR_ACHIEVEMENT_ID_22");
						if (achievementPanelData[i].isCollected)
						{
							achievementPanelData[i].buttonClaim.gameObject.SetActive(false);
							achievementPanelData[i].lvlReward.gameObject.SetActive(false);
							achievementPanelData[i].textAchievementCompleted.gameObject.SetActive(true);
						}
						else
						{
							PlayerPrefs.SetInt("AchievementClaim", 23);
							achievementPanelData[i].buttonClaim.interactable = true;
						}
					}
                    break;
                case 23:
	                // Cases 23 and 24 compare the total collected from investments, at 2,000,000
	                // and 5,000,000.
	                if (AchievementManager.instance.achievementData.totalRewardCollectedFromInvestments >= 2000000)
	                {
		                GoogleGameServiceHandler.Instance.UnlockAchievement("YOUR_ACHIEVEMENT_ID_23");
						if (achievementPanelData[i].isCollected)
						{
							achievementPanelData[i].buttonClaim.gameObject.SetActive(false);
							achievementPanelData[i].lvlReward.gameObject.SetActive(false);
							achievementPanelData[i].textAchievementCompleted.gameObject.SetActive(true);
						}
						else
						{
							PlayerPrefs.SetInt("AchievementClaim", 23);
							achievementPanelData[i].buttonClaim.interactable = true;
						}
					}
                    break;
                case 24:
	                if (AchievementManager.instance.achievementData.totalRewardCollectedFromInvestments >= 5000000)
	                {
		                GoogleGameServiceHandler.Instance.UnlockAchievement("YOUR_ACHIEVEMENT_ID_24");
						if (achievementPanelData[i].isCollected)
						{
							achievementPanelData[i].buttonClaim.gameObject.SetActive(false);
							achievementPanelData[i].lvlReward.gameObject.SetActive(false);
							achievementPanelData[i].textAchievementCompleted.gameObject.SetActive(true);
						}
						else
						{
							PlayerPrefs.SetInt("AchievementClaim", 23);
							achievementPanelData[i].buttonClaim.interactable = true;
						}
					}
                    break;
            }
        }
    }

	#region Buttons
	/// <summary>
	/// index comes from the button's OnClick argument and must be a valid row. The collected flag
	/// is saved before the diamonds are added. If the reward label's text does not parse as a plain
	/// integer, for example when it is empty or reads "1,000", int.Parse throws. The exception is
	/// logged, the row stays claimed and no diamonds are added. The Init that follows shows the row
	/// as completed, and SetData refreshes the diamond count.
	/// </summary>
	public void OnClickButtonClaim(int index)
    {
        PlayerPrefs.SetInt(achievementPanelData[index].name, 1);
        PlayerPrefs.Save();
        try
        {
            GlobalData.instance.Diamonds += int.Parse(achievementPanelData[index].diamondAwarded.text);
        }
        catch (Exception e)
        {
            Debug.Log("excetion on Clicking Button : " + e.Message);
        }
        Init();
        SetData();
    }
    public void OnClickButtonDiamondPlus()
    {
        // Opens the store and switches it straight to its diamonds section; SetData refreshes the
        // counters when it closes.
        PowerUpgradePanel panel = PowerUpgradePanel.ShowPanel(SetData);
        panel.OnClickButtonDiamonds();
    }

    public void OnClickButonKeyCardsPlus()
    {
        KeyCardPanel panel =  KeyCardPanel.ShowPanel(SetData);
        // Moves the key card panel last among its siblings so it draws above them.
        panel.transform.SetAsLastSibling();
    }
    public void OnClickButtonInvestment()
    {
	    InvestmentPanel.ShowPanel(SetData);
    }
    public void OnClickButtonStore()
    {
        PowerUpgradePanel.ShowPanel(SetData);
    }

    public void OnClickButtonBack()
    {
        // instance is cleared before the callback runs, so a callback that calls ShowPanel gets a
        // new panel rather than this one. Destroy only takes effect at the end of the frame.
        if (instance != null)
        {
            instance = null;
        }

		if (onButtonBack != null)
		{
			onButtonBack();
		}
        Destroy(gameObject);
    }

    void AchievementReport(string id)
    {
    }
	#endregion
}
