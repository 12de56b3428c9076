// Stand-in for the Xamarin support libraries (AppCompat, ContextCompat, RecyclerView) and Refractored.Controls.CircleImageView.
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

        /// <summary>
        /// Wraps a single color, whereas Android loads a state list resource with per-state colors.
        /// </summary>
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

            /// <summary>
            /// The theme ID is ignored here, whereas Android applies it to the dialog.
            /// </summary>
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

        public RecyclerView(Context context, IAttributeSet attrs = null, int defStyleAttr = 0) : base(context, attrs, defStyleAttr)
        {
        }

        public void SetAdapter(Adapter adapter)
        {
            this.adapter = adapter;
            Build();
        }

        /// <summary>
        /// The layout manager is ignored, so it never arranges the items.
        /// </summary>
        public void SetLayoutManager(LayoutManager layout)
        {
        }

        void Build()
        {
            RemoveAllViews();
            // Every item gets a view up front with view type 0, whereas Android creates and binds
            // only the rows that are visible.
            for (int i = 0; i < (adapter?.ItemCount ?? 0); i++)
            {
                var holder = adapter.OnCreateViewHolder(this, 0);
                adapter.OnBindViewHolder(holder, i);
                AddView(holder.ItemView);
            }
        }

        public abstract class Adapter : Java.Lang.Object
        {
            public abstract int ItemCount { get; }

            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);

            public abstract void OnBindViewHolder(ViewHolder holder, int position);
        }

        public abstract class ViewHolder : Java.Lang.Object
        {
            protected ViewHolder(View itemView)
            {
                ItemView = itemView;
            }

            public View ItemView { get; }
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
        /// <summary>
        /// The span count is ignored.
        /// </summary>
        public GridLayoutManager(Context context, int spanCount) : base(context)
        {
        }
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

        public sealed class Style
        {
            public const int ThemeMaterialDialogAlert = 16974374;
        }
    }
}
