/*
 * Binds RPE score entries to li_rpe_scores rows in a RecyclerView. It creates RpeScoreViewHolder
 * instances and fills in their date, score, colour bar and description. The colour comes from the
 * injected service's range, looked up by the score value.
 */
using System.Collections.Generic;
using Android.Support.V7.Widget;
using Android.Views;
using MijnSportpaspoort.Droid.Helpers;
using MijnSportpaspoort.Droid.ViewHolders;
using MijnSportpaspoort.Interfaces.Services;
using MijnSportpaspoort.Store.Models;

namespace MijnSportpaspoort.Droid.Adapters
{
    class RpeLogRecyclerViewAdapter : RecyclerView.Adapter
    {
        public List<RpeScore> Scores { get; set; } = new List<RpeScore>();

        private IRpeService RpeService;

        public RpeLogRecyclerViewAdapter(IRpeService rpeService, List<RpeScore> scores)
        {
            Scores = scores;
            RpeService = rpeService;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            RpeScoreViewHolder vh = holder as RpeScoreViewHolder;

            var item = Scores[position];

            // The "dd MMMM yyyy" pattern writes the full month name in the current culture.
            vh.tvDate.Text = item.Date.ToString("dd MMMM yyyy");
            vh.tvRpeScore.Text = item.Score.ToString();

            // The score itself is the lookup key into the range from GetRange, which is fetched
            // again on every bind.
            var state = RpeService.GetRange()[item.Score];

            vh.vwColor.SetBackgroundColor(Bitmaps.Convert(state.Color));

            // Both branches set Alpha because holders are recycled. Without that, a row reused
            // after an entry with no description would stay dimmed.
            if(string.IsNullOrEmpty(item.Description))
            {
                vh.tvDescription.Text = "Geen omschrijving ingevuld";
                vh.tvDescription.Alpha = 0.7f;
            } else
            {
                vh.tvDescription.Text = item.Description;
                vh.tvDescription.Alpha = 1;
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.li_rpe_scores, parent, false);
            return new RpeScoreViewHolder(itemView);
        }

        public override int ItemCount
        {
            get
            {
                return Scores.Count;
            }
        }
    }
}
