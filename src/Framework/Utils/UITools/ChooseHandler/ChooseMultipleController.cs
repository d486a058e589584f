/*
 * Manages a group of selectable ChooseEntity options in single or multiple choice mode.
 * RefreshChoose must run first: it keys every option by its position, hands each one the click
 * callback and builds the dictionary every other member reads. Clicks go through
 * ActiveChooseWithBtn and code calls go through ActiveChoose, and both use SelectChoose to flip
 * states. After any state change RefreshSelectList rebuilds CurChooseList from each option's IsOn
 * and raises OnChangeSelectList.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Framework.Utils.UITools.ChooseHandler
{
    public class ChooseMultipleController : MonoBehaviour
    {
        /// <summary>
        /// A negative value means no cap: ChooseMaxCount then equals the number of options.
        /// </summary>
        [Header("最大复选数")][SerializeField] private int _chooseMaxCount = -1;
        [Header("自动获取所有选项")][SerializeField] public bool IsAutoRefresh;
        [Header("是否为单选模式")][SerializeField] public bool IsSingleChoose;
        [Header("是否可以取消选中")][SerializeField] public bool IsCanCancelSelect;
        [Header("是否设置为只读状态（只读状态下无法对其item做操作）")][SerializeField] public bool IsReadonlyHandler;

        public int ChooseMaxCount
        {
            get
            {
                if (_chooseMaxCount < 0)
                {
                    return mChooseDict.Count;
                }
                else
                {
                    return _chooseMaxCount;
                }
            }
        }

        public int ChooseSelectCount => CurChooseList.Count;
        protected Dictionary<int, ChooseEntity> mChooseDict;
        public Dictionary<int, ChooseEntity> ChooseDict => mChooseDict;
        public int ChooseCount => mChooseDict.Count;

        private List<ChooseEntity> _curChooseList = new List<ChooseEntity>();

        public List<ChooseEntity> CurChooseList => _curChooseList;


        public Action<ChooseEntity> OnSelect;
        public Action OnChangeSelectList;
        public Action<ChooseEntity> OnClickChooseEntity;
        public Action<ChooseEntity> OnClickInvalidChooseEntity;

        private void Awake()
        {
            // With IsAutoRefresh the options are collected from children when the component wakes,
            // so callers need not pass a list.
            if (IsAutoRefresh)
            {
                RefreshChoose();
            }
        }

        /// <summary>
        /// 刷新一下item
        /// </summary>
        /// <param name="ChooseEntities"></param>
        /// <typeparam name="T"></typeparam>
        public void RefreshChoose<T>(List<T> ChooseEntities) where T : ChooseEntity
        {
            // The dictionary is cleared and reused rather than replaced, so references taken from
            // ChooseDict stay current.
            if (mChooseDict != null)
            {
                mChooseDict.Clear();
            }
            else
            {
                mChooseDict = new Dictionary<int, ChooseEntity>();
            }

            int index = 0;
            foreach (var entity in ChooseEntities)
            {
                // Keys are positions in the given list, 0 to n - 1, and the same number is passed
                // to InitChoose, so a list of three options gets keys 0, 1 and 2.
                mChooseDict[index] = entity;
                entity.InitChoose(index++, ActiveChooseWithBtn);
                OnInited(entity);
            }

            RefreshSelectList();
        }

        private void RefreshSelectList()
        {
            // The list is rebuilt from scratch in dictionary order, not in the order the options
            // were selected.
            _curChooseList.Clear();
            foreach (var chooseEntity in mChooseDict.Values)
            {
                if (chooseEntity.IsOn)
                {
                    _curChooseList.Add(chooseEntity);
                }
            }

            OnChangeSelectList?.Invoke();
        }
        protected virtual void OnInited(ChooseEntity entity)
        {

        }
        
        private void ActiveChooseWithBtn(int ID)
        {
            // The click is reported before the readonly check, so OnClickChooseEntity still fires
            // when the handler is readonly.
            if (mChooseDict.Count > 0 && mChooseDict.ContainsKey(ID))
            {
                OnClickChoose(mChooseDict.GetValueOrDefault(ID));
            }
            
            if (IsReadonlyHandler)
            {
                return;
            }
            
            // 是外部点击item操作
            if (SelectChoose(ID))
            {
                // Reached only when SelectChoose returned true, which means the key exists, so the
                // indexer cannot miss here.
                OnSelect?.Invoke(mChooseDict[ID]);
            }
        }

        private void OnClickChoose(ChooseEntity entity)
        {
            OnClickChooseEntity?.Invoke(entity);
        }
        
        /// <summary>
        /// Selects from code and, unlike a click, ignores IsReadonlyHandler. Returns the option for
        /// ID, or null when there is none.
        /// </summary>
        public ChooseEntity ActiveChoose(int ID)
        {
            if (SelectChoose(ID))
            {
                OnSelect?.Invoke(mChooseDict[ID]);
            }

            return mChooseDict.GetValueOrDefault(ID);
        }

        public void UnActiveAll()
        {
            // Only options that are on are changed, then the list is rebuilt once and
            // OnChangeSelectList fires once.
            foreach (var chooseEntity in mChooseDict.Values)
            {
                if (chooseEntity.IsOn)
                {
                    chooseEntity.ChangeState(false);
                }
            }

            RefreshSelectList();
   
        }

        /// <summary>
        /// Single-choice mode ignores ChooseMaxCount. An index that matches no option turns every
        /// option off and returns false.
        /// </summary>
        public bool SelectChoose(int index)
        {
            if (IsSingleChoose)
            {
                // Options are matched by their own ChooseIndex, and every non-matching option is
                // turned off. OnChangeSelectList fires even if nothing changed.
                foreach (var chooseEntity in mChooseDict.Values)
                {
                    if (chooseEntity.ChooseIndex == index)
                    {
                        if (IsCanCancelSelect)
                        {
                            // 反转下选中
                            chooseEntity.ChangeState(!chooseEntity.IsOn);
                        }
                        else
                        {
                            chooseEntity.ChangeState(true);
                        }
                       
                    }
                    else
                    {
                        chooseEntity.ChangeState(false);
                    }
                }
                RefreshSelectList();
                return mChooseDict.ContainsKey(index);
            }
            if (mChooseDict.Count > 0 && mChooseDict.TryGetValue(index, out var entity))
            {
                // Turning an option off is always allowed. Turning one on is refused at the cap:
                // with a max of 2 and two already on, clicking a third raises
                // OnClickInvalidChooseEntity and returns false.
                if (!entity.IsOn && CurChooseList.Count >= ChooseMaxCount)
                {
                    OnClickInvalidChooseEntity?.Invoke(entity);
                    return false;
                }
                entity.ChangeState(!entity.IsOn);
                RefreshSelectList();
                return true;  
            }

            return false;
        }


        public virtual void RefreshChoose()
        {
            // Passing no argument to GetComponentsInChildren includes this GameObject and skips
            // inactive children.
            RefreshChoose(new List<ChooseEntity>(GetComponentsInChildren<ChooseEntity>()));
        }
    }
}
