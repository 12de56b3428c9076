// Stand-in for Android.App dialogs: shown dialogs are kept by the host and answered through it (AndroidHost.Dialog, Pick).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Host;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which)
        {
            Which = which;
        }

        public int Which { get; }
    }

    public class Dialog : Java.Lang.Object
    {
        internal readonly DialogInfo Info = new DialogInfo();
        internal readonly List<(string Text, int Which, EventHandler<DialogClickEventArgs> Handler)> Choices = new List<(string, int, EventHandler<DialogClickEventArgs>)>();
        internal View View;
        internal bool Cancelable = true;

        public Dialog(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public void Show() => AndroidHost.ShowDialog(this);

        public void Dismiss() => AndroidHost.OpenDialogs.Remove(this);

        internal void Press(string text)
        {
            var choice = Choices.FirstOrDefault(c => c.Text == text);
            if (choice.Text == null)
            {
                throw new InvalidOperationException($"Dialog '{Info.Title}' has no button or item '{text}'");
            }
            choice.Handler?.Invoke(this, new DialogClickEventArgs(choice.Which));
            Dismiss();
        }

        internal virtual void Pick(string value) => throw new InvalidOperationException($"Dialog '{Info.Title}' is no picker");
    }

    public class AlertDialog : Dialog
    {
        internal AlertDialog(Context context) : base(context)
        {
        }

        public class Builder : AlertBuilder<Builder, AlertDialog>
        {
            public Builder(Context context) : base(context, c => new AlertDialog(c))
            {
            }
        }
    }

    public class DatePickerDialog : AlertDialog
    {
        readonly EventHandler<DateSetEventArgs> callBack;

        public DatePickerDialog(Context context, EventHandler<DateSetEventArgs> callBack, int year, int monthOfYear, int dayOfMonth) : base(context)
        {
            this.callBack = callBack;
            Info.Title = "date";
            Info.Message = $"{year:0000}-{monthOfYear + 1:00}-{dayOfMonth:00}";
        }

        internal override void Pick(string value)
        {
            var date = DateTime.ParseExact(value, "yyyy-MM-dd", null);
            callBack(this, new DateSetEventArgs(date.Year, date.Month - 1, date.Day));
            Dismiss();
        }

        public class DateSetEventArgs : EventArgs
        {
            public DateSetEventArgs(int year, int month, int dayOfMonth)
            {
                Year = year;
                Month = month;
                DayOfMonth = dayOfMonth;
            }

            public int Year { get; }
            public int Month { get; }
            public int DayOfMonth { get; }
        }
    }

    public class TimePickerDialog : AlertDialog
    {
        readonly EventHandler<TimeSetEventArgs> callBack;

        /// <summary>
        /// is24HourView is ignored here; the picked time is always read as HH:mm.
        /// </summary>
        public TimePickerDialog(Context context, EventHandler<TimeSetEventArgs> callBack, int hourOfDay, int minute, bool is24HourView) : base(context)
        {
            this.callBack = callBack;
            Info.Title = "time";
            Info.Message = $"{hourOfDay:00}:{minute:00}";
        }

        internal override void Pick(string value)
        {
            var time = DateTime.ParseExact(value, "HH:mm", null);
            callBack(this, new TimeSetEventArgs(time.Hour, time.Minute));
            Dismiss();
        }

        public class TimeSetEventArgs : EventArgs
        {
            public TimeSetEventArgs(int hourOfDay, int minute)
            {
                HourOfDay = hourOfDay;
                Minute = minute;
            }

            public int HourOfDay { get; }
            public int Minute { get; }
        }
    }
}

namespace Android.Host
{
    public class DialogInfo
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public List<string> Items { get; } = new List<string>();
        public List<string> Buttons { get; } = new List<string>();
    }

    /// <summary>The builder methods both AlertDialog kinds share.</summary>
    public abstract class AlertBuilder<TBuilder, TDialog> : Java.Lang.Object where TBuilder : AlertBuilder<TBuilder, TDialog> where TDialog : Android.App.Dialog
    {
        readonly TDialog dialog;

        protected AlertBuilder(Context context, Func<Context, TDialog> create)
        {
            dialog = create(context);
        }

        TBuilder Choice(string text, int which, EventHandler<DialogClickEventArgs> handler)
        {
            dialog.Choices.Add((text, which, handler));
            (which < 0 ? dialog.Info.Buttons : dialog.Info.Items).Add(text);
            return (TBuilder)this;
        }

        public TBuilder SetTitle(string title)
        {
            dialog.Info.Title = title;
            return (TBuilder)this;
        }

        public TBuilder SetMessage(string message)
        {
            dialog.Info.Message = message;
            return (TBuilder)this;
        }

        /// <summary>
        /// The icon is ignored here, while Android shows it beside the title.
        /// </summary>
        public TBuilder SetIcon(int iconId) => (TBuilder)this;

        public TBuilder SetCancelable(bool cancelable)
        {
            dialog.Cancelable = cancelable;
            return (TBuilder)this;
        }

        public TBuilder SetView(View view)
        {
            dialog.View = view;
            return (TBuilder)this;
        }

        public TBuilder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => Choice(text, -1, handler);

        public TBuilder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => Choice(text, -2, handler);

        public TBuilder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) => Choice(text, -3, handler);

        public TBuilder SetItems(string[] items, EventHandler<DialogClickEventArgs> handler)
        {
            for (int i = 0; i < items.Length; i++)
            {
                Choice(items[i], i, handler);
            }
            return (TBuilder)this;
        }

        public TBuilder SetAdapter(BaseAdapter adapter, EventHandler<DialogClickEventArgs> handler)
        {
            for (int i = 0; i < adapter.Count; i++)
            {
                Choice(AndroidHost.Texts(adapter.GetView(i, null, null)), i, handler);
            }
            return (TBuilder)this;
        }

        /// <summary>
        /// Returns the one dialog the builder made in its constructor, so calling Create or Show
        /// again gives the same dialog with any later settings; Android builds a new dialog on each
        /// call.
        /// </summary>
        public TDialog Create() => dialog;

        public TDialog Show()
        {
            dialog.Show();
            return dialog;
        }
    }
}
