/*
 * Rate prompt created once from a Resources prefab under "Canvas". Both answers set the RateDone
 * preference before closing, and rating also opens the store listing through Application.OpenURL.
 */
using UnityEngine;

public class RateUS : MonoBehaviour {

    public static RateUS instance;

    public static RateUS ShowPanel()
    {
        if (instance == null)
        {
            var go = Instantiate(Resources.Load("UI/RateUS")) as GameObject;
            GameObject canvas = GameObject.Find("Canvas");
            go.transform.SetParent(canvas.transform, false);
            instance = go.GetComponent<RateUS>();
        }

        return instance;

    }

    // Use this for initialization
    void Start () {
        // Set on the first frame, so just seeing the prompt counts as a visit.
        GlobalData.instance.IsVisitedRateUs = true;
    }

    public void OnClickButtonBack()
    {

        if (instance != null)
        {
            instance = null;
        }

        Destroy(gameObject);
    }

    public void OnRateButtonClick()
    {
        PlayerPrefs.SetInt("RateDone", 1);
        // Saved immediately so the choice persists even if the app exits abruptly.
        PlayerPrefs.Save();

        Application.OpenURL("market://details?id=com.example.moneymaker");

        OnClickButtonBack();
    }

    public void OnNoThanksButtonClick()
    {
        PlayerPrefs.SetInt("RateDone", 1);
        PlayerPrefs.Save();
        OnClickButtonBack();
    }
}
