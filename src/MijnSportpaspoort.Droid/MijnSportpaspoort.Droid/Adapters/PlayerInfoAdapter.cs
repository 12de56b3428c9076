/*
 * A list adapter over label/value string pairs, with TrainingOverviewAdapter reusing it unchanged.
 * Each cell is measured as it is built, and its height is sent through an event so a listener can
 * size the containing grid.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace MijnSportpaspoort.Droid.Adapters
{
    /// <summary>
    /// Cells with a label and a value, as in the profile's info grid.
    /// </summary>
    class PlayerInfoAdapter : BaseAdapter<KeyValuePair<string, string>>
    {
        /// <summary>
        /// Raised on every GetView call with that cell's measured height in pixels, including for
        /// recycled views.
        /// </summary>
        public event Action<int> CellHeight;

        private readonly LayoutInflater inflater;
        private readonly List<KeyValuePair<string, string>> items = new List<KeyValuePair<string, string>>();

        public PlayerInfoAdapter(Context context)
        {
            inflater = LayoutInflater.FromContext(context);
        }

        /// <summary>
        /// Appends to the list behind Count and the indexer; nothing in this method tells the
        /// attached view to refresh.
        /// </summary>
        public void Add(string key, string value)
        {
            items.Add(new KeyValuePair<string, string>(key, value));
        }

        public override int Count => items.Count;

        public override KeyValuePair<string, string> this[int position] => items[position];

        public override long GetItemId(int position)
        {
            // The position doubles as the id, so ids are not stable once items move.
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // Reuses the recycled view when Android supplies one, and only inflates li_info
            // otherwise.
            View view = convertView ?? inflater.Inflate(Resource.Layout.li_info, parent, false);
            view.FindViewById<TextView>(Resource.Id.tvKey).Text = items[position].Key;
            view.FindViewById<TextView>(Resource.Id.tvValue).Text = items[position].Value;

            // Zero for both specs is MeasureSpec UNSPECIFIED, so the cell measures to the size its
            // content asks for.
            view.Measure(0, 0);
            CellHeight?.Invoke(view.MeasuredHeight);

            return view;
        }
    }

    /// <summary>
    /// The training days of the profile: the day and its times.
    /// </summary>
    class TrainingOverviewAdapter : PlayerInfoAdapter
    {
        /// <summary>
        /// Adds no behaviour; it shows training days through the same key/value cells.
        /// </summary>
        public TrainingOverviewAdapter(Context context) : base(context)
        {
        }
    }
}
