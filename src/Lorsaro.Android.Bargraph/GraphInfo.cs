/*
 * Holds the sizes, in dp unless noted, and the Bars list that BarGraph reads while drawing the
 * legend, axes and bars.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;

namespace Lorsaro.Android.Bargraph
{
	public class GraphInfo
	{
		public string Title { get; set; }
		public int BarWidth { get; set; } = 30;
		public int BarMarginWidth { get; set; } = 10;
		/// <summary>
		/// When CalculateDatasetMargin is true and the datasets fit, BarGraph overwrites this to
		/// center the visible datasets.
		/// </summary>
		public int DatasetMarginWidth { get; set; } = 20;
		public int MinDatasetWidth { get; set; } = 60;
		public bool CalculateDatasetMargin { get; set; } = true;
		public int VisibleDataSets { get; set; } = 2;
		public int YAxisWidth { get; set; } = 30;
		public bool AutoCalculateNumYLabels { get; set; } = true;
		public int NumYLabels { get; set; } = 8;
		public List<Bar> Bars { get; set; } = new List<Bar>();
		/// <summary>
		/// A value of 0 is replaced by 300 when the graph draws.
		/// </summary>
		public float Height { get; set; } = 230;
        public int HeightInPixels { get; set; }
        public float BottomMargin { get; set; }
		public int FontSize { get; set; } = 10;

		public int LegendFontSize { get; set; } = 9;
		public Bar GetBarByIdentifier(int Identifier)
		{
			// First throws InvalidOperationException when no bar has the identifier; with
			// duplicates, the earliest in Bars wins.
			return Bars.Where(b => b.Identifier == Identifier).First();
		}
	}
}
