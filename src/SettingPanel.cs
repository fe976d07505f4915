/*
 * Settings popup for the music and sound-effect toggles and the Facebook login state. Start copies
 * the stored audio flags from SoundManager, sets the toggle sprites and shows either the connect
 * or the disconnect button. Each toggle flips its flag, mutes the matching AudioPlayer source,
 * swaps the sprite and reports the state back to SoundManager. A successful login reported to
 * HandleResult swaps the buttons and grants a one-time diamond reward tracked by the
 * FaceBookConnect preference.
 */
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;

public class SettingPanel : MonoBehaviour {

    public static SettingPanel instance;
    public Image imageMusic;
    public Image imageSFX;
    public Sprite spriteMusicOn;
    public Sprite spriteMusicOff;
    public Sprite spriteSFXOn;
    public Sprite spriteSFXOff;
    public Text textMusic;
    public Text textSFX;
    bool shouldPlayMusic;
    bool shouldPlaySFX;

    public Button fbButton;
    public Button fbLogout;
    public GameObject fbAwardDesc;

    // Use this for initialization
    void Start () {
        // Without a SoundManager both flags stay false, so both toggles show their off sprites.
        if (SoundManager.instance != null)
        {
            shouldPlayMusic = SoundManager.instance.MusicState;
            shouldPlaySFX = SoundManager.instance.SFXState;
        }


        // The key is written only after a successful login, so a connected player no longer sees
        // the reward text.
        if(PlayerPrefs.HasKey("FaceBookConnect"))
        {
            fbAwardDesc.SetActive(false);
        }
                
        SetImageSprite(imageMusic,true);
        SetImageSprite(imageSFX,false);

        // The buttons follow the SDK's current session, not the stored preference.
        if (FB.IsLoggedIn)
        {
            fbButton.gameObject.SetActive(false);
            fbLogout.gameObject.SetActive(true);
        }else
        {
            fbButton.gameObject.SetActive(true);
            fbLogout.gameObject.SetActive(false);
        }

    }

    void InitButtonGrapics()
    {

        if (shouldPlayMusic)
        {


        }else
        {



        }

        if (shouldPlaySFX)
        {

        }else
        {

        }
    }

	public static SettingPanel ShowPanel()
    {
        if (instance == null)
        {
            var go = Instantiate(Resources.Load("UI/SettingPanel")) as GameObject;
            var canvas = GameObject.Find("Canvas");
            go.transform.SetParent(canvas.transform, false);
            instance = go.GetComponent<SettingPanel>();
        }

        return instance;

    }

    void SetImageSprite(Image img, bool isMusic)
    {
        if (isMusic)
        {
            img.sprite = shouldPlayMusic ? spriteMusicOn : spriteMusicOff;
        }else
        {
            img.sprite = shouldPlaySFX ? spriteSFXOn : spriteSFXOff;
        }
    }

    public void OnClickButtonMusic()
    {
        shouldPlayMusic = !shouldPlayMusic;
        // Mute is the inverse of the flag, so turning music on unmutes the source.
        AudioPlayer.instance.musicSource.mute = !shouldPlayMusic;
		SetImageSprite(imageMusic,true);
        InitButtonGrapics();

        SoundManager.instance.SetMusicState(shouldPlayMusic);
    }

    public void OnClickButtonSFX()
    {
        shouldPlaySFX = !shouldPlaySFX;
        AudioPlayer.instance.sfxSource.mute = !shouldPlaySFX;
		SetImageSprite(imageSFX,false);
        InitButtonGrapics();

        SoundManager.instance.SetSFXState(shouldPlaySFX);
    }

    public void OnClickButtonRestoreProfile()
    {
    }

    public void OnClickButtonLogout()
    {
        // Starts a login requesting three read permissions; the SDK reports the outcome to
        // HandleResult.
        FB.LogInWithReadPermissions(new List<string>() { "public_profile", "email", "user_friends" }, HandleResult);
    }

    protected void HandleResult(IResult result)
    {

        if (result == null)
        {
            return;
        }

        // Error, cancelled and empty responses are only logged, and the buttons are left as they
        // were.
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
            Debug.Log("Success Response:\n" + result.RawResult);

            fbButton.gameObject.SetActive(false);
            fbLogout.gameObject.SetActive(true);

            GlobalData.instance.OnInitComplete();

            // Checked before the key is set, so the 10 diamonds are granted once for these
            // preferences; logging out and back in adds nothing.
            if(!PlayerPrefs.HasKey("FaceBookConnect"))
            {
                GlobalData.instance.Diamonds += 10;
                // Refreshes MainMenu's header, so a MainMenu instance must exist.
                MainMenu.instance.SetData() ;
            }

            PlayerPrefs.SetInt("FaceBookConnect", 1);
            PlayerPrefs.Save();
        }
        else
        {
            Debug.Log("Empty Response\n");

        }

    }

    public void OnClickButtonCredits()
    {
        CreditPanel.ShowPanel();
        // The settings panel closes itself after opening the credits panel.
        OnClickButonClose();
    }

    public void OnClickButtonAbout()
    {
        About.ShowPanel();
        OnClickButonClose();
    }

    public void OnClickButonClose()
    {

        if (instance != null)
        {
            instance = null;
        }

        Destroy(gameObject);
    }

    public void OnClickFBDisconnect()
    {
        if (FB.IsLoggedIn)
        {
            FB.LogOut();
        }

        // The buttons are reset even when no session was active.
        fbButton.gameObject.SetActive(true);
        fbLogout.gameObject.SetActive(false);
    }




}
