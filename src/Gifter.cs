/*
 * Shows a gift popup through this object's Animator and message text. For metal gifts it also
 * animates a burst of coin images that fly to the popup's top-left corner, and only then credits
 * the amount as carry-over currency. CreateGiftOfMetal starts the SprayCoins coroutine,
 * CreateFreeGift changes the text and increments the stored minigame play count, and Hide plays
 * the closing animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Gifter : MonoBehaviour
{
    public Text text;
    public RectTransform Coin;
    public Canvas canvas;
    public UIManager uimanager;
    public AudioSource CoinsDropAudioSource;

    public int CreateGiftOfMetal()
    {
        // Integer Random.Range excludes its upper bound, so the factor is 2 or 3 and the gift is
        // 20 or 30 metal; the same number becomes the coin count.
        var amount = UnityEngine.Random.Range(2, 4) * 10;
        GetComponent<Animator>().CrossFade("Show", 0);
        text.text = "You received " + amount + " metal!";
        StartCoroutine(SprayCoins(amount));
        return amount;
    }

    public void CreateFreeGift()
    {
        GetComponent<Animator>().CrossFade("Show", 0);
        text.text = "You received a free gift!";
        UserData.current.MinigamePlays++;
    }

    public void Hide()
    {
        GetComponent<Animator>().CrossFade("Hide", 0);
    }

    public IEnumerator SprayCoins(int amount)
    {
        var coins = new RectTransform[amount];
        var startingPositions = new Vector2[amount];
        var rectTransform = GetComponent<RectTransform>();
        // Short pause so the Show animation can begin before any coin appears.
        yield return new WaitForSeconds(.2f);

        for (int i = 0; i < amount; i++)
        {
            var newCoin = Instantiate(Coin);
            newCoin.SetParent(transform, false);
            newCoin.anchoredPosition = new Vector2(UnityEngine.Random.Range(-rectTransform.rect.width / 2, rectTransform.rect.width / 2), UnityEngine.Random.Range(-rectTransform.rect.height / 2, rectTransform.rect.height / 2));
            coins[i] = newCoin;
            startingPositions[i] = newCoin.anchoredPosition;
            yield return new WaitForSeconds(.01f);
        }

        yield return new WaitForSeconds(1f);
        // The target is the rect's left edge at 90% of its top, in the same anchored space as the
        // coins.
        var endPosition = new Vector2(rectTransform.rect.xMin, rectTransform.rect.yMax*.9f);

        CoinsDropAudioSource.Play();
        var t = 0f;
        while (t < 1)
        {
            for (int i = 0; i < coins.Length; i++)
            {
                coins[i].anchoredPosition = Vector2.Lerp(startingPositions[i], endPosition, t);
                
            }

            // Dividing by 0.3 makes t reach 1 after about 0.3 seconds regardless of frame rate.
            t += Time.deltaTime / .3f;
            yield return new WaitForEndOfFrame();
        }

        // Currency is credited only after the flight finishes; if the object is deactivated first,
        // Unity stops the coroutine and nothing is added.
        Player.player.AddCarryOverCurrency(amount);

        for (int i = 0; i < coins.Length; i++)
        {
            Destroy(coins[i].gameObject);
        }
        yield return new WaitForSeconds(1f);
    }
}
