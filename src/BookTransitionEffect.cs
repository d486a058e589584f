/*
 * Builds a stack of full-size UI Image pages under this RectTransform and animates a staggered
 * page flip by passing per-page progress, angle, width and tilt to a material each frame.
 * InitializePages must run before a play: it clears old children and materials, adds a bottom
 * target image, then adds pageCount flip pages, each with its own copy of the flip material. A
 * coroutine advances a global progress, scales the book in from 0.8, and then eases the tilt to
 * zero while holding the end progress. While idle, Update keeps redrawing at the held progress.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[RequireComponent(typeof(RectTransform))]
public class BookTransitionEffect : MonoBehaviour
{
    [Header("资源设置")]
    public Sprite coverSprite;      // 第 0 页背面
    public Sprite blankPageSprite;  // 其余页面背面
    public Sprite targetPageSprite; // 最底层显示的页面

    public Material flipMaterialSource; // 那个带有复杂变换算法的 Shader 材质
    
    [Header("参数控制")]
    [Range(5, 20)]
    public int pageCount = 8;
    public float flipSpeed = 1.5f;
    public Vector2 bookTilt = new Vector2(0.1f, -0.1f);
    public float flipDirectionAngle = 45f;

    public bool playOnStart = false;

    private RectTransform _rectTransform;
    private bool _isPlaying = false;
    private float _idleProgress = 0f; // 空闲时保持的进度：初始化后为 0，播放完为终点
    private List<Image> _pageImages = new List<Image>();
    /// <summary>
    /// Filled in creation order, so index i is page i and sets that page's lag in
    /// UpdatePagesShader.
    /// </summary>
    private List<Material> _pageMaterials = new List<Material>();

    void Awake() => _rectTransform = GetComponent<RectTransform>();

    void Start()
    {
        InitializePages();
        if (playOnStart) PlayTransition();
    }

    public void InitializePages()
    {
        // Clearing first keeps repeated calls from stacking extra pages and leaking material
        // copies.
        Cleanup();

        // 1. 创建底层
        CreatePage("TargetPage", targetPageSprite, -1);

        // 2. 创建翻动页
        for (int i = 0; i < pageCount; i++)
        {
            // Only page 0 shows the cover sprite.
            Sprite bSprite = (i == 0) ? coverSprite : blankPageSprite;
            CreatePage($"FlipPage_{i}", bSprite, i);
        }
        
        _idleProgress = 0f;
        // Pushes values at once, so every page starts at progress 0 before the first Update.
        UpdatePagesShader(0);
    }

    private void CreatePage(string name, Sprite sprite, int sortIndex)
    {
        GameObject go = new GameObject(name);
        // Passing false keeps local values, so the stretch anchors below fill the parent.
        go.transform.SetParent(transform, false);
        
        RectTransform rt = go.AddComponent<RectTransform>();
        rt.anchorMin = Vector2.zero;
        rt.anchorMax = Vector2.one;
        rt.offsetMin = Vector2.zero;
        rt.offsetMax = Vector2.zero;

        Image img = go.AddComponent<Image>();
        img.sprite = sprite;
        img.raycastTarget = false;

        if (sortIndex >= 0)
        {
            // 翻动页：赋予独立材质实例
            Material mat = new Material(flipMaterialSource);
            img.material = mat;
            
            _pageImages.Add(img);
            _pageMaterials.Add(mat);
            
            // Shader 里的背面贴图设置
            mat.SetTexture("_BackTex", blankPageSprite.texture);
        }
        else
        {
            // UI draws later siblings on top, so the target page sits behind every flip page.
            go.transform.SetAsFirstSibling();
        }
    }
    /// <summary>
    /// 执行翻页过渡特效
    /// </summary>
    public void PlayTransition()
    {
        // Stops a second coroutine from driving the same pages.
        if (_isPlaying) return;
        StartCoroutine(TransitionRoutine());
    }

    private System.Collections.IEnumerator TransitionRoutine()
    {
        _isPlaying = true;
        float progress = 0f;
        // 最后一页落后 (pageCount - 1) * 0.12，总进度到这里时每一页都翻到 1
        float endProgress = 1f + (pageCount - 1) * 0.12f;
        transform.localScale = Vector3.one * 0.8f; // 初始模拟缩小进场效果

        while (progress < endProgress)
        {
            // Progress depends on frame time: at flipSpeed 1.5 with 8 pages, reaching 1.84 takes
            // about 1.23 seconds.
            progress += Time.deltaTime * flipSpeed;

            // 只要动起来，就平滑还原到 1 倍大小
            if (progress < 0.5f)
            {
                // A Lerp factor of deltaTime times 5 only approaches 1, so the snap in the else
                // branch finishes the scale.
                transform.localScale = Vector3.Lerp(transform.localScale, Vector3.one, Time.deltaTime * 5f);
            }
            else
            {
                transform.localScale = Vector3.one; // 进场段结束时落到 1 倍大小
            }

            UpdatePagesShader(progress);
            yield return null;
        }

        // --- 翻页完成后的视角回正 ---
        // 约 1/3 秒内，让 bookTilt 从当前值线性归零
        float recoverT = 0f;
        Vector2 startTilt = bookTilt;
        while (recoverT < 1f)
        {
            recoverT += Time.deltaTime * 3f; // 3倍速回正
            // Writes the public field, so after a play the tilt stays zero for idle redraws and
            // later plays.
            bookTilt = Vector2.Lerp(startTilt, Vector2.zero, recoverT);
            
            // 强制再次刷新Shader以体现回正
            UpdatePagesShader(endProgress);
            yield return null;
        }

        Debug.Log("翻页完成");
        // Update reads this to hold the finished state.
        _idleProgress = endProgress;
        _isPlaying = false;
    }

    private void UpdatePagesShader(float globalProgress)
    {
        // Width is read on every call, so layout changes reach the shader.
        float rectWidth = _rectTransform.rect.width;
        for (int i = 0; i < _pageMaterials.Count; i++)
        {
            Material mat = _pageMaterials[i];
            // Skips materials that were destroyed but are still in the list.
            if (mat == null) continue;

            // 纸张间的物理相位差
            float staggerOffset = i * 0.12f; 
            // Each later page lags by 0.12. With pageCount 8, page 7 gets globalProgress minus
            // 0.84, so at the loop's end of 1.84 it receives 1.
            float finalProgress = globalProgress - staggerOffset; 

            mat.SetFloat("_Progress", finalProgress);
            mat.SetFloat("_Angle", flipDirectionAngle); // 将翻页方向角度传给 Shader
            
            mat.SetFloat("_Width", rectWidth);
            mat.SetFloat("_TiltX", bookTilt.x);
            mat.SetFloat("_TiltY", bookTilt.y);
        }
    }

    private void Cleanup()
    {
        // Also destroys the target page, which is not in either list.
        foreach (Transform child in transform) Destroy(child.gameObject);
        foreach (Material mat in _pageMaterials) if (mat != null) Destroy(mat);
        _pageImages.Clear();
        _pageMaterials.Clear();
    }

    /// <summary>
    /// Materials made with new Material are not freed with their GameObjects, so they are destroyed
    /// here.
    /// </summary>
    private void OnDestroy() => Cleanup();

    private void Update()
    {
        // 当不在播放状态时，保持起始状态或播放完的状态（只在有材质时刷新）
        if (!_isPlaying && _pageMaterials.Count > 0)
        {
            // While idle, every frame redraws the pages at the held progress: 0 before a play,
            // the end after one, so a finished flip stays open.
            UpdatePagesShader(_idleProgress);
        }
    }
}
