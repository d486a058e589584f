/*
 * Shows a modal tip with a title, body text, an optional image and one or two buttons, all read
 * from the view data passed to OnOpenView. A message with four items gives a single confirm
 * button. Otherwise the cancel and confirm callbacks arrive in slots 3 and 4. Each button closes
 * the view first and then runs its stored callback.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using IcecreamView;
using Framework.Utils.SingletonTemplate;
using Game.Data;
using Framework.Save;

namespace Views
{
    public class CommonTipPanel : IC_AbstractModule
    {
        [SerializeField] private Image _img;
        [SerializeField] private TMP_Text _title;
        [SerializeField] private TMP_Text _content;
        [SerializeField] private Button _cancelBtn;
        [SerializeField] private Button _confirmBtn;

        private Action _cancelAction;
        private Action _confirmAction;

        public override void OnInitView()
        {
            // The listeners are added once at init, so each button calls whichever callback the
            // latest opening stored.
            UIManagerExtend.AddListener(_cancelBtn.onClick,OnClick_Cancel,SeAudio.Btn_Back);
            UIManagerExtend.AddListener(_confirmBtn.onClick,OnClick_Confirm,SeAudio.Btn_Confirm);
        }

        private void OnClick_Confirm()
        {
            // The view closes before the callback runs, so a callback that opens another view does
            // so after this one is gone.
            ViewConnector.CloseView();
            _confirmAction?.Invoke();
        }

        private void OnClick_Cancel()
        {
            ViewConnector.CloseView();
            _cancelAction?.Invoke();
        }
        
        public override void OnOpenView(IC_ViewData parameters)
        {
            _title.text = parameters.GetValue<string>(0);
            _content.text = parameters.GetValue<string>(1);
            _img.sprite = parameters.GetValue<Sprite>(2);
            // Four items means title, content, sprite and one action, so only confirm is shown.
            // With more items, slot 3 is cancel and slot 4 is confirm.
            if (parameters.MsgCount == 4)
            {
                _cancelBtn.gameObject.SetActive(false);
                // _cancelAction keeps whatever an earlier opening stored, but the cancel button is
                // hidden here, so it cannot be clicked.
                _confirmAction = parameters.GetValue<Action>(3);
            }
            else
            {
                _cancelBtn.gameObject.SetActive(true);
                _cancelAction = parameters.GetValue<Action>(3);
                _confirmAction = parameters.GetValue<Action>(4);
            }

            // A null sprite hides the image. Otherwise SetNativeSize sizes the image to the
            // sprite's pixel dimensions.
            if (_img.sprite is null)
            {
                _img.gameObject.SetActive(false);
                return;
            }
            _img.gameObject.SetActive(true);
            _img.SetNativeSize();
        }

        public override void OnCloseView()
        {
        }
    }
}
