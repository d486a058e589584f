/*
 * Drives a page-flip shader on this Image through a cloned material, turning one progress value
 * from 0 to 1 into pageCount successive flips. Awake clones the material and caches the property
 * IDs before InitializeVisuals runs, because every state update writes to that clone. While no
 * animation is running, Update redraws the book from manualProgress each frame. PlayFlipAnimation
 * instead eases progress from 0 to 1 over duration, then leaves manualProgress at 1. Each update
 * chooses the front, back and under textures and sets how far the current flip has turned.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 书本翻页动画控制器
/// 控制一本书的多页翻转动画
/// </summary>
[RequireComponent(typeof(Image))]
public class BookFlipController : MonoBehaviour
{
    [Header("Settings")]
    [Range(1, 50)] public int pageCount = 15; // 书的总页数
    [Range(0.1f, 5f)] public float duration = 2f; // 动画总时长
    public Vector2 startPoint = new Vector2(1, 0); // 翻页起始角
    public Vector2 bookAngle = new Vector2(10, 5); // 书本透视角度

    [Header("Resources")]
    public Texture2D coverTex;
    public Texture2D blankPageTex;
    public Texture2D targetPageTex;

    [Header("Debug Control")]
    [Range(0, 1)] public float manualProgress = 0f;
    public bool playOnStart = false;

    // 私有变量
    private Image _targetImage;
    private Material _matInstance;
    private float _currentProgress = 0f; // 0 ~ 1
    private bool _isPlaying = false;

    // Shader属性ID缓存
    private int _mainTexId, _backTexId, _underTexId, _amountId, _angleId, _bookRotId;

    void Awake()
    {
        _targetImage = GetComponent<Image>();
        // The clone keeps shader values off the shared material, and OnDestroy destroys it with
        // the object.
        _matInstance = Instantiate(_targetImage.material);
        _targetImage.material = _matInstance;

        _mainTexId = Shader.PropertyToID("_MainTex");
        _backTexId = Shader.PropertyToID("_BackTex");
        _underTexId = Shader.PropertyToID("_UnderTex");
        _amountId = Shader.PropertyToID("_Amount");
        _angleId = Shader.PropertyToID("_Angle");
        _bookRotId = Shader.PropertyToID("_BookRotation");

        InitializeVisuals();
    }

    void Start()
    {
        if (playOnStart) PlayFlipAnimation();
    }

    void Update()
    {
        // Skipping this during playback stops the slider value from overwriting the coroutine's
        // frames.
        if (!_isPlaying)
        {
            UpdateBookState(manualProgress);
        }
    }

    void OnDestroy()
    {
        Destroy(_matInstance);
    }

    public void PlayFlipAnimation()
    {
        // Calling this mid-animation restarts from zero rather than running two coroutines on the
        // same material.
        StopAllCoroutines();
        StartCoroutine(AnimateBook());
    }

    /// <summary>
    /// The loop can end with a t slightly below 1, so the final call forces the last frame to be
    /// fully flipped.
    /// </summary>
    IEnumerator AnimateBook()
    {
        _isPlaying = true;
        float timer = 0f;

        while (timer < duration)
        {
            timer += Time.deltaTime;
            // SmoothStep maps t to 3t²−2t³, so t = 0.25 gives 0.15625. With 15 pages, that is a
            // scaled value of 2.34: page 2, about one third turned.
            float t = Mathf.Clamp01(timer / duration);
            // 使用SmoothStep让翻页开始和结束都很慢
            float smoothT = Mathf.SmoothStep(0, 1, t);
            UpdateBookState(smoothT);
            yield return null;
        }

        UpdateBookState(1f);
        // Update redraws the manual progress while idle, so it is left at the finished state.
        manualProgress = 1f;
        _isPlaying = false;
        OnAnimationComplete();
    }

    void OnAnimationComplete()
    {
        Debug.Log("Book Flip Complete. Transition to Gameplay.");
    }

    /// <summary>
    /// 初始化Shader的静态属性
    /// </summary>
    void InitializeVisuals()
    {
        _matInstance.SetVector(_bookRotId, new Vector4(bookAngle.x, bookAngle.y, 0, 0));

        // A start corner in neither the bottom-right nor the top-right case keeps the 45 degree
        // default.
        float pageAngle = 45f; // 固定为45度，让翻页看起来更自然
        // The y checks split the right-side corners only; any start point with x ≤ 0.5 also keeps
        // 45.
        if (startPoint.x > 0.5f && startPoint.y < 0.5f)
        {
            pageAngle = 45f;  // 右下角到左上角的自然翻页角度
        }
        else if (startPoint.x > 0.5f && startPoint.y > 0.5f)
        {
            pageAngle = -45f; // 右上角到左下角的翻页角度
        }
        _matInstance.SetFloat(_angleId, pageAngle);

        UpdateBookState(0f);
    }

    /// <summary>
    /// 核心逻辑：根据总进度(0-1)计算当前应该显示哪两页，以及翻了多少
    /// </summary>
    public void UpdateBookState(float totalProgress)
    {
        // 确保Shader的静态属性保持设置
        _matInstance.SetVector(_bookRotId, new Vector4(bookAngle.x, bookAngle.y, 0, 0));

        // 1. 计算总翻页浮点值 (0 ~ pageCount)
        float scaledProgress = totalProgress * pageCount;

        // 2. 获取当前页索引 (0, 1, 2...)
        int pageIndex = Mathf.FloorToInt(scaledProgress);

        // 3. 获取当前页内的单次翻页进度 (0.0 -> 1.0)
        // 例如：从第0页翻到第1页是0.0->1.0，从第1页翻到第2页也是0.0->1.0
        float pageProgress = scaledProgress - pageIndex;

        // 4. 处理边界情况
        // 若在倒数第一页之后，锁定在最后
        if (pageIndex >= pageCount)
        {
            // A progress of exactly 1 with 15 pages gives index 15. This clamps it to page 14,
            // fully turned, instead of leaving the flip range.
            pageIndex = pageCount - 1;
            pageProgress = 1f;
        }

        Texture mainTex, backTex, underTex;

        // 封面->空白页的切换
        if (pageIndex == 0)
        {
            // The cover shows only on the first flip. With a single page, this branch wins over
            // the last-page branch below.
            mainTex = coverTex;
            backTex = blankPageTex;
            // 只有一页时封面下面就是目标页
            underTex = pageCount == 1 ? targetPageTex : blankPageTex;
        }
        // 倒数第二页->最后一页的切换
        else if (pageIndex == pageCount - 1)
        {
            // Only the final flip reveals the target page beneath the turning sheet.
            mainTex = blankPageTex;
            backTex = blankPageTex;
            underTex = targetPageTex;
        }
        // 中间的普通翻页
        else
        {
            mainTex = blankPageTex;
            backTex = blankPageTex;
            underTex = blankPageTex;
        }

        // 6. 传递给 Shader
        _matInstance.SetTexture(_mainTexId, mainTex);
        _matInstance.SetTexture(_backTexId, backTex);
        _matInstance.SetTexture(_underTexId, underTex);
        // Receives only the fraction within the current flip, for example 0.34 for a scaled value
        // of 2.34.
        _matInstance.SetFloat(_amountId, pageProgress);
    }
}
