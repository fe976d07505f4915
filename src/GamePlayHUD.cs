/*
 * Runs the in-level heads-up display: it counts down the level clock, shows the score against the
 * goal, pools floating "+ $" texts, shows first-play tutorial tips, and spends or sells power-ups.
 * ShowPanel creates one HUD on demand and keeps it in the static instance field, and Start and
 * Reset seed the same zeroed clock, stars and labels. While the game state is Play, Update
 * advances the clock and any power-up timer, and fires whole-second hazard and dollar checks. On
 * time-out it starts OnGameOver, which hands the stars to GameManager and destroys the HUD.
 * canClickOnPowerUp locks the power-up buttons while a timed power-up runs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class GamePlayHUD : MonoBehaviour
{
	/// <summary>
	/// Only ShowPanel sets this, and OnGameOver clears it just before the HUD is destroyed, so the
	/// next ShowPanel call builds a fresh HUD from the prefab instead of returning a destroyed one.
	/// </summary>
	public static GamePlayHUD instance ;

    //tut panel
    public Transform panelDark;
    public GameObject tapOnDollarObj;
    public GameObject keepCollectingDollarObj;
    /// <summary>
    /// Both tutorial flags start equal to GlobalData's first-play state. Each is cleared the moment
    /// its tip is shown, so each tip appears at most once per HUD lifetime.
    /// </summary>
    bool canComeTapOnDollarText;
    bool canComeKeepCollectingDollar;

	public GameObject textParticlePrefab;

	public GameObject timesUp;
    /// <summary>
    /// Seconds left on the clock below which the time bar flashes between warningColor01 and
    /// warningColor02, the timer text animator runs, and the heartbeat sound plays on each
    /// whole-second tick.
    /// </summary>
    public float warningTimeValue;
    public Color warningColor01;
    public Color warningColor02;
    public PowerUpText powerUpText;

	public Text textTotalDollar ;
	public Text TextTotalDiamonds ;

    
    public Image imageTargetFill;
    public Image imageTimeFill;

    public Text textTimer ;
    public Animator textAnimator;
    public Text textLevelGoal ;
    public Text textTapToStart ;

    public Image clockImageIcon;
    public Image ImageFillPowerUp;

    public Animator animClockImage;

    /// <summary>
    /// Level clock in seconds since play began, advancing at double rate while MoneyMint is the
    /// current power-up. prevCurrTime holds the clock value at the last whole-second tick.
    /// </summary>
    float currTime ;
    float prevCurrTime;
    /// <summary>
    /// Stays 0 until CalculateStarEarnedSystem awards 1 to 3 stars. The zero check there makes the
    /// first award final for the level.
    /// </summary>
    int starEarned;
    /// <summary>
    /// Pool of floating dollar texts. An entry is reused once it is inactive in the hierarchy, and
    /// entries are never removed, so the list only grows.
    /// </summary>
    List<GameObject> particlesList = new List<GameObject>();

    /// <summary>
    /// Timer for the current timed power-up. powerUpPassedTime counts toward powerUpTime while this
    /// flag is set; it drives ImageFillPowerUp and unlocks the buttons when it runs out.
    /// </summary>
    bool runPowerUpTime;
    float powerUpTime;
    float powerUpPassedTime;

    /// <summary>
    /// Lock checked by every power-up handler except CheckBook's. It is cleared by
    /// SetPowerUpState(false) and set again by SetPowerUpState(true), Start or Reset.
    /// </summary>
    bool canClickOnPowerUp;

    float autoGrabTime;
    float autoGrabPassedTime;

    public float GetCurrTime
    {
        get { return currTime; }
    }

    void Start()
    {

        // Power-up buttons are shown only after level 5 or once any prestige level is reached. For
        // example, level 3 with prestige 0 hides them, and level 3 with prestige 1 shows them.
        if(GlobalData.instance.CurrentLevel > 5 || GlobalData.instance.PresitigeLevel > 0)
        {
            SetPowerEnabledState(true);
        }
        else
        {
            SetPowerEnabledState(false);
        }

        // Both tips are armed only when GlobalData reports a first play; otherwise the tutorial
        // block in Update can never fire.
        canComeTapOnDollarText = canComeKeepCollectingDollar = GlobalData.instance.IsPlayingFirstTime;

        canClickOnPowerUp = true;
        starEarned = 0;
        currTime = 0;
        prevCurrTime = 0;
        SetPowerUpData();
		SetData () ; 
		UpdateTimeText () ; 
		UpdateDollarEarnedText(0, GameManager.instance.LevelGoal) ; 
        ResetFillImageStates();
        timesUp.SetActive(false);
        UpdateFillTargetImageStatus(0);
    }

    /// <summary>
    /// Returns the HUD to its opening state without rebuilding it. Unlike Start, it leaves power-up
    /// visibility and the tutorial flags as they were. Time.timeScale is forced back to 1, as on
    /// power-up expiry and game over, and the buttons are unlocked directly through
    /// canClickOnPowerUp.
    /// </summary>
    public void Reset()
    {
        Time.timeScale = 1;
        canClickOnPowerUp = true;
        timesUp.SetActive(false);
        ResetFillImageStates();
        starEarned = 0;
        currTime = 0;
        prevCurrTime = 0;
        SetPowerUpData();
        SetData();
        UpdateTimeText();
        UpdateDollarEarnedText(0, GameManager.instance.LevelGoal);
        UpdateFillTargetImageStatus(0);
    }

    /// <summary>
    /// Empties all seven per-power-up fill images, including CheckBook's, which
    /// SetPowerEnabledState does not touch.
    /// </summary>
    private void ResetFillImageStates()
    {
        powerUpText.imageMoneyMint.fillAmount = 0;
        powerUpText.imageMoneyMinute.fillAmount = 0;
        powerUpText.imageCashBlast.fillAmount = 0;
        powerUpText.imageMickeyHand.fillAmount = 0;
        powerUpText.imageGoMichael.fillAmount = 0;
        powerUpText.imageFreddySnatcher.fillAmount = 0;
        powerUpText.imageCheckBook.fillAmount = 0;
    }

	public void UpdateDollarEarnedText(float currScore, float neededScore)
	{
		// The "#,##0" format groups thousands and rounds to whole numbers. For example, 12345.6
		// against a goal of 50000 shows as "12,346/50,000" under a culture that uses commas.
		textLevelGoal.text = ""+currScore.ToString("#,##0")+"/"+neededScore.ToString("#,##0");
	}

	/// <summary>
	/// Places a "+ $value" text over myTrans. SetParent with worldPositionStays false puts the text
	/// under the HUD's canvas without carrying its old world placement. The world position is then
	/// copied from myTrans so the text appears on top of its source.
	/// </summary>
	public void InitializeDollarParticle(Transform myTrans, int value)
	{
		GameObject textObj = GetParticleFromPool () ; 
        textObj.transform.SetParent(transform, false);
		textObj.transform.position = myTrans.position;
		textObj.GetComponent<Text> ().text = "+ $" + value.ToString() ; 
		textObj.SetActive (true) ; 
	}

	/// <summary>
	/// Linear scan for the first inactive entry. If every entry is active, or the list is empty, a
	/// new copy of textParticlePrefab is created and added, so the pool grows to the largest number
	/// of texts on screen at once.
	/// </summary>
	GameObject GetParticleFromPool()
	{
		for (int i = 0; i < particlesList.Count; i++) 
		{
			if(!particlesList[i].activeInHierarchy)
			{
				return particlesList[i];
			}
		}

		GameObject particle = Instantiate (textParticlePrefab);
		particlesList.Add (particle) ; 

		return particle;
	}

    /// <summary>
    /// Stars depend on how far Score passes LevelGoal. Dividing by 0.8 and 0.9 sets the thresholds
    /// at 125% and about 111% of the goal. With a goal of 1000: a score of 1300 gives 3 stars, 1150
    /// gives 2, 1000 to 1111 gives 1, and below 1000 leaves 0.
    /// </summary>
    public void CalculateStarEarnedSystem()
    {
        // A score below the goal leaves starEarned at 0. A non-zero starEarned blocks any later
        // recalculation.
        if ((GameManager.instance.Score >= GameManager.instance.LevelGoal) && (starEarned == 0))
        {
            if (GameManager.instance.Score >= GameManager.instance.LevelGoal / 0.8f)
            {
                starEarned = 3;
            }
            else if (GameManager.instance.Score >= GameManager.instance.LevelGoal / 0.9f)
            {
                starEarned = 2;
            }
            else
            {
                starEarned = 1;
            }
        }
    }

    /// <summary>
    /// Lazily creates the HUD from the Resources prefab at "UI/GamePlayHUD" and parents it to the
    /// scene's "Canvas" object with local layout kept. Later calls return the same instance until
    /// OnGameOver clears it.
    /// </summary>
    public static GamePlayHUD ShowPanel()
    {
        if (instance == null)
        {
            GameObject hud = Instantiate(Resources.Load("UI/GamePlayHUD")) as GameObject;
            // Needs an active GameObject named "Canvas" in the scene, since GameObject.Find only
            // searches active objects.
            GameObject canvas = GameObject.Find("Canvas");
            hud.transform.SetParent(canvas.transform, false);
            instance = hud.GetComponent<GamePlayHUD>();
        }
        return instance;
    }

    /// <summary>
    /// Toggles six power-up images. CheckBook's image is left as authored.
    /// </summary>
    void SetPowerEnabledState(bool value)
    {
        powerUpText.imageMoneyMint.gameObject.SetActive(value);
        powerUpText.imageMoneyMinute.gameObject.SetActive(value);
        powerUpText.imageCashBlast.gameObject.SetActive(value);
        powerUpText.imageFreddySnatcher.gameObject.SetActive(value);
        powerUpText.imageMickeyHand.gameObject.SetActive(value);
        powerUpText.imageGoMichael.gameObject.SetActive(value);
    }

    /// <summary>
    /// Refreshes each of six power-up buttons. When none are owned, it shows the diamond cost,
    /// reveals the button's D image, and greys the button if the player's Diamonds fall short. When
    /// some are owned, it shows the owned count and hides the D image. CheckBook is not refreshed
    /// here.
    /// </summary>
    void SetPowerUpData()
    {
        Debug.Log("____SetPowerUpData")  ;
        // If PowersDataManager is absent, every label keeps its previous value and only a warning
        // is logged.
        if (PowersDataManager.instance != null)
        {
            #region Power up mint
            // A count of 0 switches the label from owned count to diamond price. For example, 0
            // owned with a cost of 25 shows "25".
            if (PowersDataManager.instance.powerUpData.powerUpCount.countMoneyMint == 0)
            {
                powerUpText.textMoneyMint.text = PowersDataManager.instance.powerUpsDetail.moneyMintCost.ToString();
                powerUpText.imageMoneyMintD.gameObject.SetActive(true);

                // This method only darkens, never brightens. A button greyed here stays grey until
                // SetPowerUpState(true) resets all tints to white and calls this method again,
                // which re-greys only the buttons still unaffordable.
                if(GlobalData.instance.Diamonds < PowersDataManager.instance.powerUpsDetail.moneyMintCost)
                {
                    Debug.Log("1");
                    // 100/255 is about 0.39 on each channel. As an Image tint, this multiplies the
                    // sprite colours down to a darker version at full opacity.
                    var DARK_COLOR = new Color(100f / 255f, 100f / 255f, 100f / 255f, 1);
                    // The label's parent and grandparent must both carry Image components. The
                    // grandparent's sprite is also the one clockImageIcon copies when the power-up
                    // starts.
                    powerUpText.textMoneyMint.transform.parent.parent.GetComponent<Image>().color = DARK_COLOR;
                    powerUpText.textMoneyMint.transform.parent.GetComponent<Image>().color = DARK_COLOR;
                    powerUpText.imageMoneyMintD.color = DARK_COLOR;
                }
            }
            else
            {
                // Owned units are spent before diamonds in the click handlers, so the label shows
                // the count and the D image is hidden.
                powerUpText.textMoneyMint.text = PowersDataManager.instance.powerUpData.powerUpCount.countMoneyMint.ToString();
                 powerUpText.imageMoneyMintD.gameObject.SetActive(false);
            }
            #endregion

            #region Power up Minute
            // Same cost-or-count rule as above, for MoneyMinute.
            if (PowersDataManager.instance.powerUpData.powerUpCount.countMoneyMinute == 0)
            {
				powerUpText.textMoneyMinute.text = (PowersDataManager.instance.powerUpsDetail.moneyMinuteCost).ToString();
                powerUpText.imageMoneyMinuteD.gameObject.SetActive(true);
                
                if (GlobalData.instance.Diamonds < PowersDataManager.instance.powerUpsDetail.moneyMinuteCost)
                {
                    Debug.Log("2");
                    var DARK_COLOR = new Color(100f / 255f, 100f / 255f, 100f / 255f, 1);
                    powerUpText.textMoneyMinute.transform.parent.parent.GetComponent<Image>().color = DARK_COLOR;
                    powerUpText.textMoneyMinute.transform.parent.GetComponent<Image>().color = DARK_COLOR;
                    powerUpText.imageMoneyMinuteD.color = DARK_COLOR;
                }
            }
            else
            {
				powerUpText.textMoneyMinute.text = PowersDataManager.instance.powerUpData.powerUpCount.countMoneyMinute.ToString();
                powerUpText.imageMoneyMinuteD.gameObject.SetActive(false);
            }
            #endregion

            #region Power up cash blast
            // Same cost-or-count rule, for CashBlast.
            if (PowersDataManager.instance.powerUpData.powerUpCount.countCashBlast == 0)
            {
                powerUpText.textCashBlast.text = PowersDataManager.instance.powerUpsDetail.cashBlastCost.ToString();
                powerUpText.imageCashBlastD.gameObject.SetActive(true);

                if (GlobalData.instance.Diamonds < PowersDataManager.instance.powerUpsDetail.cashBlastCost)
                {
                    Debug.Log("3");
                    var DARK_COLOR = new Color(100f / 255f, 100f / 255f, 100f / 255f, 1);
                    powerUpText.textCashBlast.transform.parent.parent.GetComponent<Image>().color = DARK_COLOR;
                    powerUpText.textCashBlast.transform.parent.GetComponent<Image>().color = DARK_COLOR;
                    powerUpText.imageCashBlastD.color = DARK_COLOR;
                }
            }
            else
            {
				powerUpText.textCashBlast.text = PowersDataManager.instance.powerUpData.powerUpCount.countCashBlast.ToString();
                powerUpText.imageCashBlastD.gameObject.SetActive(false);
            }
            #endregion

            #region Power up freddy's snatcher
            // Same cost-or-count rule, for FreddySnatcher, reading countFreddySnatch and
            // freddySnatchCost.
            if (PowersDataManager.instance.powerUpData.powerUpCount.countFreddySnatch == 0)
            {
                powerUpText.textFreddySnatcher.text = PowersDataManager.instance.powerUpsDetail.freddySnatchCost.ToString();
                powerUpText.imageFreddySnatcherD.gameObject.SetActive(true);

                if (GlobalData.instance.Diamonds < PowersDataManager.instance.powerUpsDetail.freddySnatchCost)
                {
                    Debug.Log("4");
                    var DARK_COLOR = new Color(100f / 255f, 100f / 255f, 100f / 255f, 1);
                    powerUpText.textFreddySnatcher.transform.parent.parent.GetComponent<Image>().color = DARK_COLOR;
                    powerUpText.textFreddySnatcher.transform.parent.GetComponent<Image>().color = DARK_COLOR;
                    powerUpText.imageFreddySnatcherD.color = DARK_COLOR;
                }
            }
            else
            {
				powerUpText.textFreddySnatcher.text = PowersDataManager.instance.powerUpData.powerUpCount.countFreddySnatch.ToString();
                powerUpText.imageFreddySnatcherD.gameObject.SetActive(false);
            }
            #endregion

            #region Power up mickey hands
            // Same cost-or-count rule, for MickeyHand, reading countMickeHand and mickeyHandCost.
            if (PowersDataManager.instance.powerUpData.powerUpCount.countMickeHand == 0)
            {
				powerUpText.textMickeyHand.text = (PowersDataManager.instance.powerUpsDetail.mickeyHandCost).ToString();
                powerUpText.imageMickeyHandD.gameObject.SetActive(true);

                if (GlobalData.instance.Diamonds < PowersDataManager.instance.powerUpsDetail.mickeyHandCost)
                {
                    Debug.Log("5");
                    var DARK_COLOR = new Color(100f / 255f, 100f / 255f, 100f / 255f, 1);
                    powerUpText.textMickeyHand.transform.parent.parent.GetComponent<Image>().color = DARK_COLOR;
                    powerUpText.textMickeyHand.transform.parent.GetComponent<Image>().color = DARK_COLOR;
                    powerUpText.imageMickeyHandD.color = DARK_COLOR;
                }
            }
            else
            {
				powerUpText.textMickeyHand.text = PowersDataManager.instance.powerUpData.powerUpCount.countMickeHand.ToString() ;
                powerUpText.imageMickeyHandD.gameObject.SetActive(false);
            }
            #endregion

            #region Power up go michael
            // Same cost-or-count rule, for GoMichael.
            if (PowersDataManager.instance.powerUpData.powerUpCount.countGoMichael == 0)
            {
				powerUpText.textGoMichael.text = (PowersDataManager.instance.powerUpsDetail.goMichaelCost).ToString();
                powerUpText.imageGoMichaelD.gameObject.SetActive(true);

                if (GlobalData.instance.Diamonds < PowersDataManager.instance.powerUpsDetail.goMichaelCost)
                {
                    Debug.Log("6");
                    var DARK_COLOR = new Color(100f / 255f, 100f / 255f, 100f / 255f, 1);
                    powerUpText.textGoMichael.transform.parent.parent.GetComponent<Image>().color = DARK_COLOR;
                    powerUpText.textGoMichael.transform.parent.GetComponent<Image>().color = DARK_COLOR;
                    powerUpText.imageGoMichaelD.color = DARK_COLOR;
                }
            }
            else
            {
				powerUpText.textGoMichael.text = PowersDataManager.instance.powerUpData.powerUpCount.countGoMichael.ToString();
                powerUpText.imageGoMichaelD.gameObject.SetActive(false);
            }
            #endregion
        }
        else
        {
            Debug.LogWarning("No instance of PowersDataManager found");
        }
    }

    /// <summary>
    /// Mirrors GlobalData's TotalDollar and Diamonds with thousands grouping. Each diamond purchase
    /// path calls it after deducting the cost so the counter matches.
    /// </summary>
    public void SetData()
    {
		textTotalDollar.text = GlobalData.instance.TotalDollar.ToString("#,##0");
		TextTotalDiamonds.text = GlobalData.instance.Diamonds.ToString("#,##0");
    }

    /// <summary>
    /// Locks or unlocks every power-up button. false records the lock and greys all seven buttons'
    /// two background images plus six D images. true sets them back to white, which leaves each
    /// sprite's own colours untouched.
    /// </summary>
    public void SetPowerUpState(bool value)
    {
        canClickOnPowerUp = value;
        Color DARK_COLOR = Color.white;
        if (value == false)
        {
            DARK_COLOR = new Color(100f / 255f, 100f / 255f, 100f / 255f, 1);
        }
        powerUpText.textMoneyMint.transform.parent.parent.GetComponent<Image>().color = DARK_COLOR;
        powerUpText.textMoneyMinute.transform.parent.parent.GetComponent<Image>().color = DARK_COLOR;
        powerUpText.textCashBlast.transform.parent.parent.GetComponent<Image>().color = DARK_COLOR;
        powerUpText.textMickeyHand.transform.parent.parent.GetComponent<Image>().color = DARK_COLOR;
        powerUpText.textFreddySnatcher.transform.parent.parent.GetComponent<Image>().color = DARK_COLOR;
        powerUpText.textGoMichael.transform.parent.parent.GetComponent<Image>().color = DARK_COLOR;
        // CheckBook's button is greyed with the rest even though its handler ignores
        // canClickOnPowerUp.
        powerUpText.textCheckBook.transform.parent.parent.GetComponent<Image>().color = DARK_COLOR;


        powerUpText.textMoneyMint.transform.parent.GetComponent<Image>().color = DARK_COLOR;
        powerUpText.textMoneyMinute.transform.parent.GetComponent<Image>().color = DARK_COLOR;
        powerUpText.textCashBlast.transform.parent.GetComponent<Image>().color = DARK_COLOR;
        powerUpText.textMickeyHand.transform.parent.GetComponent<Image>().color = DARK_COLOR;
        powerUpText.textFreddySnatcher.transform.parent.GetComponent<Image>().color = DARK_COLOR;
        powerUpText.textGoMichael.transform.parent.GetComponent<Image>().color = DARK_COLOR;
        powerUpText.textCheckBook.transform.parent.GetComponent<Image>().color = DARK_COLOR;


        powerUpText.imageMoneyMintD.color = DARK_COLOR;
        powerUpText.imageMoneyMinuteD.color = DARK_COLOR;
        powerUpText.imageCashBlastD.color = DARK_COLOR;
        powerUpText.imageMickeyHandD.color = DARK_COLOR;
        powerUpText.imageGoMichaelD.color = DARK_COLOR;
        powerUpText.imageFreddySnatcherD.color = DARK_COLOR;

        // Unlocking calls SetPowerUpData after the reset to white, so a button the player still
        // cannot afford goes straight back to grey.
        if (value == true)
        {
            SetPowerUpData();
        }

      
    }

    /// <summary>
    /// Start-of-level button: hides the prompt, starts the background particles, and switches to
    /// Play, which is what lets Update start the clock.
    /// </summary>
    public void OnClickButtonTapHere()
    {
        Debug.Log("OnClickButtonTapHere");
        textTapToStart.gameObject.SetActive(false);
        BGScript.instance.ActivateParticle();
        GameManager.gameState = GameState.Play;
      
    }

    /// <summary>
    /// Invoked 4 seconds after a tutorial tip. It hides the dark panel and both tips, then resumes
    /// play.
    /// </summary>
    void DisableTutPanel()
    {
        panelDark.gameObject.SetActive(false);
        tapOnDollarObj.SetActive(false);
        keepCollectingDollarObj.SetActive(false);

        GameManager.gameState = GameState.Play;
        // HasPlayedGame runs only once the second tip's flag has been cleared. Closing the first
        // tip alone leaves first-play state intact, so the second tip can still appear.
        if (!canComeKeepCollectingDollar)
        {
            GlobalData.instance.HasPlayedGame();
        }
    }


	void Update()
	{
        // Outside Play (paused, tutorial tip, game over) the clock, power-up timer and
        // whole-second ticks all stand still, because nothing below runs.
        if (GameManager.gameState == GameState.Play)
        {
            #region Doing tut panel stuff

            // Tutorial tips run only on a first play of level 1 with no prestige.
            if(GlobalData.instance.IsPlayingFirstTime && GlobalData.instance.CurrentLevel == 1 && GlobalData.instance.PresitigeLevel < 1)
            {
                if ((currTime > 2) && canComeTapOnDollarText)
                {
                    canComeTapOnDollarText = false;
                    // Switching to Pause freezes this Update. Time.timeScale is not changed, so
                    // Invoke's scaled-time delay still elapses and closes the tip after 4 seconds.
                    GameManager.gameState = GameState.Pause;
                    panelDark.gameObject.SetActive(true);
                    tapOnDollarObj.SetActive(true);
                    Invoke("DisableTutPanel", 4);
                }

                // The second tip also waits for a score above 11. If both conditions first hold on
                // the same frame, both tips open and DisableTutPanel is scheduled twice.
                if ((currTime > 2) && canComeKeepCollectingDollar && GameManager.instance.score > 11)
                {
                    canComeKeepCollectingDollar = false;
                    GameManager.gameState = GameState.Pause;
                    panelDark.gameObject.SetActive(true);
                    keepCollectingDollarObj.SetActive(true);
                    Invoke("DisableTutPanel", 4);
                }
            }

            #endregion

            #region Power up time 

            // The timer runs only while a power-up type is set and a timed handler has started it.
            // Instant power-ups never set runPowerUpTime.
            if ((GameManager.currPowerUpType != PowerUpType.None) && (runPowerUpTime))
            {
                if (GameManager.currPowerUpType == PowerUpType.MoneyMint)
                {
                    // MoneyMint drains its timer at double rate, matching the doubled clock. A
                    // 10-second MoneyMint value lasts 5 real seconds.
                    powerUpPassedTime += Time.deltaTime * 2;
                }
                else
                {
                    powerUpPassedTime += Time.deltaTime;
                }

                // The bar empties as time passes. With powerUpTime 10 and 4 seconds passed, the
                // fill is 1 - 0.4 = 0.6.
                ImageFillPowerUp.fillAmount = 1 - (powerUpPassedTime / powerUpTime);

                // On expiry the clock icon animates out, time scale returns to 1, the timer is
                // zeroed, the current type is cleared, and the buttons are unlocked and refreshed.
                if (powerUpPassedTime > powerUpTime)
                {
                    animClockImage.SetTrigger("Go");
                    Time.timeScale = 1;
                    runPowerUpTime = false;
                    powerUpTime = 0; powerUpPassedTime = 0;
                    GameManager.currPowerUpType = PowerUpType.None;
                    SetPowerUpState(true);
                }
            }
            #endregion

            // While MoneyMint is current, the level clock runs twice as fast, so a 60-second level
            // used under MoneyMint throughout ends after 30 real seconds.
            if(GameManager.currPowerUpType == PowerUpType.MoneyMint)
            {
                currTime += Time.deltaTime*2;
            }
            else
            {
                currTime += Time.deltaTime;
            }
            
            UpdateFillTimeImageStatus(currTime);

            // Casting both values to int fires this block once per whole second. For example, a
            // step from 2.9 to 3.05 compares 2 with 3 and fires with 3. A frame that jumps from
            // 2.9 to 4.1 fires once, with 4 only.
            if ((int)prevCurrTime < (int)currTime)
            {
                prevCurrTime = currTime;
                UpdateTimeText();
                // Hazard start times and new dollar elements are both checked against the elapsed
                // whole seconds.
                LevelHazardsManager.instance.CheckHazardsStartTime((int)currTime);
                DollarHandler.instance.CheckForNewElement((int)currTime);
            }
            // Leaving Play right away keeps this block and the coroutine from running more than
            // once.
            if (IsGameOver())
            {
                // WaitForSeconds in OnGameOver runs on scaled time, so the scale is restored to 1
                // before the coroutine starts to keep its one-second pauses real seconds.
                Time.timeScale = 1;
                CalculateStarEarnedSystem();
				GameManager.gameState = GameState.GameOver;
				DollarHandler.instance.StopGeneratingBill();
                StartCoroutine("OnGameOver");
            }
        }
    }

    /// <summary>
    /// The time bar shrinks as the clock runs. With a gameTime of 60 and time 45,
    /// completedPercentage is 0.75 and the fill is 0.25.
    /// </summary>
    void UpdateFillTimeImageStatus(float time)
    {
        float completedPercentage = time/GameManager.instance.gameTime;
        imageTimeFill.fillAmount = 1- completedPercentage;

        // Inside the warning window the bar flashes and the timer animator is switched on. Outside
        // it, the animator is switched off and the bar is plain green. The enabled checks avoid
        // toggling the animator every frame.
        if(GameManager.instance.gameTime - time < warningTimeValue)
        {
            if(!textAnimator.enabled)
                textAnimator.enabled = true;

            // PingPong over 0.5 divided by 0.5 gives a 0-to-1-to-0 triangle wave with a one-second
            // period, on scaled time.
            float lerp = Mathf.PingPong(Time.time, 0.5f) / 0.5f;
            imageTimeFill.color = Color.Lerp( warningColor01, warningColor02, lerp);
        }
        else
        {
            if(textAnimator.enabled)
                textAnimator.enabled = false;

            imageTimeFill.color = Color.green;
        }
    }

    public void UpdateFillTargetImageStatus(float value)
    {
        imageTargetFill.fillAmount = value ; 
    }

	void UpdateTimeText()
	{
        // Shows whole seconds remaining. With a gameTime of 60 and currTime 12.7, (int)currTime is
        // 12 and the text is "48".
        textTimer.text = (GameManager.instance.gameTime - (int)currTime).ToString();

        // Called once per whole-second tick from Update, so the heartbeat plays once per second
        // inside the warning window.
        if((GameManager.instance.gameTime - (int)currTime < warningTimeValue) && AudioPlayer.instance != null)
        {
            AudioPlayer.instance.PlaySFXSound(AudioPlayer.instance.heartBeatClip);
        }
    }

	bool IsGameOver()
	{
		// Uses >= so the level ends on the frame the clock reaches gameTime, even when it lands
		// exactly on it.
		return currTime >= GameManager.instance.gameTime ; 
	}

	/// <summary>
	/// End-of-level sequence. It posts TotalDollar to the leaderboard when signed in, shows the
	/// result text with a sound, waits a second, plays the HUD's "GameOver" animation, and waits
	/// another second. Then it passes starEarned to GameManager, clears instance and destroys the
	/// HUD.
	/// </summary>
	IEnumerator OnGameOver()
	{
        // The leaderboard receives the player's TotalDollar, not this level's Score.
        if (GoogleGameServiceHandler.Instance.Authenticated) {
            GoogleGameServiceHandler.Instance.PostToHighSocreLeaderboard(GlobalData.instance.TotalDollar);
        }

        Debug.Log("GameOver");
        Debug.Log("1" + GameManager.gameState);
		Text textTimesUp = timesUp.GetComponent<Text> () ; 
        Debug.Log("2" + GameManager.gameState);
        // This is the same comparison that leaves starEarned at 0, so red "Out of time" appears
        // exactly when no star was earned.
        if (GameManager.instance.Score < GameManager.instance.LevelGoal)
        {
            Debug.Log("3" + GameManager.gameState);
            textTimesUp.color = Color.red;
            if(AudioPlayer.instance != null)
            {
                AudioPlayer.instance.PlaySFXSound(AudioPlayer.instance.crowdLaughClip);
            }
            
            textTimesUp.text = "Out of time";
            timesUp.SetActive(true) ; 
			yield return new WaitForSeconds(1f) ; 

        }
        else
        {
            if (AudioPlayer.instance != null)
            {
                AudioPlayer.instance.PlaySFXSound(AudioPlayer.instance.chiChingClip);
            }
            Debug.Log("4" + GameManager.gameState);
            Debug.Log("4.1" + GameManager.gameState);
            textTimesUp.text = "cashed out!";
            Debug.Log("4.2" + GameManager.gameState);
            timesUp.SetActive(true) ; 
            Debug.Log("4.3" + GameManager.gameState);
            yield return new WaitForSeconds(1f) ; 
            Debug.Log("4.4" + GameManager.gameState);

        }

        Debug.Log("5" + GameManager.gameState);
   
        // The HUD's own Animator needs a "GameOver" trigger. The following one-second wait gives
        // it time to play before the HUD is destroyed.
        GetComponent<Animator> ().SetTrigger ("GameOver") ; 
        Debug.Log("6" + GameManager.gameState);
        yield return new WaitForSeconds(1f) ;
        Debug.Log("7" + GameManager.gameState);
        // Star results reach GameManager before the HUD and its static reference are removed.
        GameManager.instance.OnGameOver (starEarned);
        Debug.Log("8" + GameManager.gameState);
        if (instance != null)
        {
            instance = null ;
        }
        Destroy(gameObject);
	}

	/// <summary>
	/// Stops Update by switching to Pause, then opens the pause panel and tells CoinFall about the
	/// pause.
	/// </summary>
	public void OnClickButtonPause()
	{
		GameManager.gameState = GameState.Pause;
		PausePanel.ShowPanel (); 
        CoinFall.instance.OnClickButtonPause();
		Debug.Log ("Back Button is Clicked");
	}

    // power up button clicks
    public void OnClickPowerUpMoneyMint()
    {
        // A running timed power-up blocks this button until its timer expires in Update.
        if (!canClickOnPowerUp)
            return;

        // Owned units are spent before diamonds. Only when the count is 0 does the purchase branch
        // below run.
        if (PowersDataManager.instance.powerUpData.powerUpCount.countMoneyMint > 0)
        {
            if (AudioPlayer.instance != null)
            {
                AudioPlayer.instance.PlaySFXSound(AudioPlayer.instance.powerupClip);
            }
            // The buttons are locked before activation so no second power-up can start while this
            // one's timer runs.
            SetPowerUpState(false);
            AchievementManager.instance.achievementData.moneyMintUsedCount++;
            PowersDataManager.instance.powerUpData.powerUpCount.countMoneyMint--;
            GameManager.instance.ActivatePowerUp(PowerUpType.MoneyMint);
            // The duration comes from PowersDataManager. Because MoneyMint drains at double rate
            // in Update, the real duration is half this value.
            powerUpTime = PowersDataManager.instance.GetPowerUpValue(PowerUpType.MoneyMint);
            powerUpPassedTime = 0;
            runPowerUpTime = true;
            animClockImage.SetTrigger("In");
            // The clock icon copies the sprite from the button's grandparent Image, the same one
            // SetPowerUpState tints.
            clockImageIcon.sprite = powerUpText.textMoneyMint.transform.parent.parent.GetComponent<Image>().sprite;
			SetPowerUpData() ; 


        }
        else
        {
            // The purchase needs Diamonds of at least the cost. For example, 40 diamonds against a
            // cost of 40 is accepted and leaves 0.
            if (GlobalData.instance.Diamonds >= PowersDataManager.instance.powerUpsDetail.moneyMintCost)
            {
                if (AudioPlayer.instance != null)
                {
                    AudioPlayer.instance.PlaySFXSound(AudioPlayer.instance.powerupClip);
                }
                AchievementManager.instance.achievementData.moneyMintUsedCount++;
                SetPowerUpState(false);
                GlobalData.instance.Diamonds -= PowersDataManager.instance.powerUpsDetail.moneyMintCost;

                powerUpTime = PowersDataManager.instance.GetPowerUpValue(PowerUpType.MoneyMint);
                powerUpPassedTime = 0;
                runPowerUpTime = true;
                animClockImage.SetTrigger("In");
                clockImageIcon.sprite = powerUpText.textMoneyMint.transform.parent.parent.GetComponent<Image>().sprite;
                SetPowerUpData();
                GameManager.instance.ActivatePowerUp(PowerUpType.MoneyMint);

                // The diamond counter is refreshed after the deduction above.
                SetData();
            }
        }
    }

    /// <summary>
    /// MoneyMinute takes effect at once. It neither locks the buttons nor starts the timer, so
    /// other power-ups stay usable.
    /// </summary>
    public void OnClickPowerUpMoneyMinute()
    {
        if (!canClickOnPowerUp)
            return;

        if (PowersDataManager.instance.powerUpData.powerUpCount.countMoneyMinute > 0)
        {
            if (AudioPlayer.instance != null)
            {
                AudioPlayer.instance.PlaySFXSound(AudioPlayer.instance.powerupClip);
            }
            AchievementManager.instance.achievementData.moneyMinuteUsedCount++;
            PowersDataManager.instance.powerUpData.powerUpCount.countMoneyMinute--;
            GameManager.instance.ActivatePowerUp(PowerUpType.MoneyMinute);
            SetPowerUpData();
        }
        else
        {
            if (GlobalData.instance.Diamonds >= PowersDataManager.instance.powerUpsDetail.moneyMinuteCost)
            {
                AchievementManager.instance.achievementData.moneyMinuteUsedCount++;
                GlobalData.instance.Diamonds -= PowersDataManager.instance.powerUpsDetail.moneyMinuteCost;
                GameManager.instance.ActivatePowerUp(PowerUpType.MoneyMinute);
                SetData();
                SetPowerUpData();
            }
        }
    }

    /// <summary>
    /// CashBlast also takes effect at once, and the score label and target bar are refreshed right
    /// after activation to show any score change.
    /// </summary>
    public void OnClickPowerUpCashBlast()
    {
        if (!canClickOnPowerUp)
            return;

        if (PowersDataManager.instance.powerUpData.powerUpCount.countCashBlast > 0)
        {
            if (AudioPlayer.instance != null)
            {
                AudioPlayer.instance.PlaySFXSound(AudioPlayer.instance.powerupClip);
            }
            AchievementManager.instance.achievementData.cashBlashUsedCount++;
            PowersDataManager.instance.powerUpData.powerUpCount.countCashBlast--;
            GameManager.instance.ActivatePowerUp(PowerUpType.CashBlast);
            SetPowerUpData();
            UpdateDollarEarnedText(GameManager.instance.Score, GameManager.instance.LevelGoal);
            // Score is cast to float so the ratio is fractional. With a Score of 300 and a
            // LevelGoal of 1000 the bar fills to 0.3, where integer division would give 0.
            UpdateFillTargetImageStatus((float)GameManager.instance.Score / GameManager.instance.LevelGoal);
        }
        else
        {
            if (GlobalData.instance.Diamonds >= PowersDataManager.instance.powerUpsDetail.cashBlastCost)
            {
                AchievementManager.instance.achievementData.cashBlashUsedCount++;
                GlobalData.instance.Diamonds -= PowersDataManager.instance.powerUpsDetail.cashBlastCost;
                GameManager.instance.ActivatePowerUp(PowerUpType.CashBlast);
                SetData();
                SetPowerUpData();
                UpdateDollarEarnedText(GameManager.instance.Score, GameManager.instance.LevelGoal);
                UpdateFillTargetImageStatus((float)GameManager.instance.Score / GameManager.instance.LevelGoal);
            }
        }
    }

    /// <summary>
    /// MickeyHand is a timed power-up. It locks the buttons, takes its duration from
    /// GetPowerUpValue, and shows its sprite on the clock until Update reports expiry.
    /// </summary>
    public void OnClickPowerUpMickeyHand()
    {
        if (!canClickOnPowerUp)
            return;
        if (PowersDataManager.instance.powerUpData.powerUpCount.countMickeHand > 0)
        {
            if (AudioPlayer.instance != null)
            {
                AudioPlayer.instance.PlaySFXSound(AudioPlayer.instance.powerupClip);
            }
            SetPowerUpState(false);
            AchievementManager.instance.achievementData.fakeOutUsedCount++;
            PowersDataManager.instance.powerUpData.powerUpCount.countMickeHand--;
            GameManager.instance.ActivatePowerUp(PowerUpType.MikeyHands);
            powerUpTime = PowersDataManager.instance.GetPowerUpValue(PowerUpType.MikeyHands);
            powerUpPassedTime = 0;
            runPowerUpTime = true;
            animClockImage.SetTrigger("In");
            clockImageIcon.sprite = powerUpText.textMickeyHand.transform.parent.parent.GetComponent<Image>().sprite;
            SetPowerUpData();
        }
        else
        {
            // Purchase branch: deducts mickeyHandCost from Diamonds, then starts the same timed
            // sequence.
            if (GlobalData.instance.Diamonds >= PowersDataManager.instance.powerUpsDetail.mickeyHandCost)
            {
                SetPowerUpState(false);
                AchievementManager.instance.achievementData.fakeOutUsedCount++;
                GlobalData.instance.Diamonds -= PowersDataManager.instance.powerUpsDetail.mickeyHandCost;
                GameManager.instance.ActivatePowerUp(PowerUpType.MikeyHands);
                powerUpTime = PowersDataManager.instance.GetPowerUpValue(PowerUpType.MikeyHands);
                powerUpPassedTime = 0;
                runPowerUpTime = true;
                animClockImage.SetTrigger("In");
                clockImageIcon.sprite = powerUpText.textMickeyHand.transform.parent.parent.GetComponent<Image>().sprite;
                SetData();
            }
        }
    }

    /// <summary>
    /// FreddySnatcher follows the same timed sequence: lock, activate, start the timer, show the
    /// clock icon.
    /// </summary>
    public void OnClickPowerUpFreddySnatcher()
    {
        if (!canClickOnPowerUp)
            return;

        if (PowersDataManager.instance.powerUpData.powerUpCount.countFreddySnatch > 0)
        {
            if (AudioPlayer.instance != null)
            {
                AudioPlayer.instance.PlaySFXSound(AudioPlayer.instance.powerupClip);
            }
            SetPowerUpState(false);
            AchievementManager.instance.achievementData.freddySnatcherUsedCount++;
            PowersDataManager.instance.powerUpData.powerUpCount.countFreddySnatch--;
            GameManager.instance.ActivatePowerUp(PowerUpType.FreddySnatch);
            powerUpTime = PowersDataManager.instance.GetPowerUpValue(PowerUpType.FreddySnatch);
            powerUpPassedTime = 0;
            runPowerUpTime = true;
            animClockImage.SetTrigger("In");
            clockImageIcon.sprite = powerUpText.textFreddySnatcher.transform.parent.parent.GetComponent<Image>().sprite;
            SetPowerUpData();
        }
        else
        {
            // Purchase branch: deducts freddySnatchCost from Diamonds and refreshes the currency
            // counter.
            if (GlobalData.instance.Diamonds >= PowersDataManager.instance.powerUpsDetail.freddySnatchCost)
            {
                SetPowerUpState(false);
                AchievementManager.instance.achievementData.freddySnatcherUsedCount++;
                GlobalData.instance.Diamonds -= PowersDataManager.instance.powerUpsDetail.freddySnatchCost;
                GameManager.instance.ActivatePowerUp(PowerUpType.FreddySnatch);
                powerUpTime = PowersDataManager.instance.GetPowerUpValue(PowerUpType.FreddySnatch);
                powerUpPassedTime = 0;
                runPowerUpTime = true;
                animClockImage.SetTrigger("In");
                clockImageIcon.sprite = powerUpText.textFreddySnatcher.transform.parent.parent.GetComponent<Image>().sprite;
                SetData();
            }
        }
    }

    /// <summary>
    /// GoMichael follows the same timed sequence, and both branches refresh the power-up labels
    /// afterwards.
    /// </summary>
    public void OnClickPowerUpGoMichael()
    {
        if (!canClickOnPowerUp)
            return;

        if (PowersDataManager.instance.powerUpData.powerUpCount.countGoMichael > 0)
        {
            if (AudioPlayer.instance != null)
            {
                AudioPlayer.instance.PlaySFXSound(AudioPlayer.instance.powerupClip);
            }
            SetPowerUpState(false);
            AchievementManager.instance.achievementData.goMichaelUsedCount++;
            PowersDataManager.instance.powerUpData.powerUpCount.countGoMichael--;
            GameManager.instance.ActivatePowerUp(PowerUpType.GoMichael);
            powerUpTime = PowersDataManager.instance.GetPowerUpValue(PowerUpType.GoMichael);
            powerUpPassedTime = 0;
            runPowerUpTime = true;
            animClockImage.SetTrigger("In");
            clockImageIcon.sprite = powerUpText.textGoMichael.transform.parent.parent.GetComponent<Image>().sprite;
            SetPowerUpData();
        }
        else
        {
            // Purchase branch: deducts goMichaelCost from Diamonds before activation.
            if (GlobalData.instance.Diamonds >= PowersDataManager.instance.powerUpsDetail.goMichaelCost)
            {
                SetPowerUpState(false);
                AchievementManager.instance.achievementData.goMichaelUsedCount++;
                GlobalData.instance.Diamonds -= PowersDataManager.instance.powerUpsDetail.goMichaelCost;
                GameManager.instance.ActivatePowerUp(PowerUpType.GoMichael);
                powerUpTime = PowersDataManager.instance.GetPowerUpValue(PowerUpType.GoMichael);
                powerUpPassedTime = 0;
                runPowerUpTime = true;
                animClockImage.SetTrigger("In");
				clockImageIcon.sprite = powerUpText.textGoMichael.transform.parent.parent.GetComponent<Image>().sprite;
                SetData();
                SetPowerUpData();
            }
        }

    }

    /// <summary>
    /// Not gated by canClickOnPowerUp and has no timer of its own; neither path locks the buttons.
    /// </summary>
    public void OnClickPowerUpCheckBook()
    {
        // An owned CheckBook is spent first, and the power-up labels are refreshed afterwards.
        if (PowersDataManager.instance.powerUpData.powerUpCount.countCheckBook > 0)
        {
            if (AudioPlayer.instance != null)
            {
                AudioPlayer.instance.PlaySFXSound(AudioPlayer.instance.powerupClip);
            }
            PowersDataManager.instance.powerUpData.powerUpCount.countCheckBook--;
            GameManager.instance.ActivatePowerUp(PowerUpType.CheckBook);
            SetPowerUpData();
        }
        else
        {
            // Without an owned unit, checkBookCost diamonds are deducted and only the currency
            // counter is refreshed.
            if (GlobalData.instance.Diamonds >= PowersDataManager.instance.powerUpsDetail.checkBookCost)
            {
                GlobalData.instance.Diamonds -= PowersDataManager.instance.powerUpsDetail.checkBookCost;
                GameManager.instance.ActivatePowerUp(PowerUpType.CheckBook);
                SetData();
            }
        }
    }
}
