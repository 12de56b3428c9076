/*
 * Caches the weekday and time text views of a training day row, so TrainingDayRecyclerViewAdapter
 * can set them on each bind without repeating FindViewById.
 */
using Android.Views;
using Android.Widget;
using Android.Support.V7.Widget;

namespace MijnSportpaspoort.Droid.ViewHolders
{
    class TrainingDayViewHolder : RecyclerView.ViewHolder
    {
        public TextView tvTrainingDay;
        public TextView tvTrainingTime;

        public TrainingDayViewHolder(View itemView) : base(itemView)
        {
            tvTrainingDay = itemView.FindViewById<TextView>(Resource.Id.tvTrainingDay);
            tvTrainingTime = itemView.FindViewById<TextView>(Resource.Id.tvTrainingTime);
        }
    }
}
