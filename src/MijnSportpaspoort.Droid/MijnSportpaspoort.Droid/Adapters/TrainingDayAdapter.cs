/*
 * Lists training days in li_training_trainingday rows. Each row shows the upper-cased long weekday
 * name, a begin–end time range and a remove button. Removing an entry edits List in place and
 * raises ListChanged, and the subscriber is left to refresh the view. Update and Add also change
 * the list but raise nothing.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using MijnSportpaspoort.Helpers;
using MijnSportpaspoort.Store.Models;

namespace MijnSportpaspoort.Droid.Adapters
{
    public class TrainingDayAdapter : BaseAdapter<TrainingDay>
    {
        public delegate void ListChangedEvent();
        public event ListChangedEvent ListChanged;

        public List<TrainingDay> List { get; set; }

        private readonly Activity context;
        private TextView tvTrainingDay;
        private TextView tvTrainingTime;
        private ImageView ivRemoveTraining;

        public TrainingDayAdapter(Activity context, List<TrainingDay> days)
        {
            this.context = context;
            List = days;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;

            // The click handler is attached only when a row is first inflated, so a recycled row
            // keeps exactly one handler. The handler reads the row's current position from the
            // button's Tag rather than capturing position.
            if (view == null)
            {
                view = context.LayoutInflater.Inflate(Resource.Layout.li_training_trainingday, parent, false);

                ImageView removeBtn = view.FindViewById<ImageView>(Resource.Id.ivRemoveTraining);
                removeBtn.Click += (sender, args) => 
                {
                    // Finds the day at the Tag position, then removes that day by value from List.
                    List.Remove(this[(int)((View)sender).Tag]);
                    ListChanged?.Invoke();
                };
            }
            
            tvTrainingDay = view.FindViewById<TextView>(Resource.Id.tvTrainingDay);
            tvTrainingTime = view.FindViewById<TextView>(Resource.Id.tvTrainingTime);
            ivRemoveTraining = view.FindViewById<ImageView>(Resource.Id.ivRemoveTraining);
            // Refreshed on every bind, so the handler above removes the day this row shows now,
            // not the one it was created for.
            ivRemoveTraining.Tag = position;

            TrainingDay Day = this[position];

            tvTrainingDay.Text = DateHelper.ConvertShortToLongWeekDay(Day.Day).ToUpper();
            tvTrainingTime.Text = Day.Begin.ToString("HH:mm") + " - " + Day.End.ToString("HH:mm");

            return view;
        }

        public void Update(List<TrainingDay> newList)
        {
            List = newList;
        }

        public void Add(TrainingDay day) 
        { 
            List.Add(day);
        }

        public override int Count => List.Count;

        public override TrainingDay this[int position] => List[position];
    }
}
