/*
 * Snaps a horizontal page strip to 1920-unit pages. Start picks the page from completed levels,
 * and pointer down pauses snapping. Pointer up moves at most one page when the drag is long
 * enough, and Update eases the content toward the current page. On a city milestone it also places
 * a welcome panel on that city and starts its animation once the snap arrives.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScrollSnapper : MonoBehaviour
{
    public Transform content;
    public int pageNumber, maxPage;
    private bool isSnapping = true;

    public GameObject welcomeObj;
    private WelcomePanel welcomePanelScript;

    public Transform newYork, paris, dubai, tokyo;

    RectTransform rectTransform;
    float prevPos;

    int levelCompleted;

    bool onlyOnce;

    int totalStarEarned;

    IEnumerator Start()
    {
        // Creates the milestone marker at 0 so SetWelcomText can compare against it.
        if (!PlayerPrefs.HasKey("WelcomeMsg"))
        {
            PlayerPrefs.SetInt("WelcomeMsg", 0);
        }
        totalStarEarned = GlobalData.instance.GetTotalStarEarned;
        welcomePanelScript = welcomeObj.GetComponent<WelcomePanel>();
        rectTransform = content.GetComponent<RectTransform>();

        if (GlobalData.instance != null)
        {
            levelCompleted = GlobalData.instance.LevelCompleted;
        }

        SetWelcomText();

        // The layout components get half a second to place the pages before they are turned off
        // and the content is moved by hand.
        yield return new WaitForSeconds(0.5f);

        content.GetComponent<ContentSizeFitter>().enabled = false;
        content.GetComponent<HorizontalLayoutGroup>().enabled = false;
        // Ten levels per page. For example, 25 completed levels gives page 2; all 50 stay on the last page.
        SetPage(Mathf.Min(levelCompleted / 10, maxPage - 1));
    }

    void SetWelcomText()
    {
        // Each milestone needs an exact level count, enough stars and a stored marker below it;
        // raising the marker to that milestone stops the message from showing again for it. For
        // example, 20 levels with 60 stars and a marker of 10 shows Paris and stores 20.
        if (levelCompleted == 10 && totalStarEarned >= 22 && PlayerPrefs.GetInt("WelcomeMsg")<10)
        {
            PlayerPrefs.SetInt("WelcomeMsg", 10);
            // Tells Update to start the panel's animation after the snap arrives.
            onlyOnce = true;
            welcomePanelScript.textWelcome.text = "Welcome to New York City!";
            welcomeObj.SetActive(true);
            welcomeObj.transform.SetParent(newYork, false);
        }
        else if (levelCompleted == 20 && totalStarEarned >= 57 && PlayerPrefs.GetInt("WelcomeMsg") < 20)
        {
            PlayerPrefs.SetInt("WelcomeMsg", 20);
            onlyOnce = true;
            welcomePanelScript.textWelcome.text = "Welcome to Paris City!";
            welcomeObj.SetActive(true);
            welcomeObj.transform.SetParent(paris, false);
        }
        else if (levelCompleted == 30 && totalStarEarned >= 87 && PlayerPrefs.GetInt("WelcomeMsg") < 30)
        {
            PlayerPrefs.SetInt("WelcomeMsg", 30);
            onlyOnce = true;
            welcomePanelScript.textWelcome.text = "Welcome to Dubai City!";
            welcomeObj.SetActive(true);
            welcomeObj.transform.SetParent(dubai, false);
        }
        else if (levelCompleted == 40 && totalStarEarned >= 117 && PlayerPrefs.GetInt("WelcomeMsg") < 40)
        {
            PlayerPrefs.SetInt("WelcomeMsg", 40);
            onlyOnce = true;
            welcomePanelScript.textWelcome.text = "Welcome to Tokyo City!";
            welcomeObj.SetActive(true);
            welcomeObj.transform.SetParent(tokyo, false);
        }
    }

    public void OnClickDown()
    {
        isSnapping = false;
        prevPos = rectTransform.anchoredPosition.x;
    }

    public void OnClickUp()
    {        
        isSnapping = true;

        float currPos = rectTransform.anchoredPosition.x;
        int direction = 1;
        // Example: dragging from -1920 to -2100 gives -180. Its size passes 100 and prev is not
        // less than curr, so the page goes up by one.
        int dragDistance = (int) (Mathf.Abs(prevPos) - Mathf.Abs(currPos));

        if (prevPos < currPos)
        {
            direction = -1;
        }
        else
        {
            direction = 1;
        }

        if (Mathf.Abs(dragDistance) > 100)
        {
            pageNumber = pageNumber + direction;
        }

        if (pageNumber < 0)
        {
            pageNumber = 0;
        }
        else if (pageNumber >= maxPage)
        {
            pageNumber = maxPage - 1;
        }
    }

    public void SetPage(int page)
    {
        pageNumber = page;
        isSnapping = true;
    }

    void Update()
    {
        if (isSnapping)
        {
            // Each frame closes about 5 × deltaTime of the remaining gap toward x = -1920 × page,
            // for example -3840 for page 2.
            rectTransform.anchoredPosition = Vector3.Lerp(rectTransform.anchoredPosition, new Vector3(-(1920) * pageNumber, rectTransform.anchoredPosition.y, 0), 5f * Time.deltaTime);
            if (Mathf.Abs(rectTransform.anchoredPosition.x - (-(1920) * pageNumber)) < 5f && onlyOnce)
            {
                onlyOnce = false;
                welcomeObj.GetComponent<Animator>().enabled = true;
                welcomePanelScript.StartDisable(3f);
            }
        }
    }
}
