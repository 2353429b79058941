/*
 * Plays the player car's sounds outside the lobby scene. Start builds two child AudioSources: a
 * looping engine source and a one-shot source shared by turbo and boost sounds. Update looks up
 * the player by tag until one is found. Each frame the engine pitch follows the car's RPM index
 * and the volume follows SoundManager's SoundLevel, fading out once the car is destroyed. A turbo
 * sound plays when the turbo index falls after reaching 1, a skid plays once per braking stop, and
 * both sources are muted in blocked game states or when the global sound switch is off.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using static SoundManager;
using static TraficCarControl;

public class CarSoundControler : MonoBehaviour
{
    public static CarSoundControler Instanc;
    [SerializeField]
    private soundCon EnganeSound, TurboSound, BoostSound;

    [Header("--- Skaņas komponentes ---")]
    [SerializeField]
    private AudioSource CarEnganeSource, CarSmallSoundSource;
    private GameObject Player;
    private PlayerCarControl PlayerControl;
    private TraficCarControl CarControl;
    private float lateTurbo;
    private int gear;
    private bool isBrakePlay;
    private float SoundLevel;

	void Start()
    {
        // Instanc is assigned even in the lobby, before the component removes itself there.
        Instanc = this;
        if (SceneManager.GetActiveScene().name != "01_CarLoby")
        {
            
            //-------- Engane Sound Object --------.
            GameObject CarEngane = new GameObject();
            CarEngane.transform.SetParent(transform);
            CarEngane.name = "EnganeSoundObj";
            CarEnganeSource = CarEngane.AddComponent<AudioSource>();
            CarEnganeSource.clip = EnganeSound.Clip;
            CarEnganeSource.volume = EnganeSound.VolumeLevel;
            CarEnganeSource.loop = true;
            // Only the engine loop starts now; the small source waits for PlayTurboSound or
            // PlayBoostSound.
            CarEnganeSource.Play();
            //----------------------

            //-------- Car Small Sound Object --------.
            GameObject CarSmallSounds = new GameObject();
            CarSmallSounds.transform.SetParent(transform);
            CarSmallSounds.name = "SmallSoundObj";
            CarSmallSoundSource = CarSmallSounds.AddComponent<AudioSource>();
            CarSmallSoundSource.clip = TurboSound.Clip;
            CarSmallSoundSource.volume = TurboSound.VolumeLevel;
            CarSmallSoundSource.loop = false;
            //----------------------

        }
        else
        { Destroy(this); }
    }
    /// <summary>
    /// Called every frame until a Player-tagged object exists. The control components fetched here
    /// are fetched again in Update if missing.
    /// </summary>
    private void GetPlayer()
    {
        if (GameObject.FindGameObjectWithTag("Player"))
        {
            Player = GameObject.FindGameObjectWithTag("Player");
            PlayerControl = Player.GetComponent<PlayerCarControl>();
            CarControl = Player.GetComponent<TraficCarControl>();

        }
    }

	void Update()
    {
		if(Player)
        {
            //PlayEngSound
            if (EnganeSound.Clip && CarControl)
            {
                // Without a SoundManager, SoundLevel keeps its last value, starting at 0, so the
                // engine stays silent until one appears.
                if (SoundManager.Instanc) { SoundLevel = SoundManager.Instanc.SoundLevel; }
                if (!CarControl.CarDestroid())
                {
                    // Pitch is 0.5 plus the RPM index; for example, an index of 0.7 gives 1.2.
                    CarEnganeSource.pitch = .5f + CarControl.GetRpmIndex();
                    CarEnganeSource.volume = EnganeSound.VolumeLevel * SoundLevel;
                }
                else
                {
                    // After destruction, pitch and volume fall by one per second of scaled time
                    // until the volume reaches 0.
                    if (CarEnganeSource.volume > 0)
                    {
                        CarEnganeSource.pitch -= Time.deltaTime;
                        CarEnganeSource.volume -= Time.deltaTime;
                    }
                }
                
                
                if (PlayerControl)
                {
                    //Turbo sound
                    if (PlayerControl.GetTurboIndex() > lateTurbo)
                    { lateTurbo = PlayerControl.GetTurboIndex(); }

                    if (lateTurbo >= 1 && lateTurbo != PlayerControl.GetTurboIndex())
                    {
                        if (!CarSmallSoundSource.isPlaying)
                        {
                            PlayTurboSound();
                        }
                        lateTurbo = PlayerControl.GetTurboIndex();
                        CarSmallSoundSource.volume = TurboSound.VolumeLevel * SoundLevel;
                    }
                    
                    // The skid plays once when the axis is negative while the car is stopping.
                    // isBrakePlay is cleared only after the car stops stopping, so holding the
                    // brake does not repeat it.
                    if (PlayerControl.GetInputAxeler() < 0 && CarControl.IsCarStoping() && !isBrakePlay)
                    {
                        PlayWheelScidSound();
                        isBrakePlay = true;
                    }
                    else if(!CarControl.IsCarStoping())
                    { 
                        isBrakePlay = false;
                    }
                }
                else
                { PlayerControl = Player.GetComponent<PlayerCarControl>(); }
            }
            else
            { CarControl = Player.GetComponent<TraficCarControl>(); }

            //Mute auto skaņas atbilstoši spēļu un Napasājumu block stavoļiem.
            if ((Time.timeScale == 0 && !UserManager.GameEnabled) || (!UserManager.GameEnabled && UiPopUpManager.Instanc.isEnyWindOpen()) || (UserManager.GameEnabled && UiPopUpManager.Instanc.isEnyWindOpen() && Time.timeScale == 0))
            { MuteCarSounds(true); }
            else
            { MuteCarSounds(false); }

        }
        else
        { GetPlayer(); }
    }

    
    //Turbo boost radas gadījumos, kad auto turbo krādz atbilstoši spēlies datiem
    public void PlayTurboSound()
    {
        CarSmallSoundSource.clip = TurboSound.Clip;
        CarSmallSoundSource.volume = TurboSound.VolumeLevel*SoundLevel;
        CarSmallSoundSource.loop = false;
        CarSmallSoundSource.Play();
    }
    //Stiprinājuma (boost) skaņas atskaņošana.
    public void PlayBoostSound()
    {
        CarSmallSoundSource.clip = BoostSound.Clip;
        CarSmallSoundSource.volume = BoostSound.VolumeLevel*SoundLevel;
        CarSmallSoundSource.loop = false;
        CarSmallSoundSource.Play();
    }
    //Aizmugurēho ritnu skaņu, kura iedarbijas, kad gareku pietek auto prp ceļu, baremzejot.
    public void PlayWheelScidSound()
    {
        // The skid goes through SoundManager, not this object's sources, so MuteCarSounds does not
        // affect it.
        if (SoundManager.Instanc) { SoundManager.Instanc.PlaySoundOfType(SoundManager.soundType.WheelScid); }
    }

    //Statņu motēšanas metode.
    public void MuteCarSounds(bool mute = false)
    {
        // When the global switch is off, both sources are muted whatever value is passed.
        if (SoundManager.Instanc && !SoundManager.Instanc.SoundSwich)
        { mute = true; }
        CarEnganeSource.mute = mute;
        CarSmallSoundSource.mute = mute;
    }
}
