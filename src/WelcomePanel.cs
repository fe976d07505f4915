using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The "Welcome to ..." banner that ScrollSnapper shows on a newly opened city page.
/// </summary>
public class WelcomePanel : MonoBehaviour
{
    public Text textWelcome;

    /// <summary>
    /// Hides the banner after the given number of seconds.
    /// </summary>
    public void StartDisable(float seconds)
    {
        StartCoroutine(DisableAfter(seconds));
    }

    IEnumerator DisableAfter(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        gameObject.SetActive(false);
    }
}
