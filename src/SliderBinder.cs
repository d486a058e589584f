/*
 * Wraps a UI Slider with an optional Text label and caches the current value in _curValue. User
 * changes reach OnChange through the listener added in Awake; OnChange refreshes the label and
 * raises OnValueChange. Setting Value clamps it to the slider's range and writes it to the slider.
 * When that changes the slider's value, Unity raises onValueChanged, so OnValueChange fires then
 * as well.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class SliderBinder : MonoBehaviour
{
    [SerializeField]
    private Slider slider;
    public Slider Slider => slider;
    [SerializeField]
    private Text text;
    public bool ShowLimit;
    protected float _curValue = 0;

    [SerializeField]
    protected bool isTextNotNull = false;

    protected virtual void SetText()
    {
        if (isTextNotNull)
            text.text = GetText();
    }

    public float Value { get => _curValue; set { _curValue = Mathf.Clamp(value, slider.minValue, slider.maxValue); slider.value = _curValue; SetText(); } }

    public float MaxValue { get => slider.maxValue; set => slider.maxValue = value; }
    public float MinValue { get => slider.minValue; set => slider.minValue = value; }

    public event Action<float> OnValueChange;

    private void Awake()
    {

        slider.onValueChanged.AddListener(OnChange);
        // Seeds the cache from the slider's initial value, because onValueChanged does not fire
        // for the starting value.
        _curValue = slider.value;

    }

    private void OnChange(float value)
    {
        _curValue = slider.value;
        SetText();
        OnValueChange?.Invoke(value);
    }

    protected virtual string GetText()
    {
        // "f0" rounds to a whole number: 3.6 with ShowLimit on and a max of 10 gives "4/10".
        string strValue = _curValue.ToString("f0");
        if (ShowLimit)
            strValue += string.Format("/{0}", slider.maxValue);

        return strValue;
    }
}
