/*
 * A singleton that persists across scenes, maps names to clips and plays them, and keeps the sound
 * and music on/off flags plus an in-game music index in PlayerPrefs. Awake keeps the first
 * instance and destroys later copies. Start defaults both flags to on and fills the dictionary
 * from listSndItems, so PlaySound calls made before Start play nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundsManager : MonoBehaviour
{
    [System.Serializable]
    public class SOUNDITEM
    {
        public string name;
        public AudioClip audioClip;
    }

    public static SoundsManager manager;

    public List<SOUNDITEM> listSndItems = new List<SOUNDITEM>();
    private Dictionary<string, AudioClip> dicoSounds = new Dictionary<string, AudioClip>();

    public AudioSource audioMusic;
    public AudioClip musicMenu;
    public AudioClip[] musicsInGame;

    /// <summary>
    /// A stored 1 means on; any other value, or a missing key, reads as off.
    /// </summary>
    public bool isSoundON { get { return PlayerPrefs.GetInt("SOUNDS") == 1; } }
    public bool isMusicON { get { return PlayerPrefs.GetInt("MUSIC") == 1; } }

    private string soundName;

    public AudioClip GetAudioClip(string name)
    {
        // Throws on an unknown name, whereas PlaySound ignores one.
        return dicoSounds[name];
    }

    void Awake()
    {
        if (!manager)
        {
            manager = this;
            DontDestroyOnLoad(manager.gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        if (!PlayerPrefs.HasKey("SOUNDS")) PlayerPrefs.SetInt("SOUNDS", 1);
        if (!PlayerPrefs.HasKey("MUSIC")) PlayerPrefs.SetInt("MUSIC", 1);

        foreach (SOUNDITEM snd in listSndItems)
        {
            // Add throws if listSndItems holds the same name twice.
            dicoSounds.Add(snd.name, snd.audioClip);
        }
    }

    public void PlaySound(string name)
    {
        if (!isSoundON) return;
        AudioClip audioClip = null;
        if (dicoSounds.TryGetValue(name, out audioClip))
        {
            Debug.Log("PLAY SOUND: "+audioClip.name);
            audio.PlayOneShot(audioClip);
        }
    }

    void PlaySoundDelayed()
    {
        PlaySound(soundName);
    }

    public void PlaySound(string name, float time)
    {
        // Only one pending name is stored, so a second delayed call made before the first fires
        // makes both invocations play the later name.
        soundName = name;
        Invoke("PlaySoundDelayed", time);
    }

    public void PlaySound(string name, AudioSource audioSource)
    {
        if (!isSoundON) return;
        AudioClip audioClip = null;
        if (dicoSounds.TryGetValue(name, out audioClip))
        {
            audioSource.PlayOneShot(audioClip);
        }
    }

    public void PlayNextMusicInGame(AudioSource audioSource)
    {
        if (!PlayerPrefs.HasKey("INDEX_MUSIC")) PlayerPrefs.SetInt("INDEX_MUSIC", 0);
        
        audioSource.Stop();
        // Plays the stored index, then advances it modulo the clip count; with 3 clips, successive
        // calls play 0, 1, 2, 0.
        audioSource.clip = musicsInGame[PlayerPrefs.GetInt("INDEX_MUSIC")];
        audioSource.Play();
        PlayerPrefs.SetInt("INDEX_MUSIC", (PlayerPrefs.GetInt("INDEX_MUSIC")+1)%(musicsInGame.Length));
    }

    public void PlayMusic()
    {
        // Music starts only if its flag is on, while StopMusic stops it regardless.
        if (isMusicON)
            audioMusic.Play();
    }

    public void StopMusic()
    {
       audioMusic.Stop();
    }

    public void SwitchMusic()
    {
        // This only flips the stored flag; it does not start or stop audioMusic.
        PlayerPrefs.SetInt("MUSIC", isMusicON ? 0 : 1);
    }

    public void SwitchSound()
    {
        PlayerPrefs.SetInt("SOUNDS", isSoundON ? 0 : 1);
    }

    public void SetSounds(bool value)
    {
        if (value != isSoundON) SwitchSound();
    }

    public void SetMusic(bool value)
    {
        if (value != isMusicON) SwitchMusic();
    }
}
