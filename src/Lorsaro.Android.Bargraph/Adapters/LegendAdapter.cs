/*
 * Supplies one LegendItem row per Bar in Bars, showing the bar's label on a single line at
 * legendFontSize dip and its color as the swatch background. Count follows whatever list Bars
 * holds, so after BarGraph.ReDraw swaps in a new list it calls NotifyDataSetChanged.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;

namespace Lorsaro.Android.Bargraph.Adapters
{
	public class LegendAdapter: BaseAdapter
	{
		private Context context;
		private int legendFontSize;
		public List<Bar> Bars { get; set; } = new List<Bar>();
		public LegendAdapter(Context c,List<Bar> bars,int legendFontSize)
		{
			context = c;
			Bars = bars;
			this.legendFontSize = legendFontSize;
		}

		public override int Count => Bars.Count;

		public override Java.Lang.Object GetItem(int position)
		{
			// Rows read Bars by position in GetView, so no item object is handed out here.
			return null;
		}

		public override long GetItemId(int position)
		{
			return position;
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			LegendItem legendItem;
			if(convertView == null)
			{
				legendItem = new LegendItem(context);
			}
			else
			{
				// A recycled row is reused as is, so every row this adapter returns must be a
				// LegendItem.
				legendItem = (LegendItem)convertView;
			}

			legendItem.tvLegendLabel.Text = Bars[position].Label;
			legendItem.tvLegendLabel.SetSingleLine(true);
			legendItem.tvLegendLabel.SetTextSize(global::Android.Util.ComplexUnitType.Dip, legendFontSize);
			legendItem.vwLegendColor.SetBackgroundColor(Bars[position].Color);
			return legendItem;
		}
	}
}
