using UnityEngine;

namespace Framework.GamePool
{
    /// <summary>
    /// 不由 GamePoolManager 管理、由 MiniGameObjectPool 直接复用的对象
    /// </summary>
    public class NonePoolObject : MonoBehaviour
    {
    }
}
