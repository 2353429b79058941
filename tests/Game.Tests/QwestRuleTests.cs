/*
 * Drives QwestManager through real races to check its countdown, the level it picks from
 * PlayerPrefs, its private Requirements list, and the win or fail check of each mode. Each test
 * starts a race by UI clicks or StartRace and steers with held keys and waits. It then reads
 * QwestManager.Instanc's active quest, the popups and the saved completion flags. Target builds a
 * marked hatchback for the Arcade ram test.
 */
using System.Collections.Generic;
using System.Reflection;
using GameStart;
using InGame;
using UnityEngine;
using Xunit;
using static InGame.myClass;

// QwestManager's rules: the countdown, the level choice, the requirement list and each mode's check.
public class QwestRuleTests : RaceTest
{
    /// <summary>
    /// Minutes and seconds are joined without padding, so zero seconds reads "0:0".
    /// </summary>
    static string Clock() => Qwest.GetQwestTime().min + ":" + Qwest.GetQwestTime().sec;

    [Fact]
    public void Countdown_TicksEachSecondWhileTheGameRuns_BorrowsAndCarries()
    {
        NewPlayer();
        Do("click TimeTrial", "wait 0.1", "click Buy", "click Play", "wait 2.5");
        Assert.Equal("0:40", Clock());
        // The clock holds at 0:40 for 3.5 s after Space starts the race, and first ticks within
        // the next second.
        Do("key Space", "wait 3.5");
        Assert.Equal("0:40", Clock());
        Do("wait 1");
        Assert.Equal("0:39", Clock());
        // Three seconds paused take nothing off the clock.
        Do("click Pause", "wait 3", "click Pause");
        Assert.Equal("0:39", Clock());
        Do("wait 1");
        Assert.Equal("0:38", Clock());

        // Writes through the returned time change the running clock. 2:00 reads 1:59 a frame
        // later, borrowing a minute, and 0:75 reads 1:15, carrying 60 seconds into the minute.
        QwestManager.qtime time = Qwest.GetQwestTime();
        time.min = 2;
        time.sec = 0;
        Do("wait 0.02");
        Assert.Equal("1:59", Clock());
        time.min = 0;
        time.sec = 75;
        Do("wait 0.02");
        Assert.Equal("1:15", Clock());
        time.sec = 1;
        time.min = 0;
        // From 0:1 the clock stops at 0:0 and goes no lower.
        Do("wait 3");
        Assert.Equal("0:0", Clock());
    }

    [Theory]
    [InlineData(1, false)]
    [InlineData(0, true)]
    [InlineData(1, true)]
    public void LevelChoice_LatestLevelOrTheNextOneAfterACompletedLevel(int latest, bool completed)
    {
        NewPlayer();
        // All three cases expect the second level's title: latest 1 not completed, latest 0
        // completed, and latest 1 completed.
        PlayerPrefs.SetInt("LatestLevelTimeTrial", latest);
        PlayerPrefsX.SetBool("TimeTrial_" + latest + "_Com", completed);
        Do("click TimeTrial", "wait 0.1", "click Buy", "click Play", "wait 0.5");
        Assert.Contains("Canvas/StartWind/Info/Title: \"Time Trial II\"", Show());
    }

    [Fact]
    public void RequirementList_HoldsEachRaisedFlagOnce()
    {
        StartRace("TimeTrial");
        // The private list is read by reflection so that duplicates would show.
        List<requirement> raised = (List<requirement>)typeof(QwestManager).GetField("Requirements", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Qwest);
        foreach (requirement flag in new[] { requirement.DontGetHit, requirement.FinishInTime, requirement.DontGetHit, requirement.FinishInTime })
        {
            Qwest.ChekInwolment(flag);
        }
        // Raising each flag twice leaves each in the list once, in the order first raised.
        Assert.Equal(new[] { requirement.DontGetHit, requirement.FinishInTime }, raised);
    }

    [Fact]
    public void FreeRide_TheFirstRaisedFlagEndsTheRideIfThePartRequiresDontGetDestroyd()
    {
        StartRace("FreeRide");
        ClearRoad();
        Do("hold UpArrow 3");
        item part = Qwest.GetActiveQwest().Parts[0];
        // With only FinishInTime required, the crash that drops the car below 1 hitpoint does not
        // complete the ride.
        part.Requirements = new[] { requirement.FinishInTime };
        Traffic(GameAssets.Sedan, Car.transform.position.x, 3.5f);
        Do("wait 0.5");
        Assert.True(Car.GetHitpoints() < 1);
        Assert.False(Popups.CompleteWindOpen());

        // Adding DontGetDestroyd lets the next check complete the part, open the complete window
        // and stop the game.
        part.Requirements = new[] { requirement.FinishInTime, requirement.DontGetDestroyd };
        Do("wait 0.1");
        Assert.True(part.Completed);
        Assert.True(Popups.CompleteWindOpen());
        Assert.False(UserManager.GameEnabled);
    }

    [Fact]
    public void AWonLevelOfAnotherModeIsSaved_AndTheNextLoadPlaysTheNextLevel()
    {
        StartRace("FreeRide");
        ClearRoad();
        Do("hold UpArrow 3");
        Traffic(GameAssets.Sedan, Car.transform.position.x, 3.5f);
        Assert.True(Until(() => Popups.CompleteWindOpen(), 1));
        // The win saves the level's completion flag, and NextLevel then loads level II of the same
        // mode.
        Assert.True(PlayerPrefsX.GetBool("FreeRide_0_Com"));
        Assert.Contains("Canvas/StartWind/Info/Title: \"Free Ride II\"", Do("click NextLevel", "wait 0.5", "show"));
    }

    [Fact]
    public void TimeTrial_FailsAtZeroTimeOrOnDestructionIntoGameOver()
    {
        StartRace("TimeTrial");
        QwestManager.qtime time = Qwest.GetQwestTime();
        // With the clock at 0:1, the part fails when the time runs out. This opens game over with
        // a Restart button and saves no completion flag.
        time.sec = 1;
        Do("wait 1.5");
        Assert.True(Qwest.GetActiveQwest().Parts[0].Failed);
        Assert.True(Popups.GameOverWindOpen());
        Assert.Contains("Canvas/GameOverWind/Over/Restart: [button]", Show());
        Assert.False(PlayerPrefsX.GetBool("TimeTrial_0_Com"));

        // Space from game over reloads the same first level and a second Space starts it; raising
        // DontGetDestroyd there also fails the part.
        Assert.Contains("Canvas/StartWind/Info/Title: \"Time Trial\"", Do("key Space", "wait 0.5", "show"));
        Do("key Space", "wait 3.5");
        Qwest.ChekInwolment(requirement.DontGetDestroyd);
        Do("wait 0.1");
        Assert.True(Qwest.GetActiveQwest().Parts[0].Failed);
        Assert.True(Popups.GameOverWindOpen());
    }

    // A marked target as SpawnMechanic makes one.
    static TraficCarControl Target(float x, float z)
    {
        // The target skin, the quest mark and a marker parented at the car's origin make this car
        // a target.
        TraficCarControl target = Traffic(GameAssets.Hatchback, x, z);
        target.ScinControler().SetTexture(Build.Texture("TargetSkin"));
        target.QwestMarkOn(true);
        Transform marker = Object.Instantiate(GameAssets.CarMarker);
        marker.SetParent(target.transform);
        marker.localPosition = Vector3.zero;
        return target;
    }

    [Fact]
    public void Arcade_DestroyingTheMarkedTargetCountsAndWins()
    {
        StartRace("Arcade");
        ClearRoad();
        Do("hold UpArrow 2", "hold RightArrow 1.5");
        TraficCarControl target = Target(3.75f, 15);
        Do("wait 0.1");
        // The expected loss per ram is 6 × back × 0.1 / 100, so a back value of 50 takes 0.03
        // hitpoints each time.
        float back = Loader._Inst.Damage.Back;
        for (int ram = 0; ram < 8; ram++)
        {
            float hp = target.GetHitpoints();
            Input.Hold(KeyCode.UpArrow, true);
            // Each ram waits up to 15 s for the target's hitpoints to drop.
            Assert.True(Until(() => target.GetHitpoints() < hp, 15));
            Input.Hold(KeyCode.UpArrow, false);
            // A marked target rammed from behind takes six times the back damage at the least force.
            Assert.Equal(hp - 6 * back * 0.1f / 100, target.GetHitpoints(), 3);
            // The player's car takes no damage and stays at 1.
            Assert.Equal(1, Car.GetHitpoints());
            if (target.GetHitpoints() <= 0) { break; }
            Assert.False(Popups.CompleteWindOpen());
            // The car swerves back behind the target before the next ram; at most 8 rams are
            // tried.
            Do("hold LeftArrow 0.3", "hold DownArrow 1.5", "hold RightArrow 1", "wait 1");
        }
        string screen = Do("wait 0.1", "show");
        // One destroyed target shows 1 on the HUD, marks the mission "OK" and saves Arcade_0_Com.
        Assert.Equal(1, UserManager.Instanc.DestroydCount());
        Assert.Contains("Canvas/HUD/ScoreBox/Score: \"1\"", screen);
        Assert.True(Popups.CompleteWindOpen());
        Assert.Contains("Canvas/CompleteWind/Rewards/Missin: \"OK\"", screen);
        Assert.True(PlayerPrefsX.GetBool("Arcade_0_Com"));
        // The wreck leaves the cars' layers, so no car's sensors see it.
        Assert.Equal(LayerMask.NameToLayer("Wreckage"), target.gameObject.layer);
    }

    [Fact]
    public void PoliceChase_TheRacerHitAndStoppedBehindThePlayerIsCaught()
    {
        StartRace("PoliceChase");
        ClearRoad();
        TraficCarControl racer = GameObject.FindWithTag("AI_Racer").GetComponent<TraficCarControl>();
        Do("hold UpArrow 2", "hold RightArrow 1.5");
        Input.Hold(KeyCode.UpArrow, true);
        // Driving on until the racer is hit (up to 40 s) and falls below z -30 (up to 5 s) does
        // not yet catch it.
        Assert.True(Until(() => racer.GetComponent<CollisionManager>().GetHitCount() > 0, 40));
        Assert.True(Until(() => racer.transform.position.z < -30, 5));
        Input.Hold(KeyCode.UpArrow, false);
        Assert.False(Popups.CompleteWindOpen());

        Input.Hold(KeyCode.DownArrow, true);
        // Braking until the complete window opens, within 15 s, should leave the racer stopped at
        // speed index 0 at a negative z, with the part completed.
        Assert.True(Until(() => Popups.CompleteWindOpen(), 15));
        Input.Hold(KeyCode.DownArrow, false);
        Assert.Equal(0, racer.GetSpeedIndex());
        Assert.True(racer.transform.position.z < 0);
        Assert.True(Qwest.GetActiveQwest().Parts[0].Completed);
    }
}
