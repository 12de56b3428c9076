// Stand-in for the Xamarin support libraries (AppCompat, ContextCompat, RecyclerView) and Refractored.Controls.CircleImageView.
using System;
using Android.Content;
using Android.Content.Res;
using Android.Host;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.Support.V4.Content
{
    public static class ContextCompat
    {
        public static int GetColor(Context context, int id) => context.Resources.GetColor(id, null);

        public static ColorStateList GetColorStateList(Context context, int id) => new ColorStateList(GetColor(context, id));
    }
}

namespace Android.Support.V7.App
{
    public class AppCompatActivity : Android.Support.V4.App.FragmentActivity
    {
    }

    public class AlertDialog : Android.App.Dialog
    {
        internal AlertDialog(Context context) : base(context)
        {
        }

        public class Builder : AlertBuilder<Builder, AlertDialog>
        {
            public Builder(Context context) : base(context, c => new AlertDialog(c))
            {
            }

            public Builder(Context context, int themeResId) : this(context)
            {
            }
        }
    }
}

namespace Android.Support.V7.Widget
{
    public class AppCompatTextView : TextView
    {
        public AppCompatTextView(Context context, IAttributeSet attrs = null, int defStyleAttr = 0) : base(context, attrs, defStyleAttr)
        {
        }
    }

    public class RecyclerView : ViewGroup
    {
        Adapter adapter;
        LayoutManager layout;

        public RecyclerView(Context context, IAttributeSet attrs = null, int defStyleAttr = 0) : base(context, attrs, defStyleAttr)
        {
        }

        public Adapter GetAdapter() => adapter;

        public void SetAdapter(Adapter adapter)
        {
            if (this.adapter != null)
            {
                this.adapter.Changed -= Build;
            }
            this.adapter = adapter;
            if (adapter != null)
            {
                adapter.Changed += Build;
            }
            Build();
        }

        public LayoutManager GetLayoutManager() => layout;

        public void SetLayoutManager(LayoutManager layout) => this.layout = layout;

        void Build()
        {
            RemoveAllViews();
            for (int i = 0; i < (adapter?.ItemCount ?? 0); i++)
            {
                var holder = adapter.OnCreateViewHolder(this, adapter.GetItemViewType(i));
                holder.AdapterPosition = i;
                adapter.OnBindViewHolder(holder, i);
                AddView(holder.ItemView);
            }
        }

        public abstract class Adapter : Java.Lang.Object
        {
            internal event System.Action Changed;

            public abstract int ItemCount { get; }

            public virtual int GetItemViewType(int position) => 0;

            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);

            public abstract void OnBindViewHolder(ViewHolder holder, int position);

            public void NotifyDataSetChanged() => Changed?.Invoke();
        }

        public abstract class ViewHolder : Java.Lang.Object
        {
            protected ViewHolder(View itemView)
            {
                ItemView = itemView;
            }

            public View ItemView { get; }
            public int AdapterPosition { get; internal set; }
        }

        public abstract class LayoutManager : Java.Lang.Object
        {
        }
    }

    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public LinearLayoutManager(Context context)
        {
        }
    }

    public class GridLayoutManager : LinearLayoutManager
    {
        public GridLayoutManager(Context context, int spanCount) : base(context)
        {
            SpanCount = spanCount;
        }

        public int SpanCount { get; set; }
    }
}

namespace Refractored.Controls
{
    public class CircleImageView : ImageView
    {
        public CircleImageView(Context context, IAttributeSet attrs = null, int defStyleAttr = 0) : base(context, attrs, defStyleAttr)
        {
        }
    }
}

namespace Android
{
    public sealed class Resource
    {
        public sealed class Attribute
        {
            public const int ProgressBarStyleLarge = 16842874;
        }

        public sealed class Color
        {
            public const int Transparent = 17170445;
        }

        public sealed class Drawable
        {
            public const int IcDialogAlert = 17301543;
            public const int IcDialogInfo = 17301659;
        }
    }
}
