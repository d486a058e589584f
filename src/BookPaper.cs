/*
 * Drives one paper's flip effect through its own material copy. Init clones the Image material on
 * its first call, then writes the expand factor, corner, target and rect size and resets progress
 * to 0; SetProgress afterwards changes only progress. OnDestroy destroys the clone.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class BookPaper : MonoBehaviour
{
    // 静态ID缓存，避免每帧查找，提升性能
    static readonly int ProgressId = Shader.PropertyToID("_Progress");
    static readonly int CornerPosId = Shader.PropertyToID("_CornerPos");
    static readonly int TargetPosId = Shader.PropertyToID("_TargetPos");
    static readonly int RectSizeId = Shader.PropertyToID("_RectSize");
    static readonly int ExpandFactorId = Shader.PropertyToID("_ExpandFactor");

    private Image _image;
    private RectTransform _rectTransform;
    private Material _matInstance;

    public RectTransform RectTransform => _rectTransform;
    public bool IsInitialized { get; private set; } = false;

    public void Init(float expandFactor, Vector2 cornerPos, Vector2 targetPos)
    {
        // Only the first call caches components and clones the material, so each paper keeps its
        // own shader values; later calls reuse the clone and just rewrite parameters.
        if (!IsInitialized)
        {
            _image = GetComponent<Image>();
            _rectTransform = GetComponent<RectTransform>();

            // 获取材质实例
            _matInstance = Instantiate(_image.material);
            _image.material = _matInstance;

            // 注意：不在这里修改Pivot，由外部管理
            IsInitialized = true;
        }

        // 更新参数 (Pivot 由外部管理)
        _matInstance.SetFloat(ExpandFactorId, expandFactor);
        _matInstance.SetVector(CornerPosId, cornerPos);
        _matInstance.SetVector(TargetPosId, targetPos);

        // 更新数据
        UpdateRectSize();

        // 重置状态
        SetProgress(0f);
    }

    public void UpdateRectSize()
    {
        // Rect size is sent only here and during Init, so a later size change needs another call.
        if (_rectTransform == null || _matInstance == null) return;
        Rect r = _rectTransform.rect;
        _matInstance.SetVector(RectSizeId, new Vector4(r.width, r.height, 0, 0));
    }

    public void SetProgress(float progress)
    {
        // Before Init the clone is still null, so this does nothing.
        _matInstance?.SetFloat(ProgressId, progress);
    }

    void OnDestroy()
    {
        // 克隆的材质随纸张一起销毁
        if (_matInstance != null) Destroy(_matInstance);
    }
}
