// Stand-in for Android.Views: a tree of views that keeps its state; nothing is measured or drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Host;
using Android.OS;
using Android.Util;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Gone = 8
    }

    [Flags]
    public enum GravityFlags
    {
        CenterHorizontal = 1,
        Right = 5,
        Center = 17,
        Top = 48,
        Bottom = 80
    }

    public enum FocusSearchDirection
    {
        Right = 66
    }

    [Flags]
    public enum SoftInput
    {
        StateHidden = 2
    }

    [Flags]
    public enum WindowManagerFlags
    {
        NotTouchable = 16
    }

    public class Window : Java.Lang.Object
    {
        /// <summary>
        /// Empty in this stub, so the flags change nothing; Android's Window.SetFlags changes the
        /// window's flags under the mask.
        /// </summary>
        public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask)
        {
        }

        public void ClearFlags(WindowManagerFlags flags)
        {
        }
    }

    public class View : Java.Lang.Object
    {
        static readonly IBinder Token = new Binder();

        public View(Context context, IAttributeSet attrs = null, int defStyleAttr = 0)
        {
            Context = context;
        }

        internal ViewGroup ParentGroup;

        public Context Context { get; }
        public IViewParent Parent => ParentGroup;
        public Java.Lang.Object Tag { get; set; }
        public int Id { get; set; }
        public ViewStates Visibility { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Clickable { get; set; }
        public float Alpha { get; set; } = 1;
        public Drawable Background { get; set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        /// <summary>
        /// Width and Height come from the layout parameters clamped at zero, so MatchParent and
        /// WrapContent both give 0; on Android they are the sizes set by layout.
        /// </summary>
        public int Width => Math.Max(0, LayoutParameters?.Width ?? 0);
        public int Height => Math.Max(0, LayoutParameters?.Height ?? 0);
        public int MeasuredHeight => Height;
        /// <summary>
        /// Every view shares one token here, while Android gives null for a view that is not
        /// attached to a window.
        /// </summary>
        public IBinder WindowToken => Token;

        public event EventHandler Click;

        public void SetBackgroundColor(Color color) => Background = new ColorDrawable(color);

        public void SetBackgroundDrawable(Drawable background) => Background = background;

        public bool Post(Action action)
        {
            AndroidHost.Post(action, 0);
            return true;
        }

        public bool PostDelayed(Action action, long delayMillis)
        {
            AndroidHost.Post(action, delayMillis);
            return true;
        }

        /// <summary>
        /// Always true here, and it only records the view as the activity's current focus; Android
        /// returns false when the view cannot take focus.
        /// </summary>
        public bool RequestFocus()
        {
            if (Context is Android.App.Activity activity)
            {
                activity.CurrentFocus = this;
            }
            return true;
        }

        public void RequestLayout()
        {
        }

        public void Measure(int widthMeasureSpec, int heightMeasureSpec)
        {
        }

        public virtual bool PerformClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
            return Click != null;
        }

        public T FindViewById<T>(int id) where T : View => (T)Find(id);

        internal virtual View Find(int id) => Id == id ? this : null;
    }

    public interface IViewParent
    {
    }

    public class ViewGroup : View, IViewParent
    {
        internal readonly List<View> Children = new List<View>();

        public ViewGroup(Context context, IAttributeSet attrs = null, int defStyleAttr = 0) : base(context, attrs, defStyleAttr)
        {
        }

        public int ChildCount => Children.Count;

        /// <summary>
        /// A negative index throws here, while Android's GetChildAt gives null for any index out of
        /// range.
        /// </summary>
        public View GetChildAt(int index) => index < Children.Count ? Children[index] : null;

        public void AddView(View child) => AddView(child, child.LayoutParameters ?? GenerateLayoutParams(-2, -2));

        public void AddView(View child, LayoutParams @params)
        {
            if (child.ParentGroup != null)
            {
                throw new InvalidOperationException("The specified child already has a parent.");
            }
            child.LayoutParameters = @params;
            child.ParentGroup = this;
            Children.Add(child);
        }

        public void RemoveView(View view)
        {
            if (Children.Remove(view))
            {
                view.ParentGroup = null;
            }
        }

        public void RemoveAllViews()
        {
            Children.ForEach(c => c.ParentGroup = null);
            Children.Clear();
        }

        internal override View Find(int id) => base.Find(id) ?? Children.Select(c => c.Find(id)).FirstOrDefault(v => v != null);

        internal virtual LayoutParams GenerateLayoutParams(int width, int height) => new MarginLayoutParams(width, height);

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }
            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height)
            {
            }

            public int LeftMargin { get; set; }
            public int TopMargin { get; set; }
            public int RightMargin { get; set; }
            public int BottomMargin { get; set; }

            public void SetMargins(int left, int top, int right, int bottom)
            {
                LeftMargin = left;
                TopMargin = top;
                RightMargin = right;
                BottomMargin = bottom;
            }
        }
    }
}

namespace Android.Views.InputMethods
{
    public enum HideSoftInputFlags
    {
        None = 0
    }

    public class InputMethodManager : Java.Lang.Object
    {
        public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags) => true;
    }
}

namespace Android.Views.Animations
{
    public class Animation : Java.Lang.Object
    {
    }
}

namespace Android.Animation
{
    public class Animator : Java.Lang.Object
    {
    }
}
