/*
 * Every test begins as a first start, where only the `UserProfile` window shows until a name is
 * saved; most tests call `NewPlayer` to get past it. Commands go in as typed lines, and outcomes
 * are read from `show` (through `AssertOnlyWindow`), from `PlayerPrefs` and from `UserManager`'s
 * statics. Persistence is checked across `Restart`, which shuts the program down and boots
 * `01_CarLoby` again on the saved prefs. Some tests first write play stats into `UserManager` and
 * call `resetGamePlayReward`.
 */
using System.Linq;
using InGame;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The lobby jobs L1-L11 of jobs.md, driven through the start's typed commands.
public class LobbyTests : GameTest
{
    static readonly string[] Windows = { "RaceMode", "Garage", "Options", "UserProfile" };

    /// <summary>
    /// A window counts as open when `show` lists any path under it. The trailing slash stops a name
    /// from matching a longer name.
    /// </summary>
    static void AssertOnlyWindow(string open, string screen)
    {
        foreach (string wind in Windows)
        {
            if (wind == open) { Assert.Contains("Canvas/" + wind + "/", screen); }
            else { Assert.DoesNotContain("Canvas/" + wind + "/", screen); }
        }
    }

    static string[] Names(CarSetings.trafic[] cars)
    {
        // The names keep the set's order, so the comparisons also check the order of the cars.
        return cars.Select(car => car.Name).ToArray();
    }

    [Fact]
    public void L1_FirstStartGivesCoinsAndAsksName_LaterStartLoadsTheSaves()
    {
        Do("wait 0.1");
        AssertOnlyWindow("UserProfile", Show());
        // A first start credits 18000 coins, sets FreeRide as the mode and leaves every car
        // unowned.
        Assert.Equal(18000, UserManager.UserStats.coins);
        Assert.Equal(UserManager.GameMode.FreeRide, UserManager.GetGameMode);
        Assert.True(Loader._Inst.inGameSetLoaded);
        Assert.Equal(new[] { "Hatchback", "Sedan", "Truck" }, Names(Loader._Inst.TrafickCarSet));
        Assert.Equal(new[] { "Police" }, Names(Loader._Inst.PoliceCarSet));
        Assert.Equal(new[] { "Racer" }, Names(Loader._Inst.RacerCarSet));
        Assert.False(Loader._Inst.TrafickCarSet[0].carStoreInfo.userOwns);
        Assert.Equal("Free Ride", Loader._Inst.InGameQwests[0].Name);

        Do("type Name Alice", "click Save", "click Arcade", "wait 0.1", "click Buy");
        // The play stats are written directly, and `resetGamePlayReward` folds them into the
        // chosen Arcade mode's stats, which must come back as 1.5 after the restart.
        UserManager.PlayTimeStats.distanc = 1.5f;
        UserManager.Instanc.resetGamePlayReward();
        Restart();
        Do("wait 0.1");

        string screen = Show();
        AssertOnlyWindow("RaceMode", screen);
        Assert.Contains("Canvas/TopBar/UserName: \"Alice\"", screen);
        // 18000 − 5000 for the Hatchback bought before the restart.
        Assert.Equal(13000, UserManager.UserStats.coins);
        Assert.Equal(UserManager.GameMode.Arcade, UserManager.GetGameMode);
        Assert.Equal(1.5f, UserManager.Instanc.GetGameModeStats(UserManager.GameMode.Arcade).distanc);
        Assert.True(Loader._Inst.TrafickCarSet[0].carStoreInfo.userOwns);
        Assert.False(Loader._Inst.TrafickCarSet[1].carStoreInfo.userOwns);
    }

    [Fact]
    public void L2_SavedNameIsShownAndOpensRaceMode()
    {
        NewPlayer();
        string screen = Show();
        Assert.Equal("Alice", PlayerPrefs.GetString("UserName"));
        Assert.Contains("Canvas/TopBar/UserName: \"Alice\"", screen);
        AssertOnlyWindow("RaceMode", screen);
    }

    [Fact]
    public void L2_EmptyOrPlaceholderNameAsksAgainAtNextStart()
    {
        // Saving with nothing typed and saving an empty typed name both leave the next start
        // asking for a name again.
        Do("wait 0.1", "click Save");
        Restart();
        Do("wait 0.1");
        string screen = Show();
        AssertOnlyWindow("UserProfile", screen);
        Assert.Contains("Canvas/UserProfile/Name: input \"Enter Your Name\"", screen);

        Do("type Name", "click Save");
        Restart();
        Do("wait 0.1");
        AssertOnlyWindow("UserProfile", Show());
    }

    [Fact]
    public void L3_TopBarButtonsSwitchTheWindows()
    {
        NewPlayer();
        // Setings opens Options, Profile opens UserProfile and PlayMode opens RaceMode.
        AssertOnlyWindow("Garage", Do("click Garage", "show"));
        AssertOnlyWindow("Options", Do("click Setings", "show"));
        AssertOnlyWindow("UserProfile", Do("click Profile", "show"));
        AssertOnlyWindow("RaceMode", Do("click PlayMode", "show"));
    }

    [Fact]
    public void L4_ModeButtonsSaveTheModeAndOpenTheGarage()
    {
        NewPlayer();
        foreach (UserManager.GameMode mode in new[] { UserManager.GameMode.PoliceChase, UserManager.GameMode.TimeTrial, UserManager.GameMode.Arcade, UserManager.GameMode.FreeRide })
        {
            // Each mode click opens the garage and saves the mode's enum value as an int under
            // `UserPlayMode`.
            string screen = Do("click PlayMode", "click " + mode, "show");
            AssertOnlyWindow("Garage", screen);
            Assert.Equal(mode, UserManager.GetGameMode);
            Assert.Equal((int)mode, PlayerPrefs.GetInt("UserPlayMode"));
        }
    }

    [Fact]
    public void L5_ModeStatsShowLevelDistanceTimeAndDestroyedCars()
    {
        NewPlayer();
        Do("click TimeTrial", "wait 0.1");
        // What the Complete window does at the end of a race: the play stats go to the mode's stats.
        PlayerPrefs.SetInt("LatestLevelTimeTrial", 1);
        // Traced: saved level 1 shows as "2.", 2.5 shows as "2.50Km", and 3725 s is 1 h 2 min 5 s,
        // shown as "01:02:05".
        UserManager.Stats play = UserManager.PlayTimeStats;
        play.distanc = 2.5f;
        play.time = 3725;
        play.destroid = 3;
        UserManager.Instanc.resetGamePlayReward();
        Restart();
        Do("wait 0.1");

        string screen = Show();
        Assert.Contains("Canvas/RaceMode/TimeTrialStats/Holder/Level: \"2.\"", screen);
        Assert.Contains("Canvas/RaceMode/TimeTrialStats/Holder/Distanc: \"2.50Km\"", screen);
        Assert.Contains("Canvas/RaceMode/TimeTrialStats/Holder/Time: \"01:02:05\"", screen);
        Assert.Contains("Canvas/RaceMode/TimeTrialStats/Holder/Destroid: \"3\"", screen);
        Assert.DoesNotContain("Canvas/RaceMode/FreeRideStats/Holder", screen);
    }

    [Fact]
    public void L6_GarageShowsEveryCarByPriceWrappingAround()
    {
        NewPlayer();
        string screen = Do("click FreeRide", "wait 0.1", "show");
        // The five platform children match the five cars that the garage steps through below.
        Assert.Equal(5, GameObject.Find("Platform").transform.childCount);
        Assert.Contains("Canvas/Garage/Name: \"Hatchback\"", screen);
        Assert.Contains("Canvas/Garage/Price: \"5000\"", screen);
        Assert.Contains("Canvas/Garage/Properties/HitPoints: Bar fill 0.25", screen);
        Assert.Contains("Canvas/Garage/Properties/Axeleration: Bar fill 0.15", screen);
        Assert.Contains("Canvas/Garage/Properties/Agility: Bar fill 0.30", screen);
        Assert.Contains("Canvas/Garage/Properties/Boost: Bar fill 0.30", screen);
        Assert.Contains("Canvas/Garage/Properties/Turbo: Bar fill 0.20", screen);
        Assert.Contains("Canvas/Garage/Buy:", screen);
        Assert.DoesNotContain("Canvas/Garage/Play:", screen);

        // Right wraps from Racer back to Hatchback, and Left from Hatchback wraps to Racer.
        foreach (string car in new[] { "Sedan", "Truck", "Police", "Racer", "Hatchback" })
        {
            Assert.Contains("Canvas/Garage/Name: \"" + car + "\"", Do("click Right", "show"));
        }
        Assert.Contains("Canvas/Garage/Name: \"Racer\"", Do("click Left", "show"));
        Assert.Equal("Racer", SelectCar.Instanc.GetCarName());
        // The garage turned off and on again keeps its cars.
        SelectCar.Instanc.gameObject.SetActive(false);
        SelectCar.Instanc.gameObject.SetActive(true);
        Assert.Equal(5, GameObject.Find("Platform").transform.childCount);
        Assert.Equal("Racer", SelectCar.Instanc.GetCarName());

        screen = Do("click StyleTab", "show");
        Assert.Contains("Canvas/Garage/Style/", screen);
        Assert.DoesNotContain("Canvas/Garage/Properties/", screen);
        screen = Do("click ProfileTab", "show");
        Assert.DoesNotContain("Canvas/Garage/Style/", screen);
        Assert.Contains("Canvas/Garage/Properties/", screen);
    }

    [Fact]
    public void L7_BuyingACarNeedsEnoughCoins()
    {
        NewPlayer();
        // Buying the Hatchback saves ownership, takes 5000 from 18000 both in memory and in prefs,
        // and swaps Buy for Play.
        string screen = Do("click FreeRide", "wait 0.1", "click Buy", "show");
        Assert.True(PlayerPrefsX.GetBool("Hatchback_UserOwns"));
        Assert.Equal(13000, UserManager.UserStats.coins);
        Assert.Equal(13000, PlayerPrefs.GetInt("CoinAmount"));
        Assert.Contains("Canvas/Garage/Play:", screen);
        Assert.DoesNotContain("Canvas/Garage/Buy:", screen);

        // The Racer purchase is refused: it is not owned, the coins stay at 13000 and Buy remains.
        screen = Do("click Left", "click Buy", "show");
        Assert.Contains("Canvas/Garage/Name: \"Racer\"", screen);
        Assert.False(PlayerPrefsX.GetBool("Racer_UserOwns"));
        Assert.Equal(13000, UserManager.UserStats.coins);
        Assert.Contains("Canvas/Garage/Buy:", screen);
        Assert.DoesNotContain("Canvas/Garage/Play:", screen);
    }

    static string Skin(GameObject car)
    {
        // The skin is read as the texture name on the `Body/SimpleCare` renderer.
        return car.transform.Find("Body/SimpleCare").GetComponent<MeshRenderer>().material.mainTexture.name;
    }

    static string LobbyCarSkin()
    {
        return Skin(SelectCar.Instanc.LobbyCar());
    }

    [Fact]
    public void L8_ChosenColourIsSavedAndWornInLobbyAndPlay()
    {
        NewPlayer();
        string screen = Do("click FreeRide", "wait 0.1", "click Buy", "click StyleTab", "show");
        // The Hatchback offers colours up to `Color_2` only. `Color_1`'s swatch is red, and the
        // default skin is white.
        Assert.Contains("Canvas/Garage/Style/Color_2:", screen);
        Assert.DoesNotContain("Canvas/Garage/Style/Color_3:", screen);
        Assert.Equal(Color.red, GameObject.Find("Color_1").GetComponent<Image>().color);
        Assert.Equal("Hatchback_White", LobbyCarSkin());

        Do("click Color_1");
        Assert.Equal("Hatchback_Red", LobbyCarSkin());

        // The red skin is shown again in the lobby after a restart and is worn by the Player car
        // in the race.
        Restart();
        Do("wait 0.1", "click Garage", "wait 0.1");
        Assert.Equal("Hatchback_Red", LobbyCarSkin());
        Do("click Play", "wait 0.2");
        Assert.Equal("Hatchback_Red", Skin(GameObject.FindWithTag("Player")));
    }

    [Fact]
    public void L9_PlayLoadsGameplayOnlyWithAnOwnedCar()
    {
        NewPlayer();
        Do("click FreeRide", "wait 0.1", "click Buy", "click Right");
        // The unowned Sedan shows no Play button, so `StartGame` is called directly. The game
        // stays in the lobby and saves no car name.
        SelectCar.Instanc.StartGame();
        Do("wait 0.1");
        Assert.Contains("scene 01_CarLoby", Show());
        Assert.Equal("", PlayerPrefs.GetString("PlayerCarName"));

        string screen = Do("click Left", "click Play", "wait 0.1", "show");
        Assert.Contains("scene 02_Gameplay", screen);
        Assert.Equal("Hatchback", PlayerPrefs.GetString("PlayerCarName"));
        Assert.Contains("Hatchback (Player) at", screen);
    }

    static Sprite Sprite(string button)
    {
        // The button's sprite name shows whether it is on or off.
        return GameObject.Find(button).GetComponent<Image>().sprite;
    }

    [Fact]
    public void L10_SoundSettingsAreSavedAndApplied()
    {
        NewPlayer();
        string screen = Do("click Setings", "show");
        Assert.Contains("Canvas/Options/Navig/DeletAllSaves:", screen);
        Assert.DoesNotContain("Canvas/Options/Sound/", screen);
        screen = Do("click SoundTab", "show");
        Assert.DoesNotContain("Canvas/Options/Navig/", screen);
        Assert.Contains("Canvas/Options/Sound/SoundLevel: slider 0.50", screen);
        Assert.Equal("SoundOnOff_On", Sprite("SoundOnOff").name);

        // Sound and music are switched off, and the levels are set to 0.3 and 0.2.
        screen = Do("click SoundOnOff", "click MusicOnOff", "slide SoundLevel 0.3", "slide MusicLevel 0.2", "wait 0.3", "show");
        Assert.Equal("SoundOnOff_Off", Sprite("SoundOnOff").name);
        Assert.Equal("MusicOnOff_Off", Sprite("MusicOnOff").name);
        // The music plays at its track's volume (0.5) times the music level; while off it keeps its last volume.
        Assert.Contains("audio MusicPlayer: MenuMusic volume 0.25 muted", screen);
        Assert.DoesNotContain("audio SoundObj", Do("click NavigTab", "show"));
        Assert.Equal(0.3f, GameObject.Find("SoundObj").GetComponent<AudioSource>().volume);
        // Turning music back on plays it at 0.5 × 0.2 = 0.10. The newline right after the volume
        // rules out a trailing "muted".
        Assert.Contains("audio MusicPlayer: MenuMusic volume 0.10\n", Do("click SoundTab", "click MusicOnOff", "show"));

        // After a restart, the switches, the levels and the 0.10 music volume all come back from
        // prefs.
        Restart();
        screen = Do("wait 0.1", "click Setings", "click SoundTab", "wait 0.1", "show");
        Assert.Equal("SoundOnOff_Off", Sprite("SoundOnOff").name);
        Assert.Equal("MusicOnOff_On", Sprite("MusicOnOff").name);
        Assert.Contains("Canvas/Options/Sound/SoundLevel: slider 0.30", screen);
        Assert.Contains("Canvas/Options/Sound/MusicLevel: slider 0.20", screen);
        Assert.Contains("audio MusicPlayer: MenuMusic volume 0.10\n", screen);
    }

    [Fact]
    public void L10_MusicPlayerLivesAcrossScenesAndPlaysEachScenesMusic()
    {
        NewPlayer();
        Do("click FreeRide", "wait 0.1");
        // The lobby's `MusicPlayer` carries into `02_Gameplay`, switches to the gameplay track and
        // remains the only one.
        MusicPlayer lobbyPlayer = MusicPlayer.Inst;
        Assert.Contains("audio MusicPlayer: MenuMusic", Show());

        string screen = Do("click Buy", "click Play", "wait 0.2", "show");
        Assert.Contains("scene 02_Gameplay", screen);
        Assert.Contains("audio MusicPlayer: GameplayMusic", screen);
        Assert.Same(lobbyPlayer, MusicPlayer.Inst);
        Assert.Single(Object.FindObjectsOfType<MusicPlayer>());
    }

    [Fact]
    public void L11_DeleteAllSavesQuitsAndForgetsNameAndCars()
    {
        NewPlayer();
        // Deleting all saves requests a quit. After the restart, the name is asked for again and
        // the Hatchback is no longer owned.
        Do("click FreeRide", "wait 0.1", "click Buy", "click Setings", "click DeletAllSaves");
        Assert.True(Host.QuitRequested);
        Restart();
        Do("wait 0.1");
        AssertOnlyWindow("UserProfile", Show());
        Assert.False(PlayerPrefsX.GetBool("Hatchback_UserOwns"));
    }

    [Fact]
    public void L11_ExitQuitsKeepingTheSaves()
    {
        NewPlayer();
        // Exit also requests a quit but keeps the saved name.
        Do("click Setings", "click Exit");
        Assert.True(Host.QuitRequested);
        Assert.Equal("Alice", PlayerPrefs.GetString("UserName"));
    }
}
