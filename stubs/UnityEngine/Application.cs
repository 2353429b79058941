// Stand-in for Unity's engine (not Unity): Application (a desktop player; Quit ends the run) and a 1280 x 720 Screen.
namespace UnityEngine
{
    public static class Application
    {
        public static bool isMobilePlatform => false;
        public static bool isEditor => false;
        public static void Quit() { Engine.quit = true; }
    }

    public static class Screen
    {
        public static int width => 1280;
        public static int height => 720;
    }
}
