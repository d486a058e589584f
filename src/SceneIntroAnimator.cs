using UnityEngine;

/// <summary>
/// 场景开场动画
/// </summary>
public class SceneIntroAnimator : MonoBehaviour
{
}
