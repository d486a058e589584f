/*
 * Keeps an inspector-filled list that pairs camera types with Camera components, and exposes the
 * first object to wake as the static Instance; any later CameraGroup destroys its own GameObject
 * in Awake. Both lookups scan the list in order, so with duplicate types the first entry wins, and
 * a missing type gives null or false.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Framework.Utils
{
    [Serializable]
    public class CameraNode
    {
        public CameraType Type;
        public Camera Camera;
    }

    public class CameraGroup : MonoBehaviour
    {
        /// <summary>
        /// Stays null until some CameraGroup has run Awake.
        /// </summary>
        private static CameraGroup _instance;
        public static CameraGroup Instance => _instance;

        [SerializeField] private List<CameraNode> Cameras;

        private void Awake()
        {
            if (_instance != null)
            {
                Destroy(gameObject);
                return;
            }

            _instance = this;
        }

        public Camera GetCamera(CameraType type)
        {
            var count = Cameras.Count;

            for (var i = 0; i < count; i++)
            {
                var item = Cameras[i];
                if (item.Type.Equals(type))
                {
                    return item.Camera;
                }
            }

            return null;
        }

        public bool HasCamera(CameraType type)
        {
            var count = Cameras.Count;

            for (var i = 0; i < count; i++)
            {
                var item = Cameras[i];
                if (item.Type.Equals(type))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
