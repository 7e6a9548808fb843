using System.Collections;
using UnityEngine;

/// <summary>
/// Post-game banners: a new high score, a gift that is ready and a rewarded ad that is ready.
/// </summary>
public class MessageManager : MonoBehaviour
{
    public Banner highScoreBanner;
    public Banner giftBanner;
    public Banner adBanner;

    public Gifter gifter;
    public SimpleAds simpleAds;
    public UserManager userManager;

    /// <summary>
    /// Shows, half a second apart, only the banners that apply. The gift banner's button is wired
    /// to Gifter.CreateGiftOfMetal and UserManager.IncrimentGiftDelay; the ad banner's to
    /// ShowRewardedAd.
    /// </summary>
    public IEnumerator ShowBanners(int oldHighScore)
    {
        if (Player.player.Score > oldHighScore)
        {
            highScoreBanner.Configure("New High Score!", true, false, Player.player.Score.ToString());
            highScoreBanner.Show();
            yield return new WaitForSeconds(.5f);
        }

        if (UserData.TimeUntilNextGift <= System.TimeSpan.Zero)
        {
            giftBanner.Configure("Your gift is ready!", false, true);
            giftBanner.Show();
            yield return new WaitForSeconds(.5f);
        }

        if (UserData.TimeUntilNextAd <= System.TimeSpan.Zero)
        {
            adBanner.Configure("Watch an ad for a free gift!", false, true);
            adBanner.Show();
        }
    }

    /// <summary>
    /// The reward runs only when the ad plays to the end; then the offer waits for the next delay.
    /// </summary>
    public void ShowRewardedAd()
    {
        simpleAds.ShowAd(() =>
        {
            gifter.CreateFreeGift();
            userManager.IncrimentAdDelay();
            adBanner.Hide();
        });
    }

    public void Hide()
    {
        highScoreBanner.Hide();
        giftBanner.Hide();
        adBanner.Hide();
    }
}
