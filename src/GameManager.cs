using UnityEngine;

/// <summary>
/// Holds the round: its state, score, goal and length, and applies the power-ups. The HUD runs the
/// clock and times the timed power-ups out.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager instance;

    /// <summary>
    /// Starts as Menu. Initialize leaves it alone: the HUD's tap-to-start and the pause panel's
    /// replay set it to Play.
    /// </summary>
    public static GameState gameState = GameState.Menu;

    /// <summary>
    /// The timed power-up that is running, or None. The instant ones never show here.
    /// </summary>
    public static PowerUpType currPowerUpType = PowerUpType.None;

    public int score;

    /// <summary>
    /// Round length in seconds. MoneyMinute adds to it during a round and Initialize puts it back.
    /// </summary>
    public int gameTime = 60;

    int levelGoal;
    int defaultGameTime;

    public int Score
    {
        get { return score; }
        set { score = value; }
    }

    /// <summary>
    /// Dollars needed to win the current round.
    /// </summary>
    public int LevelGoal
    {
        get { return levelGoal; }
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        // The round length as set in the inspector, before any MoneyMinute is added.
        defaultGameTime = gameTime;
        gameState = GameState.Menu;
        currPowerUpType = PowerUpType.None;
    }

    /// <summary>
    /// Starts a round of the current level: score 0, the level's goal, the full round length, no
    /// power-up and normal time.
    /// </summary>
    public void Initialize()
    {
        score = 0;
        levelGoal = GlobalData.instance.levelGoal.GetLevelGoal(GlobalData.instance.CurrentLevel);
        gameTime = defaultGameTime;
        currPowerUpType = PowerUpType.None;
        Time.timeScale = 1;
    }

    public void ActivatePowerUp(PowerUpType powerUpType)
    {
        int value = PowersDataManager.instance.GetPowerUpValue(powerUpType);

        switch (powerUpType)
        {
            // Timed ones: DollarHandler and DollarBill read currPowerUpType until the HUD clears it.
            case PowerUpType.MoneyMint:
                // Bills come twice as often.
                currPowerUpType = powerUpType;
                break;

            case PowerUpType.MikeyHands:
                // Bills on screen show their value now, new ones when they are released.
                currPowerUpType = powerUpType;
                DollarHandler.instance.ViewDollarValues();
                break;

            case PowerUpType.FreddySnatch:
                // DollarBill unfolds three bills for each unflipped bill tapped.
                currPowerUpType = powerUpType;
                break;

            case PowerUpType.GoMichael:
                currPowerUpType = powerUpType;
                DollarHandler.instance.GoGoldDollars();
                break;

            // Instant ones leave currPowerUpType alone.
            case PowerUpType.MoneyMinute:
                gameTime += value;
                break;

            case PowerUpType.CashBlast:
                score += value;
                break;

            case PowerUpType.CheckBook:
                DollarHandler.instance.UnFoldDollars(value);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Called by the HUD at the end of the round with the stars it counted.
    /// </summary>
    public void OnGameOver(int stars)
    {
        if (score >= levelGoal)
        {
            GameOverPanel.ShowPanel(1).SetStar(stars);
        }
        else
        {
            GameOverPanel.ShowPanel(0);
        }
    }
}
