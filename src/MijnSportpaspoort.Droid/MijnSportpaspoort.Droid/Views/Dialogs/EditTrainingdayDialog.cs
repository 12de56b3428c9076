/*
 * A dialog for choosing a weekday and a begin and end time for a training. Tapping the day label
 * or icon opens a list of weekdays without NonUsableDays, and tapping begin or end opens a 24-hour
 * time picker. The choices are kept in fields. The save button checks that all three are set, then
 * raises TrainingDaySelected with them and dismisses, so callers must subscribe to that event to
 * get the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using MijnSportpaspoort.Droid.Helpers;  
using MijnSportpaspoort.Helpers;
using AlertDialog = Android.Support.V7.App.AlertDialog;

namespace MijnSportpaspoort.Droid.Views.Dialogs
{
    /// <summary>
    /// Carries the picked times and the key of the picked weekday; only the time of day in Begin
    /// and End is meaningful.
    /// </summary>
    public class TrainingDaySelectedEventArgs
    {
        public DateTime Begin;
        public DateTime End;
        public string Day;
    }
    
    class EditTrainingdayDialog : Android.Support.V4.App.DialogFragment
    {
        public delegate void TrainingdaySelectedEvent(object sender, TrainingDaySelectedEventArgs args);
        public event TrainingdaySelectedEvent TrainingDaySelected;

        private TextView tvDay;
        private ImageView ivDay;
        private TextView tvBegin;
        private ImageView ivBegin;
        private TextView tvEnd;
        private ImageView ivEnd;
        
        /// <summary>
        /// A value still at default(DateTime), which has year 1, means no time has been picked yet.
        /// </summary>
        private DateTime begin;
        private DateTime end;
        /// <summary>
        /// A key from DateHelper.DayNames; it stays null until a day is picked.
        /// </summary>
        private string selectedDayKey;

        public int EditingDay { get; set; }
        /// <summary>
        /// Keys of DayNames that are left out of the day list.
        /// </summary>
        public List<string> NonUsableDays { get; set; } = new List<string>();
        
        public static EditTrainingdayDialog NewInstance(int day = 0)
        {
            return new EditTrainingdayDialog
            {
                EditingDay = day
            };
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            var builder = new Android.App.AlertDialog.Builder(Activity);

            var inflater = Activity.LayoutInflater;
            var view = inflater.Inflate(Resource.Layout.v_edit_training, null);
            
            // If the layout does not inflate, an empty dialog is returned and no handlers are
            // attached.
            if (view == null) return builder.Create();

            tvDay = view.FindViewById<TextView>(Resource.Id.tvDay);
            ivDay = view.FindViewById<ImageView>(Resource.Id.ivDay);

            tvBegin = view.FindViewById<TextView>(Resource.Id.tvBegin);
            ivBegin = view.FindViewById<ImageView>(Resource.Id.ivBegin);

            tvEnd = view.FindViewById<TextView>(Resource.Id.tvEnd);
            ivEnd = view.FindViewById<ImageView>(Resource.Id.ivEnd);

            // For each field, both the label and its icon open the same picker.
            tvDay.Click += DaySpinnerClick;
            ivDay.Click += DaySpinnerClick;

            tvBegin.Click += BeginClick;
            ivBegin.Click += BeginClick;

            tvEnd.Click += EndClick;
            ivEnd.Click += EndClick;

            builder.SetView(view);
            builder.SetPositiveButton("Opslaan", HandleSaveButton);
            // "Terug" closes the dialog without raising the event.
            builder.SetNegativeButton("Terug", (s,e) => ((Android.App.AlertDialog)s).Dismiss());

            return builder.Create();
        }

        void EndClick(object sender, EventArgs e)
        {
            // Each tap opens a fresh picker that starts at 12:00 in 24-hour mode, not at the
            // previously chosen time.
            new TimePickerDialog(Activity, (o, args) =>
            {
                // The fixed calendar date is arbitrary and only the hour and minute matter. Its
                // year is not 1, so HandleSaveButton treats the time as set.
                end = new DateTime(2018, 10, 10, args.HourOfDay, args.Minute, 0);
                tvEnd.Text = end.ToString("HH:mm");
            },
                12, 0, true).Show();
        }
        
        void BeginClick(object sender, EventArgs e)
        {
            new TimePickerDialog(Activity, (o, args) =>
            {
                begin = new DateTime(2018, 10, 10, args.HourOfDay, args.Minute, 0);
                tvBegin.Text = begin.ToString("HH:mm");
            }, 
            12, 0, true).Show();
        }

        private void HandleSaveButton(object sender, DialogClickEventArgs e)
        {
            // Checks run in the order day, begin, end, and only the first missing one is reported,
            // in a separate info dialog.
            if (string.IsNullOrEmpty(selectedDayKey))
            {
                AlertDialogHelper.ShowConfirmDialog(Activity, "Trainingdag", "Kies eerst een dag");
                return;
            }
            
            if (begin.Year == 1)
            {
                AlertDialogHelper.ShowConfirmDialog(Activity, "Trainingdag", "Kies eerst een begintijd");
                return;
            }

            if (end.Year == 1)
            {
                AlertDialogHelper.ShowConfirmDialog(Activity, "Trainingdag", "Kies eerst een eindtijd");
                return;
            }
            
            TrainingDaySelected?.Invoke(this, new TrainingDaySelectedEventArgs
            {
                Begin = begin,
                End = end,
                Day = selectedDayKey,
            });
            Dismiss();
        }

        private void DaySpinnerClick(object sender, EventArgs e)
        {
            // Builds key/value pairs from DateHelper.DayNames and skips any key in NonUsableDays.
            // This happens on each tap, so later changes to that list take effect.
            var days = DateHelper.DayNames.Where(x => !NonUsableDays.Contains(x.Key)).Select(x => new DaySettingPair
            {
                Key = x.Key,
                Value = x.Value,
            }).ToList();
            
            // No placeholder is passed, so GenericAdapter reports every remaining day.
            var dayAdapter = new Adapters.GenericAdapter<DaySettingPair>(Activity, days);
            var dialog = new AlertDialog.Builder(Activity).SetTitle("Kies een dag").SetAdapter(dayAdapter, (o, args) =>
            {
                // args.Which is the tapped position in the filtered list, so the pair is read from
                // the adapter, not from DayNames.
                var day = dayAdapter[args.Which];
                tvDay.Text = day.Value;
                selectedDayKey = day.Key;
            }).Create();
            dialog.Show();
        }


        /// <summary>
        /// A private pair whose ToString returns Value, which GenericAdapter shows as the row text.
        /// </summary>
        private class DaySettingPair
        {
            public string Key { get; set; } = string.Empty;
            public string Value { get; set; } = string.Empty;
            
            public override string ToString()
            {
                return Value;
            }
        }
    }
}
