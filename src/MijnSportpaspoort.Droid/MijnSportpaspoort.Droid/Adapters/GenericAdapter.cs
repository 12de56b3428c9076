/*
 * Adapts any list to spinner rows and shows each item's ToString() in the spinner_item layout's
 * text1 view, so an item type sets its own label by overriding ToString. An optional placeholder
 * string changes only the count reported to the view.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace MijnSportpaspoort.Droid.Adapters
{
    public class GenericAdapter<T> : BaseAdapter<T>
    {
        protected readonly LayoutInflater inflater;

        public List<T> ItemList { get; set; }

        /// <summary>
        /// Empty means no placeholder, which is what the two-argument constructor leaves.
        /// </summary>
        public string Placeholder { get; set; } = string.Empty;

        public GenericAdapter(Context context, List<T> items, string placeholder)
        {
            inflater = LayoutInflater.FromContext(context);
            ItemList = items;
            Placeholder = placeholder;
        }

        public GenericAdapter(Context context, List<T> items)
        {
            inflater = LayoutInflater.FromContext(context);
            ItemList = items;
        }

        public override int Count
        {
            get 
            {
                int res = ItemList.Count;

                // With a placeholder set and a non-empty list, the view is told there is one item
                // fewer. For example, 5 items give a Count of 4, so position 4 is never requested.
                if(res > 0 && Placeholder != string.Empty)
                {
                    res -= 1;
                }

                return res;
            }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View res = convertView ?? inflater.Inflate(Resource.Layout.spinner_item, parent, false);

            T item = ItemList[position];

            TextView textView = res.FindViewById<TextView>(Resource.Id.text1);
            textView.Text = item.ToString();

            return res;
        }

        public override T this[int position]
        {
            get { return ItemList[position]; }
        }
    }
}
