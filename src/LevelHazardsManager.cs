using UnityEngine;

/// <summary>
/// When and how often the crush bills of one city (ten levels) come.
/// </summary>
[System.Serializable]
public class HazardData
{
    /// <summary>
    /// Second of the round at which the first crush bills come.
    /// </summary>
    public int startTime;
    /// <summary>
    /// Seconds between two waves of crush bills.
    /// </summary>
    public int interval;
    /// <summary>
    /// Crush bills in each wave.
    /// </summary>
    public int count;
}

/// <summary>
/// Sends zero-value bills, which crush and shake the camera when tapped, from the level's hazard
/// start time on. Levels below firstHazardLevel have none.
/// </summary>
public class LevelHazardsManager : MonoBehaviour
{
    public static LevelHazardsManager instance;

    public int firstHazardLevel = 3;

    /// <summary>
    /// One entry per city: levels 1-10 use the first, 11-20 the second and so on.
    /// </summary>
    public HazardData[] cityHazards;

    HazardData levelHazard;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    /// <summary>
    /// Takes the hazards of the current level; none below firstHazardLevel.
    /// </summary>
    public void Initialize()
    {
        int level = GlobalData.instance.CurrentLevel;

        if (level < firstHazardLevel)
        {
            levelHazard = null;
            return;
        }

        levelHazard = cityHazards[(level - 1) / 10];
    }

    /// <summary>
    /// Called by the HUD once a second of the round. From the start time on, a wave comes every
    /// interval: with start 20 and interval 6, at seconds 20, 26, 32 and so on.
    /// </summary>
    public void CheckHazardsStartTime(int second)
    {
        if (levelHazard == null || second < levelHazard.startTime)
        {
            return;
        }

        if ((second - levelHazard.startTime) % levelHazard.interval == 0)
        {
            for (int i = 0; i < levelHazard.count; i++)
            {
                DollarHandler.instance.ReleaseBill(0, false, false, false);
            }
        }
    }
}
