/*
 * Plays game sounds by name from the inspector-filled audios list. One background track loops on a
 * dedicated AudioSource, and each one-shot gets its own temporary AudioSource. Awake sets up the
 * music source and restores the saved volume before Start hooks a click sound onto buttons and
 * starts the music. SetMusicVolume writes the volume back under the same PlayerPrefs key.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Assigned by the first AudioManager to run Awake; later instances leave it pointing at that
    /// first one.
    /// </summary>
    public static AudioManager instance;

    [Header("Background Music")]
    public string backgroundMusicName = "WTGATE";
    
    [Header("Buttons excluded from click sound")]
    public string[] excludedButtonNames = { "Left Button", "Right Button", "Jump Button", "Punch Button" };

    public Audio[] audios;

    // AudioSource untuk background music
    public AudioSource musicSource;
    
    private const string VolumePrefKey = "MusicVolume";

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        // Setup AudioSource untuk musik
        if (musicSource == null)
        {
            musicSource = gameObject.AddComponent<AudioSource>();
        }
        
        musicSource.loop = true;
        musicSource.playOnAwake = false;
        
        // Muat volume dari PlayerPrefs atau gunakan default 0.5f
        float savedVolume = PlayerPrefs.HasKey(VolumePrefKey) ? PlayerPrefs.GetFloat(VolumePrefKey) : 0.5f;
        musicSource.volume = savedVolume;
    }

    void Start()
    {
        // Passing true includes inactive buttons, but only buttons that exist when Start runs get
        // the click listener.
        Button[] buttons = Object.FindObjectsOfType<Button>(true);

        foreach (Button button in buttons)
        {
            // Matching uses the exact GameObject name; IndexOf returns -1 when the name is not in
            // the exclusion list.
            if (System.Array.IndexOf(excludedButtonNames, button.gameObject.name) == -1)
            {
                button.onClick.AddListener(() => { PlayAudio("clk"); });
            }
        }

        PlayBackgroundMusic();
    }
    
    public void PlayAudio(string _name)
    {
        foreach (Audio _audio in audios)
        {
            if (_audio.name == _name)
            {   
                // A fresh AudioSource per call lets overlapping sounds play together, and it is
                // destroyed after the clip's length. The first entry with a matching name wins,
                // and a name with no match plays nothing.
                AudioSource _audioSource = gameObject.AddComponent<AudioSource>();
                _audioSource.clip = _audio.audio;
                _audioSource.Play();
                Destroy(_audioSource, _audio.audio.length);
                break;
            }
        }
    }
    
    public void PlayBackgroundMusic()
    {
        // Cari dan mulai background music
        foreach (Audio _audio in audios)
        {
            if (_audio.name == backgroundMusicName)
            {
                musicSource.clip = _audio.audio;
                musicSource.Play();
                break;
            }
        }
    }
    
    /// <summary>
    /// Atur volume musik background (0.0f - 1.0f)
    /// </summary>
    public void SetMusicVolume(float _volume)
    {
        musicSource.volume = _volume;
        PlayerPrefs.SetFloat(VolumePrefKey, _volume);
        PlayerPrefs.Save();
    }
}

[System.Serializable]
public class Audio
{
    public string name;
    public AudioClip audio;
}
