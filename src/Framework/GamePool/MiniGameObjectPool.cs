/*
 * Reuses instances of one prefab component. Create takes a free instance or instantiates a new one
 * and tracks it as used; Destroy returns a used instance to the free stack by reparenting or
 * deactivating it; ReleasePool destroys both sets. A prefab must be given through the constructor
 * or InitPool before the first Create that finds no free instance.
 */
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Framework.GamePool
{
    /// <summary>
    /// 轻量对象池：Destroy 回收对象，Create 优先复用回收的对象
    /// </summary>
    public class MiniGameObjectPool<T> where T : Component
    {
        private T _prefab;

        /// <summary>
        /// 回收对象的父节点；为 null 时回收的对象就地隐藏
        /// </summary>
        private Transform _hideParent;

        private Transform _showParent;
        private readonly Stack<T> _free = new Stack<T>();
        private readonly List<T> _used = new List<T>();

        public MiniGameObjectPool()
        {
        }

        public MiniGameObjectPool(T prefab)
        {
            _prefab = prefab;
        }

        /// <summary>
        /// 对象创建在 parent 下，回收时隐藏
        /// </summary>
        public void InitPool(T prefab, Transform parent = null)
        {
            _prefab = prefab;
            _showParent = parent;
        }

        /// <summary>
        /// 对象创建在 showParent 下，回收时移到 hideParent 下（不单独隐藏）
        /// </summary>
        public void InitPool(T prefab, Transform hideParent, Transform showParent)
        {
            _prefab = prefab;
            _hideParent = hideParent;
            _showParent = showParent;
        }

        public T Create()
        {
            return Create(_showParent);
        }

        public T Create(Transform parent)
        {
            T item = null;
            // Free entries whose objects were destroyed elsewhere compare equal to null in Unity
            // and are skipped.
            while (_free.Count > 0 && item == null)
            {
                item = _free.Pop();
            }

            if (item == null)
            {
                item = Object.Instantiate(_prefab, parent);
            }
            else if (item.transform.parent != parent)
            {
                // Passing false keeps the local position, rotation and scale.
                item.transform.SetParent(parent, false);
            }

            // Activated every time because free instances may have been deactivated; in hideParent
            // mode they stay active and are only moved.
            item.gameObject.SetActive(true);
            _used.Add(item);
            return item;
        }

        /// <summary>
        /// 回收对象
        /// </summary>
        public void Destroy(T item)
        {
            // Null items and items not currently in use are ignored, so destroying an item twice
            // does not push it onto the free stack twice.
            if (item == null || !_used.Remove(item))
            {
                return;
            }

            if (_hideParent != null)
            {
                item.transform.SetParent(_hideParent, false);
            }
            else
            {
                item.gameObject.SetActive(false);
            }

            _free.Push(item);
        }

        /// <summary>
        /// 回收全部在用对象
        /// </summary>
        public void DestroyAll()
        {
            // Copied because Destroy removes items from _used.
            foreach (var item in _used.ToArray())
            {
                Destroy(item);
            }
        }

        /// <summary>
        /// 销毁池中全部对象
        /// </summary>
        public void ReleasePool()
        {
            foreach (var item in _used)
            {
                // Object.Destroy takes effect at the end of the frame, while both collections are
                // cleared right away.
                if (item != null) Object.Destroy(item.gameObject);
            }

            foreach (var item in _free)
            {
                if (item != null) Object.Destroy(item.gameObject);
            }

            _used.Clear();
            _free.Clear();
        }
    }
}
