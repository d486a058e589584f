/*
 * Runs the reveal of a card and its quality effects. Init hides every effect node and the tinted
 * graphic, then stores the quality used by later node checks and by the colour lookup. ClickOpen
 * triggers the StartShow nodes and, after _openDelay on a GameUpdateMgr timer, calls ToFore with
 * ShowCardComplete. NotAnimOpen calls ToFore at once with zero duration. ShowCardComplete shows
 * the graphic in the quality colour, triggers the Opened nodes and invokes the stored callback,
 * while ClickClose kills any pending timer and resets the nodes.
 */
using System.Collections.Generic;
using System.RandomPool;
using System.Utils;
using DG.Tweening;
using Framework.Timer;
using UnityEngine;
using Graphic = UnityEngine.UI.Graphic;
using Sequence = DG.Tweening.Sequence;

namespace Game.Component
{
    public class CardEffectShower : DoubleCardEntity
    {
        [SerializeField]
        private List<CardEffectNode> _effectNodes;
        [SerializeField]
        private float _openDelay;
        [SerializeField]
        private float _openDuration;
        
        [SerializeField]
        private MultiGraphicControl _graphicControl;

        /// <summary>
        /// ShowCardComplete looks up _quality here, so a quality missing from this table throws
        /// KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<CardQuality, Color> _COLORS = new Dictionary<CardQuality, Color>()
        {
            { CardQuality.N, new Color(220/255.0f, 231/255.0f, 1) },//白
            { CardQuality.R, new Color(59/255.0f, 165/255.0f, 1) },//蓝
            { CardQuality.SR, new Color(187/255.0f, 80/255.0f, 1) },//紫
            { CardQuality.SSR, new Color(1, 120/255.0f, 18/255.0f) },//橙
            { CardQuality.UR, new Color(1, 243/255.0f, 0) },//金
            { CardQuality.SP, new Color(1, 66/255.0f, 78/255.0f) },//红
        };

        private Framework.Timer.TimeHandler _timeHandler;
        private CardQuality _quality;
        private System.Action _callback;

        public void Init(CardQuality quality, Transform cameraTransform)
        {
            ResetNode();
            Init(cameraTransform);
            _quality = quality;
        }
        
        public void ClickOpen(System.Action action)
        {
            // The callback is stored before the guard, so a second click during the delay replaces
            // the callback that will run, without restarting the timer.
            _callback = action;
            if (_timeHandler != null && _timeHandler.IsPlaying)
            {
                return;
            }
            CheckEffectNode(CardEffectNode.EffectAnimState.StartShow);
            _timeHandler=GameUpdateMgr.Instance.CreateTimer(_openDelay,()=>
            {
                ToFore(_openDuration, ShowCardComplete);
                }, null);
        }

        public void NotAnimOpen(System.Action action)
        {
            _callback = action;
            // Skips the delay and StartShow effects; flips instantly, then shows the Opened state.
            // A pending click-open timer is dropped so it does not open the card a second time.
            _timeHandler?.Kill();
            ToFore(0, ShowCardComplete);
        }
        
        public void ClickClose()
        {
            // A pending click-open timer is dropped so it does not open the closed card.
            _timeHandler?.Kill();
            ResetNode();
            ToBreak(0);
        }

        private void ShowCardComplete()
        {
            _graphicControl.gameObject.SetActive(true);
            _graphicControl.SetColor(_COLORS[_quality]);
            
            CheckEffectNode(CardEffectNode.EffectAnimState.Opened);
            _callback?.Invoke();
        }


        /// <summary>
        /// Each node decides on its own whether this state and quality switch it on or off.
        /// </summary>
        private void CheckEffectNode(CardEffectNode.EffectAnimState state)
        {
            foreach (var node in _effectNodes)
            {
                node.CheckNode(state, _quality);
            }
        }
        
        private void ResetNode()
        {
            foreach (var node in _effectNodes)
            {
                node.ResetNode();
            }
            // The graphic stays hidden until ShowCardComplete enables it and tints it.
            _graphicControl.gameObject.SetActive(false);
        }
    }
}
