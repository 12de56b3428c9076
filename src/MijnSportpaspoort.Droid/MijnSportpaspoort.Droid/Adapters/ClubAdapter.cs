/*
 * Feeds a list of clubs to a spinner or list view and shows each club's name in a spinner_item
 * row. The list is held by reference, so later changes to it appear once the view redraws.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using MijnSportpaspoort.Store.Models;

namespace MijnSportpaspoort.Droid.Adapters
{
    class ClubAdapter : BaseAdapter<Club>
    {
        private readonly LayoutInflater inflater;

        private List<Club> itemList;

        public ClubAdapter(Context context, List<Club> items)
        {
            inflater = LayoutInflater.FromContext(context);
            itemList = items;
        }

        public override int Count
        {
            get { return itemList.Count; }
        }

        public override long GetItemId(int position)
        {
            // Row ids are just positions, so an id does not stay with a club when the list
            // changes.
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // Reuses the recycled row when the view offers one and inflates a new one only
            // otherwise.
            View res = convertView ?? inflater.Inflate(Resource.Layout.spinner_item, parent, false);

            Club club = itemList[position];

            TextView textView = res.FindViewById<TextView>(Resource.Id.text1);
            textView.Text = club.Name;

            return res;
        }

        public override Club this[int position]
        {
            get { return itemList[position]; }
        }
    }
}
