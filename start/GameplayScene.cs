// Scene 02_Gameplay of the start (not Unity): the objects, fields and button listeners that the
// gameplay scripts look up, as the scene file would hold them.
using UnityEngine;
using UnityEngine.UI;
using static GameStart.Build;

namespace GameStart
{
    public static class GameplayScene
    {
        public static void Build()
        {
            Common.GoogleTraker();
            Common.EventSystem();
            Common.GameManager();
            // The rig follows the player; the camera in it pulls back while a boost runs.
            GameObject rig = Obj("CameraRig");
            rig.AddComponent<CameraControler>();
            GameObject camera = Common.Camera();
            camera.transform.SetParent(rig.transform);
            camera.AddComponent<CameraInEfx>();

            GameObject canvas = Obj("Canvas");
            canvas.AddComponent<Canvas>();
            Hud(Ui("HUD", canvas.transform).transform);

            GameObject controls = Ui("Controls", canvas.transform);
            Button<UiCarControlButtons>("Left", controls.transform, "LEFT", "CarControle", "_ControleCar");
            Button<UiCarControlButtons>("Right", controls.transform, "RIGHT", "CarControle", "_ControleCar");
            Button<UiActionButtonEx>("Gas", controls.transform, "ACCELERATE");
            Button<UiActionButtonEx>("Brake", controls.transform, "BRAKE");
            Button<UiActionButtonEx>("Boost", controls.transform, "BOOST");

            GameObject buttons = Ui("Buttons", canvas.transform);
            Button<UiButtonExt>("Pause", buttons.transform, "PauseGame");
            Button<UiButtonExt>("Setings", buttons.transform, "OpenSettings");
            Button<UiButtonExt>("Siren", buttons.transform, "CarSignall");

            GameObject start = Popup("StartWind", canvas.transform);
            GameObject info = Ui("Info", start.transform);
            Text count = Text("Count", start.transform);
            count.gameObject.AddComponent<Animation>();
            start.AddComponent<UiStarGameWind>().Set("InfoRect", info.transform).Set("InfoTitle", Text("Title", info.transform))
                .Set("InfoMesage", Text("Mesage", info.transform)).Set("CountRect", count.transform);
            Text("Hint", info.transform, "Press Space to start");

            GameObject setings = Popup("SetingsWind", canvas.transform);
            UiSetingsWind setingsWind = null;
            setingsWind = Common.SetingsWind(setings.transform, tab => {
                Button<UiButtonExt>("Reload", tab, "Reload");
                Button<UiButtonExt>("Lobby", tab, "OpenLobby");
                Button("Close", tab, () => setingsWind.CloseWind());
            });

            GameObject gameOver = Popup("GameOverWind", canvas.transform);
            GameObject crash = Ui("Crash", gameOver.transform);
            Text("Mesage", crash.transform, "Your car is wrecked. Press Space");
            GameObject over = Ui("Over", gameOver.transform);
            Text("Mesage", over.transform, "Game over");
            UiGameOver gameOverWind = gameOver.AddComponent<UiGameOver>();
            gameOverWind.Set("CarCrashWind", crash).Set("GameOverWind", over).Set("CoinsTextComp", Text("Coins", over.transform));
            Button("Restart", over.transform, gameOverWind.RestartScene);
            Button<UiButtonExt>("Lobby", over.transform, "OpenLobby");

            GameObject complete = Popup("CompleteWind", canvas.transform);
            complete.AddComponent<UiCompletedWind>().Set("DistancTextComp", Text("Distanc", complete.transform))
                .Set("ScoreTextComp", Text("Score", complete.transform)).Set("CointTextComp", Text("Coins", complete.transform));
            GameObject rewards = Ui("Rewards", complete.transform);
            complete.AddComponent<UiComRezult>().Set("rDistanc", Text("Distanc", rewards.transform)).Set("rOvertake", Text("Overtake", rewards.transform))
                .Set("rHighSpeed", Text("HighSpeed", rewards.transform)).Set("rMissin", Text("Missin", rewards.transform))
                .Set("cDistanc", Reward("DistancCoins", rewards.transform)).Set("cOvertake", Reward("OvertakeCoins", rewards.transform))
                .Set("cHighSpeed", Reward("HighSpeedCoins", rewards.transform)).Set("cMissin", Reward("MissinCoins", rewards.transform))
                .Set("Total", Reward("Total", rewards.transform)).Set("iconImageComp", Image("ModeIcon", complete.transform))
                .Set("FreeRideIcon", Sprite("FreeRideIcon")).Set("TimeTrialIcon", Sprite("TimeTrialIcon")).Set("ArcadeIcon", Sprite("ArcadeIcon"));
            Button<UiButtonExt>("NextLevel", complete.transform, "NextLevel");
            Button<UiButtonExt>("Lobby", complete.transform, "OpenLobby");

            canvas.AddComponent<UiPopUpManager>().Set("AllWindList", new System.Collections.Generic.List<UiPopUpManager.UiWind> {
                new UiPopUpManager.UiWind(UiPopUpManager.Wind.Start, start, false),
                new UiPopUpManager.UiWind(UiPopUpManager.Wind.Setings, setings, false),
                new UiPopUpManager.UiWind(UiPopUpManager.Wind.GameOver, gameOver, false),
                new UiPopUpManager.UiWind(UiPopUpManager.Wind.Complete, complete, false) });
        }

        static void Hud(Transform hud)
        {
            GameObject speed = Ui("Speed", hud);
            Sprite[] digits = new Sprite[10];
            for (int i = 0; i < 10; i++) { digits[i] = Sprite("Digit_" + i); }
            speed.AddComponent<UiSpeedIndicator>().Set("speedProgresBar", Image("Rpm", speed.transform, "RpmBar").transform)
                .Set("digitImg3", Image("Digit3", speed.transform)).Set("digitImg2", Image("Digit2", speed.transform)).Set("digitImg1", Image("Digit1", speed.transform))
                .Set("AllDigits", digits).Set("OverDriveIndic", Image("OverDrive", speed.transform, "OverDrive")).Set("GearTextComp", Text("Gear", speed.transform))
                .Set("imgKMH", Sprite("Kmh")).Set("imgMPH", Sprite("Mph"));

            Image hitPoints = Image("HitPoints", hud, "HitPointBar");
            hitPoints.gameObject.AddComponent<UiHitPointIndicator>().Set("imgComp", hitPoints);

            GameObject scoreBox = Ui("ScoreBox", hud);
            Text distanc = Text("Distanc", scoreBox.transform);
            distanc.gameObject.AddComponent<UiDistanc>().Set("TextComp", distanc);
            Text score = Text("Score", scoreBox.transform);
            score.gameObject.AddComponent<UiScore>().Set("TextComp", score);
            scoreBox.AddComponent<UiScoreBox>().Set("UserScors", new[] {
                new UiScoreBox.uiRect(true, UiScoreBox.type.Distanc, (RectTransform)distanc.transform),
                new UiScoreBox.uiRect(true, UiScoreBox.type.ScorePoints, (RectTransform)score.transform) });

            GameObject hint = Ui("HintBox", hud);
            hint.AddComponent<UiHintBox>().Set("ResultTextBox", Text("Result", hint.transform));
            Text mode = Text("ModText", hud);
            mode.gameObject.AddComponent<UiModText>().Set("TextComp", mode);
            Image turbo = Image("Turbo", hud, "TurboBar");
            turbo.gameObject.AddComponent<UiTurboIndic>();
            Image boost = Image("Boost", hud, "BoostBar");
            boost.gameObject.AddComponent<UIBoostIndic>().Set("ImgComp", boost).Set("CountNrComp", Text("Count", boost.transform));

            // UiTimeTrialPos starts before UiGameModePanel closes its panel.
            GameObject panel = Ui("TimeTrialPanel", hud);
            GameObject chekPointWind = Ui("ChekPointWind", panel.transform);
            chekPointWind.AddComponent<Animation>();
            UiChekPoint chekPoint = chekPointWind.AddComponent<UiChekPoint>();
            chekPoint.Set("cpTitle", Text("Title", chekPointWind.transform)).Set("cpMesage", Text("Mesage", chekPointWind.transform))
                .Set("AnimatComp", chekPointWind.GetComponent<Animation>());
            Button("Close", chekPointWind.transform, chekPoint.CloseWind);
            chekPointWind.SetActive(false);
            panel.AddComponent<UiTimeTrialPos>().Set("UserIcon", Image("UserIcon", panel.transform, "UserIcon").transform)
                .Set("DistancLine", Ui("DistancLine", panel.transform, 400, 10).transform).Set("ChekPointWind", chekPoint)
                .Set("ChekPoint", GameAssets.ChekPoint).Set("cpTrueImg", Sprite("ChekPointTrue")).Set("cpFalseImg", Sprite("ChekPointFalse"));
            Ui("GameModePanel", hud).AddComponent<UiGameModePanel>().Set("TimeTrialPanel", panel.transform);
        }

        // A popup window starts closed; UiPopUpManager opens it.
        static GameObject Popup(string name, Transform parent)
        {
            GameObject wind = Ui(name, parent);
            wind.SetActive(false);
            return wind;
        }

        // A reward count inside its own animated box (UiComRezult plays the box's animation).
        static Text Reward(string name, Transform parent)
        {
            GameObject box = Ui(name + "Box", parent);
            box.AddComponent<Animation>();
            return Text(name, box.transform);
        }
    }
}
