/*
 * Opens the About panel under the Canvas from its UI prefab, keeping one copy in a static
 * instance; the back button clears that instance and destroys the panel, so the next ShowPanel
 * builds it afresh.
 */
using UnityEngine;

/// <summary>
/// About screen, opened from the settings; closes with its back button.
/// </summary>
public class About : MonoBehaviour
{

    public static About instance;

    #region showPanel
    public static About ShowPanel()
    {
        if( instance == null )
        {
            GameObject about = Instantiate(Resources.Load("UI/About")) as GameObject;
            GameObject canvas = GameObject.Find("Canvas");
            about.transform.SetParent(canvas.transform, false);

            instance = about.GetComponent<About>();
        }

        return instance;
    }
    #endregion

    public void OnClickButtonBack()
    {
        if( instance != null )
        {
            // Cleared so that ShowPanel never returns a destroyed panel.
            instance = null;
        }
        Destroy(gameObject);
    }
}
