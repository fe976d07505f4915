using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One level on the level map. LevelUI sets its state from the saved progress; a tap picks its
/// level and opens the ready screen.
/// </summary>
public class LevelButton : MonoBehaviour
{
    public int level;
    public Text textStars;

    Button button;
    Image image;

    void Awake()
    {
        button = GetComponent<Button>();
        image = GetComponent<Image>();
    }

    /// <summary>
    /// A completed level can be replayed and shows the stars earned on it (0-3).
    /// </summary>
    public void CompletedWithStars(int stars)
    {
        SetState(true, Mathf.Clamp(stars, 0, 3));
    }

    /// <summary>
    /// The next level to play: open, no stars yet.
    /// </summary>
    public void SetAsCurrentLevel()
    {
        SetState(true, 0);
    }

    /// <summary>
    /// A level not reached yet, or behind a city lock: the button does not answer taps.
    /// </summary>
    public void SetAsUnComplete()
    {
        SetState(false, 0);
    }

    void SetState(bool open, int stars)
    {
        button.interactable = open;
        image.sprite = open ? LevelUI.instance.enbaleSprite : LevelUI.instance.disableSprite;
        // Earned stars are filled, the rest stay hollow; a level never completed shows none.
        textStars.text = open && stars > 0 ? new string('★', stars) + new string('☆', 3 - stars) : string.Empty;
    }

    public void OnClickButton()
    {
        // A locked button does not fire in the game; the check keeps a direct call the same.
        if (!button.interactable)
        {
            return;
        }
        LevelUI.instance.OnClickButtonLevel(level);
    }
}
