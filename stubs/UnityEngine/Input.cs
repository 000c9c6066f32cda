// Stand-in for Unity's Input: the host sets the pointer and the key for each frame.
namespace UnityEngine
{
    public enum KeyCode { None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z }

    public static class Input
    {
        static bool wasPressed;

        /// <summary>Set by the host: the pointer's place and whether it is pressed in this frame.</summary>
        public static Vector3 mousePosition;
        public static bool pressed;

        /// <summary>Set by the host for one frame.</summary>
        public static KeyCode key;

        public static bool GetMouseButton(int button) => button == 0 && pressed;

        public static bool GetMouseButtonDown(int button) => button == 0 && pressed && !wasPressed;

        public static bool GetMouseButtonUp(int button) => button == 0 && !pressed && wasPressed;

        public static bool GetKeyDown(KeyCode keyCode) => keyCode != KeyCode.None && keyCode == key;

        internal static void EndFrame()
        {
            wasPressed = pressed;
            key = KeyCode.None;
        }
    }
}
