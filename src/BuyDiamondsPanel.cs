/*
 * Maps each diamond-pack button to a product index for Purchaser.BuyConsumable, and grants one
 * diamond for a fully watched rewarded ad.
 */
using UnityEngine;
using UnityEngine.Advertisements;
public class BuyDiamondsPanel : MonoBehaviour
{
    public void OnClickButtonPouchOfDiamond()
    {
        // The pouch uses index 1 and the handful uses index 0.
        Purchaser.instance.BuyConsumable(1);
        print("P0uch");
    }

    public void OnClickButtonHandFullOfDiamond()
    {
        Purchaser.instance.BuyConsumable(0);
        print("hand");
    }

    public void OnClicKChestOfDiamond()
    {
        Purchaser.instance.BuyConsumable(2);
        print("chest");
    }

    public void OnClickButtonCartOfDiamond()
    {
        Purchaser.instance.BuyConsumable(3);
        print("cart");
    }
    public void OnClickBudgetBundle()
    {
        Purchaser.instance.BuyConsumable(4);
        print("budget");
    }
    public void OnClickValueBundle()
    {
        Purchaser.instance.BuyConsumable(5);
        print("value");
    }
    public void OnClickMegaBundle()
    {
        Purchaser.instance.BuyConsumable(6);
        print("mega");
    }
    public void OnClickLuxuryBundle()
    {
        Purchaser.instance.BuyConsumable(7);
        print("luxury");
    }

    public void OnClickButtonFreeVideo()
    {
        // The result of the ad arrives later in OnCallbackRewardedVideo.
        AdManager.instance.ShowAd(OnCallbackRewardedVideo, AdManager.rewardedZone);
    }

    private void OnCallbackRewardedVideo(ShowResult result)
    {
        switch( result )
        {
            case ShowResult.Finished:
            // Only a finished ad pays out; skipped and failed ads are only logged. The refresh
            // goes through PowerUpgradePanel.instance, so this path expects that panel to exist.
            GlobalData.instance.Diamonds +=1;
            PowerUpgradePanel.instance.SetData();
            Debug.Log("Ad Finished. Rewarding player...");
            break;
            case ShowResult.Skipped:
            Debug.Log("Ad skipped. Son, I am dissapointed in you");
            break;
            case ShowResult.Failed:
            Debug.Log("I swear this has never happened to me before");
            break;
        }
    }
}
