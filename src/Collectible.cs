/*
 * On collision with a collider tagged "Ship", plays a pooled pickup sound and adds ScoreValue to
 * the player. It shows a money popup when the value is positive, then deactivates itself rather
 * than being destroyed.
 */
using UnityEngine;

public class Collectible : MonoBehaviour
{
    public int ScoreValue;
    public AudioClip PickupSFX;

    void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.tag == "Ship")
        {
            OneShotAudio instance = ObjectPool.objectPool.Get("OneShotAudio").GetComponent<OneShotAudio>();
            instance.Initialize(PickupSFX, 0);

            Player.player.AddScore(ScoreValue);
            if (PointUISpawner.instance && ScoreValue > 0)
            {
                PointUISpawner.instance.ShowPointsAbove(transform, ScoreValue, PointsUIType.Money);
            }
            gameObject.SetActive(false);
        }
    }
}
