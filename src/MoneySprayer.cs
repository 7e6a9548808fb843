/*
 * Plays a coin-spray animation inside this rectangle. After a short pause it places one coin image
 * per unit of amount at random points, waits a second, flies them all to the top-left over about
 * 0.3 seconds with a sound, then destroys them. No currency is credited here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MoneySprayer : MonoBehaviour
{

    public RectTransform Coin;
    public AudioSource CoinsDropAudioSource;

    public IEnumerator SprayCoins(int amount)
    {
        // An amount of zero creates no coins; a negative amount throws when the arrays are
        // allocated.
        var coins = new RectTransform[amount];
        var startingPositions = new Vector2[amount];
        var rectTransform = GetComponent<RectTransform>();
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
        var endPosition = new Vector2(rectTransform.rect.xMin, rectTransform.rect.yMax*.9f);

        CoinsDropAudioSource.Play();
        var t = 0f;
        while (t < 1)
        {
            for (int i = 0; i < coins.Length; i++)
            {
                coins[i].anchoredPosition = Vector2.Lerp(startingPositions[i], endPosition, t);
                
            }

            // Dividing by 0.3 makes t reach 1 after about 0.3 seconds of frame time.
            t += Time.deltaTime / .3f;
            yield return new WaitForEndOfFrame();
        }

        for (int i = 0; i < coins.Length; i++)
        {
            Destroy(coins[i].gameObject);
        }
        yield return new WaitForSeconds(1f);
    }

}
