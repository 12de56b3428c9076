// Stand-in for Android.Widget adapters and adapter views: one child view per item, built whenever the adapter is set or notified.
using System;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public interface IListAdapter
    {
        int Count { get; }

        Java.Lang.Object GetItem(int position);

        long GetItemId(int position);

        View GetView(int position, View convertView, ViewGroup parent);
    }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter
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
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }
    }

    public class AbsListView : AdapterView
    {
        IListAdapter adapter;

        public AbsListView(Context context, IAttributeSet attrs = null, int defStyleAttr = 0) : base(context, attrs, defStyleAttr)
        {
        }

        public event EventHandler<ItemClickEventArgs> ItemClick;

        public IListAdapter Adapter
        {
            get => adapter;
            set
            {
                if (adapter is BaseAdapter old)
                {
                    old.Changed -= Build;
                }
                adapter = value;
                if (adapter is BaseAdapter added)
                {
                    added.Changed += Build;
                }
                Build();
            }
        }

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
            ItemClick?.Invoke(this, new ItemClickEventArgs(this, GetChildAt(position), position, adapter.GetItemId(position)));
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
