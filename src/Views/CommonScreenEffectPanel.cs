/*
 * While the panel is open, each left mouse press takes a UIParticle from the pool, places it at
 * the press point, plays it and returns it to the pool after a 0.5 timer. A UI event starts the
 * screen flicker animation, with the loop count taken from its argument. Opening the panel stops
 * the success and failure particles and the flicker.
 */
using StateSystem.Loader;
using Coffee.UIExtensions;
using Cysharp.Threading.Tasks;
using Framework.GamePool;
using Framework.Timer;
using Framework.UI;
using Framework.Utils;
using Framework.Utils.SingletonTemplate;
using Framework.Utils.UITools.CommonScroll.ScrollView;
using Game;
using JetBrains.Annotations;
using IcecreamView;
using MintAnimation.Runtime.Components.MintAnimation;
using UnityEngine;
using UnityEngine.Events;
using Utils;

namespace Views
{
public class CommonScreenEffectPanel : IC_AbstractModule
{
    [SerializeField] private UIParticle _particlePrefab;
    [SerializeField] private UIParticle _particleGameSuccess; //成功模板
    [SerializeField] private UIParticle _particleGameField; //失败模板
    [SerializeField] private MintAnimBase _screenFlickerAnim;
    
    private MiniGameObjectPool<UIParticle> _pool;
    private Camera _camera;
    
    
    public override void OnInitView()
    {
        _pool =  new MiniGameObjectPool<UIParticle>();
        _pool.InitPool(_particlePrefab, transform);
        _camera = CameraGroup.Instance.GetCamera(Framework.Utils.CameraType.UI);
    }

    public override void OnOpenView(IC_ViewData parameters)
    {
        // Added here and removed in OnCloseView, so clicks spawn effects only while the panel is
        // open.
        GameUpdateMgr.Instance.AddUpdater(DoUpdate,GameUpdateMgr.UpdaterType.Update);
        _particleGameSuccess.Stop();
        _particleGameField.Stop();
        _screenFlickerAnim.StopAnim();
        _screenFlickerAnim.SetPlayTime(1.0f);
    }

    public override void OnCloseView()
    {
        GameUpdateMgr.Instance.RemoveUpdater(DoUpdate,GameUpdateMgr.UpdaterType.Update);
    }

    void DoUpdate()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Vector3 screenPos = Input.mousePosition;
            // The mouse position is converted into this panel's local space using the UI camera.
            Vector2 localPos = UIKit.ScreenPointToUILocalPoint(_camera, transform as RectTransform,screenPos);
            CreateEffect(localPos);
        }
    }

    /// <summary>
    /// 生成特效并播放
    /// </summary>
    /// <param name="localPos"></param>
    private void CreateEffect(Vector2 localPos)
    {
        var particle = _pool.Create();
        particle.rectTransform.anchoredPosition = localPos;
        particle.Play();
        // Each particle has its own timer, so quick repeated clicks keep several effects alive at
        // once.
        GameUpdateMgr.Instance.CreateTimer(0.5f, () =>
        {
            _pool.Destroy(particle);
        });
    }

    [BindUIEvent(200005)]
    private void OnScreenFlicker(EventArg arg)
    {
        // Index 0 of the event argument must be an int.
        int loopCount = arg.GetValue<int>(0);
        _screenFlickerAnim.MintAnimation().TweenOptions.LoopCount = loopCount;
        _screenFlickerAnim.StartAnim();
    }
}
}
