// Stand-in for FancyScrollView's FancyScrollViewCell<TData, TContext> (FancyScrollView): one cell of the scroll view.
using UnityEngine;

namespace FancyScrollView
{
    public abstract class FancyScrollViewCell<TData, TContext> : MonoBehaviour where TContext : class
    {
        public int DataIndex { get; set; }

        protected TContext Context { get; private set; }

        public virtual void SetContext(TContext context)
        {
            Context = context;
        }

        public virtual void SetVisible(bool visible)
        {
            gameObject.SetActive(visible);
        }

        public abstract void UpdateContent(TData itemData);

        // position: 0..1 across the view, 0.5 in the middle.
        public abstract void UpdatePosition(float position);

        public virtual void Refresh()
        {
        }
    }
}
