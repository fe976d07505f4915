/*
 * Pause overlay that shows score against goal and remaining time and toggles sound effects. It can
 * resume, replay or return home, resetting the game state and gameplay managers as needed before
 * destroying itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class PausePanel : MonoBehaviour
{
    public static PausePanel instance;

    public Text textTime;
    public Image imageFillTime;
    public Text textTargetGoal;
    public Image imageFillTarget;

    public Sprite soundOn;
    public Sprite soundOff;
    public Image imageSound;
    private bool isSoundOn;

    // Use this for initialization
    void Start()
    {
        SetData();
        // Starts from SoundManager's current state so the icon matches it; SetSoundStatus then
        // writes the same value back.
        isSoundOn = SoundManager.instance.SFXState;
        SetSoundStatus(isSoundOn);
    }

    private void SetSoundStatus(bool value)
    {
        isSoundOn = value;

        if (value)
        {
            imageSound.sprite = soundOn;
        }
        else
        {
            imageSound.sprite = soundOff;
        }
        SoundManager.instance.SetSFXState(isSoundOn);
    }

    private void SetData()
    {
        textTargetGoal.text = GameManager.instance.Score + "/" + GameManager.instance.LevelGoal;
        imageFillTarget.fillAmount = (float)GameManager.instance.Score / GameManager.instance.LevelGoal;
        // Remaining time truncates the elapsed time. With gameTime 60 and 12.7 seconds gone, the
        // text reads 48 and the bar fills 1 - 12.7/60, about 0.79.
        textTime.text = (GameManager.instance.gameTime - (int)GamePlayHUD.instance.GetCurrTime).ToString();
        imageFillTime.fillAmount = 1.0f - (GamePlayHUD.instance.GetCurrTime / GameManager.instance.gameTime);
    }

    public static PausePanel ShowPanel()
    {
        if (instance == null)
        {
            GameObject pUI = Instantiate(Resources.Load("UI/PauseScreen")) as GameObject;
            GameObject parent = GameObject.Find("Canvas");
            pUI.transform.SetParent(parent.transform, false);
            instance = pUI.GetComponent<PausePanel>();
        }
        return instance;
    }

    public void OnClickButtonResume()
    {
        CoinFall.instance.OnClickButtonResume();
        GameManager.gameState = GameState.Play;
        DestroySelf();
    }

    public void OnClickButtonReplay()
    {
        // Replay resets the HUD, restarts bill generation, and reinitialises hazards and the game
        // manager in place, without reloading the scene.
        GameManager.gameState = GameState.Play;
        GamePlayHUD.instance.Reset();
        DollarHandler.instance.Initialize();
        DollarHandler.instance.StartGeneratingBill();
        LevelHazardsManager.instance.Initialize();
        GameManager.instance.Initialize();
        // instance is not set to null here, but Unity's overloaded null check treats the destroyed
        // panel as null, so ShowPanel can still build a new one.
        Destroy(this.gameObject);
        Debug.Log("Reload");
    }

    public void OnClickButtonSoundOffOn()
    {
        if (isSoundOn)
        {
            SetSoundStatus(false);
        }
        else
        {
            SetSoundStatus(true);
        }
    }

    public void OnClickButtonHome()
    {
        // Setting the state to None before the menu opens stops play; the HUD object is destroyed
        // along with this panel.
        GameManager.gameState = GameState.None;
        MainMenu.ShowPanel();
        DestroySelf();
        Destroy(GamePlayHUD.instance.gameObject);
        Debug.Log("Home");
    }

    private void DestroySelf()
    {
        Destroy(this.gameObject);
    }
}
