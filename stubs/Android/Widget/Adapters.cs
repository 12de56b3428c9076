// Stand-in for Android.Widget adapters and adapter views: one child view per item, built whenever the adapter is set or notified.
using System;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public abstract class BaseAdapter : Java.Lang.Object
    {
        internal event Action Changed;

        public abstract int Count { get; }

        public abstract Java.Lang.Object GetItem(int position);

        public abstract long GetItemId(int position);

        public abstract View GetView(int position, View convertView, ViewGroup parent);

        public void NotifyDataSetChanged() => Changed?.Invoke();
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }

        public override Java.Lang.Object GetItem(int position) => this[position] as Java.Lang.Object;
    }

    public class AdapterView : ViewGroup
    {
        public AdapterView(Context context, IAttributeSet attrs = null, int defStyleAttr = 0) : base(context, attrs, defStyleAttr)
        {
        }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(int position)
            {
                Position = position;
            }

            public int Position { get; }
        }
    }

    public class AbsListView : AdapterView
    {
        BaseAdapter adapter;

        public AbsListView(Context context, IAttributeSet attrs = null, int defStyleAttr = 0) : base(context, attrs, defStyleAttr)
        {
        }

        public event EventHandler<ItemClickEventArgs> ItemClick;

        public BaseAdapter Adapter
        {
            get => adapter;
            set
            {
                if (adapter != null)
                {
                    adapter.Changed -= Build;
                }
                adapter = value;
                if (adapter != null)
                {
                    adapter.Changed += Build;
                }
                Build();
            }
        }

        /// <summary>
        /// Every item's view is built at once with a null convertView, whereas Android's list views
        /// create only the visible rows and pass recycled views back to GetView.
        /// </summary>
        void Build()
        {
            RemoveAllViews();
            for (int i = 0; i < (adapter?.Count ?? 0); i++)
            {
                AddView(adapter.GetView(i, null, this));
            }
        }

        internal void PerformItemClick(int position)
        {
            ItemClick?.Invoke(this, new ItemClickEventArgs(position));
        }
    }

    public class GridView : AbsListView
    {
        public GridView(Context context, IAttributeSet attrs = null, int defStyleAttr = 0) : base(context, attrs, defStyleAttr)
        {
        }

        public int NumColumns { get; set; }
    }

    public class ListView : AbsListView
    {
        public ListView(Context context, IAttributeSet attrs = null, int defStyleAttr = 0) : base(context, attrs, defStyleAttr)
        {
        }
    }
}
