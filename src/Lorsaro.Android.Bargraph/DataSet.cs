/*
 * One labelled cluster of data points, drawn side by side above its x-axis label.
 */
using System.Collections.Generic;

namespace Lorsaro.Android.Bargraph
{
	public class DataSet
	{
		public string Label { get; set; } = string.Empty;
		public List<DataPoint> dataPoints { get; set; } = new List<DataPoint>();

	}
}
