/*
 * Keeps an int copy of a TextMeshPro input field and raises OnValueChange whenever the edited text
 * parses as an integer.
 */
using System;
using Script.Core.Utils.Extend;
using UnityEngine;

namespace Views.ViewComponent
{
    [RequireComponent(typeof(TMPro.TMP_InputField))]
    public class IntFieldBinder : MonoBehaviour
    {
        public TMPro.TMP_InputField BindForm;

        private int _curValue;

        public event Action<int> OnValueChange;

        public int Value
        {
            get { return _curValue; }
            set
            {
                _curValue = value;
                BindForm.text = value.ToString();
            }
        }

        private void Awake()
        {
            if (BindForm == null)
            {
                BindForm = GetComponent<TMPro.TMP_InputField>();
            }

            BindForm.onValueChanged.AddListener(OnUpdateValue);
            // Seeds the stored value from the text already in the field.
            OnUpdateValue(BindForm.text);
        }

        private void OnUpdateValue(string text)
        {
            // Text that is not an integer, such as empty, "-" or "12a", keeps the last value and
            // raises no event.
            if (!int.TryParse(text, out var value)) return;
            _curValue = value;
            OnValueChange?.Invoke(_curValue);
        }
    }
}
