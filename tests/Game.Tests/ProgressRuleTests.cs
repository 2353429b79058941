/*
 * Checks UserManager's reward sums, coin payout and per-mode saved stats, and
 * TimeTrialProgresion's replacement rule, in a running game reached through RaceTest. EndRace acts
 * like a finished race. It selects the mode, writes distance, time, overtakes and destroyed counts
 * into the object PlayTimeStats returns, then calls resetGamePlayReward, which the tests expect to
 * fold those stats into the mode's save. Saved reads that save back as JSON from the mode's
 * "UserProgres_" key.
 */
using GameStart;
using InGame;
using UnityEngine;
using Xunit;
using static UserManager;

// Rules the lobby and gameplay jobs rest on: UserManager's rewards, coins and saved per-mode stats, and
// TimeTrialProgresion's values.
public class ProgressRuleTests : RaceTest
{
    // A race of the mode ends as the Complete and game-over windows end it: the play stats are saved
    // to the mode's stats and reset.
    static void EndRace(GameMode mode, float distanc, int time, int overtaks = 0, int destroid = 0)
    {
        UserManager.Instanc.SetGameMode(mode);
        // The fields are set on what PlayTimeStats returns, and the asserts depend on
        // resetGamePlayReward reading these same values.
        Stats play = PlayTimeStats;
        play.distanc = distanc;
        play.time = time;
        play.overtaks = overtaks;
        play.destroid = destroid;
        UserManager.Instanc.resetGamePlayReward();
    }

    static Stats Saved(GameMode mode)
    {
        return JsonUtility.FromJson<Stats>(PlayerPrefs.GetString("UserProgres_" + mode));
    }

    [Fact]
    public void RewardPaysDistanceOvertakesAndHighSpeed_MissionOnlyInTimeTrialAndArcade()
    {
        Do("wait 0.1");
        Stats play = PlayTimeStats;
        play.distanc = 2.6f;
        play.overtaks = 4;
        play.highspeed = 7.2f;
        // Distance 2.6 pays 3, 4 overtakes pay 4 and high speed 7.2 pays 7, so the sum is 14. The
        // 100 mission reward is added only in TimeTrial and Arcade.
        foreach ((GameMode mode, int mission) in new[] { (GameMode.FreeRide, 0), (GameMode.PoliceChase, 0), (GameMode.TimeTrial, 100), (GameMode.Arcade, 100) })
        {
            UserManager.Instanc.SetGameMode(mode);
            reward reward = UserManager.Instanc.GetReward();
            Assert.Equal((3, 4, 7, mission), (reward.distancRew, reward.overtakeRew, reward.hiSpeedRew, reward.MissAcomplisht));
            Assert.Equal(14 + mission, UserManager.Instanc.GetTotalReward());
        }
    }

    [Fact]
    public void FreeRideStatsKeepTheBestDistanceWithItsTime_AndAddTheRest()
    {
        Do("wait 0.1");
        EndRace(GameMode.FreeRide, 3f, 100, 2, 1);
        // The shorter second ride leaves the best distance 3 with its time 100, while overtakes
        // add to 2 + 5 = 7 and destroyed to 1 + 1 = 2.
        EndRace(GameMode.FreeRide, 2f, 300, 5, 1);
        Stats saved = Saved(GameMode.FreeRide);
        Assert.Equal((3f, 100, 7, 2), (saved.distanc, saved.time, saved.overtaks, saved.destroid));
        // A longer distance replaces both values, giving 4 with its own time 50.
        EndRace(GameMode.FreeRide, 4f, 50);
        saved = Saved(GameMode.FreeRide);
        Assert.Equal((4f, 50), (saved.distanc, saved.time));
    }

    [Fact]
    public void OtherModesAddUpTheirStatsAcrossStarts_NoDistanceSavesNothing()
    {
        Do("wait 0.1");
        // A race with zero distance writes no save at all.
        EndRace(GameMode.TimeTrial, 0f, 40, 3);
        Assert.False(PlayerPrefs.HasKey("UserProgres_TimeTrial"));

        // The saved level is expected to come from this key.
        PlayerPrefs.SetInt("LatestLevelTimeTrial", 1);
        EndRace(GameMode.TimeTrial, 1.5f, 60, 1, 2);
        // The sums survive the restart: 1.5 + 2 = 3.5, 60 + 30 = 90, 1 + 1 = 2 and 2 + 1 = 3.
        Restart();
        Do("wait 0.1");
        EndRace(GameMode.TimeTrial, 2f, 30, 1, 1);
        Stats saved = Saved(GameMode.TimeTrial);
        Assert.Equal((1, GameMode.TimeTrial, 3.5f, 90, 2, 3), (saved.level, saved.inGame, saved.distanc, saved.time, saved.overtaks, saved.destroid));
        Assert.False(PlayerPrefs.HasKey("UserProgres_FreeRide"));
        Assert.False(PlayerPrefs.HasKey("UserProgres_Arcade"));
    }

    // The coins picked up are added once, with the reward total of a win.
    [Fact]
    public void PlayCoinsReachThePlayersCoinsOnceWithTheRewardOfAWin()
    {
        StartRace("FreeRide");
        ClearRoad();
        int coins = UserStats.coins;
        // A coin ahead of the car, then a sedan to hit, end the free ride in a win.
        Pickup(GameAssets.Coin, 0, 0);
        Do("hold UpArrow 3");
        Traffic(GameAssets.Sedan, Car.transform.position.x, 3.5f);
        // The reward total is the text between the first pair of double quotes on the Total line.
        string total = Line(Do("wait 4", "show"), "Canvas/CompleteWind/Rewards/TotalBox/Total").Split('"')[1];
        Do("click NextLevel", "wait 0.5");
        // Expected coins are the starting count plus the shown total plus 10 for the picked-up
        // coin, counted once after NextLevel.
        Assert.Equal(coins + int.Parse(total) + 10, PlayerPrefs.GetInt("CoinAmount"));
    }

    [Fact]
    public void TimeTrialProgresionReplacesNothingBeforeGenerateOrAfterClear()
    {
        Transform qwests = Loader.InGameSetings.Find("Qwests");
        TimeTrialProgresion progresion = qwests.GetComponent<TimeTrialProgresion>();
        (int, int, int)[] setUp = { (100, 0, 40), (100, 0, 30), (700, 3, 0), (700, 3, 0), (700, 3, 0) };
        // The quest parts keep their setup values both when Replace runs before
        // GenerateTimeDistanc and when it runs after Clear.
        progresion.Replace();
        progresion.GenerateTimeDistanc();
        progresion.Clear();
        progresion.Replace();
        Assert.Equal(setUp, CallTests.Parts(qwests.GetComponent<QwestSetings>().GetTimeTrialQwests()));
    }
}
