/*
 * Caches the date, score, description and colour bar views of an RPE score row. They are looked up
 * once when the holder is created, so RpeLogRecyclerViewAdapter can fill them on every bind.
 */
using Android.Views;
using Android.Widget;
using Android.Support.V7.Widget;

namespace MijnSportpaspoort.Droid.ViewHolders
{
    class RpeScoreViewHolder : RecyclerView.ViewHolder
    {
        public TextView tvDate;
        public TextView tvRpeScore;
        public TextView tvDescription;
        public View vwColor;

        public RpeScoreViewHolder(View itemView) : base(itemView)
        {
            vwColor = itemView.FindViewById<View>(Resource.Id.vwColor);
            tvDate = itemView.FindViewById<TextView>(Resource.Id.tvDate);
            tvRpeScore = itemView.FindViewById<TextView>(Resource.Id.tvRpeScore);
            tvDescription = itemView.FindViewById<TextView>(Resource.Id.tvDescription);
        }
    }
}
