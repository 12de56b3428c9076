/*
 * Describes one bar series: its Identifier is matched against DataPoint.BarIdentifier to pick the
 * bar's color, and Label appears in the legend.
 */
using System;
using Android.Graphics;

namespace Lorsaro.Android.Bargraph
{
	public class Bar
	{
		public int Identifier { get; set; }
		public Color Color { get; set; } = Color.Orange;
		public string Label { get; set; } = string.Empty;
		public bool ShowLabelAboveBar { get; set; }
		private static readonly Random rnd = new Random();

		public Bar()
		{
			// Next(0, 11) yields 0 to 10, one index for each of the 11 colors, so the Orange
			// default is always replaced.
			var i = rnd.Next(0, 11);
			var mColor = new Color[]{Color.AliceBlue,Color.AntiqueWhite,Color.Beige,Color.Blue,Color.Chocolate,Color.DarkGray,Color.DarkViolet,Color.DarkKhaki,Color.Fuchsia,Color.Green,Color.Indigo };
			Color = mColor[i];
		}
	}
}
