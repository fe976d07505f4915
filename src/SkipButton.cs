/*
 * Groups a button with its gem and skip labels for the Inspector.
 */
using UnityEngine.UI;

[System.Serializable]
public class SkipButton
{
  public Button button;
  public Text textGems;
  public Text textSkip;
}
