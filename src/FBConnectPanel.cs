/*
 * Offers a Facebook login. On a successful response it grants 10 diamonds, records the connection
 * in PlayerPrefs and closes. If that key already exists when the panel starts, the panel closes at
 * once, so the reward is not offered again.
 */
using UnityEngine;
using Facebook.Unity;
using System.Collections.Generic;
public class FBConnectPanel : MonoBehaviour
{
    public static FBConnectPanel instance;

    public FBConnectPanel ()
    {
    }

    void Start()
    {
        if( PlayerPrefs.HasKey( "FaceBookConnect" ) )
        {
            OnClickButonClose();
        }
    }
    
    #region show panel
    public static FBConnectPanel ShowPanel()
    {

        if( instance == null )
        {
            GameObject panel = Instantiate(Resources.Load("UI/FBConnect")) as GameObject;
            GameObject canvas = GameObject.Find("Canvas");
            panel.transform.SetParent(canvas.transform, false);

            instance = panel.GetComponent<FBConnectPanel>();
        }

        return instance;
    }
    #endregion
    #region FB method
    public void FBConnect()
    {
        FB.LogInWithReadPermissions(new List<string> {"public_profile", "email", "user_friends" }, HandleResult);
    }
    protected void HandleResult(IResult result)
    {
        if (result == null)
        {
            return;
        }

        // Some platforms return the empty string instead of null.
        if (!string.IsNullOrEmpty(result.Error))
        {
            Debug.Log("Error Response:\n" + result.Error);
        }
        else if (result.Cancelled)
        {
            Debug.Log("Cancelled Response:\n" + result.RawResult);
        }
        else if (!string.IsNullOrEmpty(result.RawResult))
        {
            // Success means no error, not cancelled and a non-empty raw response; an error is
            // checked first and takes precedence over the rest.
            Debug.Log("Success Response:\n" + result.RawResult);
            GlobalData.instance.OnInitComplete();
            GlobalData.instance.Diamonds+=10;
            // MainMenu.instance must exist here for its counters to refresh.
            MainMenu.instance.SetData();
            // Start checks only HasKey, so any stored value counts as connected.
            PlayerPrefs.SetInt("FaceBookConnect",1);
            OnClickButonClose();
        }
        else
        {
            Debug.Log("Empty Response\n");
        }
    }

    #endregion
    public void OnClickButonClose()
    {
        if(instance != null)
        {
            instance = null;
        }

        Destroy(gameObject);
    }
}
