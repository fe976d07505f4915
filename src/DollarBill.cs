/*
 * Runs one UI bill that slides across the screen along a fixed height, pays out when tapped and
 * then hides itself. OnEnable calls Initialize, which sets the label, sprite, a random tilt and
 * the start time. Update then moves the bill in GameState.Play and shifts the start time in
 * GameState.Pause. A tap, or reaching the far end, starts ResetDollar. The flags isInitialized,
 * isStatic, isRotating and isSnatched decide which branch Update takes. Every reset path clears
 * these flags and deactivates the object, so the next enable starts fresh.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class DollarBill : MonoBehaviour
{
    /// <summary>
    /// verticalLimit is the local y the bill travels along; speed turns elapsed seconds into the 0
    /// to 1 fraction used by Lerp in Update.
    /// </summary>
    public float verticalLimit;
    public float speed;
    public int dollarValue;
    public Sprite defaultSprite;
    public Sprite flippedSprite;
    public Sprite goldenSprite, golderFlipped;
    public Text textDollarValue;
    public RectTransform dollarRectTransform;
    public Button buttonDollar;
    public bool IsMegaBill, isCheck;
    /// <summary>
    /// isStatic stops movement and taps; isSnatched and isRotating keep Update from starting
    /// ResetDollar; isInitialized is false until Initialize runs.
    /// </summary>
    bool isInitialized, isStatic, isRotating, isSnatched;
    public bool IsFlipped { get; set; }
    public bool IsGoldenBill { get; set; }

    float movementValue;
    float timer;
    bool isViewed;

    /// <summary>
    /// Unity runs Awake before OnEnable, so these fallbacks are set before Initialize uses the
    /// button image and the RectTransform.
    /// </summary>
    void Awake()
    {
        if (buttonDollar == null)
        {
            buttonDollar = GetComponent<Button>();
        }
        if (dollarRectTransform == null)
        {
            dollarRectTransform = GetComponent<RectTransform>();
        }
    }

    void OnEnable()
    {
        Initialize();
    }

    void Initialize()
    {
        timer = Time.time;
        textDollarValue.text = dollarValue.ToString();
        // Only exactly 1000 and 5000 get short labels; any other value, such as 500, keeps its
        // plain number.
        if (dollarValue == 1000)
        {
            textDollarValue.text = "1K";
        }

        else if (dollarValue == 5000)
        {
            textDollarValue.text = "5K";
        }

        if (GameManager.currPowerUpType == PowerUpType.GoMichael || IsGoldenBill)
        {
            buttonDollar.image.sprite = golderFlipped;
        }
        else
        {
            buttonDollar.image.sprite = flippedSprite;
        }
        // The integer overload of Random.Range excludes its maximum, so the tilt is a whole number
        // from -30 to 29 degrees.
        dollarRectTransform.localRotation = Quaternion.Euler(0, 0, Random.Range(-30, 30)); //random tilt

        // The bill travels from local x = 1400 to x = -1400.
        movementValue = 1400;
        isStatic = false;
        isInitialized = true;
    }

    void Update()
    {
        if (GameManager.gameState == GameState.Play)
        {
            if (isInitialized)
            {
                if (!isStatic)
                {
                    if (dollarRectTransform.localPosition.x > -movementValue)
                    {
                        // Lerp clamps its fraction to 1. With speed 0.5, x is 0 after 1 s and
                        // -1400 after 2 s. The next frame then fails the check and sets isStatic.
                        dollarRectTransform.localPosition = Vector2.Lerp(new Vector2(movementValue, verticalLimit), new Vector2(-movementValue, verticalLimit), speed * (Time.time - timer));
                    }
                    else
                    {
                        isStatic = true;
                    }
                }
                else if (!isRotating && !isSnatched)
                {
                    // ResetDollar clears isInitialized at once, so this branch starts the
                    // coroutine only once per pass.
                    StartCoroutine("ResetDollar");
                }

            }
        }
        else if (GameManager.gameState == GameState.Pause)
        {
            // Moving the start time forward by each paused frame removes the pause from the
            // elapsed time, so the bill resumes from where it stopped.
            timer += Time.deltaTime;
        }
    }

    public void GoGold()
    {
        Debug.Log("Go Gold");
        //golden sprite print
        buttonDollar.image.sprite = goldenSprite;
        // A zero-value bill that turns gold is raised to 1, so it pays when tapped instead of
        // taking the crush path in OnMouseDown.
        if (dollarValue == 0)
        {
            dollarValue = 1;
        }
        textDollarValue.text = string.Empty + dollarValue;
    }

    public void ViewDollarValue()
    {
        isViewed = true;

        if (dollarValue == 0)
        {
            gameObject.GetComponentInChildren<Text>().text = ":(";
        }
        else
        {
            gameObject.GetComponentInChildren<Text>().text = dollarValue.ToString() + "$";
        }

    }

    /// <summary>
    /// Resets and hides the bill at once; ResetDollar does the same after a delay.
    /// </summary>
    public void ResetDollarBill()
    {
        IsGoldenBill = false;
        IsFlipped = false;
        isSnatched = false;
        isRotating = false;
        isInitialized = false;
        IsMegaBill = false;
        this.gameObject.GetComponentInChildren<Text>().text = string.Empty;
        this.dollarRectTransform.localPosition = new Vector2(movementValue, 0);
        this.dollarRectTransform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        this.dollarRectTransform.localRotation = Quaternion.Euler(0f, 0f, 0f);
        gameObject.SetActive(false);
    }

    IEnumerator ResetDollar()
    {
        IsFlipped = false;
        isSnatched = false;
        isRotating = false;
        isInitialized = false;
        // The flags are cleared before the 0.2 s wait, so Update stops moving the bill or
        // restarting this coroutine during the wait.
        yield return new WaitForSeconds(0.2f);
        IsGoldenBill = false;
        IsMegaBill = false;
        this.gameObject.GetComponentInChildren<Text>().text = string.Empty;
        this.dollarRectTransform.localPosition = new Vector2(movementValue, 0);
        this.dollarRectTransform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        this.dollarRectTransform.localRotation = Quaternion.Euler(0f, 0f, 0f);
        gameObject.SetActive(false);
    }

    public void OnMouseDown()
    {
        // Setting isStatic on the first tap makes later taps do nothing until the next enable.
        if (!isStatic)
        {
            if (GameManager.gameState == GameState.Play)
            {
                if (AudioPlayer.instance != null)
                {
                    AudioPlayer.instance.PlaySFXSound(AudioPlayer.instance.billClip);
                }
                // A zero-value bill shows a crush effect at its position and hides immediately,
                // with no payout.
                if (dollarValue == 0)
                {
                    isStatic = true;
                    DollarHandler.instance.InitiailzeCrushDollarAt(transform.position);
                    ResetDollarBill();
                }
                else
                {
                    isStatic = true;
                    // The same product goes to score, total dollars and the particle. A golden 100
                    // bill adds 200 to each.
                    int multiplier = GetCoinMultiplier();
                    GameManager.instance.Score += multiplier * dollarValue;
                    GlobalData.instance.TotalDollar += multiplier * dollarValue;
                    GamePlayHUD.instance.InitializeDollarParticle(this.transform, multiplier * dollarValue);
                    // Only an unflipped bill tapped during FreddySnatch unfolds 3 more.
                    if (!IsFlipped && GameManager.currPowerUpType == PowerUpType.FreddySnatch)
                    {
                        DollarHandler.instance.UnFoldDollars(3);
                    }
                    StartCoroutine("ResetDollar");
                }
            }
        }


    }

    int GetCoinMultiplier()
    {
        // The bonuses do not stack: GoMichael together with a golden bill still gives 2, not 4.
        return Mathf.Max(GameManager.currPowerUpType == PowerUpType.GoMichael ? 2 : 1, IsGoldenBill ? 2 : 1);
    }

    public void SetStaticState(bool value)
    {
        isStatic = value;
        // Sets isSnatched, so Update will not start ResetDollar for this bill; some other code
        // must reset it.
        isSnatched = true;
    }
}
