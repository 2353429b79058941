/*
 * Each test reaches a component directly rather than through the screen. It either takes the
 * component from objects the start has set up, such as the `Qwests` transform under
 * `Loader.InGameSetings` or the `GoogleTraker` object, or adds it to a new `GameObject`, then
 * calls its methods and checks what they leave. Because each test starts from a fresh boot of
 * `01_CarLoby`, tests that need scene objects first let time pass or start a race. C6 reads its
 * result from the tail of `Player.log`.
 */
using System.Collections.Generic;
using System.IO;
using InGame;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameStart.Build;
using static InGame.myClass;

// The calls C1-C6 of jobs.md, which have no screen of their own: made on the objects the start
// builds, or on the component put on a new object of the loaded scene.
public class CallTests : GameTest
{
    // Amount, min and sec of every part of the qwests.
    public static (int, int, int)[] Parts(qwest[] qwests)
    {
        // Parts are collected qwest by qwest, keeping each qwest's own order, so the result can be
        // compared as one ordered array.
        List<(int, int, int)> parts = new List<(int, int, int)>();
        foreach (qwest q in qwests) { foreach (item part in q.Parts) { parts.Add((part.Amount, part.min, part.sec)); } }
        return parts.ToArray();
    }

    [Fact]
    public void C1_TimeTrialProgresionPutsGeneratedDistancesAndTimesOnTheQwests()
    {
        Transform qwests = Loader.InGameSetings.Find("Qwests");
        TimeTrialProgresion progresion = qwests.GetComponent<TimeTrialProgresion>();
        // Traced through the rule below: part 2 gets 110 + 20 = 130, and its time is 23 s plus
        // 2·log10 2 ≈ 0.60 min ≈ 36 s, which gives 0:59. Part 4 gets 160 + 40 = 200, and its time
        // is 23 s plus 2·log10 4 ≈ 1.20 min ≈ 72 s, which gives 95 s, or 1:35.
        progresion.GenerateTimeDistanc();
        progresion.Replace();
        // Part n: the distance grows by 10 n over 100; the time is 23 s plus 2 log10(n) minutes (n = 0 keeps 23 s).
        Assert.Equal(new[] { (100, 0, 23), (110, 0, 23), (130, 0, 59), (160, 1, 20), (200, 1, 35) }, Parts(qwests.GetComponent<QwestSetings>().GetTimeTrialQwests()));
    }

    [Fact]
    public void C2_FontReplacerPutsTheNewFontOnEveryText()
    {
        // A short wait lets the lobby run first, so its texts exist when the replacer collects
        // them.
        Do("wait 0.1");
        fontReplacer replacer = new GameObject("Fonts").AddComponent<fontReplacer>();
        replacer.NewFont = new Font("Big");
        replacer.loadAllComponts();
        replacer.replaceFont();
        // On a first start only `UserProfile` shows, so `Garage/Name` checks that a text in a
        // window that is not open is replaced too.
        Text hidden = GameObject.Find("Canvas").transform.Find("Garage/Name").GetComponent<Text>();
        Assert.Same(replacer.NewFont, hidden.font);
        Assert.Same(replacer.NewFont, GameObject.Find("UserName").GetComponent<Text>().font);
    }

    [Fact]
    public void C3_CountingFuelStartsFullAndStaysWithinTheTank()
    {
        CountingFuel fuel = new GameObject("Fuel").AddComponent<CountingFuel>();
        Assert.Equal(100f, fuel._FuelMax());
        Assert.Equal(100f, fuel._FuelTotal());
        fuel._RemuveFuel(30);
        Assert.Equal(70f, fuel._FuelTotal());
        // Traced: the tank starts full at 100 and taking 30 leaves 70. Adding 50 then stops at the
        // maximum of 100 rather than reaching 120.
        fuel._AddFuel(50);
        Assert.Equal(100f, fuel._FuelTotal());
    }

    [Fact]
    public void C4_UiQwestItemShowsIconTimeAndProgressOrItsTargetsHitPoints()
    {
        // A race is started so that traffic cars tagged `AI_Trafick` exist for the second half of
        // the test.
        StartRace("FreeRide");
        GameObject box = new GameObject("QwestItem", typeof(RectTransform));
        Image bar = Image("Bar", box.transform);
        Image icon = Image("Icon", box.transform);
        Text time = Text("Time", box.transform);
        UiQwestItem qwestItem = box.AddComponent<UiQwestItem>().Set("QwestProgresBar", bar).Set("QwestIcon", icon).Set("QwestTime", time);
        Sprite sprite = Sprite("QwestIcon");

        qwestItem.SetQwestItem(sprite);
        qwestItem.UpdateQwestItem("01:30", 0.4f);
        Assert.Same(sprite, icon.sprite);
        Assert.Equal("01:30", time.text);
        Assert.Equal(0.4f, bar.fillAmount);

        GameObject car = GameObject.FindWithTag("AI_Trafick");
        // Forty damage leaves the hit points strictly between 0.1 and 0.9, and the later check
        // compares the bar with those exact hit points rather than with the 0.4 passed as
        // progress.
        car.SendMessage("Damaghe", 40f);
        float hitPoints = car.GetComponent<TraficCarControl>().GetHitpoints();
        Assert.InRange(hitPoints, 0.1f, 0.9f);
        // With a target, the bar shows the target's hit points instead of the given progress.
        qwestItem.SetQwestItem(sprite, car.transform);
        qwestItem.UpdateQwestItem("00:10", 0.4f);
        Assert.Equal(hitPoints, bar.fillAmount);
        Assert.Same(car.transform, qwestItem.ItemTarget());
    }

    [Fact]
    public void C5_VersionLabelShowsFor20Seconds()
    {
        // At 19.4 s after the boot the label is still drawn, and by 20.4 s it is gone, which
        // brackets the 20 s.
        Do("wait 19.4");
        Assert.Contains("Version 1.0", GUI.Labels);
        Do("wait 1");
        Assert.DoesNotContain("Version 1.0", GUI.Labels);
    }

    static string LogSince(long start)
    {
        // The file is shared for read, write and delete so it can be opened while the game may
        // still hold it for writing. Seeking to `start` returns only text logged after that
        // offset.
        using (FileStream file = new FileStream("Player.log", FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
        {
            file.Seek(start, SeekOrigin.Begin);
            return new StreamReader(file).ReadToEnd();
        }
    }

    [Fact]
    public void C6_TrakerReachesTheAnalytics()
    {
        Do("wait 0.1");
        // The log's length is taken before the calls, so lines logged earlier cannot satisfy the
        // checks.
        long start = new FileInfo("Player.log").Length;
        Google.Traker traker = GameObject.Find("GoogleTraker").GetComponent<Google.Traker>();
        traker.LogScreen("Shop");
        traker.LogEvent("MENU", "Opened Shop", "label", 3);
        string log = LogSince(start);
        Assert.Contains("Analytics screen: Shop", log);
        Assert.Contains("Analytics event: MENU / Opened Shop / label / 3", log);
    }
}
