/*
 * Binds training days to li_training_day rows of a RecyclerView through TrainingDayViewHolder.
 * Each row shows the long weekday name and the begin–end time. Unlike the list adapter, it offers
 * no removal and does not upper-case the day name.
 */
using System.Collections.Generic;
using Android.Support.V7.Widget;
using Android.Views;
using MijnSportpaspoort.Droid.ViewHolders;
using MijnSportpaspoort.Helpers;
using MijnSportpaspoort.Store.Models;

namespace MijnSportpaspoort.Droid.Adapters
{
    class TrainingDayRecyclerViewAdapter : RecyclerView.Adapter
    {
        public List<TrainingDay> TrainingDays { get; set; }

        public TrainingDayRecyclerViewAdapter(List<TrainingDay> trainingDays)
        {
            TrainingDays = trainingDays;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            TrainingDayViewHolder vh = holder as TrainingDayViewHolder;

            vh.tvTrainingDay.Text = DateHelper.ConvertShortToLongWeekDay(TrainingDays[position].Day);
            // Times use the 24-hour "HH:mm" pattern, so a day from 18:30 to 20:00 shows "18:30 -
            // 20:00".
            vh.tvTrainingTime.Text = TrainingDays[position].Begin.ToString("HH:mm") + " - " + TrainingDays[position].End.ToString("HH:mm");
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.li_training_day, parent, false);
            return new TrainingDayViewHolder(itemView);
        }

        public override int ItemCount
        {
            get
            {
                // Reads the list live, so items added to TrainingDays appear once the adapter is
                // notified.
                return TrainingDays.Count;
            }
        }
    }
}
