/*
 * Fills every [ROFPath] property by reflection: it loads the named bytes asset through
 * AssetManager and constructs the property's type from that byte array.
 */
using System;
using System.Reflection;
using Framework.Asset;
using Framework.Utils.SingletonTemplate;
using UnityEngine;

namespace Framework.common
{
    public static class RofUtils
    {
        /// <summary>
        /// 为 type 的每个 [ROFPath] 属性读入对应的表（属性类型以表文件的字节构造）
        /// </summary>
        public static void SetRofValue(Type type, object target)
        {
            // Static properties are included too; for those, SetValue ignores target.
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
            foreach (var property in type.GetProperties(flags))
            {
                var path = property.GetCustomAttribute<ROFPathAttribute>();
                if (path == null) continue;
                var asset = MgrBase<AssetManager>.Instance.LoadAsset<TextAsset>("Rof/" + path.Name + ".bytes");
                // The property needs a setter, and its type needs a public constructor taking
                // byte[] (RofTable<T> has one). A missing asset passes null, which RofTable turns
                // into an empty table.
                property.SetValue(target, Activator.CreateInstance(property.PropertyType, new object[] { asset?.bytes }));
            }
        }
    }
}
