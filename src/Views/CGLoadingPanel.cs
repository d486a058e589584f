/*
 * Plays an opening cutscene in timed stages. First the book flies from the start anchor to the end
 * anchor. After a pause the book's own animation plays, with a shake and a ramp of the old-film
 * camera effect, and finally the target image animation starts. The stages are chained by fixed
 * UniTask delays that take no cancellation token, so closing the view does not cancel the waits.
 */
using System;
using System.Threading;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Framework.Utils.SingletonTemplate;
using Game.Component;
using IcecreamView;
using MintAnimation.Runtime.Components.MintAnimation;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

namespace Views
{
    public class CGLoadingPanel:IC_AbstractModule
    {
        [SerializeField] private RectTransform bookRect;
        [SerializeField] private RectTransform startPos;
        [SerializeField] private RectTransform endPos;

        [SerializeField] private MintAnimBase targetImg;
        
        public override async void OnOpenView(IC_ViewData parameters)
        {
            // The start and end anchors supply both the 3D anchored position and the rotation for
            // the flight.
            var startPosData = (anchoredPosition:startPos.anchoredPosition3D,eulerAngle:startPos.eulerAngles);
            var endPosData = (anchoredPosition:endPos.anchoredPosition3D,eulerAngle:endPos.eulerAngles);
            
            var flyDur = 1.5f;
            var flyAnim = MatrixAnimator.FlyWithMatrix(bookRect, startPosData, endPosData, flyDur, this);

            // Waits the flight time plus 0.5 s, which is 2 s in all, instead of awaiting the
            // returned flight coroutine.
            await UniTask.Delay(System.TimeSpan.FromSeconds(flyDur + 0.5f), cancellationToken: CancellationToken.None);
            
            var bookAnimController = bookRect.GetComponent<BookAnimController>();
            bookAnimController.Play();
            var objectShake = bookRect.GetComponent<ObjectShake>();
            // Re-reads the book's current position as the shake's rest point, because the flight
            // has just moved it.
            objectShake.RefreshStartPos();
            objectShake.Shake(0.25f);
            // The film effect reaches full intensity at three quarters of the book animation's
            // total length.
            CameraEffectUtils.Instance.SetOldFilmIntensityAnim(1.0f, bookAnimController.TotalDuration * 0.75f);
            
            // Waits for the book animation's full length plus 0.35 s before starting the final
            // image animation.
            await  UniTask.Delay(System.TimeSpan.FromSeconds( bookAnimController.TotalDuration + 0.35f), cancellationToken: CancellationToken.None);
            
            targetImg.StartAnim();
            
        }
        /// <summary>
        /// Turns the old-film effect off at once, stopping its ramp if it is still running.
        /// </summary>
        public override void OnCloseView()
        {
            CameraEffectUtils.Instance.SetOldFilmIntensityAnim(0, 0);
        }
    }
}
