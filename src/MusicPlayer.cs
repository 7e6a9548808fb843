using UnityEngine;

/// <summary>
/// Switches the background music between the main theme and the shop theme.
/// </summary>
public class MusicPlayer : MonoBehaviour
{
    public static MusicPlayer instance;

    public AudioClip mainMusic;
    public AudioClip shopMusic;

    private AudioSource audioSource;

    private void Awake()
    {
        // The last instance to wake becomes the shared one.
        instance = this;
        audioSource = GetComponent<AudioSource>();
    }

    public void PlayShopMusic()
    {
        audioSource.clip = shopMusic;
        audioSource.Play();
    }

    public void PlayMainMusic()
    {
        audioSource.clip = mainMusic;
        audioSource.Play();
    }
}
