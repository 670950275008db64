using UnityEngine;

/// <summary>
/// Plays the sound effects and the music. It makes itself on first use and survives scene loads;
/// clips come from Resources.
/// </summary>
public class AudioManager : MonoBehaviour
{
    private static AudioManager m_Instance;

    private AudioSource m_EffectSource;
    private AudioSource m_MusicSource;

    public static AudioManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                GameObject go = new GameObject("AudioManager");
                DontDestroyOnLoad(go);
                m_Instance = go.AddComponent<AudioManager>();
            }

            return m_Instance;
        }
    }

    void Awake()
    {
        m_EffectSource = gameObject.AddComponent<AudioSource>();
        m_MusicSource = gameObject.AddComponent<AudioSource>();
        m_MusicSource.loop = true;
    }

    public void PlaySoundEffect(string name, float volume = 1f)
    {
        m_EffectSource.PlayOneShot(Resources.Load<AudioClip>(name), volume);
    }

    public void PlayMusic(string path)
    {
        m_MusicSource.clip = Resources.Load<AudioClip>(path);
        m_MusicSource.Play();
    }

    /// <summary>
    /// Stops the music only while it is the clip at that path.
    /// </summary>
    public void StopMusicByPath(string path)
    {
        if (m_MusicSource.clip != null && m_MusicSource.clip.name == path)
        {
            m_MusicSource.Stop();
        }
    }
}
