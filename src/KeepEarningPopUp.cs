/*
 * Single-instance popup loaded from a Resources prefab under the Canvas. Starting it marks it as
 * seen in GlobalData, and its levels button clears the static reference and destroys it.
 */
using UnityEngine;

public class KeepEarningPopUp : MonoBehaviour
{
    public static KeepEarningPopUp instance;

    private void Start()
    {
        GlobalData.instance.IsVisitedKeepEarning = true;
    }

    public static KeepEarningPopUp ShowPanel()
    {
        if (instance == null)
        {
            GameObject pUI = Instantiate(Resources.Load("UI/KeepEarningPopUp")) as GameObject;
            GameObject parent = GameObject.Find("Canvas");
            pUI.transform.SetParent(parent.transform, false);
            instance = pUI.GetComponent<KeepEarningPopUp>();
        }
        return instance;
    }

    public void OnClickButtonLevels()
    {
        if (instance != null)
        {
            instance = null;
        }        
       Destroy(this.gameObject);
    }
}
