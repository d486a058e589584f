// Stand-in for FancyScrollView (the project's fork, with the cell type as a type parameter): a pool of cells laid out for the visible items.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FancyScrollView
{
    public abstract class FancyScrollView<TItemData, TContext, TCell> : MonoBehaviour
        where TContext : class, new() where TCell : FancyCell<TItemData, TContext>
    {
        /// <summary>Distance between two cells on the 0..1 scale of the view.</summary>
        [SerializeField] protected float cellInterval = 0.2f;
        /// <summary>Where on the 0..1 scale the current position sits.</summary>
        [SerializeField] protected float scrollOffset = 0.5f;
        [SerializeField] protected Transform cellContainer;

        [NonSerialized] protected readonly List<TCell> pool = new List<TCell>();
        [NonSerialized] protected bool initialized;
        [NonSerialized] protected float currentPosition;

        protected abstract GameObject CellPrefab { get; }

        protected IList<TItemData> ItemsSource { get; set; } = new List<TItemData>();

        public TContext Context { get; } = new TContext();

        protected virtual void Initialize()
        {
        }

        protected virtual void UpdateContents(IList<TItemData> itemsSource)
        {
            ItemsSource = itemsSource;
            Refresh();
        }

        protected virtual void Relayout() => UpdatePosition(currentPosition, false);

        /// <summary>Every visible cell updates its content again.</summary>
        protected virtual void Refresh() => UpdatePosition(currentPosition, true);

        /// <summary>Hands every visible cell its item again through RefreshCell.</summary>
        public void RefreshCell()
        {
            foreach (var cell in pool)
            {
                if (cell.IsVisible) cell.RefreshCell(ItemsSource[cell.Index]);
            }
        }

        protected void UpdatePosition(float position) => UpdatePosition(position, false);

        private void UpdatePosition(float position, bool forceRefresh)
        {
            if (!initialized)
            {
                initialized = true;
                Initialize();
            }
            currentPosition = position;
            var p = position - scrollOffset / cellInterval;
            var firstIndex = Mathf.CeilToInt(p);
            var firstPosition = (Mathf.Ceil(p) - p) * cellInterval;
            int needed = Mathf.CeilToInt((1f - firstPosition) / cellInterval);
            while (pool.Count < needed)
            {
                var cell = Instantiate(CellPrefab, cellContainer != null ? cellContainer : transform).GetComponent<TCell>();
                cell.SetContext(Context);
                cell.Initialize();
                cell.SetVisible(false);
                pool.Add(cell);
            }
            for (int i = 0; i < pool.Count; i++)
            {
                var index = firstIndex + i;
                var cellPosition = firstPosition + i * cellInterval;
                var cell = pool[((index % pool.Count) + pool.Count) % pool.Count];
                // Indexes never wrap here. FancyScrollView's loop option, which maps them back
                // onto the item count, is absent, so cells past either end are simply hidden.
                if (index < 0 || index >= ItemsSource.Count || cellPosition > 1f)
                {
                    cell.SetVisible(false);
                    continue;
                }
                if (forceRefresh || cell.Index != index || !cell.IsVisible)
                {
                    cell.Index = index;
                    cell.SetVisible(true);
                    cell.UpdateContent(ItemsSource[index]);
                }
                cell.UpdatePosition(cellPosition);
            }
        }
    }

    public abstract class FancyCell<TItemData, TContext> : MonoBehaviour where TContext : class, new()
    {
        public int Index { get; set; } = -1;

        public virtual bool IsVisible => gameObject.activeSelf;

        protected TContext Context { get; private set; }

        public void SetContext(TContext context) => Context = context;

        public virtual void Initialize()
        {
        }

        public virtual void SetVisible(bool visible) => gameObject.SetActive(visible);

        public abstract void UpdateContent(TItemData itemData);

        /// <summary>Places the cell at its position on the 0..1 scale of the view.</summary>
        public abstract void UpdatePosition(float position);

        public virtual void RefreshCell(TItemData itemData)
        {
        }
    }
}
