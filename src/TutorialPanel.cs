/*
 * Tutorial overlay with welcome, investment and store steps. Each Show method turns on the shared
 * dark backdrop and one step panel, reordering siblings so the highlighted element draws above the
 * backdrop. Every button handler hides everything again.
 */
using UnityEngine;

public class TutorialPanel : MonoBehaviour {

    public static TutorialPanel instance;

    public GameObject panelTut;
    public GameObject panelWelcome;
    public GameObject panelInvestment;
    public GameObject panelStore;

    public Transform transformInvestment;
    public GameObject handInvestmentAnim;
    public Transform transformShop;
    public GameObject handStoreAnim;
    public Transform transformDarkPanel;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        // Everything starts hidden until a Show method is called.
        DisableAll();
    }

    void DisableAll()
    {
        panelTut.SetActive(false);
        panelStore.SetActive(false);
        panelWelcome.SetActive(false);
        panelInvestment.SetActive(false);

        handInvestmentAnim.SetActive(false);
        handStoreAnim.SetActive(false);
        transformDarkPanel.gameObject.SetActive(false);
    }

    public void ShowWelcomePanel()
    {
        transformDarkPanel.SetAsLastSibling();
        transformDarkPanel.gameObject.SetActive(true);
        panelTut.SetActive(true);
        panelWelcome.SetActive(true);
    }

    public void ShowInvestmentTut()
    {
        panelTut.SetActive(true);
        panelInvestment.SetActive(true);
        transformDarkPanel.SetAsLastSibling();
        // Order matters: the backdrop is moved last first, then the investment target is moved
        // after it, so in Unity UI the target draws above the dark panel.
        transformInvestment.SetAsLastSibling();

        transformDarkPanel.gameObject.SetActive(true);

        handInvestmentAnim.SetActive(true);
    }

    public void ShowStoreTut()
    {
        panelTut.SetActive(true);
        panelStore.SetActive(true);
        transformDarkPanel.SetAsLastSibling();
        transformShop.SetAsLastSibling();

        transformDarkPanel.gameObject.SetActive(true);

        handStoreAnim.SetActive(true);
    }

    public void OnClickButtonInvestment()
    {
        DisableAll();

    }

    public void OnClickButtonStore()
    {
        DisableAll();
    }

    public void OnClickButtonCollect()
    {
        // A fixed 50-diamond reward, after which the main menu header is refreshed and the
        // Facebook connect panel opens.
        GlobalData.instance.Diamonds += 50;
        MainMenu.instance.SetData();
        FBConnectPanel.ShowPanel();
        DisableAll();
    }

}
