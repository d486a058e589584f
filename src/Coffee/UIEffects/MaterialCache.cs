/*
 * Shares one modified copy of a base material among all graphics that register under the same
 * hash, counting users so the copy is destroyed when the last one leaves. Register and Unregister
 * are called in pairs with the same hash.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Coffee.UIEffects
{
    public class MaterialCache
    {
        private class MaterialEntry
        {
            public Material material;
            public int referenceCount;

            public void Release()
            {
                if (material)
                {
                    Object.DestroyImmediate(material, false);
                }

                material = null;
            }
        }

        static System.Collections.Generic.Dictionary<Hash128, MaterialEntry> materialMap = new System.Collections.Generic.Dictionary<Hash128, MaterialEntry>();

        public static Material Register(Material baseMaterial, Hash128 hash, System.Action<Material, Graphic> onModifyMaterial, Graphic graphic)
        {
            // An invalid hash gets no copy and is not counted, and Unregister ignores it too, so
            // the pairing still holds.
            if (!hash.isValid) return null;

            MaterialEntry me;
            if (!materialMap.TryGetValue(hash, out me))
            {
                me = new MaterialEntry
                {
                    material = new Material(baseMaterial) { hideFlags = HideFlags.HideAndDontSave }
                };
                // The modify callback runs only when the hash is first seen, using the first
                // registrant's graphic; later registrants get that same material.
                onModifyMaterial(me.material, graphic);
                materialMap.Add(hash, me);
            }

            me.referenceCount++;
            return me.material;
        }

        /// <summary>
        /// Unregister the material (in pair with MonoBehaviour).
        /// </summary>
        public static void Unregister(Hash128 hash)
        {
            MaterialEntry me;
            if (!hash.isValid || !materialMap.TryGetValue(hash, out me)) return;
            // With two users the count goes from 2 to 1 and returns; the second call reaches 0,
            // destroys the copy and frees the hash.
            if (0 < --me.referenceCount) return;
            me.Release();
            materialMap.Remove(hash);
        }
    }
}
