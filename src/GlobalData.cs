using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using System.IO;
using System;
using UnityEngine.Networking;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Persistent singleton for player progress. OnEnable loads stars.dat and player.dat, and OnDisable
/// or an app pause writes them back.
/// </summary>
public class GlobalData : MonoBehaviour 
{
    public const string IS_PLAYING_FIRST_TIME = "IsPlayingFirstTime";

    public static GlobalData instance;
    public LevelGoal levelGoal;

    public LevelStarsData starsData;

    private bool isVisitedInvestmentScreen;
    private bool isVisitedRateUs;
    private bool isVisitedAssetPopUp;
    private bool isVisitedStoreScreen;
    private bool isVisitedKeepEarning;
    private bool hasGameAlreadyOpened;
    private bool isPlayingFirstTime;

    private int totalStars;
    private int currentLevel;
    private int presitigeLevel;
    private int keyCards;
    private int totalDollar;
    private int diamonds;
    public DataPrefsFile dataPrefsFile = new DataPrefsFile();

    public static string fbUserName = string.Empty;
    public static string fbID = string.Empty;

    /// <summary>
    /// Check if player has not visited the Investment Screen yet!
    /// </summary>
    public bool IsVisitedInvestment { 
        get { return isVisitedInvestmentScreen;}
       // A latch: once the flag is true it stays true, and later assignments of false are ignored.
       set { if(!isVisitedInvestmentScreen) isVisitedInvestmentScreen = value; } 
    }

    /// <summary>
    /// Check if player has not visited the Rate Us Screen Yet!
    /// </summary>
    /// <value><c>true</c> if is visited rate us; otherwise, <c>false</c>.</value>
    public bool IsVisitedRateUs {
        get {return isVisitedRateUs;}
       // A latch like the others: only a false flag can change.
       set { if(!isVisitedRateUs) isVisitedRateUs = value; }
    }

    /// <summary>
    /// Check if the Player has seen how asset works or not!
    /// </summary>
    public bool IsVisitedAssetPopUp
    {
        get { return isVisitedAssetPopUp; }
        // A latch: DeleteLevelProgress writes the field directly, so it is the only way back to
        // false here.
        set { if (!isVisitedAssetPopUp) isVisitedAssetPopUp = value; }
    }

    /// <summary>
    /// // Check if the Player has visited the store scene!!
    /// </summary>
    public bool IsVisitedStoreScreen
    {
        get { return isVisitedStoreScreen; }
        // A latch: once true, assigning false has no effect.
        set { if (!isVisitedStoreScreen) isVisitedStoreScreen = value; }
    }

    /// <summary>
    /// Check if a player has seen how keep earning works!
    /// </summary>
    public bool IsVisitedKeepEarning
    {
        get { return isVisitedKeepEarning; }
        // A latch: once true, assigning false has no effect.
        set { if (!isVisitedKeepEarning) isVisitedKeepEarning = value; }
    }

    /// <summary>
    ///  Check if the player has not opened the game for the first time!
    /// </summary>
    // Not to be confused
    public bool IsOpenedFirstTime
    {
        // This reads the inverse of hasGameAlreadyOpened, which is stored in player.dat as
        // hasPlayedAlready.
        get {return !hasGameAlreadyOpened;}
        // Assigning false marks the game as opened. After that, assigning true is ignored, so it
        // cannot become the first time again.
        set {if(!hasGameAlreadyOpened) hasGameAlreadyOpened = !value;}
    }

    /// <summary>
    /// Check if the player has played the Game for the frst time or not
    /// </summary>
    public bool IsPlayingFirstTime
    {
        // Read-only here. Only HasPlayedGame clears it, and Awake sets it from PlayerPrefs.
        get {return isPlayingFirstTime;}
    }

    /// <summary>
    /// Get the total star earned from Level Ranging from 1-50
    /// </summary>
    /// <value>The get total star earned.</value>
    public int GetTotalStarEarned {
		get {
			// This is recomputed on every read and overwrites the totalStars field. For example,
			// levels with 3, 2 and 0 stars and the rest at 0 give 5.
			totalStars = 0;
			for (int i = 0; i < starsData.levelStars.Length; i++) {
				totalStars += starsData.levelStars [i];
			}
			return totalStars;
		}
	}

    /// <summary>
    /// The current level of the level being played
    /// </summary>
    public int CurrentLevel
    {
        get { return currentLevel; }
        set { currentLevel = value; }
    }


    /// <summary>
    /// this level can be used if you want to check 
    /// if level has been completed or not
    /// </summary>
    public int LevelCompleted
    {
        // Read-only. SetLevelCompleted only ever raises the stored value.
        get { return starsData.levelCompleted; }
    }

    /// <summary>
    /// this is the prestige level that you can use to upgrade to next level
    /// </summary>
    public int PresitigeLevel
    {
        get { return presitigeLevel; }
        set { presitigeLevel = value; }
    }

    /// <summary>
    /// this variable holds all the key cards
    /// that the player has earned till now!
    /// </summary>
    public int KeyCards
    {
        get { return keyCards; }
        set { keyCards = value; }
    }

    /// <summary>
    /// this variable holds the Total Dollar
    /// that the player has earned!
    /// </summary>
    public int TotalDollar
    {
        get { return totalDollar; }
        set { totalDollar = value; }
    }

    /// <summary>
    /// this variable holds the amount of total MoneyTap-Diamonds collected
    /// </summary>
    public int Diamonds
    {
        get { return diamonds; }
        set { diamonds = value; }
    }

    private void Awake()
    {
        // This runs before the singleton check, so every copy reads the pref. A missing key or 0
        // means first time, and any other value means played.
        isPlayingFirstTime = PlayerPrefs.GetInt(IS_PLAYING_FIRST_TIME, 0) == 0;

    // The first instance survives scene loads and starts Facebook and Google services once. Later
    // copies destroy their own GameObject.
    if (instance == null){
      instance = this;
      DontDestroyOnLoad(gameObject);
        // OnInitComplete requests the profile only for a user who is already logged in.
        FB.Init(OnInitComplete);
        GoogleGameServiceHandler.Instance.Authenticate();
    } else {
      Destroy(gameObject);
        }
    }

    public void HasPlayedGame(){
        // Any nonzero value is read as played by Awake on the next launch.
        PlayerPrefs.SetInt(IS_PLAYING_FIRST_TIME, 230);
        isPlayingFirstTime = false;
    }

    public void OnInitComplete()
    {
        // Only the name field is requested, while HandleResult also reads id from the same
        // response.
        if(FB.IsLoggedIn)  FB.API("me?fields=name", HttpMethod.GET, HandleResult, null);
    }

    protected void HandleResult(IResult result)
    {
        // A null result is dropped without logging.
        if (result == null)
      {
        return;
      }
      
      // Some platforms return the empty string instead of null.
      if ( !string.IsNullOrEmpty(result.Error))
      {
        Debug.Log ("Error Response:\n" + result.Error);
      }
      else if (result.Cancelled)
      {
        Debug.Log("Cancelled Response:\n" + result.RawResult);
      }
      else if (!string.IsNullOrEmpty(result.RawResult))
      {
        Debug.Log ("Success Response:\n" + result.RawResult);
       // The dictionary indexer throws if name or id is absent from the response.
       fbUserName = result.ResultDictionary ["name"].ToString();
        fbID = result.ResultDictionary["id"].ToString();
        if (FB.IsLoggedIn) 
        {
            string url = "https://game-backend.example/moneyrules_api/save_file.php";
            // Both files must already exist under persistentDataPath, or ReadAllBytes throws and
            // nothing is sent.
            byte[] starFile = File.ReadAllBytes(Application.persistentDataPath + "/stars.dat");
            byte[] playerFile = File.ReadAllBytes(Application.persistentDataPath + "/player.dat");
            var myForm = new WWWForm();
            myForm.AddBinaryData("PlayerFile", playerFile);
            myForm.AddBinaryData("StarFile", starFile);
            myForm.AddField("FbId", fbID);
            // WWW starts the request on construction. The coroutine only waits for it and logs the
            // reply text.
            WWW download = new WWW(url, myForm);
            StartCoroutine(APiResponse(download));
            print("Sent to Server0");
        }
      } else
      {
        Debug.Log ("Empty Response\n");
      }
    }




    
    /// <summary>
    /// Use this method to Delete The Progress and start the game Asap
    /// </summary>
    public void DeleteLevelProgress()
    {
        // Just Delete the Star file! ItJust Works!!
        dataPrefsFile.DeleteFIle("stars.dat");
        // Reload the Star Priorityfile!
        starsData = dataPrefsFile.LoadData<LevelStarsData>(new LevelStarsData(), "stars.dat");
        // Make Sure if it has not been visited yet!
        isVisitedAssetPopUp = false;
    }

    /// <summary>
    /// Runs each time the object is enabled, replacing in-memory progress with the file contents.
    /// Player data loads before the default check so the default can override it.
    /// </summary>
    void OnEnable() {
        // Always Make Sure you get the stars data from file before Playign
        starsData = dataPrefsFile.LoadData<LevelStarsData>(new LevelStarsData(), "stars.dat");
        // Set the Player Data from File as Well!
        SetPlayerData(dataPrefsFile.LoadData<PlayerData>(new PlayerData(), "player.dat"));
        // The DefaultData key is written once. On that first run keyCards becomes 5 whatever the
        // file held, and the marker value itself is never read.
        if (!PlayerPrefs.HasKey("DefaultData")){
            // Set Default Amount of Cards and Money of a User!
            print("Running Default");
            keyCards = 5;
            PlayerPrefs.SetInt("DefaultData", 10);
        }
        Debug.Log("Diamonds is : " + diamonds);
       
        Debug.Log(starsData.levelCompleted);
    }

    /// <summary>
    /// levelGoal stays null for about one second after Start begins.
    /// </summary>
    IEnumerator Start() {
        // Just Wait for some time to make sure all infos are set
        // Including Keycards and money!
        yield return new WaitForSeconds(1);
        // Just Create a new level Info class
        levelGoal = new LevelGoal();
    }

	/// <summary>
	/// Public and also called on pause, so it can write both files several times per session.
	/// </summary>
	public void OnDisable() {
        Debug.Log("OnDisable called");

        dataPrefsFile.SaveData<PlayerData>(GetPlayerData(), "player.dat");
        dataPrefsFile.SaveData<LevelStarsData>(starsData, "stars.dat");
    }

    IEnumerator APiResponse(WWW download){
        yield return download;
        print("API RESponse " + download.text);
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // Saves whenever the app goes to the background, not only when the object is disabled.
        if (pauseStatus) OnDisable();
    }

    #region Set and Get Data
    public void SetLevelCompleted(int value)
    {
        // Progress only moves forward. A lower or equal value leaves levelCompleted unchanged.
        if (value > starsData.levelCompleted)
        {
            starsData.levelCompleted = value;
        }
    }

    public void SetLevelStars(int value, int stars) {
		// value is a level index from 0 to 49, and anything else throws. Stars are only raised,
		// never lowered.
		if (stars > starsData.levelStars [value]) {
			starsData.levelStars [value] = stars;
		}
	}

    /// <summary>
    /// Builds a fresh snapshot for saving. hasPlayedAlready carries hasGameAlreadyOpened, not
    /// isPlayingFirstTime.
    /// </summary>
    PlayerData GetPlayerData() {
        return new PlayerData
        {
            totalDollars = totalDollar,
            totalKeyCards = keyCards,
            totalDiamonds = diamonds,
            hasPlayedAlready = hasGameAlreadyOpened,
            isVisitedInvestmentScreen = isVisitedInvestmentScreen,
            isVisitedKeepEarning = isVisitedKeepEarning,
            isVisitedRateUs = isVisitedRateUs,
            isVisitedAssetPopUp = isVisitedAssetPopUp,
            isVisitedStoreScreen = isVisitedStoreScreen,
            presitigeLevel = presitigeLevel,
        };
    }

    // Set the player pref, this will be used only once while loading from file!
    void SetPlayerData(PlayerData data) {
        // Fields are set directly, bypassing the latching setters, so loaded false flags replace
        // true ones.
        presitigeLevel = data.presitigeLevel;
        totalDollar = data.totalDollars;
        keyCards = data.totalKeyCards;
        diamonds = data.totalDiamonds;
      hasGameAlreadyOpened = data.hasPlayedAlready;
      isVisitedKeepEarning = data.isVisitedKeepEarning;
      isVisitedInvestmentScreen = data.isVisitedInvestmentScreen;
      isVisitedAssetPopUp = data.isVisitedAssetPopUp;
      isVisitedRateUs = data.isVisitedRateUs;
      isVisitedStoreScreen = data.isVisitedStoreScreen;
    }

    #endregion
}

/// <summary>
/// Saved as stars.dat. levelStars holds one entry per level index.
/// </summary>
[System.Serializable]
public class LevelStarsData
{
    public int levelCompleted;
    /// <summary>
    /// Fixed at 50 slots, which bounds both SetLevelStars indices and the total star sum.
    /// </summary>
    public int[] levelStars = new int[50];
}

/// <summary>
/// use this class to hold any informaiton 
/// that you want to be searliszed and writed 
/// locally on User Device
/// </summary>
[System.Serializable]
public class PlayerData {
  public int totalKeyCards;
  public int totalDiamonds;
  public int totalDollars;
  public bool isVisitedInvestmentScreen;
    public bool isVisitedStoreScreen;
  public bool isVisitedRateUs;
  public bool isVisitedKeepEarning;
  public bool isVisitedAssetPopUp;
    public bool hasPlayedAlready;
    public int presitigeLevel;
}


#region Power Up
/// <summary>
/// Holds the data about Power Ups that can be 
/// used in the other scenes
/// </summary>
[System.Serializable]
public class PowerUpsDetail 
{

    /// <summary>
    /// Cost of each power-up, paired by name with the detail lists below.
    /// </summary>
    public int moneyMintCost;
    public int moneyMinuteCost;
    public int cashBlastCost;
    public int mickeyHandCost;
    public int freddySnatchCost;
    public int goMichaelCost;
    public int checkBookCost;

  public List<LevelElement> moneyMintDetail = new List<LevelElement> ();
  public List<LevelElement> moneyMinuteDetail = new List<LevelElement> ();
  public List<LevelElement> cashBlastDetail = new List<LevelElement> ();
  public List<LevelElement> mickeyHandDetail = new List<LevelElement> ();
  public List<LevelElement> freddySnatch = new List<LevelElement> ();
  public List<LevelElement> goMichaelDetail = new List<LevelElement> ();
  public List<LevelElement> checkBookDetail = new List<LevelElement> ();
}

[System.Serializable]
public class LevelElement 
{
  public string name;
  public string desc;
  public int diamond;
  public int value;
}

/// <summary>
/// this class holds the level of each power up
/// </summary>
[System.Serializable]
public class PowerUpLevels 
{
  public int moneyMintLevels;
  public int moneyMinuteLevels;
  public int cashBlastLevels;
  public int mickeyHandLevels;
  public int freddySnatchLevels;
  public int goMichaelLevel;
  public int checkBookLevels;
}

[System.Serializable]
public class PowerUpCount
{
  public int countMoneyMint;
  public int countMoneyMinute;
  public int countCashBlast;
  public int countMickeHand;
  public int countFreddySnatch;
  public int countGoMichael;
  public int countCheckBook;
}

[System.Serializable]
public class PowerUpData 
{
  public PowerUpCount powerUpCount = new PowerUpCount();
  public PowerUpLevels powerUpsLevels = new PowerUpLevels ();
}
#endregion
