/*
 * Plays a book-opening animation in UI by driving each paper's shader progress: a cover flips
 * first, then a run of inner pages. Play resets the cover, returns any pooled inner pages, readies
 * one page beneath the cover and starts a coroutine. The coroutine launches the cover, waits
 * coverWaitDuration, then releases inner pages at times spread over spawnTotalDuration by an ease
 * curve. Each frame it also advances every launched page and retires it when its own duration runs
 * out. Inner pages come from a pool and go back to it; the cover is reused and only hidden.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Framework.GamePool;
using MintAnimation.Core;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;

public class BookAnimController : MonoBehaviour
{
    [Header("References")]
    public BookPaper paperPrefab;
    public BookPaper coverObject;
    public Transform paperContainer;

    [Header("Spawn Rhythm Control")]
    [Tooltip("内页发射的总耗时 (不包含封面的等待时间)。决定了刷刷刷的整体速度。")]
    public float spawnTotalDuration = 2f;
    [Tooltip("控制内页发射节奏的曲线类型。\n建议尝试: Linear(匀速), InQuad, OutQuad, InOutSine 等")]
    public MintEaseMethod spawnRhythmEase;

    [Header("Cover Settings")]
    [Tooltip("封面翻开后，等待多久才开始发射第一张内页 (秒)")]
    public float coverWaitDuration = 0.5f;
    [Tooltip("封面飞行时长")]
    public float coverDuration = 1.5f; // 稍微加长一点更优雅
    public AnimationCurve coverEase = AnimationCurve.EaseInOut(0,0,1,1);

    [Header("Inner Page Settings")]
    [Tooltip("内页数量")]
    public int pageCount = 10;
    [Tooltip("内页飞行时长 (单张纸从开始翻到飞走的时间)")]
    public float singlePageDuration = 0.8f;
    public AnimationCurve easeCurve = AnimationCurve.Linear(0,0,1,1);

    [Header("Shader Config")]
    public Vector2 startCorner = new Vector2(1, 0);
    /// <summary>
    /// startCorner, endTarget and expandFactor reach a paper only through BookPaper.Init, so
    /// runtime edits affect only papers initialized afterwards.
    /// </summary>
    public Vector2 endTarget = new Vector2(-1.5f, 1.5f);
    [Range(0f, 2f)]
    public float expandFactor = 1.0f;

    /// <summary>
    /// 计算总耗时 (供外部调用)
    /// </summary>
    public float TotalDuration => spawnTotalDuration + coverWaitDuration;

    // 对象池
    private MiniGameObjectPool<BookPaper> _pool;
    private Transform _poolHideContainer;

    private List<ActivePage> _activePages = new List<ActivePage>();
    private bool _isPlaying = false;
    /// <summary>
    /// The next inner page, already taken from the pool, set to progress 0 and placed under the
    /// other papers, waiting for launch; null when none is readied.
    /// </summary>
    private BookPaper _pendingPaper;

    /// <summary>
    /// 辅助类：记录每一页的实时状态
    /// </summary>
    private class ActivePage
    {
        public BookPaper Paper;
        public float Timer;         // 当前运行时间
        public bool IsCover;        // 是否是封面
        public float TotalDuration; // 独立的飞行时长
        public AnimationCurve Curve;// 独立的动画曲线
    }

    void Awake()
    {
        InitPool();

        if (coverObject != null)
        {
            coverObject.Init(expandFactor, startCorner, endTarget);
            coverObject.SetProgress(0f);
        }
    }

    private void InitPool()
    {
        // Guard so InitPool runs once; a second run would build another hidden container and pool.
        if (_pool != null) return;

        GameObject hideObj = new GameObject("Pool_Hide_Container");
        hideObj.transform.SetParent(transform);
        hideObj.SetActive(false);
        _poolHideContainer = hideObj.transform;

        // 【关键】创建显示用的容器并复制RectTransform属性
        if (paperContainer == null)
        {
            // Only when no container is assigned: a new RectTransform child takes the prefab's
            // anchors and pivot with zero position and size delta, so its layout follows the
            // prefab's anchoring.
            GameObject showObj = new GameObject("Paper_Active_Container");
            showObj.transform.SetParent(transform);

            RectTransform showRect = showObj.AddComponent<RectTransform>();

            // 如果有预制体模版，从预制体复制RectTransform属性
            if (paperPrefab != null)
            {
                RectTransform prefabRect = paperPrefab.GetComponent<RectTransform>();
                showRect.anchorMin = prefabRect.anchorMin;
                showRect.anchorMax = prefabRect.anchorMax;
                showRect.pivot = prefabRect.pivot;
                showRect.anchoredPosition = Vector2.zero;
                showRect.sizeDelta = Vector2.zero;
                showRect.localScale = Vector3.one;
            }

            paperContainer = showObj.transform;
        }

        _pool = new MiniGameObjectPool<BookPaper>();
        _pool.InitPool(paperPrefab, _poolHideContainer, paperContainer);
    }

    void OnDestroy()
    {
        if (_pool != null)
        {
            _pool.ReleasePool();
        }
    }

    public void Play()
    {
        if (paperPrefab == null) return;

        // Stopping the previous coroutine first keeps it from updating or retiring pages while
        // ClearAllPages empties the lists, so a repeated Play starts over.
        StopAllCoroutines();
        ClearAllPages();

        // 重置封面的位置及参数
        if (coverObject != null)
        {
            // The cover may have been hidden at the end of a previous run, so it is re-enabled,
            // reset to progress 0 and moved last among its siblings to draw on top.
            coverObject.gameObject.SetActive(true);
            coverObject.Init(expandFactor, startCorner, endTarget);
            coverObject.SetProgress(0f);
            // 确保封面在最上层
            coverObject.transform.SetAsLastSibling();
        }

        // 准备首页
        if (pageCount > 0)
        {
            PrepareNextPageBottom();
        }

        StartCoroutine(AnimateRoutine());
    }

    private void ClearAllPages()
    {
        // 清理所有正在飞的纸页（只清理内页，封面只是重置状态）
        foreach (var ap in _activePages)
        {
            // The cover is skipped because it is not a pooled object; Play re-initializes it
            // instead.
            if (ap.Paper != null && !ap.IsCover)
            {
                _pool.Destroy(ap.Paper);
            }
        }
        _activePages.Clear();

        // 也要清理准备中的首页
        if (_pendingPaper != null)
        {
            _pool.Destroy(_pendingPaper);
            _pendingPaper = null;
        }
    }

    private void PrepareNextPageBottom()
    {
        // Keeps at most one readied page; a second call before launch takes nothing more from the
        // pool.
        if (_pendingPaper != null)
            return; // 已经准备好了

        _pendingPaper = _pool.Create();
        // 【关键】将内页放到最底层,保证它们在背景层
        _pendingPaper.transform.SetAsFirstSibling();
        InitPaperData(_pendingPaper);
        _pendingPaper.SetProgress(0f);
    }

    private void InitPaperData(BookPaper paper)
    {
        paper.Init(expandFactor, startCorner, endTarget);

        // 【关键】重置 RectTransform 避免偏移累积
        RectTransform rt = paper.RectTransform;
        // Pooled pages are reused, so position, scale and rotation left from an earlier use are
        // reset here.
        rt.anchoredPosition = Vector2.zero;
        rt.localScale = Vector3.one;
        rt.localRotation = Quaternion.identity;
    }

    private IEnumerator AnimateRoutine()
    {
        _isPlaying = true;

        // One launch per inner page plus one for the cover if present; pageCount 10 with a cover
        // gives 11.
        int totalTasks = pageCount + (coverObject != null ? 1 : 0);
        int launchedCount = 0;

        bool coverLaunched = false;
        bool waitFinished = false;
        float waitTimer = 0f;

        // 【关键】计时器：记录内页是从什么时候开始发射的
        float innerPagesStartTime = 0f;
        int innerPageTotalCount = pageCount;
        // Runs until every launch is made and every launched page has finished, so the last page
        // completes its full flight before the coroutine ends.
        while (launchedCount < totalTasks || _activePages.Count > 0)
        {
            #region  1. 发射逻辑
            // The launch block runs once per frame, so if several trigger times pass within one
            // frame the pages go out on consecutive frames.
            if (launchedCount < totalTasks)
            {
                // A. 封面发射
                if (!coverLaunched)
                {
                    if (coverObject != null)
                    {
                        LaunchCover();
                        launchedCount++;
                    }
                    coverLaunched = true;
                }
                // B. 封面后摇
                else if (!waitFinished)
                {
                    // The wait counts deltaTime from the frame after the cover launch; inner pages
                    // are then timed against Time.time from the frame the wait ends.
                    waitTimer += Time.deltaTime;
                    if (waitTimer >= coverWaitDuration)
                    {
                        waitFinished = true;
                        // 【关键】标记内页发射正式开始
                        innerPagesStartTime = Time.time;
                    }
                }
                // C. 内页发射
                else
                {
                    // 计算当前是第几张内页
                    int currentInnerIndex = (coverObject != null) ? launchedCount - 1 : launchedCount;

                    // 1. 计算内页进度 (0.0 ~ 1.0)
                    float progress = 0f;
                    if (innerPageTotalCount > 1)
                    {
                        // launchedCount includes the cover, hence the minus one. Example:
                        // pageCount 10 with a cover, launchedCount 4 gives index 3 and progress
                        // 3/9 ≈ 0.333; with an ease returning its input and spawnTotalDuration 2,
                        // that page fires about 0.667 s after inner pages start.
                        progress = (float)currentInnerIndex / (innerPageTotalCount - 1);
                    }

                    // 2. 【核心】计算当前这张纸应该生生成于什么时间点
                    // 使用缓动函数获取该进度对应的“时间分配比例”
                    float timeOffset = MintEaseAction.GetEaseAction(spawnRhythmEase, progress);
                    // 将比例转换为具体的秒数
                    float triggerTime = timeOffset * spawnTotalDuration;

                    // 3. 检查时间：如果流逝的时间 >= 计算出来的触发时间，则发射
                    if ((Time.time - innerPagesStartTime) >= triggerTime)
                    {
                        LaunchPendingPaper();
                        launchedCount++;

                        // 发射后准备下一张
                        if (launchedCount < totalTasks)
                        {
                            PrepareNextPageBottom();
                        }
                    }
                }
            }
            #endregion

            #region  2. 动画更新
            for (int i = _activePages.Count - 1; i >= 0; i--)
            {
                var ap = _activePages[i];
                ap.Timer += Time.deltaTime;

                // 使用各自独立的参数计算进度
                float duration = ap.TotalDuration;
                // Progress is the timer over the page's own duration, clamped to 0..1, put through
                // its curve and doubled, so the shader sees 0 to 2; a linear curve, duration 0.8
                // and timer 0.4 give 1.0.
                float normT = Mathf.Clamp01(ap.Timer / duration);
                float timeProgress = ap.Curve.Evaluate(normT) * 2f; // 0 ~ 2

                if (ap.Paper != null) ap.Paper.SetProgress(timeProgress);

                // 生命周期结束
                if (ap.Timer >= duration)
                {
                    // A page is retired on the frame its timer reaches duration, after its final
                    // progress was written; removing at i works because the loop runs from the
                    // end.
                    if (ap.IsCover)
                    {
                        // 封面：只隐藏，不销毁 (因为只有一个，且要重复使用)
                        if (ap.Paper != null) ap.Paper.gameObject.SetActive(false);
                    }
                    else
                    {
                        // 内页：回收
                        if (ap.Paper != null) _pool.Destroy(ap.Paper);
                    }
                    _activePages.RemoveAt(i);
                }
            }
            #endregion

            yield return null;
        }

        _isPlaying = false;
        // No page is readied after the last launch, so this normally finds nothing left to return.
        if (_pendingPaper != null)
        {
            _pool.Destroy(_pendingPaper);
            _pendingPaper = null;
        }
    }

    private void LaunchCover()
    {
        _activePages.Add(new ActivePage
        {
            Paper = coverObject,
            Timer = 0f,
            IsCover = true,
            TotalDuration = coverDuration,
            Curve = coverEase
        });
    }

    private void LaunchPendingPaper()
    {
        if (_pendingPaper != null)
        {
            // 激活准备好的纸
            _activePages.Add(new ActivePage 
            { 
                Paper = _pendingPaper, 
                Timer = 0f,
                IsCover = false,
                TotalDuration = singlePageDuration,
                Curve = easeCurve
            });
            _pendingPaper = null;
        }
        else
        {
            // 兜底：如果没准备好，直接创建 (防止报错)
            BookPaper firstPage = _pool.Create();
            // 【关键】确保内页在背景层
            firstPage.transform.SetAsFirstSibling();
            // Fallback when nothing was readied: a page is taken from the pool, put under the
            // others and initialized here, then launched with the same settings.
            InitPaperData(firstPage);
            _activePages.Add(new ActivePage 
            { 
                Paper = firstPage, 
                Timer = 0f,
                IsCover = false,
                TotalDuration = singlePageDuration,
                Curve = easeCurve
            });
        }
    }
}
