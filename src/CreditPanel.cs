/*
 * Shows a credits text that scrolls up from y -1400 toward 1020 and closes itself once it passes y
 * 1000; ShowPanel keeps at most one panel alive.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreditPanel : MonoBehaviour
{

    public static CreditPanel instance;

    public GameObject textDesc;
    Vector2 initialPos;
    float speed ;
    float timer ;
    #region showPanel
    public  static CreditPanel ShowPanel(  )
    {
        if( instance == null )
        {

            GameObject credit = Instantiate(Resources.Load("UI/CreditPanel")) as GameObject;
            GameObject canvas = GameObject.Find("Canvas");
            credit.transform.SetParent(canvas.transform, false);

            instance = credit.GetComponent<CreditPanel>();
        }

        return instance;
    }

    void Start()
    {
        timer = Time.time;
        speed = 0.05f;
        initialPos = textDesc.transform.localPosition;
    }
    void Update()
    {
        // t grows by 0.05 per second and Lerp clamps it at 1, so the full move takes 20 s. y 1000
        // is reached at t = 2400/2420, about 19.8 s, and the panel then closes; the check uses the
        // previous frame's position.
        if(textDesc.transform.localPosition.y < 1000)
        textDesc.transform.localPosition = Vector2.Lerp(new Vector2(0,-1400),new Vector2(0,1020),(speed)*(Time.time-timer));
        else
        OnClickButtonBack();
    }
    #endregion

    public void OnClickButtonBack()
    {
        if( instance != null )
        {
            instance = null;
        }
        Destroy(gameObject);
    }
}
