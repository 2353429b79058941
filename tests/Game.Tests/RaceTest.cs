using System;
using System.Globalization;
using System.Linq;
using GameStart;
using UnityEngine;

// Gameplay helpers: the player's car, an empty road, and traffic or pickups placed as SpawnMechanic places them.
public abstract class RaceTest : GameTest
{
    protected static PlayerCarControl Player => PlayerCarControl._Inst;
    protected static TraficCarControl Car => PlayerCarControl._Inst.getPlayerControler();
    protected static QwestManager Qwest => QwestManager.Instanc;
    protected static UiPopUpManager Popups => UiPopUpManager.Instanc;

    // No more spawning and no traffic or pickups left on the road.
    protected static void ClearRoad()
    {
        Find<SpawnMechanic>().enabled = false;
        Find<ObjSpawnManager>().enabled = false;
        foreach (string tag in new[] { "AI_Trafick", "PickUpItem" })
            foreach (GameObject item in GameObject.FindGameObjectsWithTag(tag)) { UnityEngine.Object.Destroy(item); }
        Do("wait 0.02");
    }

    protected static TraficCarControl Traffic(GameObject prefab, float x, float z, string tag = "AI_Trafick")
    {
        GameObject car = UnityEngine.Object.Instantiate(prefab);
        car.name = prefab.name;
        car.tag = tag;
        TraficCarControl control = car.GetComponent<TraficCarControl>();
        int lane = Enumerable.Range(0, GameAssets.Lanes.Length).OrderBy(i => Math.Abs(GameAssets.Lanes[i] - x)).First();
        control.UpdateNewPos(new Vector3(x, 0, z), lane);
        return control;
    }

    protected static GameObject Pickup(GameObject prefab, float x, float z)
    {
        GameObject item = UnityEngine.Object.Instantiate(prefab);
        item.name = prefab.name;
        item.tag = "PickUpItem";
        item.SendMessage("UpdateNewPos", new Vector3(x, 0, z));
        return item;
    }

    // Runs frames until the condition holds (at most the given seconds); true if it did.
    protected static bool Until(Func<bool> condition, float seconds)
    {
        for (float t = 0; t < seconds; t += Host.Step)
        {
            if (condition()) { return true; }
            Host.Frame();
        }
        return condition();
    }

    // The line of the screen that starts with the given path, "" if none.
    protected static string Line(string screen, string path) =>
        screen.Split('\n').Select(l => l.TrimEnd('\r')).FirstOrDefault(l => l.StartsWith(path)) ?? "";

    protected static float Fill(string screen, string path) =>
        float.Parse(Line(screen, path).Split(' ').Last(), CultureInfo.InvariantCulture);
}
