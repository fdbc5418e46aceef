// Stand-in for the UnityEngine library: Time, Input and Screen, fed by the stand-in's frame loop.
namespace UnityEngine
{
    public static class Time
    {
        internal static double sTime, sUnscaledTime;
        static float sDelta, sUnscaledDelta, sScale = 1f;

        public static float deltaTime { get { return sDelta; } }
        public static float time { get { return (float)sTime; } }
        public static float timeScale { get { return sScale; } set { sScale = value; } }

        internal static void Advance(float dt)
        {
            sUnscaledDelta = dt;
            sDelta = dt * sScale;
            sTime += sDelta;
            sUnscaledTime += dt;
        }

        internal static void Reset() { sTime = sUnscaledTime = 0; sDelta = sUnscaledDelta = 0; sScale = 1f; }
    }

    public static class Input
    {
        internal static bool sDown, sUp, sHeld, sKeyDown;
        static Vector3 sMouse = new Vector3(640, 360, 0);

        public static Vector3 mousePosition { get { return sMouse; } set { sMouse = value; } }
        /// <summary>
        /// Only button 0 is tracked here, so other buttons always give false, unlike Unity.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && sDown; }
        public static bool GetMouseButton(int button) { return button == 0 && sHeld; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && sUp; }
        /// <summary>A key or mouse button went down this frame.</summary>
        public static bool anyKeyDown { get { return sKeyDown || sDown; } }
        public static bool anyKey { get { return sKeyDown || sHeld; } }

        internal static void EndFrame() { sDown = sUp = sKeyDown = false; }
        internal static void Reset() { EndFrame(); sHeld = false; sMouse = new Vector3(640, 360, 0); }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720 at 96 dpi, unlike Unity, which reports the real screen.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
        public static float dpi { get { return 96f; } }
    }
}
