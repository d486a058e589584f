/*
 * Gives each ScriptableObject type T one lazy instance: the first read of Instance loads the asset
 * named after T from Config/ScriptObject/, or else creates a blank one in memory. Each T has its
 * own static field.
 */
using Framework.Asset;
using Framework.Utils.SingletonTemplate;
using UnityEngine;

/// <summary>
/// 单例化ScriptableObject。</br>
/// 注意：资源从 Config/ScriptObject/ 下按类名加载，资源名要与类名相同。</br>
/// 找不到资源时会创建一个新的实例。
/// </summary>
/// <typeparam name="T"></typeparam>
public class SingleScriptableObject<T> : ScriptableObject where T : ScriptableObject
{
    private static T instance;
    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = MgrBase<AssetManager>.Instance.LoadAsset<T>("Config/ScriptObject/" + typeof(T).Name);
            }

            if (instance == null)
            {
                instance = CreateInstance<T>();
            }

            return instance;
        }
    }

}
