using UnityEngine;

public static class SoundHelper
{
    private static AudioSource audioSource;

    public static void DialogAppear()
    {
        PlaySound("Sounds/dialog_appear");
    }

    /// <summary>
    /// Sounds play on one lasting object, made on first use.
    /// </summary>
    private static void PlaySound(string clipPath)
    {
        if (audioSource == null)
        {
            GameObject soundObject = new GameObject("SoundHelper");
            Object.DontDestroyOnLoad(soundObject);
            audioSource = soundObject.AddComponent<AudioSource>();
        }
        audioSource.PlayOneShot(Resources.Load<AudioClip>(clipPath));
    }
}
