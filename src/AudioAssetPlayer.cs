using UnityEngine;

/// <summary>
/// Plays its clip on its audio source.
/// </summary>
public class AudioAssetPlayer : MonoBehaviour
{
    public AudioSource audioSource;
    public AudioClip audioClip;

    public void PlayAudioClip()
    {
        audioSource.PlayOneShot(audioClip);
    }
}
