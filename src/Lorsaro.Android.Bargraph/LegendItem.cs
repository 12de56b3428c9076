/*
 * A legend row that inflates the legend_item layout into itself and exposes its color swatch and
 * label views for LegendAdapter to fill. Every constructor calls init, so both properties are set
 * by the end of construction.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Lorsaro.Android.Bargraph
{
	public class LegendItem: LinearLayout
	{
		public View vwLegendColor { get; set; }
		public TextView tvLegendLabel { get; set; }
		private LayoutInflater inflater;
		public LegendItem(Context context): base (context)
		{
			inflater = LayoutInflater.From(context);
			init();
		}

		public LegendItem(Context context, IAttributeSet attrs) : base(context,attrs)
		{
			inflater = LayoutInflater.From(context);
			init();
		}

		public LegendItem(Context context, IAttributeSet attrs, int defStyleAttr) : base(context,attrs,defStyleAttr)
		{
			inflater = LayoutInflater.From(context);
			init();
		}

		public void init()
		{
			// With attachToRoot true the layout's views become children of this row and the row
			// itself is returned, so the lookups search those children.
			View view = inflater.Inflate(Resource.Layout.legend_item, this, true);
			vwLegendColor = view.FindViewById<View>(Resource.Id.vwLegendColor);
			tvLegendLabel = view.FindViewById<TextView>(Resource.Id.tvLegendLabel);
		}

	}
}
