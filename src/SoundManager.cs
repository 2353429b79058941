/*
 * Keeps the game's audio settings and plays effects and music. Start loads the two on/off flags
 * and the two volume levels from PlayerPrefs, or writes defaults on the first run. It then creates
 * a child AudioSource for short effects and finds or creates a MusicPlayer object whose
 * AudioSource carries music. Each frame, Update picks the music track for the active scene and
 * applies the effect volume. Changes are saved as they happen and again on disable; other scripts
 * reach the manager through the static Instanc, set in Start.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SoundManager : MonoBehaviour
{
    public static SoundManager Instanc;

    public enum soundType { NULL, Engane, WheelScid, Wheel, Crash, Hit, Boost, PickupCoins, Pickup1, Pickup2, Button, Turbo}
    [System.Serializable]
    public class soundCon
    {
        public soundType Type;
        public AudioClip Clip;
        [Range(0, 1)] public float VolumeLevel;

        public soundCon(soundType Type, AudioClip Clip, float VolumeLevel)
        {
            this.Type = Type;
            this.Clip = Clip;
            this.VolumeLevel = VolumeLevel;
        }
    }
    [System.Serializable]
    public class musicCon
    {
        public AudioClip Clip;
        [Range(0, 1)] public float VolumeLevel;

        public musicCon(AudioClip Clip, float VolumeLevel)
        {
            this.Clip = Clip;
            this.VolumeLevel = VolumeLevel;
        }
    } 

    [Header("--- Sounds FX ---")]
    [SerializeField] private soundCon ButtonSound;
    [SerializeField] private soundCon CoinSound;
    [SerializeField] private soundCon PikupSound;
    [Header("--- POP SOUND BUBLE ---")]
    [SerializeField] private List<soundCon> SoundFX = new List<soundCon>();

    [Header("--- Music ---")]
    [SerializeField] private musicCon MenuSceneMussic;
    [SerializeField] private musicCon GamePlayMussic;

    [Header("--- Skaņas komponentes ---")]
    [SerializeField] private AudioSource MusicSorceComp;
    [SerializeField] private AudioSource SfxSourceComp;

    [Header("--- PRIFABS ---")]
    [SerializeField] private GameObject SoundBubble;


    GameObject Player;
    float SoundVolum;
    float MusicVolum;
    int pCount = 0;

    bool SoundIsOnOff = true;
    bool MusicIsOnOff = true;

    [HideInInspector] public bool SoundSwich { get { return SoundIsOnOff; } }
    [HideInInspector] public bool MusicIsSwich { get { return MusicIsOnOff; } }
    [HideInInspector] public float SoundLevel {get {return SoundVolum;} }
    [HideInInspector] public float MusicLevel {get {return MusicVolum;} }


    GameObject bubble;
    // Start is called before the first frame update
    void Start()
    {
        Instanc = gameObject.GetComponent<SoundManager>();
        // The saved count stays 0 until this branch runs. So the defaults below are written on the
        // first run, and again only after the count is cleared from PlayerPrefs.
        pCount = PlayerPrefs.GetInt("SoundPlayCount");
        if(pCount <= 0)
        {
            SoundIsOnOff = true;
            MusicIsOnOff = true;
            SoundVolum = 0.5f;
            MusicVolum = 0.5f;
            SaveSoundLevels();
            SaveLevel();
            pCount++;
            PlayerPrefs.SetInt("SoundPlayCount", pCount);
        }
        else
        {
            SoundIsOnOff = PlayerPrefsX.GetBool("SoundIsOnOff");
            MusicIsOnOff = PlayerPrefsX.GetBool("MusicIsOnOff");
            SoundVolum = PlayerPrefs.GetFloat("SoundLevel");
            MusicVolum = PlayerPrefs.GetFloat("MusicLevel");
        }
        
        GameObject soundGemObj = new GameObject();
        soundGemObj.transform.SetParent(transform);
        soundGemObj.name = "SoundObj";
        SfxSourceComp = soundGemObj.AddComponent<AudioSource>();
        SfxSourceComp.clip = ButtonSound.Clip;
        SfxSourceComp.volume = ButtonSound.VolumeLevel;
        SfxSourceComp.loop = false;

        GameObject musicCon;
        // An existing MusicPlayer is reused, so a second music object is not created when one is
        // already present.
        if (!MusicPlayer.Inst)
        {
            musicCon = new GameObject();
            musicCon.name = "MusicPlayer";
            musicCon.AddComponent<MusicPlayer>();
            musicCon.AddComponent<AudioSource>();
        }
        else
        {
            musicCon = MusicPlayer.Inst.gameObject;
        }

        MusicSorceComp = musicCon.GetComponent<AudioSource>();
        MusicSorceComp.loop = true;
    }

    private void Awake()
    {
    }

    private void OnEnable()
    {


    }

    private void OnDisable()
    {
        SaveSoundLevels();
        SaveLevel();
    }

    private void SaveSoundLevels()
    {
        PlayerPrefsX.SetBool("SoundIsOnOff", SoundIsOnOff);
        PlayerPrefsX.SetBool("MusicIsOnOff", MusicIsOnOff);
    }

    public void SaveLevel()
    {
        PlayerPrefs.SetFloat("SoundLevel", SoundVolum);
        PlayerPrefs.SetFloat("MusicLevel", MusicVolum);
        Debug.Log("SKAŅAS LĪMENIS SAGLABATA.");
    }

    void Update()
    {
        PlayMusic();
        // This runs every frame, so button, coin and pickup sounds play at the global effect level
        // rather than at their own VolumeLevel.
        SfxSourceComp.volume = SoundVolum;
    }

    public void SoundOnOff()
    {
        // The flag is saved at once; the volume levels are saved only through SaveLevel.
        if (SoundIsOnOff) { SoundIsOnOff = false; } else { SoundIsOnOff = true; }
        SaveSoundLevels();

    }

    public void MusicOnOff()
    {
        if (MusicIsOnOff) { MusicIsOnOff = false; } else { MusicIsOnOff = true; }
        SaveSoundLevels();
    }

    public void SetSoundLevel(float level)
    {
        SoundVolum = level;
        SaveLevel();
    }

    public void SetMusicLevel(float level)
    {
        MusicVolum = level;
        SaveLevel();
    }

    public void playButtonSound()
    {
        // Plays only when sound is on and a button clip is assigned. The button, pickup and coin
        // methods share one source, so starting one of them stops whichever clip was playing.
        if (SoundIsOnOff && ButtonSound.Clip)
        {
            SfxSourceComp.clip = ButtonSound.Clip;
            SfxSourceComp.Play();
        }
    }
    public void playPikupSound()
    {
        if (SoundIsOnOff)   
        {
            SfxSourceComp.clip = PikupSound.Clip;
            SfxSourceComp.Play();
        }
    }   
    public void playCoinSound()
    {
        if (SoundIsOnOff)
        {
            SfxSourceComp.clip = CoinSound.Clip;
            SfxSourceComp.Play();
        }
    }
    
    /// <summary>
    /// Uses the first SoundFX entry of the requested type, with volume set to the entry's level
    /// times the global level, e.g. 0.8 × 0.5 = 0.4. A type with no entry plays nothing.
    /// </summary>
    public void PlaySoundOfType(soundType soundType)
    {
        for (int i = 0; i < SoundFX.Count; i++)
        {
            if(soundType == SoundFX[i].Type)
            {
                PopSoundBubble(SoundFX[i].Clip, SoundFX[i].VolumeLevel * SoundLevel);
                break;
            }
        }
    }

    private void PopSoundBubble(AudioClip soundClip, float Volume)
    {
        // bubble holds the last spawned bubble. Once SoundBuble destroys it, Unity's null check
        // makes !bubble true again and a new one can spawn. Requests made while a bubble still
        // plays, or while sound is off, are dropped.
        if(!bubble && SoundSwich)
        {
            bubble = Instantiate(SoundBubble);
            bubble.GetComponent<SoundBuble>().SetupSound(soundClip, Volume);
        }
    }

    public void PlayMusic()
    {
        if (MusicIsOnOff)
        {
            // The menu and gameplay tracks are chosen by exact scene name; in any other scene the
            // current clip and volume are kept. Volume is the track level times the music level,
            // e.g. 0.6 × 0.5 = 0.3.
            if (SceneManager.GetActiveScene().name == "01_CarLoby") 
            { MusicSorceComp.clip = MenuSceneMussic.Clip; MusicSorceComp.volume = MenuSceneMussic.VolumeLevel * MusicVolum; }
            if (SceneManager.GetActiveScene().name == "02_Gameplay") 
            { MusicSorceComp.clip = GamePlayMussic.Clip; MusicSorceComp.volume = GamePlayMussic.VolumeLevel * MusicVolum; }
                         
            // Starts playback the first time, and again whenever the source has stopped.
            if (!MusicSorceComp.isPlaying)
            {
                MusicSorceComp.Play();
            }            
        }
        // Turning music off mutes the source rather than stopping it; this line runs every frame
        // whether music is on or off.
        MusicSorceComp.mute = !MusicIsOnOff;
    }
}
