/*
 * Each test plays a race the way a user would. GameTest's `NewPlayer` and `StartRace` go through
 * the lobby and the countdown. After that, keys, clicks and waits are sent as typed commands or
 * held through `Input.Hold`. Results are read from the text that `show` prints, from
 * `UserManager`'s static stats and from components found in the scene. Where `Until`'s result is
 * asserted, a condition not met within its seconds fails the test; where it is not asserted, the
 * test just continues.
 */
using System.Linq;
using GameStart;
using UnityEngine;
using Xunit;

// One test a gameplay job (G1-G9 of shared/jobs.md), driven as a user drives the start.
public class GameplayTests : RaceTest
{
    [Fact]
    public void G1_StartSpawnsPlayerAndQuestThenCountsDown()
    {
        NewPlayer();
        // The test stops before Space, so the start window is still up and play is not yet
        // enabled.
        Do("click PoliceChase", "wait 0.1", "click Buy", "click Play", "wait 0.5");
        string screen = Show();
        Assert.Contains("Canvas/StartWind/Info/Title: \"Police Chase\"", screen);
        Assert.Contains("Canvas/StartWind/Info/Mesage: \"Catch the racer and stop it with your lights on.\"", screen);
        // The player starts at the origin with the chase target 200 ahead, and the target's
        // indicator sits 2 above the target.
        Assert.Contains("Hatchback (Player) at 0.00 0.00 0.00", screen);
        Assert.Equal(160, Car.GetCarStats().maxSpeed);
        Assert.Contains("Racer (AI_Racer) at 0.00 0.00 200.00", screen);
        Assert.Equal("(0.0, 2.0, 200.0)", Find<TargetCarIndicator>().transform.position.ToString());
        Assert.False(UserManager.GameEnabled);
        // Opening the start window that is open already keeps it shown.
        Popups.OpenWind(UiPopUpManager.Wind.Start);
        Assert.Contains("Canvas/StartWind/Info/Title", Show());

        // A second Space starts no second countdown.
        Assert.Contains("Canvas/StartWind/Count: \"03\"", Do("key Space", "wait 0.1", "key Space", "show"));
        // Timing from the first Space: 03 at 0.1 s, 01 at 1.5 s and GO! at 2.2 s. Play is enabled
        // only by 3.2 s, when the window has closed.
        Assert.Contains("Canvas/StartWind/Count: \"01\"", Do("wait 1.4", "show"));
        Assert.Contains("Canvas/StartWind/Count: \"GO!\"", Do("wait 0.7", "show"));
        Assert.False(UserManager.GameEnabled);
        screen = Do("wait 1", "show");
        Assert.True(UserManager.GameEnabled);
        Assert.DoesNotContain("StartWind", screen);
    }

    [Fact]
    public void G2_KeysAndButtonsDriveTheCarAndTheHudShowsIt()
    {
        StartRace("FreeRide");
        ClearRoad();
        // Six seconds of throttle on a cleared road reach fifth gear with the third speed digit at
        // 1, rpm above 0.7, full hit points and about 0.05–0.09 km travelled.
        string screen = Do("hold UpArrow 6", "show");
        Assert.Contains("Canvas/HUD/Speed/Digit3: Digit_1", screen);
        Assert.Contains("Canvas/HUD/Speed/Gear: \"5\"", screen);
        Assert.True(Fill(screen, "Canvas/HUD/Speed/Rpm") > 0.7f);
        Assert.Contains("Canvas/HUD/HitPoints: HitPointBar fill 1.00", screen);
        Assert.Matches("Canvas/HUD/ScoreBox/Distanc: \"0\\.0[5-9]Km\"", screen);
        Assert.Matches("Canvas/HUD/HintBox/Result: \"[0-9]*\\.[0-9][0-9]s\\.\"", screen);
        Assert.Contains("Canvas/HUD/ModText: \"FREE RIDE\"", screen);
        Assert.DoesNotContain("ScoreBox/Score", screen);
        // Forward travel is expected to show up as the `TileHolder` having moved past z −100.
        Assert.True(GameObject.Find("TileHolder").transform.position.z < -100);

        Do("hold LeftArrow 1.5");
        // Holding a key for 1.5 s reaches an outer lane at ±3.75 and stops there. A 0.5 s tap on
        // the Right button gets only part way, and Left then moves back by more than one unit.
        Assert.InRange(Player.transform.position.x, -3.75f, -3.6f);
        Do("click Right", "wait 0.5");
        float right = Player.transform.position.x;
        Assert.InRange(right, -2.5f, 0f);
        Do("click Left", "wait 0.5");
        Assert.True(Player.transform.position.x < right - 1);
        Do("hold RightArrow 1.5");
        Assert.InRange(Player.transform.position.x, 3.6f, 3.75f);

        Do("hold DownArrow 2");
        // Braking for 2 s stops the car fully, which gives a common start for comparing the keys
        // with the on-screen Gas button. Three seconds of either must reach the same speed index
        // to one decimal.
        Assert.Equal(0, Car.GetSpeedIndex());
        Do("hold UpArrow 3");
        float keys = Car.GetSpeedIndex();
        Do("hold DownArrow 2", "hold Gas 3");
        Assert.Equal(keys, Car.GetSpeedIndex(), 1);
        Assert.Contains("Canvas/HUD/Speed/Digit1: Digit_0", Do("hold Brake 2", "show"));
        Assert.Equal(0, Car.GetSpeedIndex());
    }

    [Fact]
    public void G3_TurboFillsAndReleasesAndNosGivesABoost()
    {
        StartRace("FreeRide");
        ClearRoad();
        // Eight seconds of throttle fill the turbo past 0.2. Holding on until the turbo index
        // falls to 0 releases it and plays the Turbo sound.
        Assert.True(Fill(Do("hold UpArrow 8", "show"), "Canvas/HUD/Turbo") > 0.2f);
        Input.Hold(KeyCode.UpArrow, true);
        Assert.True(Until(() => Player.GetTurboIndex() == 0, 5));
        Input.Hold(KeyCode.UpArrow, false);
        Assert.Contains("audio SmallSoundObj: Turbo", Do("wait 0.1", "show"));

        Do("hold DownArrow 2", "hold UpArrow 2");
        // A stop and 2 s of throttle give the baseline `axel`, which the speed is compared against
        // during the boost and after it.
        float axel = Player.GetAxeleration();
        // Placed at the car's position, the Nos is picked up at once: one boost, the HUD count,
        // the sound and the effect.
        Pickup(GameAssets.Nos, 0, 0);
        string screen = Do("wait 0.1", "show");
        Assert.Equal(1, UserManager.Instanc.GetBoost());
        Assert.Contains("Canvas/HUD/Boost/Count: \"1\"", screen);
        Assert.Contains("audio SoundObj: Pickup", screen);
        Assert.NotNull(GameObject.Find("PickupEffect(Clone)"));

        screen = Do("click Boost", "wait 0.5", "show");
        Assert.Equal(0, UserManager.Instanc.GetBoost());
        Assert.Contains("Canvas/HUD/Boost/Count: \"0\"", screen);
        Assert.True(Fill(screen, "Canvas/HUD/Boost:") > 0.5f);
        Assert.Contains("audio SmallSoundObj: Boost", screen);
        Assert.True(Car.GetSpeedIndex() > axel + 0.2f);
        Assert.True(Car.transform.Find("BoostEfx(Clone)").gameObject.activeSelf);
        // Camera z is read while the boost is still on. Three seconds later the boost has ended
        // and the speed is back at the baseline to two decimals.
        float camera = Camera.main.transform.position.z;
        Do("wait 3");
        Assert.False(Player.isBoostActive());
        Assert.Equal(axel, Car.GetSpeedIndex(), 2);
        // CameraInEfx pulls the camera back while the boost lasts.
        Assert.True(camera < -8.1f, "camera z " + camera);
    }

    [Fact]
    public void G4_TrafficComesByTheMapKeepsItsLimitAndGoesAwayBehind()
    {
        StartRace("Arcade");
        GameObject[] map = GameObject.FindGameObjectsWithTag("AI_Trafick");
        Assert.NotEmpty(map);
        // Traffic that the map places at the start sits only on the lane x positions.
        Assert.All(map, car => Assert.Contains(car.transform.position.x, GameAssets.Lanes));

        bool nos = false;
        TraficCarControl marked = null;
        Input.Hold(KeyCode.UpArrow, true);
        Assert.True(Until(() =>
        {
            // `nos |=` keeps a Nos sighting from any frame while driving for up to 20 s until some
            // traffic car is marked. Returning `marked` turns "no marked car yet" into false.
            nos |= GameObject.FindGameObjectsWithTag("PickUpItem").Any(item => item.name == "Nos");
            marked = GameObject.FindGameObjectsWithTag("AI_Trafick").Select(car => car.GetComponent<TraficCarControl>()).FirstOrDefault(car => car.isThisCarMarkt());
            return marked;
        }, 20));
        Input.Hold(KeyCode.UpArrow, false);
        Assert.True(nos);
        Assert.NotNull(marked.transform.Find("CarMarker(Clone)"));
        // By this point every car the map first placed has been removed.
        Assert.All(map, car => Assert.True(car == null));

        // With `SpawnMechanic` disabled, the cars that still appear within 2 s are only Sedans and
        // Trucks.
        Find<SpawnMechanic>().enabled = false;
        GameObject[] before = GameObject.FindGameObjectsWithTag("AI_Trafick");
        Do("wait 2");
        GameObject[] added = GameObject.FindGameObjectsWithTag("AI_Trafick").Except(before).ToArray();
        Assert.NotEmpty(added);
        Assert.All(added, car => Assert.Contains(car.name, new[] { "Sedan", "Truck" }));

        Do("hold DownArrow 2");
        // The player is stopped and a Sedan starts 15 behind. After 3 s no traffic car is above
        // 88–91, and the follower has slowed to 0–20 and holds between z −10 and −4.
        TraficCarControl follower = Traffic(GameAssets.Sedan, 1.25f, -15);
        Do("wait 3");
        Assert.InRange(GameObject.FindGameObjectsWithTag("AI_Trafick").Max(car => car.GetComponent<TraficCarControl>().GetActualSpeed()), 88, 91);
        Assert.InRange(follower.GetActualSpeed(), 0, 20);
        Assert.InRange(follower.transform.position.z, -10f, -4f);
    }

    [Fact]
    public void G5_CoinsAndOvertakesCount()
    {
        StartRace("FreeRide");
        ClearRoad();
        int coins = UserManager.PlayTimeStats.coins;
        Pickup(GameAssets.Coin, 0, 0);
        Assert.Contains("audio SoundObj: Coin", Do("wait 0.1", "show"));
        Assert.Equal(coins + 10, UserManager.PlayTimeStats.coins);

        Do("hold UpArrow 7");
        // After 7 s of throttle, a Sedan placed 10 ahead is not yet counted. One more second
        // passes it and counts exactly one overtake.
        Traffic(GameAssets.Sedan, 3.75f, 10);
        Do("wait 0.1");
        Assert.Equal(0, UserManager.PlayTimeStats.overtaks);
        Do("hold UpArrow 1");
        Assert.Equal(1, UserManager.PlayTimeStats.overtaks);
    }

    [Fact]
    public void G6_CrashesDamageSmokeBurnAndWreckThePlayer()
    {
        StartRace("TimeTrial");
        ClearRoad();
        // One second of RightArrow puts the car in the 3.75 lane, so the Sedan placed 10 ahead in
        // that lane gets hit.
        Do("hold RightArrow 1", "hold UpArrow 5");
        TraficCarControl sedan = Traffic(GameAssets.Sedan, 3.75f, 10);
        Assert.True(Until(() => Car.GetHitpoints() < 1, 3));
        string screen = Show();
        Assert.True(Fill(screen, "Canvas/HUD/HitPoints") < 1);
        Assert.Contains("audio SoundBubble(Clone): Crash", screen);
        Assert.Equal(1, UserManager.PlayTimeStats.hitCount);
        Assert.Equal("HitFront", Car.transform.GetChild(0).GetComponent<Animator>().LastTrigger);
        Assert.Equal("Sparks(Clone)", sedan.transform.Find("Sparks(Clone)").name);

        bool smokeFirst = false;
        // The test crashes into a fresh Sedan up to 15 more times until the car is wrecked. Smoke
        // must show exactly below 0.5 hit points and flame exactly below 0.25. `smokeFirst` proves
        // that on the way down some round had smoke without flame.
        for (int i = 0; i < 15 && !Car.CarDestroid(); i++)
        {
            UnityEngine.Object.Destroy(sedan.gameObject);
            Do("wait 1");
            float hp = Car.GetHitpoints();
            sedan = Traffic(GameAssets.Sedan, 3.75f, 10);
            Until(() => Car.GetHitpoints() < hp, 3);
            Transform body = Car.transform.GetChild(0);
            smokeFirst |= body.Find("Smoke(Clone)") && !body.Find("Flame(Clone)");
            Assert.Equal(Car.GetHitpoints() < 0.5f, (bool)body.Find("Smoke(Clone)"));
            Assert.Equal(Car.GetHitpoints() < 0.25f, (bool)body.Find("Flame(Clone)"));
        }
        Assert.True(smokeFirst);
        Assert.True(Car.CarDestroid());
        screen = Do("wait 0.1", "show");
        // A wreck leaves an oil spill, an explosion on the car and the crash message. Space then
        // shows the summary with the play coins, and Restart brings back the Time Trial start
        // window.
        Assert.NotNull(GameObject.Find("OilSpill(Clone)"));
        Assert.NotNull(Car.transform.Find("Explosion(Clone)"));
        Assert.Contains("Canvas/GameOverWind/Crash/Mesage: \"Your car is wrecked. Press Space\"", screen);
        screen = Do("key Space", "wait 0.1", "show");
        Assert.Contains("Canvas/GameOverWind/Over/Coins: \"" + UserManager.PlayTimeStats.coins + "\"", screen);
        Assert.Contains("Canvas/StartWind/Info/Title: \"Time Trial\"", Do("click Restart", "wait 0.5", "show"));
    }

    [Fact]
    public void G7_TimeTrialWonIsRewardedSavedAndOpensTheNextLevel()
    {
        StartRace("TimeTrial");
        ClearRoad();
        // The coins are read before the race so the reward can be checked as an exact difference.
        int coins = UserManager.UserStats.coins;
        Input.Hold(KeyCode.UpArrow, true);
        Assert.True(Until(() => Popups.CompleteWindOpen(), 60));
        Input.Hold(KeyCode.UpArrow, false);
        string screen = Do("wait 3", "show");
        Assert.Contains("Canvas/HUD/TimeTrialPanel/ChekPointWind/Title: \"Point 1\"", screen);
        Assert.Contains("Canvas/HUD/TimeTrialPanel/ChekPointWind/Mesage: \"Finisht\"", screen);
        Assert.Contains("Canvas/HUD/TimeTrialPanel/DistancLine/ChekPoint(Clone)/Mark: ChekPointTrue", screen);
        Assert.Contains("Canvas/CompleteWind/Distanc: \"2.00Km\"", screen);
        Assert.Contains("Canvas/CompleteWind/Rewards/Missin: \"OK\"", screen);
        Assert.Contains("Canvas/CompleteWind/Rewards/MissinCoinsBox/MissinCoins: \"100\"", screen);
        // The total is the text between the first pair of quotes on the Total line. It exceeds the
        // 100 mission coins and is credited in full.
        int total = int.Parse(Line(screen, "Canvas/CompleteWind/Rewards/TotalBox/Total").Split('"')[1]);
        Assert.True(total > 100);
        Assert.Equal(coins + total, UserManager.UserStats.coins);
        // Completing the level saves the level's completion flag and the mode's progress with its
        // 2.0 km.
        Assert.True(PlayerPrefsX.GetBool("TimeTrial_0_Com"));
        Assert.Contains("\"distanc\":2.0", PlayerPrefs.GetString("UserProgres_TimeTrial"));
        Assert.Contains("Canvas/StartWind/Info/Title: \"Time Trial II\"", Do("click NextLevel", "wait 0.5", "show"));

        // A trial over 20 km gets its finish line on the road before the last part ends.
        Do("key Space", "wait 3.5");
        ClearRoad();
        Input.Hold(KeyCode.UpArrow, true);
        // On level II, the finish line must appear by the time 20.8–21 km has been travelled.
        Assert.True(Until(() => GameObject.Find("FinishLine(Clone)") != null, 600));
        Assert.InRange(TileManager.Instanc.GetTravelDistance(), 20.8f, 21f);
    }

    [Fact]
    public void G8_InGameButtonsPauseSetLightsReloadAndLeave()
    {
        NewPlayer();
        // Three Rights step Hatchback → Sedan → Truck → Police in garage order, so the race uses
        // the Police car, which has Liths.
        Do("click FreeRide", "wait 0.1", "click Right", "click Right", "click Right", "click Buy", "click Play", "wait 0.5", "key Space", "wait 3.5");
        Transform liths = Car.transform.Find("Liths");
        Do("click Siren");
        Assert.True(Car.PoliceLithsOn);
        Assert.True(liths.Find("Red").gameObject.activeSelf && liths.Find("Blue").gameObject.activeSelf);
        Do("click Siren");
        Assert.False(liths.Find("Red").gameObject.activeSelf || liths.Find("Blue").gameObject.activeSelf);

        Do("hold UpArrow 2", "click Pause");
        // While the game is paused, a second of throttle adds no distance. After unpausing, the
        // distance grows again.
        float distance = TileManager.Instanc.GetTravelDistance();
        Do("hold UpArrow 1");
        Assert.Equal(distance, TileManager.Instanc.GetTravelDistance());
        Do("click Pause", "hold UpArrow 1");
        Assert.True(TileManager.Instanc.GetTravelDistance() > distance);

        Assert.Contains("Canvas/SetingsWind/Navig/Reload: [button]", Do("click Setings", "show"));
        // The settings popup stops time at timeScale 0, and Close sets it back to 1.
        Assert.Equal(0, Time.timeScale);
        Assert.DoesNotContain("SetingsWind", Do("click Close", "show"));
        Assert.Equal(1, Time.timeScale);

        // Reload restarts the same mode at zero distance behind a new start window. Lobby returns
        // to `01_CarLoby`.
        string screen = Do("click Setings", "click Reload", "wait 0.5", "show");
        Assert.Contains("Canvas/StartWind/Info/Title: \"Free Ride\"", screen);
        Assert.Equal(0, TileManager.Instanc.GetTravelDistance());
        Do("key Space", "wait 3.5", "hold UpArrow 1");
        Assert.True(TileManager.Instanc.GetTravelDistance() > 0);
        Assert.Contains("scene 01_CarLoby", Do("click Setings", "click Lobby", "wait 0.1", "show"));
    }

    [Fact]
    public void G9_EngineFollowsRpmSkidsAndIsMutedWhenPausedOrSoundOff()
    {
        StartRace("FreeRide");
        ClearRoad();
        AudioSource engine = GameObject.Find("EnganeSoundObj").GetComponent<AudioSource>();
        Do("hold UpArrow 4");
        Assert.True(engine.isPlaying && !engine.mute);
        // Engine pitch is 0.5 plus the rpm index to one decimal, above 1 after 4 s of throttle.
        Assert.Equal(0.5f + Car.GetRpmIndex(), engine.pitch, 1);
        Assert.True(engine.pitch > 1);
        Assert.Contains("audio SoundBubble(Clone): WheelScid", Do("hold DownArrow 0.3", "show"));

        // The open settings popup mutes the engine. With sound switched off, the engine stays
        // muted after Close and no sound bubbles play. Switching sound back on unmutes it.
        Do("wait 1", "click Setings");
        Assert.True(engine.mute);
        Do("click SoundTab", "click SoundOnOff", "click NavigTab", "click Close");
        Assert.True(engine.mute);
        Assert.DoesNotContain("audio SoundBubble", Do("hold UpArrow 3", "hold DownArrow 0.3", "show"));
        Do("click Setings", "click SoundTab", "click SoundOnOff", "click NavigTab", "click Close");
        Assert.False(engine.mute);

        // Without a SoundManager the car sounds are still muted while the settings popup is open.
        UnityEngine.Object.Destroy(SoundManager.Instanc);
        // Clearing the static reference as well leaves no `SoundManager` at all for the car to
        // find.
        SoundManager.Instanc = null;
        Do("hold DownArrow 1", "click Setings");
        Assert.True(engine.mute);
    }
}
