// Stand-in for Unity's Input: a mouse that the host may move and press, no touches, gyroscope and acceleration at zero unless the host moves the device.
namespace UnityEngine
{
    public static class Input
    {
        /// <summary>Set by the host; the pointer stays where it was put.</summary>
        public static Vector3 mousePosition { get; set; }

        public static int touchCount => 0;

        /// <summary>Zero (the device lies still) unless the host moves it.</summary>
        public static Vector3 acceleration { get; set; }

        public static Gyroscope gyro { get; } = new Gyroscope();

        /// <summary>No button is ever pressed: the host clicks buttons directly.</summary>
        public static bool GetMouseButtonDown(int button) => false;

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
        public int fingerId { get; set; }
    }
}
