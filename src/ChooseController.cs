/*
 * Keeps a set of selectable ChooseEntity items keyed by position and tracks which one is selected.
 * RefreshChoose numbers the entities 0, 1, 2… in list order, hands each one ActiveChoose as its
 * click callback and clears the current selection. A click then runs ActiveChoose, which calls
 * SelectChoose: that raises OnClickChooseEntity and, unless the controller is read-only, turns the
 * chosen entity on and every other one off, after which OnSelect fires. The dictionary is only
 * created in RefreshChoose, so UnSelectAll, GetChoose, SelectChoose and ClearChooseEntity need a
 * refresh first.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ChooseController : MonoBehaviour
{
    [SerializeField, Header("自动获取所有选项")]
    public bool IsAutoRefresh;

    [SerializeField, Header("刷新后默认选中第一个")]
    public bool IsAutoFirstSelect;

    [SerializeField, Header("是否设置为只读状态（只读状态下无法对其item做操作）")]
    public bool IsReadonlyHandler;


    protected Dictionary<int, ChooseEntity> mChooseDict;
    public Dictionary<int, ChooseEntity> ChooseDict => mChooseDict;

    /// <summary>
    /// -1 means nothing is selected, and CurChoose then returns null instead of looking up the
    /// dictionary.
    /// </summary>
    int _mCurChooseId = -1;
    public ChooseEntity CurChoose
    {
        get
        {
            if (_mCurChooseId != -1)
                return mChooseDict[_mCurChooseId];
            return null;
        }
    }
    public Action<ChooseEntity> OnSelect;

    public Action<ChooseEntity> OnClickChooseEntity;

    // Start is called before the first frame update
    void Start()
    {
        if (IsAutoRefresh)
            RefreshChoose();
    }

    public void RefreshChoose<T>(List<T> ChooseEntities) where T : ChooseEntity
    {
        _mCurChooseId = -1;

        if (mChooseDict != null)
            mChooseDict.Clear();
        else
            mChooseDict = new Dictionary<int, ChooseEntity>();
        int id = 0;
        foreach (var item in ChooseEntities)
        {
            // The key equals the entity's ChooseIndex, and SelectChoose relies on that to decide
            // which entity to turn on.
            mChooseDict[id] = item;
            item.InitChoose(id++, ActiveChoose);
            OnInited(item);
        }
        // With an empty list, key 0 is absent, so nothing is selected and OnSelect does not fire.
        if (IsAutoFirstSelect)
            ActiveChoose(0);

    }

    protected virtual void OnInited(ChooseEntity entity)
    {

    }

    public void UnSelectAll()
    {
        foreach (var item in mChooseDict.Values)
        {
            item.ChangeState(false);
        }
    }



    public T GetChoose<T>(int id) where T : ChooseEntity
    {
        if (mChooseDict.ContainsKey(id))
            return (T)mChooseDict[id];
        else
            return default(T);
    }

    public virtual void RefreshChoose()
    {
        // GetComponentsInChildren without arguments returns only active entities on this object
        // and its children, in hierarchy order.
        RefreshChoose(new List<ChooseEntity>(GetComponentsInChildren<ChooseEntity>()));
    }

    public void ActiveChoose(int ID)
    {

        if (SelectChoose(ID))
        {
            OnSelect?.Invoke(mChooseDict[ID]);
        }
    }

    public bool SelectChoose(int index)
    {
        // The click event fires for any existing index, even in read-only mode, before the
        // read-only check.
        if (mChooseDict.Count > 0 && mChooseDict.ContainsKey(index))
            OnClickChoose(mChooseDict[index]);
        // In read-only mode no state changes and false is returned, so ActiveChoose never raises
        // OnSelect.
        if (IsReadonlyHandler)
            return false;
        if (mChooseDict.Count > 0 && mChooseDict.ContainsKey(index))
        {
            _mCurChooseId = index;
            foreach (var item in mChooseDict.Values)
            {
                item.ChangeState(item.ChooseIndex == index);
            }
            return true;
        }

        return false;
    }

    private void OnClickChoose(ChooseEntity entity)
    {
        OnClickChooseEntity?.Invoke(entity);
    }


    /// <summary>
    /// Destroys each item's GameObject and resets the selection. The dictionary object is kept for
    /// the next refresh.
    /// </summary>
    public void ClearChooseEntity()
    {
        foreach (var item in mChooseDict.Values)
        {
            Destroy(item.gameObject);
        }
        mChooseDict.Clear();
        _mCurChooseId = -1;
    }

}
