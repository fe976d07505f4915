/*
 * Creates at most one exit panel from the UI/ExitPopUp resource under the Canvas object and keeps
 * it static. Yes quits. Back clears the static field and destroys the panel, so the next ShowPanel
 * creates a new one.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExitPopUp : MonoBehaviour
{

    public static ExitPopUp instance;

    void Start()
    {

    }

    public static ExitPopUp ShowPanel()
    {
        if (instance == null)
        {
            GameObject obj = Instantiate(Resources.Load("UI/ExitPopUp")) as GameObject;
            GameObject panel = GameObject.Find("Canvas");
            obj.transform.SetParent( panel.transform,false);
            instance = obj.GetComponent<ExitPopUp>();
        }
        return instance;
    }

    public void OnClickYes()
    {
        Application.Quit();
    }

    public void OnClickButtonBack()
    {
        if (instance != null)
        {
            instance = null;          
        }
        Destroy(gameObject);
    }
}
