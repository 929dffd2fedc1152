// Stand-in for FancyScrollView's FancyScrollView<TData, TContext> (FancyScrollView): keeps one cell per data item,
// made from cellPrefab under cellContainer, and hands each cell a normalized position. Nothing is laid out or drawn.
using System.Collections.Generic;
using UnityEngine;

namespace FancyScrollView
{
    public abstract class FancyScrollView<TData, TContext> : MonoBehaviour where TContext : class
    {
        // Distance in normalized position between neighbouring cells.
        private const float CellInterval = 0.2f;

        public GameObject cellPrefab;
        public Transform cellContainer;

        protected List<TData> cellData = new List<TData>();

        private List<FancyScrollViewCell<TData, TContext>> _cells;
        private float _currentPosition;

        public List<FancyScrollViewCell<TData, TContext>> cells
        {
            get
            {
                if (_cells == null)
                {
                    _cells = new List<FancyScrollViewCell<TData, TContext>>();
                }
                return _cells;
            }
        }

        protected TContext Context { get; private set; }

        protected void SetContext(TContext context)
        {
            Context = context;
            for (int i = 0; i < cells.Count; i++)
            {
                cells[i].SetContext(context);
            }
        }

        protected void UpdateContents()
        {
            bool created = false;
            while (cells.Count < cellData.Count)
            {
                GameObject go = Instantiate(cellPrefab, cellContainer);
                FancyScrollViewCell<TData, TContext> cell = go.GetComponent<FancyScrollViewCell<TData, TContext>>();
                cell.SetContext(Context);
                cells.Add(cell);
                created = true;
            }
            for (int i = 0; i < cells.Count; i++)
            {
                FancyScrollViewCell<TData, TContext> cell = cells[i];
                if (i < cellData.Count)
                {
                    cell.DataIndex = i;
                    cell.SetVisible(true);
                    cell.UpdateContent(cellData[i]);
                }
                else
                {
                    cell.DataIndex = -1;
                    cell.SetVisible(false);
                }
            }
            if (created)
            {
                UpdatePosition(_currentPosition);
            }
        }

        // Cell i gets 0.5 + (i - position) * CellInterval.
        protected void UpdatePosition(float position)
        {
            _currentPosition = position;
            for (int i = 0; i < cells.Count && i < cellData.Count; i++)
            {
                // The spacing 0.2 and the middle value 0.5 are fixed in this stub; in
                // FancyScrollView they are the inspector fields cellInterval and cellOffset, and a
                // loop option wraps positions.
                cells[i].UpdatePosition(0.5f + (i - position) * CellInterval);
            }
        }
    }
}
