/*
 * Button subclass whose Text reads and writes the serialized TMP_Text directly, so that field must
 * be assigned in the Inspector.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Framework.Utils.UITools
{
    /// <summary>
    /// 带文字的按钮：Text 写到按钮的文字组件上
    /// </summary>
    public class FButton : Button
    {
        [SerializeField] private TMP_Text _text;

        public string Text
        {
            get => _text.text;
            set => _text.text = value;
        }
    }
}
