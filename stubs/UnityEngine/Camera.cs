// Stand-in for Unity's Camera: plain projection arithmetic for a camera looking along +z.
namespace UnityEngine
{
    public enum CameraType
    {
        Game = 1
    }

    public sealed class Camera : Behaviour
    {
        /// <summary>
        /// Starts orthographic, where a new Unity camera starts in perspective.
        /// </summary>
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;

        /// <summary>World units per pixel at the given depth in front of the camera.</summary>
        private float UnitsPerPixel(float distance)
        {
            float halfHeight = orthographic ? orthographicSize : distance * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return halfHeight * 2f / Screen.height;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float upp = UnitsPerPixel(local.z);
            if (upp == 0) upp = 1;
            return new Vector3(local.x / upp + Screen.width * 0.5f, local.y / upp + Screen.height * 0.5f, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float upp = UnitsPerPixel(position.z);
            var local = new Vector3((position.x - Screen.width * 0.5f) * upp, (position.y - Screen.height * 0.5f) * upp, position.z);
            return transform.position + transform.rotation * local;
        }

    }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) =>
            cam == null ? new Vector2(worldPoint.x, worldPoint.y) : (Vector2)cam.WorldToScreenPoint(worldPoint);

        /// <summary>The screen point in the rect's local space, on the rect's plane.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 world = cam == null
                ? new Vector3(screenPoint.x, screenPoint.y, rect.position.z)
                : cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, rect.position.z - cam.transform.position.z));
            localPoint = rect.InverseTransformPoint(world);
            // Always true, where Unity returns false when the screen ray misses the rect's plane.
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out var local);
            return rect.rect.Contains(local);
        }
    }
}
