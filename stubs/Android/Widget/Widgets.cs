// Stand-in for the Android.Widget views: they keep text, colour, image and check state; nothing is drawn.
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Host;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public enum Orientation
    {
        Horizontal = 0,
        Vertical = 1
    }

    public enum LayoutRules
    {
        Below = 3,
        CenterInParent = 13
    }

    public enum ToastLength
    {
        Short = 0
    }

    public class TextView : View
    {
        string text = string.Empty;

        public TextView(Context context, IAttributeSet attrs = null, int defStyleAttr = 0) : base(context, attrs, defStyleAttr)
        {
        }

        public string Text
        {
            get => text;
            set => text = value ?? string.Empty;
        }

        public string Hint { get; set; }
        public GravityFlags Gravity { get; set; }
        public int CurrentTextColor { get; private set; } = Color.Black;

        public void SetTextColor(Color color) => CurrentTextColor = color;

        public void SetTextColor(ColorStateList colors) => CurrentTextColor = colors.DefaultColor;

        /// <summary>
        /// SetTextSize and SetSingleLine ignore their arguments, unlike Android, which changes the
        /// text size and line mode.
        /// </summary>
        public void SetTextSize(ComplexUnitType unit, float size)
        {
        }

        public void SetSingleLine(bool singleLine = true)
        {
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context, IAttributeSet attrs = null, int defStyleAttr = 0) : base(context, attrs, defStyleAttr)
        {
        }
    }

    public class Button : TextView
    {
        public Button(Context context, IAttributeSet attrs = null, int defStyleAttr = 0) : base(context, attrs, defStyleAttr)
        {
        }
    }

    public class CompoundButton : Button
    {
        public CompoundButton(Context context, IAttributeSet attrs = null, int defStyleAttr = 0) : base(context, attrs, defStyleAttr)
        {
        }

        public bool Checked { get; set; }

        public override bool PerformClick()
        {
            Checked = !Checked;
            return base.PerformClick();
        }
    }

    public class Switch : CompoundButton
    {
        public Switch(Context context, IAttributeSet attrs = null, int defStyleAttr = 0) : base(context, attrs, defStyleAttr)
        {
        }
    }

    public class ImageView : View
    {
        public ImageView(Context context, IAttributeSet attrs = null, int defStyleAttr = 0) : base(context, attrs, defStyleAttr)
        {
        }

        public Drawable Drawable { get; private set; }

        internal void SetImage(string name) => Drawable = new Drawable { Name = name };

        public void SetImageBitmap(Bitmap bm) => SetImage($"bitmap {bm.Width}x{bm.Height}");

        public void SetImageResource(int resId) => SetImage(ResourceTable.Name(resId));

        /// <summary>
        /// The scale type is dropped; Android uses it to fit the image into the view.
        /// </summary>
        public void SetScaleType(ScaleType scaleType)
        {
        }

        public enum ScaleType
        {
            CenterCrop
        }
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context, IAttributeSet attrs = null, int defStyleAttr = 0) : base(context, attrs, defStyleAttr)
        {
        }
    }

    public class ProgressBar : View
    {
        public ProgressBar(Context context, IAttributeSet attrs = null, int defStyleAttr = 0) : base(context, attrs, defStyleAttr)
        {
        }

        public bool Indeterminate { get; set; }
        public Drawable IndeterminateDrawable { get; } = new Drawable();
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context, IAttributeSet attrs = null, int defStyleAttr = 0) : base(context, attrs, defStyleAttr)
        {
        }

        public Orientation Orientation { get; set; }

        /// <summary>
        /// Both gravity setters ignore their argument, unlike Android, where gravity places the
        /// children.
        /// </summary>
        public void SetGravity(GravityFlags gravity)
        {
        }

        public void SetHorizontalGravity(GravityFlags horizontalGravity)
        {
        }

        internal override ViewGroup.LayoutParams GenerateLayoutParams(int width, int height) => new LayoutParams(width, height);

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            public GravityFlags Gravity { get; set; }
        }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context, IAttributeSet attrs = null, int defStyleAttr = 0) : base(context, attrs, defStyleAttr)
        {
        }

        public void SetGravity(GravityFlags gravity)
        {
        }

        internal override ViewGroup.LayoutParams GenerateLayoutParams(int width, int height) => new LayoutParams(width, height);

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            /// <summary>
            /// Rules are ignored, so nothing is positioned by them as Android's RelativeLayout
            /// would do.
            /// </summary>
            public void AddRule(LayoutRules verb)
            {
            }

            public void AddRule(LayoutRules verb, int subject)
            {
            }
        }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context, IAttributeSet attrs = null, int defStyleAttr = 0) : base(context, attrs, defStyleAttr)
        {
        }
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context, IAttributeSet attrs = null, int defStyleAttr = 0) : base(context, attrs, defStyleAttr)
        {
        }
    }

    public class HorizontalScrollView : FrameLayout
    {
        public HorizontalScrollView(Context context, IAttributeSet attrs = null, int defStyleAttr = 0) : base(context, attrs, defStyleAttr)
        {
        }

        /// <summary>
        /// Always returns true and scrolls nothing, while Android moves the view to the edge.
        /// </summary>
        public bool FullScroll(FocusSearchDirection direction) => true;
    }

    public class Toast : Java.Lang.Object
    {
        string text;

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast { text = text };

        /// <summary>
        /// Show only records the text in AndroidHost.Toasts rather than putting it on screen as
        /// Android does.
        /// </summary>
        public void Show() => AndroidHost.Toasts.Add(text);
    }
}
