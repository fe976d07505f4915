using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One level on the level map. LevelUI sets its state from the saved progress; its button is wired
/// to LevelUI's OnClickButtonLevel with its level.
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
        SetState(true, stars);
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
}
