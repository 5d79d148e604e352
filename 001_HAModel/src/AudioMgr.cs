using UnityEngine;

/// <summary>
/// The short UI sounds (click, hover, page switch), played one over another through one
/// AudioSource. Made on first use and kept across scene loads. A clip left empty in the inspector
/// is loaded from Resources/Audio/.
/// </summary>
public class AudioMgr : MonoBehaviour
{
    private const string AUDIO_PATH = "Audio/";

    private static AudioMgr instance;

    public static AudioMgr Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject("AudioMgr");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<AudioMgr>();
            }

            return instance;
        }
    }

    public AudioClip acClick1;
    public AudioClip acHover1;
    public AudioClip acSwitch1;

    private AudioSource audioSource;

    private void Awake()
    {
        instance = this;
        audioSource = gameObject.AddComponent<AudioSource>();
        if (acClick1 == null)
        {
            acClick1 = Resources.Load<AudioClip>(AUDIO_PATH + "Click1");
        }
        if (acHover1 == null)
        {
            acHover1 = Resources.Load<AudioClip>(AUDIO_PATH + "Hover1");
        }
        if (acSwitch1 == null)
        {
            acSwitch1 = Resources.Load<AudioClip>(AUDIO_PATH + "Switch1");
        }
    }

    /// <summary>
    /// A clip that could not be loaded is skipped.
    /// </summary>
    public void PlayAudio(AudioClip clip)
    {
        if (clip != null)
        {
            audioSource.PlayOneShot(clip);
        }
    }
}
