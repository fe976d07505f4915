using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What the bills of one city (ten levels) are like.
/// </summary>
[System.Serializable]
public class CityBillData
{
    /// <summary>
    /// Each bill takes one of these values at random.
    /// </summary>
    public int[] values;
    /// <summary>
    /// Seconds between two bills; MoneyMint halves it.
    /// </summary>
    public float interval;
    public float minSpeed;
    public float maxSpeed;
    /// <summary>
    /// Seconds of the round at which a golden bill (pays double) comes.
    /// </summary>
    public int[] goldenBillTimes;
    /// <summary>
    /// Seconds of the round at which a mega bill worth megaBillValue comes.
    /// </summary>
    public int[] megaBillTimes;
    public int megaBillValue;
}

/// <summary>
/// Lives under the Canvas and sends the bills across the screen. Bills and crushes are pooled as
/// children of this object.
/// </summary>
public class DollarHandler : MonoBehaviour
{
    public static DollarHandler instance;

    public GameObject billPrefab;
    public GameObject crushPrefab;
    public int billPoolSize = 15;
    public int crushPoolSize = 5;

    /// <summary>
    /// One entry per city: levels 1-10 use the first, 11-20 the second and so on.
    /// </summary>
    public CityBillData[] cityBillData;

    public float minHeight = -400;
    public float maxHeight = 500;
    public int crushShakeDuration = 1;

    List<DollarBill> billsList = new List<DollarBill>();
    List<GameObject> crushList = new List<GameObject>();

    CityBillData levelData;
    bool isGenerating;
    float passedTime;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    void Start()
    {
        // The pools grow when they run out; these are made up front.
        while (billsList.Count < billPoolSize)
        {
            CreateBill();
        }
        while (crushList.Count < crushPoolSize)
        {
            CreateCrush();
        }
    }

    /// <summary>
    /// Hides every bill, drops every crush still shown (the pool makes fresh ones) and takes the current
    /// level's bill data, ready for a new round.
    /// </summary>
    public void Initialize()
    {
        for (int i = 0; i < billsList.Count; i++)
        {
            // ResetDollarBill reads the bill's text, which only an active bill can find.
            if (billsList[i].gameObject.activeSelf)
            {
                billsList[i].ResetDollarBill();
            }
        }
        for (int i = crushList.Count - 1; i >= 0; i--)
        {
            // A crush hidden mid-fall would keep its shortened timer, so it is dropped and the pool
            // makes a fresh one.
            if (crushList[i].activeSelf)
            {
                Destroy(crushList[i]);
                crushList.RemoveAt(i);
            }
        }

        levelData = GetLevelData(GlobalData.instance.CurrentLevel);
        isGenerating = false;
        passedTime = 0;
    }

    public void StartGeneratingBill()
    {
        passedTime = 0;
        isGenerating = true;
    }

    public void StopGeneratingBill()
    {
        isGenerating = false;
    }

    void Update()
    {
        // The interval counts only in Play, so the tap-to-start prompt and the pause send nothing.
        if (isGenerating && GameManager.gameState == GameState.Play)
        {
            float interval = levelData.interval;
            if (GameManager.currPowerUpType == PowerUpType.MoneyMint)
            {
                interval /= 2;
            }

            passedTime += Time.deltaTime;
            if (passedTime >= interval)
            {
                passedTime = 0;
                ReleaseBill(GetRandomValue(), false, false, false);
            }
        }
    }

    /// <summary>
    /// Called by the HUD once a second of the round; sends the golden and mega bills due then.
    /// </summary>
    public void CheckForNewElement(int second)
    {
        if (System.Array.IndexOf(levelData.goldenBillTimes, second) >= 0)
        {
            ReleaseBill(GetRandomValue(), true, false, false);
        }

        if (System.Array.IndexOf(levelData.megaBillTimes, second) >= 0)
        {
            ReleaseBill(levelData.megaBillValue, false, true, false);
        }
    }

    /// <summary>
    /// Sends count bills at once, already flipped, so tapping them under FreddySnatch unfolds no
    /// more.
    /// </summary>
    public void UnFoldDollars(int count)
    {
        for (int i = 0; i < count; i++)
        {
            ReleaseBill(GetRandomValue(), false, false, true);
        }
    }

    /// <summary>
    /// Shows a crushed bill falling from position and shakes the camera.
    /// </summary>
    public void InitiailzeCrushDollarAt(Vector3 position)
    {
        GameObject crush = GetCrushFromPool();
        crush.transform.position = position;
        crush.SetActive(true);
        CameraShake.instance.StartShaking(crushShakeDuration);
    }

    /// <summary>
    /// Sends one bill from the right edge at a random height and speed. A value of 0 is a crush
    /// bill (LevelHazardsManager).
    /// </summary>
    public void ReleaseBill(int value, bool isGolden, bool isMega, bool isFlipped)
    {
        DollarBill bill = GetBillFromPool();

        // Set before activation: the bill's OnEnable reads them.
        bill.dollarValue = value;
        bill.IsGoldenBill = isGolden;
        bill.IsMegaBill = isMega;
        bill.IsFlipped = isFlipped;
        bill.verticalLimit = Random.Range(minHeight, maxHeight);
        bill.speed = Random.Range(levelData.minSpeed, levelData.maxSpeed);
        bill.transform.localPosition = new Vector3(1400, bill.verticalLimit, 0);
        bill.transform.SetAsLastSibling();
        bill.gameObject.SetActive(true);

        if (GameManager.currPowerUpType == PowerUpType.MikeyHands)
        {
            bill.ViewDollarValue();
        }
    }

    /// <summary>
    /// MikeyHands: every bill on screen shows its value.
    /// </summary>
    public void ViewDollarValues()
    {
        for (int i = 0; i < billsList.Count; i++)
        {
            if (billsList[i].gameObject.activeInHierarchy)
            {
                billsList[i].ViewDollarValue();
            }
        }
    }

    /// <summary>
    /// GoMichael: every bill on screen turns gold.
    /// </summary>
    public void GoGoldDollars()
    {
        for (int i = 0; i < billsList.Count; i++)
        {
            if (billsList[i].gameObject.activeInHierarchy)
            {
                billsList[i].GoGold();
            }
        }
    }

    CityBillData GetLevelData(int level)
    {
        return cityBillData[(level - 1) / 10];
    }

    int GetRandomValue()
    {
        return levelData.values[Random.Range(0, levelData.values.Length)];
    }

    DollarBill GetBillFromPool()
    {
        for (int i = 0; i < billsList.Count; i++)
        {
            if (!billsList[i].gameObject.activeSelf)
            {
                return billsList[i];
            }
        }
        return CreateBill();
    }

    GameObject GetCrushFromPool()
    {
        for (int i = 0; i < crushList.Count; i++)
        {
            if (!crushList[i].activeSelf)
            {
                return crushList[i];
            }
        }
        return CreateCrush();
    }

    DollarBill CreateBill()
    {
        GameObject billObj = Instantiate(billPrefab);
        billObj.transform.SetParent(transform, false);
        billObj.SetActive(false);

        DollarBill bill = billObj.GetComponent<DollarBill>();
        billsList.Add(bill);
        return bill;
    }

    GameObject CreateCrush()
    {
        GameObject crush = Instantiate(crushPrefab);
        crush.transform.SetParent(transform, false);
        crush.SetActive(false);

        crushList.Add(crush);
        return crush;
    }
}
