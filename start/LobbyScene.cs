// Scene 01_CarLoby of the start (not Unity): the objects, fields and button listeners that the
// lobby's scripts look up, as the scene file would hold them.
using InGame;
using UnityEngine;
using UnityEngine.UI;
using static GameStart.Build;

namespace GameStart
{
    public static class LobbyScene
    {
        /// <summary>
        /// Runs as the 01_CarLoby builder that Program.Setup registers. Engine.Load calls it with
        /// waking held back, so no component added here gets Awake or OnEnable until Build returns
        /// and every Set below has run. The order of creation is also the order of the scene roots.
        /// </summary>
        public static void Build()
        {
            Common.GoogleTraker();
            Common.EventSystem();
            Common.GameManager();
            Common.Camera();

            GameObject garage = Obj("Garage");
            // Platform is a child of the Garage root, so a scene unload, which kills only
            // parentless objects, takes it along with its parent.
            garage.AddComponent<SelectCar>().Set("Platform", Obj("Platform", garage.transform));
            Obj("Version").AddComponent<VersionNumber>().Set("VersionName", "Version 1.0").Set("font", new Font("VersionFont"));

            GameObject canvas = Obj("Canvas");
            // Program.Show walks a root that has a Canvas as UI, printing paths such as
            // Canvas/TopBar/PlayMode. Roots without a Canvas are listed only by their tagged
            // objects.
            canvas.AddComponent<Canvas>();
            LobbyNavigatation navigation = canvas.AddComponent<LobbyNavigatation>();

            GameObject bar = Ui("TopBar", canvas.transform);
            bar.AddComponent<UiUserProfile>().Set("UserName", Text("UserName", bar.transform));
            Button<UiButtonExt_Lobby>("PlayMode", bar.transform, "Wind_PlayMode");
            // A typed `click Garage` reaches this button because Program.Find looks only at active
            // objects that carry a Button. The Garage window shares the name but is skipped while
            // it is closed.
            Button<UiButtonExt_Lobby>("Garage", bar.transform, "Wind_Garage");
            Button<UiButtonExt_Lobby>("Setings", bar.transform, "Wind_Setings");
            Button<UiButtonExt_Lobby>("Profile", bar.transform, "Wind_Profile");

            // Each Window is created inactive, so its buttons and inputs cannot be clicked, typed
            // into or shown until LobbyNavigatation activates it; Find and Show both skip inactive
            // objects.
            RectTransform raceMode = Window("RaceMode", canvas.transform);
            Mode(raceMode, "FreeRide", UserManager.GameMode.FreeRide, "Drive free and collect coins.");
            Mode(raceMode, "PoliceChase", UserManager.GameMode.PoliceChase, "Chase and stop the racer.");
            Mode(raceMode, "TimeTrial", UserManager.GameMode.TimeTrial, "Beat the clock to each checkpoint.");
            Mode(raceMode, "Arcade", UserManager.GameMode.Arcade, "Destroy the marked cars.");

            RectTransform garageWind = Window("Garage", canvas.transform);
            UiGarageCarInfo info = garageWind.gameObject.AddComponent<UiGarageCarInfo>();
            info.Set("NameComp", Text("Name", garageWind)).Set("PriceComp", Text("Price", garageWind));
            Button<UiButtonExt>("Left", garageWind, "CarSwitchLeft");
            Button<UiButtonExt>("Right", garageWind, "CarSwitchRight");
            info.Set("PlayButton", Button<UiButtonExt>("Play", garageWind, "StartGame").gameObject);
            // Buy is wired straight to info.BuyCar, while Play names an action for its
            // UiButtonExt. Both are handed to info as GameObjects, not as Buttons.
            info.Set("BuyButton", Button("Buy", garageWind, info.BuyCar).gameObject);
            Button<UiButtonExt_Lobby>("ProfileTab", garageWind, "Garage_Profile");
            Button<UiButtonExt_Lobby>("StyleTab", garageWind, "Garage_Style");
            GameObject properties = Ui("Properties", garageWind);
            info.Set("PropertiesBox", properties).Set("HitPointBar", Image("HitPoints", properties.transform, "Bar")).Set("AxelerBar", Image("Axeleration", properties.transform, "Bar"))
                .Set("Agility", Image("Agility", properties.transform, "Bar")).Set("Boost", Image("Boost", properties.transform, "Bar")).Set("Turbo", Image("Turbo", properties.transform, "Bar"));
            GameObject style = Ui("Style", garageWind);
            info.Set("StyleBox", style);
            UiCarColors colors = style.AddComponent<UiCarColors>();
            // This makes four colour boxes, Color_0 to Color_3. ColorRect is filled in loop order,
            // so ColorRect[i] is the box named Color_i; for example, i = 2 gives Color_2 at
            // ColorRect[2].
            for (int i = 0; i < 4; i++)
            {
                GameObject color = Ui("Color_" + i, style.transform);
                color.AddComponent<Image>().sprite = Sprite("ColorBox");
                // The UiCarColorBox is added while the listener argument is built, after the
                // Button, and its setCarColor becomes the only listener this code gives that
                // Button.
                color.AddComponent<Button>().onClick.AddListener(color.AddComponent<UiCarColorBox>().setCarColor);
                colors.ColorRect.Add((RectTransform)color.transform);
            }

            RectTransform options = Window("Options", canvas.transform);
            Common.SetingsWind(options, Common.LobbyNavig);

            RectTransform profile = Window("UserProfile", canvas.transform);
            GameObject input = Ui("Name", profile);
            // The InputField sits on the child Name of the UserProfile window, so `type Name Ann`
            // reaches it only while that window is open.
            profile.gameObject.AddComponent<UiUserProfileBox>().Set("Input", input.AddComponent<InputField>());
            Button<UiButtonExt_Lobby>("Save", profile, "SaveProfile");

            // This is set last, once all four windows exist. LobbyWind pairs each lobby value with
            // its window and startWind picks RaceMode. Because waking waits for Build to end,
            // LobbyNavigatation has both values before its Awake.
            navigation.Set("startWind", LobbyNavigatation.lobby.RaceMode).Set("LobyWind", new[] {
                new LobbyNavigatation.Wind(LobbyNavigatation.lobby.RaceMode, raceMode),
                new LobbyNavigatation.Wind(LobbyNavigatation.lobby.Garage, garageWind),
                new LobbyNavigatation.Wind(LobbyNavigatation.lobby.Options, options),
                new LobbyNavigatation.Wind(LobbyNavigatation.lobby.UserProfile, profile) });
        }

        // Lobby windows start closed; LobbyNavigatation opens one.
        static RectTransform Window(string name, Transform parent)
        {
            GameObject wind = Ui(name, parent);
            wind.SetActive(false);
            return (RectTransform)wind.transform;
        }

        /// <summary>
        /// Adds a mode button and a sibling stats panel that get the same mode value. For TimeTrial
        /// this gives a button TimeTrial with action Mode_TimeTrial and a panel TimeTrialStats. The
        /// panel holds a Description text and a Holder child with Level, Distanc, Time and Destroid
        /// texts.
        /// </summary>
        static void Mode(Transform parent, string name, UserManager.GameMode mode, string description)
        {
            Button<UiButtonExt_Lobby>(name, parent, "Mode_" + name).Set("GameMode", mode);
            GameObject stats = Ui(name + "Stats", parent);
            GameObject holder = Ui("Holder", stats.transform);
            stats.AddComponent<UiGameMode_Stats>().Set("Holder", holder).Set("GameModeDescription", description).Set("thisGameMode", mode)
                .Set("DescriptionComp", Text("Description", stats.transform)).Set("LevelComp", Text("Level", holder.transform))
                .Set("DistancComp", Text("Distanc", holder.transform)).Set("TimeComp", Text("Time", holder.transform))
                .Set("DestroidCarsComp", Text("Destroid", holder.transform));
        }
    }
}
