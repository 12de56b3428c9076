/*
 * Drives the bar graph widget inside a minimal host activity and checks the views that ReDraw
 * builds: legend labels, data set labels, y-axis labels, bar heights, label colours, label
 * positions and the height reported to the layout callback. Each test starts its own activity and
 * resets the host itself rather than going through the fixture.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Graphics;
using Android.Host;
using Android.OS;
using Android.Views;
using Android.Widget;
using Lorsaro.Android.Bargraph;
using Xunit;

namespace MijnSportpaspoort.Tests.Bargraph
{
    [Collection("App")]
    public class BarGraphTests
    {
        /// <summary>
        /// Smallest activity that shows a BarGraph as its whole content, so tests can find the
        /// graph's child views by resource ID.
        /// </summary>
        public class GraphActivity : Activity
        {
            public BarGraph Graph;

            protected override void OnCreate(Bundle savedInstanceState)
            {
                Graph = new BarGraph(this);
                SetContentView(Graph);
            }
        }

        /// <summary>
        /// Casts without checking, so pass only views that are ViewGroups; yields the direct
        /// children in index order.
        /// </summary>
        private static IEnumerable<View> Children(View view)
        {
            var group = (ViewGroup)view;
            return Enumerable.Range(0, group.ChildCount).Select(group.GetChildAt);
        }

        private static BarGraph StartGraph()
        {
            AndroidHost.Reset();
            AndroidHost.Start(typeof(GraphActivity));
            return ((GraphActivity)AndroidHost.TopActivity).Graph;
        }

        private static void ReDraw(BarGraph graph)
        {
            // The async lambda is handed over as a plain Action, so Run gets no task back to wait
            // on.
            Action redraw = async () => await graph.ReDraw();
            AndroidHost.Run(redraw);
        }

        [Fact]
        public void ReDrawLaysOutLegendAxesAndBars()
        {
            var graph = StartGraph();
            int reported = 0;
            graph.GraphDidLayout = height => reported = height;
            graph.Info.Bars.Add(new Bar { Identifier = 0, Label = "Maandag" });
            graph.Info.Bars.Add(new Bar { Identifier = 1, Label = "Dinsdag" });
            // WEEK 2 has a null second point, so three bars are drawn: two for WEEK 1 and one for
            // WEEK 2.
            graph.DataSets = new List<DataSet>
            {
                new DataSet { Label = "WEEK 1", dataPoints = { new DataPoint { BarIdentifier = 0, Value = 200, Label = "10%" }, new DataPoint { BarIdentifier = 1, Value = 400, Label = "+30%" } } },
                new DataSet { Label = "WEEK 2", dataPoints = { new DataPoint { BarIdentifier = 0, Value = 100, Label = "-40%" }, null } }
            };

            ReDraw(graph);

            var legend = graph.FindViewById<GridView>(Resource.Id.gvLegend);
            Assert.Equal(new[] { "Maandag", "Dinsdag" }, Children(legend).Select(item => ((LegendItem)item).tvLegendLabel.Text));
            var plot = Children(graph.FindViewById<RelativeLayout>(Resource.Id.rlGraph)).ToList();
            Assert.Equal(new[] { "WEEK 1", "WEEK 2" }, plot.OfType<TextView>().Select(label => label.Text));
            var yAxis = Children(graph.FindViewById<RelativeLayout>(Resource.Id.rlGraphYLegend));
            Assert.Equal(new[] { "0", "100", "200", "300" }, yAxis.Cast<TextView>().Select(label => label.Text));

            // graph max 400 spans (230 - 2 * 10) dp; each bar is its label (if any) above a view of that height.
            var bars = plot.OfType<LinearLayout>().SelectMany(Children).ToList();
            // With 400 mapped to 210 dp, 200 gives 105, 400 gives 210 and 100 gives 52.5, which
            // ends up as 52.
            Assert.Equal(new[] { 105, 210, 52 }, bars.Select(bar => Children(bar).Last().LayoutParameters.Height));
            Assert.Equal(new int[] { Color.White, Color.Orange, Color.PaleVioletRed }, bars.Select(bar => ((TextView)Children(bar).First()).CurrentTextColor));
            // chart (230 + 20) + legend (0, nothing is measured) + 40
            Assert.Equal(290, reported);
        }

        [Fact]
        public void ReDrawWithoutDataOrListenerDrawsAnEmptyGraph()
        {
            var graph = StartGraph();
            ReDraw(graph);
            Assert.Empty(Children(graph.FindViewById<RelativeLayout>(Resource.Id.rlGraph)).OfType<LinearLayout>());
        }

        [Fact]
        public void LabelsOfNarrowDataSetsStayAboveTheirBars()
        {
            var graph = StartGraph();
            graph.Info.Bars.Add(new Bar { Identifier = 0, Label = "Maandag" });
            // The points set no BarIdentifier, so all three take the default 0 and fall under the
            // single Maandag bar, with values 100, 200 and 300.
            graph.DataSets = Enumerable.Range(1, 3).Select(week => new DataSet { Label = "WEEK " + week, dataPoints = { new DataPoint { Value = 100 * week } } }).ToList();
            ReDraw(graph);

            var plot = Children(graph.FindViewById<RelativeLayout>(Resource.Id.rlGraph)).ToList();
            Func<View, int> left = view => ((ViewGroup.MarginLayoutParams)view.LayoutParameters).LeftMargin;
            // Each data set label must share its bar column's left margin.
            Assert.Equal(plot.OfType<LinearLayout>().Select(left), plot.OfType<TextView>().Select(left));
        }
    }
}
