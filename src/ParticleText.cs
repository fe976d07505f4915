/*
 * Floating dollar text that drifts toward a target and fades out. After about two seconds it
 * credits its stored amount to the player's dollars, refreshes any open investment panel and
 * gameplay HUD, and disables itself with full opacity restored so it can be reused.
 */
using UnityEngine;
using UnityEngine.UI;

public class ParticleText : MonoBehaviour
{
    public Transform destinationPos;
    public float speed;
    public Transform thisRectTransform;
    public Text myText;
    Color myCol;
    float currTime;
    int dollarsAwarded;
    // Use this for initialization
    void Start()
    {
        thisRectTransform = transform;
    }

    void OnEnable()
    {
        currTime = 0.0f;
    }

    public void UpdateDollars(int value)
    {
        dollarsAwarded = value;
    }

    // Update is called once per frame
    void Update()
    {
        if (GameManager.gameState != GameState.Pause)
        {
            // Moving a fixed fraction of the remaining distance each frame makes the text slow as
            // it nears the target; nothing advances while the game is paused.
            thisRectTransform.position = Vector3.Lerp(thisRectTransform.position, destinationPos.position, speed * Time.deltaTime);
            myCol = myText.color;
            // Alpha drops by one third per second, so text that starts fully opaque is near 0.33
            // when it disables.
            myCol.a -= Time.deltaTime / 3.0f;
            myText.color = myCol;
            currTime += Time.deltaTime;
            if (currTime > 2.0f)
            {
                DisableSelf();
            }
        }
    }

    private void DisableSelf()
    {
        GlobalData.instance.TotalDollar += dollarsAwarded;
      
        if (InvestmentPanel.instance != null)
        {
            InvestmentPanel.instance.SetData();
        }
        if (GamePlayHUD.instance != null)
        {
            GamePlayHUD.instance.SetData();
            GamePlayHUD.instance.UpdateDollarEarnedText(GameManager.instance.Score, GameManager.instance.LevelGoal);
            GamePlayHUD.instance.UpdateFillTargetImageStatus((float)GameManager.instance.Score / GameManager.instance.LevelGoal);
        }
        gameObject.SetActive(false);
        //disable self
        myCol = myText.color;
        myCol.a = 1.0f;
        myText.color = myCol;
    }
}
