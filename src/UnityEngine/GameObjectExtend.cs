/*
 * These pattern-match checks skip Unity's overloaded ==, so a destroyed component that is still
 * referenced counts as not null.
 */
using UnityEngine;

namespace UnityEngine
{
    public static class GameObjectExtend
    {
        public static bool IsNull(this Component component) => component is null;

        public static bool IsNotNull(this Component component) => component is not null;
    }
}
