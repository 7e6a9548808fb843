using System.Collections;
using UnityEngine;

/// <summary>
/// A pooled sound: plays one clip, then deactivates itself so the pool can reuse it.
/// </summary>
public class OneShotAudio : MonoBehaviour
{
    private AudioSource audioSource;

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    /// <summary>
    /// A variation of 0.2 plays at a pitch between 0.8 and 1.2. Without a clip the object goes
    /// straight back to the pool.
    /// </summary>
    public void Initialize(AudioClip clip, float pitchVariation)
    {
        if (clip == null)
        {
            gameObject.SetActive(false);
            return;
        }

        audioSource.clip = clip;
        audioSource.pitch = 1 + Random.Range(-pitchVariation, pitchVariation);
        audioSource.Play();
        StartCoroutine(DeactivateAfter(clip.length));
    }

    IEnumerator DeactivateAfter(float t)
    {
        yield return new WaitForSeconds(t);
        gameObject.SetActive(false);
    }
}
