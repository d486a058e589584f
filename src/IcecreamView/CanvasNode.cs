using UnityEngine;

namespace IcecreamView
{
    /// <summary>
    /// 界面画布节点：控制器把界面创建在它下面
    /// </summary>
    public class CanvasNode : MonoBehaviour
    {
    }
}
