// Stand-in for the game engine's API (UnityEngine): the screen, a fixed 1280x720 landscape.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }
}
