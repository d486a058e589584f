// Stand-in for Unity's Input: a mouse that the host may move and press, no touches, gyroscope and acceleration at zero unless the host moves the device.
namespace UnityEngine
{
    public static class Input
    {
        /// <summary>Set by the host; the pointer stays where it was put.</summary>
        public static Vector3 mousePosition { get; set; }

        /// <summary>Zero (the device lies still) unless the host moves it.</summary>
        public static Vector3 acceleration { get; set; }

        public static Gyroscope gyro { get; } = new Gyroscope();

        private static int _pressedButton = -1;
        private static int _pressFrame = -1;

        /// <summary>The device lies still and no button is down again in a fresh world.</summary>
        static Input() => EngineLoop.OnReset += () =>
        {
            _pressFrame = -1;
            acceleration = Vector3.zero;
            gyro.gravity = Vector3.zero;
        };

        /// <summary>The host presses a mouse button: GetMouseButtonDown reports it during the next frame.</summary>
        public static void PressMouseButton(int button)
        {
            _pressedButton = button;
            _pressFrame = Time.frameCount + 1;
        }

        public static bool GetMouseButtonDown(int button) => button == _pressedButton && Time.frameCount == _pressFrame;

        public static Touch GetTouch(int index) => throw new System.ArgumentException("Index out of bounds.");
    }

    public class Gyroscope
    {
        public bool enabled { get; set; }
        public float updateInterval { get; set; }
        /// <summary>Zero (the device lies still) unless the host tilts it.</summary>
        public Vector3 gravity { get; set; }
    }

    public struct Touch
    {
        public int fingerId { get; }
    }
}
