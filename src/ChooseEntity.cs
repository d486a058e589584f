/*
 * Represents one selectable item. InitChoose stores its index and the controller's callback, hooks
 * its button click to OnSelectClick and resets it to off. A click forwards the index through that
 * callback only if OnClickHook returns true. The controller calls ChangeState to update IsOn, fire
 * the events and show or hide ChooseObject.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System;
public class ChooseEntity : MonoBehaviour
{
    public Button ChooseButton;
    [Tooltip("当Choose被选中时激活该Object对象")]
    public GameObject ChooseObject;
    public UnityEvent<int> OnSelectEvent;
    public UnityEvent<bool> OnChangeStateEvent;
    public bool IsOn { get; private set; }
    [Obsolete("Use ChooseIndex")]
    public int ChooseID => ChooseIndex;
    public int ChooseIndex { get; private set; }

    protected Action<int> ActiveCallback;

    internal void InitChoose(int id, Action<int> rActiveCallback)
    {
        ChooseIndex = id;
        // OnInit runs before ActiveCallback is stored, so a subclass OnInit cannot yet forward a
        // click.
        OnInit();
        this.ActiveCallback = rActiveCallback;

    }

    protected virtual void OnInit()
    {
        if (ChooseButton != null)
        {
            // Removing existing listeners first keeps repeated refreshes from stacking duplicate
            // click handlers on the same button.
            ChooseButton.onClick.RemoveAllListeners();
            ChooseButton.onClick.AddListener(OnSelectClick);
        }
        else
        {
            ChooseButton = GetComponent<Button>();
            if (ChooseButton != null)
            {
                ChooseButton.onClick.RemoveAllListeners();
                ChooseButton.onClick.AddListener(OnSelectClick);
            }
        }
        ChangeState(false);

    }

    protected virtual void OnChangeState(bool isOn)
    {
        OnChangeStateEvent?.Invoke(isOn);
        if (ChooseObject)
            ChooseObject.SetActive(isOn);
    }

    public void ChangeState(bool isOn)
    {
        // OnSelectEvent fires on every ChangeState(true), including when the item is already on,
        // and before IsOn is updated.
        if (isOn)
            OnSelectEvent?.Invoke(ChooseIndex);
        IsOn = isOn;
        OnChangeState(isOn);
    }


    protected void OnSelectClick()
    {
        if (OnClickHook())
            ActiveCallback?.Invoke(ChooseIndex);
    }
    protected virtual bool OnClickHook()
    {
        return true;
    }
}
