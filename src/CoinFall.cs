using UnityEngine;

/// <summary>
/// The shower of coins at the start of a level. It falls for fallDuration seconds, and the pause
/// button holds it where it is.
/// </summary>
public class CoinFall : MonoBehaviour
{
    public static CoinFall instance;

    public GameObject coins;
    public float fallDuration = 3;

    bool isFalling;
    bool isPaused;
    float passedTime;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void Initialize()
    {
        passedTime = 0;
        isPaused = false;
        isFalling = true;
        coins.SetActive(true);
    }

    void Update()
    {
        // Only a paused round holds the shower: after a replay or Home it runs out.
        isPaused = isPaused && GameManager.gameState == GameState.Pause;
        if (isFalling && !isPaused)
        {
            passedTime += Time.deltaTime;

            if (passedTime >= fallDuration)
            {
                isFalling = false;
                coins.SetActive(false);
            }
        }
    }

    public void OnClickButtonPause()
    {
        isPaused = true;
    }

    public void OnClickButtonResume()
    {
        isPaused = false;
    }
}
