using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;

/// <summary>
/// Wraps Unity Ads so a reward callback runs only when an ad plays to the end.
/// </summary>
public class SimpleAds : MonoBehaviour
{
    //keeps reference to public function that will run after ad has been completed
    private System.Action adCompleteFunction;

    private void Start()
    {
    }

    //PUBLIC FUNCTION USED FOR SHOWING ADVERTISEMENT
    //USE THIS FUNCTION INSTEAD OF UnityEngine.Advertisements.Advertisement.Show();

    //Needs a reference to the function that will be run once the ad has been completed successfully

    public void ShowAd(System.Action rewardFunc, string zone = "")
    {
        //sets the ad finished function to be run after the ad has finished
        adCompleteFunction = rewardFunc;

        // An empty zone is passed to the Unity Ads SDK as null, the default zone.
        if (string.Equals(zone, string.Empty))
            zone = null;

        // Setup a ShowOption object with a callback to AdCallbackHandler
        ShowOptions options = new ShowOptions();
        // Unity Ads reports the outcome through this callback, not through the return of Show.
        options.resultCallback = AdCallbackHandler;

        //Checks to see if there is an advert available
        if (Advertisement.IsReady(zone))
        {
            // The reward function stored above is kept until the callback fires, so a second
            // ShowAd before then replaces it.
            StartCoroutine(WaitForAd());
            Advertisement.Show(zone, options);
        }
        else
        {
            //If no ad is available mark reason for TESTING!
            DebugText.debugText.ShowText("Not Ready", false);
        }
    }

    //HANDLES THE COMPLETED STATE OF THE ADVERT
    //USE adCompleteFunction IF YOU NEED TO send a REFERENCE TO THE FUNCTION TO RUN ON COMPLETION
    private void AdCallbackHandler(ShowResult result)
    {
        // Only Finished runs the reward; Failed and Skipped just log.
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("Ad Complete");
                adCompleteFunction();
                break;
            case ShowResult.Failed:
                Debug.Log("Ad Failed");
                break;
            case ShowResult.Skipped:
                Debug.Log("Ad Skipped");
                break;

        }
    }

    /// <summary>
    /// Freezes game time while an ad is showing, then restores whatever scale was active before, so
    /// a scale other than 1 survives the ad.
    /// </summary>
    private IEnumerator WaitForAd()
    {
        //stores current timescale
        float currentTimeScale = Time.timeScale;
        //Pauses ALL the games time
        Time.timeScale = 0f;
        //Waits one frame before checking isShowing
        yield return null;
        //While the advert is showing wait here
        while (Advertisement.isShowing)
        {
            yield return null;
        }
        //Once ad has finished reimplement pre-advert timescale
        Time.timeScale = currentTimeScale;
    }
}
