/*
 * Plays the assigned buttonPress clip once through the assigned AudioSource.
 */
using UnityEngine;

public class SoundEffect : MonoBehaviour
{
    public AudioClip buttonPress;
    public AudioSource audioSource;
    private void Awake()
    {
    }

    public void PlayButtonPressSFX()
    {
        audioSource.PlayOneShot(buttonPress);
    }
}
