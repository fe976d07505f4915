/*
 * Shows an asset pop-up with confetti: ShowPanel creates it at most once while it is open, Start
 * marks it as visited and turns the confetti on, and either button turns the confetti off and
 * destroys it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class AssetPopUp : MonoBehaviour
{
    public static AssetPopUp instance;

    public GameObject confetti;

    /// <summary>
    /// Loads the prefab from Resources only when no instance exists and parents it under the object
    /// named Canvas, keeping its local layout; later calls return the cached one.
    /// </summary>
    public static AssetPopUp ShowPanel()
    {
        if (instance == null)
        {
            var go = Instantiate(Resources.Load("UI/AssetPopUp")) as GameObject;
            var canvas = GameObject.Find("Canvas");
            go.transform.SetParent(canvas.transform, false);
            instance = go.GetComponent<AssetPopUp>();

        }

        return instance;

    }

    // Use this for initialization
    void Start()
    {
        confetti = GameObject.Find("Confetti");
        GlobalData.instance.IsVisitedAssetPopUp = true;
        confetti.transform.GetChild(0).gameObject.SetActive(true);
    }

    public void OnClickButtonBack()
    {
        confetti.transform.GetChild(0).gameObject.SetActive(false);
        // Clearing the static reference lets the next ShowPanel call build a fresh pop-up.
        if (instance != null)
            instance = null;
        Destroy(gameObject);
    }

    public void OnOkayButtonClick()
    {
        confetti.transform.GetChild(0).gameObject.SetActive(false);
        AssetScreenPanel.ShowPanel(null);
        GameOverPanel.instance.DestroySelf();
        OnClickButtonBack();
    }

}
