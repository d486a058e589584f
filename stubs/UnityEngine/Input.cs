// Stand-in for Unity's Input: a mouse that the host may move and press, no touches, gyroscope and acceleration at zero.
namespace UnityEngine
{
    public static class Input
    {
        /// <summary>Set by the host; the pointer stays where it was put.</summary>
        public static Vector3 mousePosition { get; set; }

        public static int touchCount => 0;

        public static Vector3 acceleration => Vector3.zero;

        public static Gyroscope gyro { get; } = new Gyroscope();

        /// <summary>No button is ever pressed: the host clicks buttons directly.</summary>
        public static bool GetMouseButtonDown(int button) => false;

        public static Touch GetTouch(int index) => throw new System.ArgumentException("Index out of bounds.");
    }

    public class Gyroscope
    {
        public bool enabled { get; set; }
        public float updateInterval { get; set; }
        public Vector3 gravity => Vector3.zero;
    }

    public struct Touch
    {
        public int fingerId { get; set; }
    }
}
