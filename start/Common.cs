// Parts of the start's scenes (not Unity) that both scenes hold: the analytics holder, the event
// system, the game manager, the camera and the settings window.
using System;
using InGame;
using UnityEngine;
using UnityEngine.UI;
using static GameStart.Build;

namespace GameStart
{
    public static class Common
    {
        public static void GoogleTraker()
        {
            GameObject traker = Obj("GoogleTraker");
            traker.AddComponent<Google.Traker>();
            Obj("Analytics", traker.transform).AddComponent<GoogleAnalyticsV4>();
        }

        public static void EventSystem()
        {
            Obj("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
        }

        public static GameObject GameManager()
        {
            GameObject manager = Obj("[GameManager]");
            manager.AddComponent<Loader>();
            manager.AddComponent<UserManager>().Set("SpeedParticle", Obj("SpeedParticle", manager.transform).AddComponent<ParticleSystem>())
                .Set("GameModStats", new[] { Stats(UserManager.GameMode.FreeRide), Stats(UserManager.GameMode.PoliceChase), Stats(UserManager.GameMode.Arcade), Stats(UserManager.GameMode.TimeTrial) });
            manager.AddComponent<QwestManager>().Set("TargetIndic", GameAssets.TargetIndicator);
            Obj("TileHolder", manager.transform);
            TileManager tiles = manager.AddComponent<TileManager>().Set("PointsOfInterest", GameAssets.PointsOfInterest).Set("Platforms", GameAssets.Platforms)
                .Set("FinishLine", GameAssets.FinishLine);
            tiles.RoadLinesPos = (float[])GameAssets.Lanes.Clone();
            manager.AddComponent<SpawnMechanic>().Set("TraficCars", new[] { GameAssets.Hatchback, GameAssets.Sedan, GameAssets.Truck })
                .Set("PicupObj", new[] { GameAssets.Coin, GameAssets.Nos }).Set("RoadLinesPos", GameAssets.Lanes.Clone()).Set("CarMarker", GameAssets.CarMarker).Set("SpawnDistanc", 25f);
            manager.AddComponent<ObjSpawnManager>();
            manager.AddComponent<SoundManager>()
                .Set("ButtonSound", Sound(SoundManager.soundType.Button, "Button", 0.2f)).Set("CoinSound", Sound(SoundManager.soundType.PickupCoins, "Coin", 0.3f))
                .Set("PikupSound", Sound(SoundManager.soundType.Pickup1, "Pickup", 0.4f))
                .Set("SoundFX", new System.Collections.Generic.List<SoundManager.soundCon> { Sound(SoundManager.soundType.WheelScid, "WheelScid", 0.8f), Sound(SoundManager.soundType.Crash, "Crash", 1f) })
                .Set("MenuSceneMussic", new SoundManager.musicCon(Clip("MenuMusic", 60), 0.5f)).Set("GamePlayMussic", new SoundManager.musicCon(Clip("GameplayMusic", 90), 0.5f))
                .Set("SoundBubble", GameAssets.SoundBubble);
            manager.AddComponent<CarSoundControler>().Set("EnganeSound", Sound(SoundManager.soundType.Engane, "Engane", 2f))
                .Set("TurboSound", Sound(SoundManager.soundType.Turbo, "Turbo", 1f)).Set("BoostSound", Sound(SoundManager.soundType.Boost, "Boost", 1.5f));
            return manager;
        }

        static UserManager.Stats Stats(UserManager.GameMode mode)
        {
            UserManager.Stats stats = new UserManager.Stats();
            stats.inGame = mode;
            return stats;
        }

        static SoundManager.soundCon Sound(SoundManager.soundType type, string clip, float seconds)
        {
            return new SoundManager.soundCon(type, Clip(clip, seconds), 0.8f);
        }

        public static GameObject Camera()
        {
            GameObject camera = Obj("Main Camera", null, new Vector3(0, 4, -8));
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            return camera;
        }

        // The settings window: its Navig tab (filled by the scene) and its Sound tab.
        public static UiSetingsWind SetingsWind(Transform wind, Action<Transform> navig)
        {
            UiSetingsWind setings = wind.gameObject.AddComponent<UiSetingsWind>();
            GameObject navigTab = Ui("Navig", wind);
            GameObject soundTab = Ui("Sound", wind);
            setings.Set("WindTabs", new[] { new UiSetingsWind.Set(UiSetingsWind.Tabs.Navig, navigTab), new UiSetingsWind.Set(UiSetingsWind.Tabs.Sound, soundTab) });
            Button("NavigTab", wind, () => setings.SetWindType(0));
            Button("SoundTab", wind, () => setings.SetWindType(1));
            navig(navigTab.transform);
            OnOff("SoundOnOff", soundTab.transform);
            OnOff("MusicOnOff", soundTab.transform);
            Level("SoundLevel", soundTab.transform, UiSliderExt.type.Sound);
            Level("MusicLevel", soundTab.transform, UiSliderExt.type.Music);
            return setings;
        }

        public static void LobbyNavig(Transform tab)
        {
            Button<UiButtonExt>("DeletAllSaves", tab, "DeletAllSaves");
            Button<UiButtonExt>("Exit", tab, "ExitApp");
        }

        static void OnOff(string name, Transform parent)
        {
            UiButtonExt button = Button<UiButtonExt>(name, parent, name);
            button.gameObject.AddComponent<UiButtonImg>().Set("ImgON", Sprite(name + "_On")).Set("ImgOff", Sprite(name + "_Off"));
        }

        static void Level(string name, Transform parent, UiSliderExt.type type)
        {
            GameObject level = Ui(name, parent);
            Slider slider = level.AddComponent<Slider>();
            slider.minValue = 0;
            slider.maxValue = 1;
            level.AddComponent<UiSliderExt>().Set("Slider", new UiSliderExt.exSlider(type, 0));
        }
    }
}
