using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the achievements list. AchievementPanel sets its state on every rebuild; the row's
/// GameObject name is the PlayerPrefs key that marks its reward as claimed.
/// </summary>
public class AchievementPanelData : MonoBehaviour
{
    public Button buttonClaim;
    /// <summary>
    /// The reward group (diamond icon and amount), hidden once the reward has been collected.
    /// </summary>
    public GameObject lvlReward;
    public Text textAchievementCompleted;
    /// <summary>
    /// The diamonds paid on claim, parsed from this label, so it must hold a plain integer.
    /// </summary>
    public Text diamondAwarded;
    [HideInInspector]
    public bool isCollected;
}
