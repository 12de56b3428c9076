using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Android.Animation;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Lorsaro.Android.Bargraph.Adapters;

using Math = System.Math;

namespace Lorsaro.Android.Bargraph
{
    /// <summary>
    /// Draws one group of bars per DataSet, with Y labels, horizontal rulers and a legend grid.
    /// Vertical positions are dp measured up from the bottom of the chart.
    /// </summary>
    public class BarGraph : RelativeLayout
    {
        /// <summary>
        /// Receives a total height in pixels: chart container plus twice the legend height plus 40.
        /// </summary>
        public Action<int> GraphDidLayout;
        public List<DataSet> DataSets { get; set; }
        public GraphInfo Info { get; set; } = new GraphInfo();

        private LayoutInflater inflater;
        private GridView gvLegend;
        private HorizontalScrollView hsBarGraph;
        private RelativeLayout rlGraph, rlGraphYLegend;
        /// <summary>
        /// Written on a worker thread in ReDraw, then read on the UI thread once that task has
        /// completed.
        /// </summary>
        private GraphRange Range;
        private float graphMax, graphMin;
        /// <summary>
        /// dp offset of the zero line above the chart bottom. The baseline and every bar bottom sit
        /// here.
        /// </summary>
        private int graphStart = 10;
        private int graphWidth;
        /// <summary>
        /// dp gap before the first dataset. Three times this value is kept free when widening
        /// margins or rulers.
        /// </summary>
        private int firstbarLeftMargin = 15;
        /// <summary>
        /// Values within this many units of graphMax get no Y label or ruler.
        /// </summary>
        private readonly int ChartTopPadding = 100;
        /// <summary>
        /// Starts at -1 so the first height report always fires.
        /// </summary>
        private int LastSize = -1;

        private Context Context;

        public BarGraph(Context context) : base(context)
        {
            Context = context;
            inflater = LayoutInflater.From(context);
            init();
        }

        public BarGraph(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Context = context;
            inflater = LayoutInflater.From(context);
            init();
        }

        public BarGraph(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Context = context;
            inflater = LayoutInflater.From(context);
            init();
        }

        /// <summary>
        /// Inflates the layout into this view. Every view field is looked up here, so it must run
        /// before any drawing.
        /// </summary>
        public void init()
        {
            View view = inflater.Inflate(Resource.Layout.bargraph, this, true);
            gvLegend = view.FindViewById<GridView>(Resource.Id.gvLegend);
            rlGraph = view.FindViewById<RelativeLayout>(Resource.Id.rlGraph);
            rlGraphYLegend = view.FindViewById<RelativeLayout>(Resource.Id.rlGraphYLegend);
            hsBarGraph = view.FindViewById<HorizontalScrollView>(Resource.Id.hsBarGraph);
        }
       
        void InvokeHeightChange(int newHeight)
        {
            // Only growth or an equal height is reported, so listeners never see the graph shrink.
            if (newHeight < LastSize)
            {
                return;
            }
            LastSize = newHeight;
            GraphDidLayout?.Invoke(LastSize);
            Console.WriteLine("rlGraphYLegend.ViewTreeObserver");
            Console.WriteLine(rlGraphYLegend.Height);
            Console.WriteLine(hsBarGraph.Height);

        }

        /// <summary>
        /// Context must be an Activity, or the cast below throws.
        /// </summary>
        public async Task ReDraw()
        {
            // The adapter is created once and then reused, so later redraws only swap its bars.
            var legendAdapter = (LegendAdapter)gvLegend.Adapter;
            if (legendAdapter == null)
            {
                gvLegend.Adapter = new LegendAdapter(Context, Info.Bars, Info.LegendFontSize);
                SetLegendHeight(gvLegend);
            }
            else
            {
                legendAdapter.Bars = Info.Bars;
                SetLegendHeight(gvLegend);
                legendAdapter.NotifyDataSetChanged();
            }

            // A null DataSets is replaced with an empty list, so the drawing loops can iterate it
            // without checks.
            DataSets = DataSets ?? new List<DataSet>();
            if (Info.CalculateDatasetMargin)
            {
                CalculateDatasetMargin();
            }

            // Only the min/max scan runs off the UI thread. Everything that touches views runs
            // through RunOnUiThread after it finishes.
            await Task.Run(() =>
            {
                CalculateGraphRange();
            });
            ((Activity)Context).RunOnUiThread(() =>
            {
                DrawGraph();
            });
        }

        /// <summary>
        /// Sizes the grid to show every legend row without scrolling. It assumes three legends per
        /// row.
        /// </summary>
        private void SetLegendHeight(GridView gridView)
        {
            var mAdapter = gridView.Adapter;
            if (mAdapter == null || mAdapter.Count == 0)
            {
                return;
            }
            int totalHeight = 0;
            int noOfLegends = mAdapter.Count;
            int rows = 0;
            // Only the first item is measured, and every row is given that height.
            View view = mAdapter.GetView(0, null, gridView);
            view.Measure(0, 0);

            totalHeight = view.MeasuredHeight;
            float noOfRows = 1;
            // Example: 7 legends give ceil(7/3) = 3 rows, so the height is three item heights. Up
            // to 3 legends stay on one row.
            if (noOfLegends > 3)
            {
                noOfRows = (float)Math.Ceiling(noOfLegends / 3f);
                rows = (int)noOfRows;
                totalHeight *= rows;
            }
            ViewGroup.LayoutParams mParam = gridView.LayoutParameters;
            mParam.Height = totalHeight;
            gridView.LayoutParameters = mParam;

        }

        /// <summary>
        /// A Height of 0 falls back to 300 dp. The container is made 20 dp taller than the plotting
        /// area.
        /// </summary>
        private void DrawGraph()
        {
            if(Info.Height == 0)
            {
                Info.Height = 300;
            }
            //clear all views
            rlGraph.RemoveAllViews();
            //update height of chart container
            hsBarGraph.LayoutParameters.Height = DpToPixels((int)Info.Height + 20);
            // Order matters. graphMax must be set before the Y legend, rulers and bars.
            // DrawXAxisLegend sets graphWidth, which DrawHorizontalRulers then uses. graphMax
            // rounds Range.Max up to a multiple of 100: 250 gives 300, 300 stays 300, and -50
            // gives 0. The scroll is posted so it runs after layout, once the scroll width is
            // known.
            rlGraphYLegend.RemoveAllViews();
            //update height of y scale container
            rlGraphYLegend.LayoutParameters.Height = DpToPixels((int)Info.Height + 20);
            //update width of y scale container
            rlGraphYLegend.LayoutParameters.Width = DpToPixels(Info.YAxisWidth);
            //the y scale of the graph will update in multiples of 100
            graphMax = (float)Math.Ceiling(Range.Max / 100) * 100;

            //reports the total height of chart, legend and margins to listeners.
            InvokeHeightChange(hsBarGraph.LayoutParameters.Height + (gvLegend.LayoutParameters.Height * 2) + 40);

            //draw yaxis labels
            DrawYAxisLegend();
            //draw xaxis labels
            DrawXAxisLegend();
            //draw horizontal scales
            DrawHorizontalRulers();
            //plot bars
            DrawBars();
            //scroll to right side to view last dataset
            hsBarGraph.Post(() => { hsBarGraph.FullScroll(FocusSearchDirection.Right); });
        }

        /// <summary>
        /// This method will increase dataset-dataset margin distance if there are only two datasets so that they are placed in the centre of the chart.
        /// </summary>
        private void CalculateDatasetMargin()
        {
            // Widens the gap between datasets so VisibleDataSets groups fill the visible width.
            // All widths here are in dp.
            if (DataSets.Count == 0 || Info.Bars.Count == 0)
                return;

            //Gets the width of graph, width of a dataset = Bar-Bar distance * No. Of Bars
            int width = PixelsToDp(hsBarGraph.Width);

            //in some case graph is not able to measure its width, so simply ignore this method.
            if (width < 10)
            {
                // Before layout, Width is 0, so nothing can be computed yet.
                return;
            }

            //width of a dataset = Bar-Bar distance * No. Of Bars
            int dataSetWidth = (Info.Bars.Count * Info.BarWidth) + ((Info.Bars.Count - 1) * Info.BarMarginWidth);

            //(No. of visible datasets * Width of dataset )+ (no. of datasets * margin between datasets) + some distance
            if ((firstbarLeftMargin * 3) + (dataSetWidth * Info.VisibleDataSets) + Info.DatasetMarginWidth > width)
            {
                // No change is made when the groups already fill or overflow the view.
                return;
            }

            // Example: width 400, 3 bars of 20 with 5 between gives a dataSetWidth of 70. Two
            // visible datasets give 400 - 140 - 45 = 215.
            Info.DatasetMarginWidth = width - (dataSetWidth * Info.VisibleDataSets) - (firstbarLeftMargin * 3);
        }

        /// <summary>
        /// This method will find max and min value from all the dataset items. This will be later used to calculate the graph yscale
        /// </summary>
        private void CalculateGraphRange()
        {
            // Sentinels that any real value replaces. If they are still present after the loop, no
            // point was found.
            float min = float.MaxValue, max = float.MinValue;
            if (DataSets == null || DataSets.Count == 0)
            {
                // With no datasets the range is 0..0, so every bar height comes out as 0.
                Range = new GraphRange() { Min = 0, Max = 0 };
                return;
            }

            foreach (DataSet dataset in DataSets)
            {
                // Null points are filtered out, and an empty dataset yields null, which is
                // skipped.
                DataPoint minValue = dataset.dataPoints.Where(item => item != null).OrderBy(item => item?.Value).FirstOrDefault();
                if (minValue != null && minValue.Value < min)
                {
                    min = minValue.Value;
                }

                // A null point has a null key, and a null key sorts below every value. In
                // descending order it therefore comes last and cannot be picked while any real
                // point exists.
                DataPoint maxValue = dataset.dataPoints.OrderByDescending(item => item?.Value).FirstOrDefault();
                if (maxValue != null && maxValue.Value > max)
                {
                    max = maxValue.Value;
                }
            }

            if (min == float.MaxValue)
            {
                min = 0;
            }

            if (max == float.MinValue)
            {
                max = 0;
            }

            Range = new GraphRange() { Min = min, Max = max };
        }

        /// <summary>
        /// Lays out one label per dataset. It advances xPos by the same amounts as DrawBars, so
        /// each label sits under its group.
        /// </summary>
        private void DrawXAxisLegend()
        {
            int xPos = firstbarLeftMargin;

            //loop through datasets and add labels as xaxis legend
            foreach (DataSet dataset in DataSets)
            {
                //width of a dataset = Bar-Bar distance * No. Of Bars 
                int width = (dataset.dataPoints.Count * Info.BarWidth) + (dataset.dataPoints.Count * Info.BarMarginWidth);

                //minimum width of dataset will be unchanged even if values does not exceed min dataset width
                if (width < Info.MinDatasetWidth)
                {
                    // A dataset narrower than MinDatasetWidth still takes that width.
                    width = Info.MinDatasetWidth;
                }

                //layout params to draw xaxis label
                RelativeLayout.LayoutParams xAxisParam = GetLayoutParameters(xPos, 5);
                // The label spans the whole group width, so CenterHorizontal centres it under the
                // bars.
                xAxisParam.Width = DpToPixels(width);
                TextView textView = new TextView(Context) { Text = dataset.Label };
                textView.Gravity = GravityFlags.CenterHorizontal;
                textView.SetTextSize(ComplexUnitType.Dip, Info.FontSize);
                textView.SetSingleLine();
                rlGraph.AddView(textView, xAxisParam);

                //make next xaxis labels pos
                xPos += width + Info.DatasetMarginWidth;
            }

            //apart from legends, it draws a small line just above them to state that the legend starts here
            View line = new View(Context);
            line.SetBackgroundColor(Color.White);
            // This line is the baseline at graphStart, which is the same height as the zero value
            // from CalculateGraphYPos(0).
            RelativeLayout.LayoutParams param = GetLayoutParameters(5, graphStart);
            param.Width = DpToPixels(xPos);
            param.Height = DpToPixels(1);
            rlGraph.AddView(line, param);

            //this width will be used to draw horizontal legends
            graphWidth = xPos;
            // hsBarGraph.Width is 0 before layout, so the widening below then has no effect.
            int deviceWidth = PixelsToDp(hsBarGraph.Width);

            //if graph width is small compared to device width
            //then graph width has to be changed ( device width - (3 * firstbarLeftMargin))
            if (graphWidth < deviceWidth)
            {
                // The rulers are stretched to the visible width minus three left margins, even
                // when there are only a few datasets.
                graphWidth = deviceWidth - (firstbarLeftMargin * 3);
            }
        }

        /// <summary>
        /// Each dataset gets a transparent horizontal container. Each point gets a full-height
        /// column with bottom gravity, and the bar view sits at the bottom of that column.
        /// </summary>
        private void DrawBars()
        {
            // This records the container's current height, which can still reflect the previous
            // layout pass.
            Info.HeightInPixels = hsBarGraph.Height;
            int xPos = firstbarLeftMargin;
            //loop through datasets
            foreach (DataSet dataset in DataSets)
            {
                //Draws a LinearLayout with width = Bar-Bar distance and height = graph height. It vertically aligns a bar.
                LinearLayout linearLayoutDataset = new LinearLayout(Context);
                linearLayoutDataset.SetBackgroundColor(new Color(global::Android.Support.V4.Content.ContextCompat.GetColor(Context, global::Android.Resource.Color.Transparent)));
                linearLayoutDataset.Orientation = global::Android.Widget.Orientation.Horizontal;
                linearLayoutDataset.SetHorizontalGravity(GravityFlags.Center);
                linearLayoutDataset.LayoutParameters = new LinearLayout.LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent);

                RelativeLayout.LayoutParams linearLayoutDatasetParam = GetLayoutParameters(xPos, 0);
                // Example: 3 bars of 20 with a margin of 5 give 3*20 + 2*5 = 70 dp before the
                // minimum is applied.
                linearLayoutDatasetParam.Width = DpToPixels((dataset.dataPoints.Count) * Info.BarWidth + (dataset.dataPoints.Count - 1) * Info.BarMarginWidth);
                if (linearLayoutDatasetParam.Width < DpToPixels(Info.MinDatasetWidth))
                {
                    linearLayoutDatasetParam.Width = DpToPixels(Info.MinDatasetWidth);
                }
                linearLayoutDatasetParam.Height = DpToPixels((int)Info.Height);
                linearLayoutDatasetParam.TopMargin = 0;
                rlGraph.AddView(linearLayoutDataset, linearLayoutDatasetParam);

                //loop through all the member of a datset
                for (int k = 0; k < dataset.dataPoints.Count; k++)
                {
                    // A null point draws nothing but still takes its slot, so the points after it
                    // keep their positions.
                    DataPoint dataPoint = dataset.dataPoints[k];
                    //draw a lineaarlayout with width same as bar. gravity is set to bottom to draw bar from bottom of the line.
                    if (dataPoint != null)
                    {
                        LinearLayout linearLayoutBarBg = new LinearLayout(Context);
                        linearLayoutBarBg.Orientation = global::Android.Widget.Orientation.Vertical;
                        LinearLayout.LayoutParams layoutBarBg = new LinearLayout.LayoutParams(DpToPixels(Info.BarWidth), LayoutParams.MatchParent);
                        linearLayoutBarBg.SetGravity(GravityFlags.Bottom);
                        linearLayoutBarBg.SetBackgroundColor(new Color(global::Android.Support.V4.Content.ContextCompat.GetColor(Context, global::Android.Resource.Color.Transparent)));
                        // The last bar has no right margin, matching the (count - 1) margins in
                        // the group width.
                        if (k != dataset.dataPoints.Count - 1)
                        {
                            layoutBarBg.RightMargin = DpToPixels(Info.BarMarginWidth);
                        }
                        //entire bar will be hidden behind bottom margin if graph is rendered below y scale 0,
                        //so bottom margin of Bar is caculated as per current y pos o scale 0.
                        layoutBarBg.BottomMargin = DpToPixels(CalculateGraphYPos(0));
                        // The column's bottom margin lifts the bar bottom onto the zero line
                        // (graphStart above the bottom).
                        linearLayoutDataset.AddView(linearLayoutBarBg, layoutBarBg);

                        //below this point of code are used to draw a simple bar

                        //if bar contains label, then label is shown above bar
                        if (dataPoint.Label != string.Empty)
                        {
                            TextView tvLabel = new TextView(Context);
                            tvLabel.SetTextColor(getAverageColor(dataPoint.Label));
                            tvLabel.SetTextSize(ComplexUnitType.Dip, Info.FontSize);
                            tvLabel.SetBackgroundColor(new Color(global::Android.Support.V4.Content.ContextCompat.GetColor(Context, global::Android.Resource.Color.Transparent)));
                            tvLabel.Text = dataPoint.Label;
                            tvLabel.SetSingleLine(true);
                            LinearLayout.LayoutParams tvLabelParam = new LinearLayout.LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
                            tvLabelParam.Gravity = GravityFlags.CenterHorizontal;
                            //bar label is pushed to 50% of font height, which looks quite pretty.
                            //change if your label is big.
                            tvLabelParam.BottomMargin = DpToPixels((int)(0.5 * Info.FontSize));
                            linearLayoutBarBg.AddView(tvLabel, tvLabelParam);
                        }

                        //view to show bar, it is just a simple colored view.
                        View viewBar = new View(Context);
                        // The colour comes from the Bar whose identifier matches the point's
                        // BarIdentifier.
                        viewBar.SetBackgroundColor(Info.GetBarByIdentifier(dataPoint.BarIdentifier).Color);
                        // The bar height is in dp, scaled from the value, so the label above it
                        // moves with the bar.
                        LinearLayout.LayoutParams vwBarParam = new LinearLayout.LayoutParams(DpToPixels(Info.BarWidth), DpToPixels(CalculateBarHeight(dataPoint.Value)));
                        vwBarParam.Gravity = GravityFlags.Bottom | GravityFlags.CenterHorizontal;
                        linearLayoutBarBg.AddView(viewBar, vwBarParam);

                    }
                    // Each slot advances by bar plus margin, including the last one. After the
                    // loop the group is padded up to MinDatasetWidth and then DatasetMarginWidth
                    // is added.
                    xPos += (Info.BarWidth + Info.BarMarginWidth);
                }
                //a dataset narrower than the minimum dataset width still takes that width, as its xaxis label does
                xPos += Math.Max(0, Info.MinDatasetWidth - dataset.dataPoints.Count * (Info.BarWidth + Info.BarMarginWidth)) + Info.DatasetMarginWidth;
            }
        }

        /// <summary>
        /// Picks a label colour from the size of the number in the label, ignoring its sign.
        /// </summary>
        private Color getAverageColor(string value)
        {
            double tmp = 0;
            // A "%" is stripped before parsing. Text that does not parse leaves 0, which gives
            // White. Parsing follows the device culture.
            double.TryParse(value.Replace("%", ""), out tmp);

            // Example: "-30%" gives 30, which is Orange. "40" is PaleVioletRed. "12" is White.
            if (Math.Abs(tmp) >= 25 && Math.Abs(tmp) < 35)
            {
                return Color.Orange;
            }
            else if (Math.Abs(tmp) >= 35)
            {
                return Color.PaleVioletRed;
            }
            else
            {
                return Color.White;
            }
        }

        /// <summary>
        /// Labels start at 0 and stop at graphMax - 100. Example: a graphMax of 500 labels 0, 100,
        /// 200, 300 and 400.
        /// </summary>
        private void DrawYAxisLegend()
        {
            // The step doubles to 200 once graphMax exceeds 1000, so the labels stay apart.
            int i = 100;
            if (graphMax > 1000)
            {
                i *= 2;
            }
            for (int j = 0; j <= graphMax - ChartTopPadding; j = j + i)
            {
                RelativeLayout.LayoutParams param = GetLayoutParameters(0, CalculateGraphYPos(j));
                param.Width = DpToPixels(Info.YAxisWidth);
                TextView textView = new TextView(Context) { Text = j.ToString() };
                textView.Gravity = GravityFlags.Right | GravityFlags.Top;
                textView.SetTextSize(ComplexUnitType.Dip, Info.FontSize);
                // The label is moved up by its font size in dp from the ruler's position.
                param.TopMargin -= DpToPixels(Info.FontSize);
                rlGraphYLegend.AddView(textView, param);
                Console.WriteLine("DrawYAxisLegend:" + j);
                
            }
        }

        /// <summary>
        /// Draws a 1*width line as a horizontal ruler
        /// </summary>
        private void DrawHorizontalRulers()
        {
            int i = 100;
            if (graphMax > 1000)
            {
                i *= 2;
            }
            
            // The rulers start at one step rather than at 0, because the baseline is drawn in
            // DrawXAxisLegend. They use the same step and limit as the Y labels so the two line
            // up.
            for (int j = i;j <= graphMax-ChartTopPadding ;j = j + i)
            {
                RelativeLayout.LayoutParams param = GetLayoutParameters(0, CalculateGraphYPos(j));
                param.Width = DpToPixels(graphWidth);
                param.Height = DpToPixels(1);
                View vw = new View(Context);
                vw.SetBackgroundColor(Color.DarkGray);
                rlGraph.AddView(vw, param);

               
            }
        }

        /// <summary>
        /// This method takes y value and caculates its position on scale y.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private int CalculateBarHeight(float value)
        {
            //graph height - minimum offset from bottom
            float height = Info.Height - graphStart;
            //new height = graph height - minimum offset from bottom
            float newHeight = height - graphStart;
            //height of bar to max height ratio
            float ratio = graphMax == graphMin ? 0 : value / (graphMax - graphMin);
            //pos of bar on graph
            float barHeight = ratio * newHeight;

            // Example: Height 300, graphMax 500, value 250 gives (300 - 10 - 10) * 0.5 = 140 dp.
            // When graphMax equals graphMin the result is 0, which avoids a division by zero.
            return (int)barHeight;
        }

        /// <summary>
        /// This method takes y value and caculates its position on scale y.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private int CalculateGraphYPos(float value)
        {
            // The height is measured from the zero line, so the value 0 maps to graphStart (10
            // dp).
            int barHeight = CalculateBarHeight(value);

            //pos, pos from bottom + (pos from bottom of bar), 
            //pos from bottom of bar = pos from bottom of graph
            return barHeight + graphStart;
        }

        /// <summary>
        /// This method returns RelativeLayout params based on x and y values with returned margins from bottom
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        private RelativeLayout.LayoutParams GetLayoutParameters(int x, int y)
        {
            // x is dp from the left. y is dp above the bottom and is turned into a top margin in
            // pixels.
            RelativeLayout.LayoutParams layoutParam = new RelativeLayout.LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
            //horizontal position
            layoutParam.LeftMargin = DpToPixels(x);
            //veritcal position from top of the graph
            layoutParam.TopMargin = GetDpFromBottom(y);
            return layoutParam;
        }

        private int GetDpFromBottom(int DpFromBottom)
        {
            // Despite the name, this returns pixels. Example: Height 300, BottomMargin 20 and y 10
            // give the top margin for 270 dp.
            return DpToPixels((int)Info.Height - (int)Info.BottomMargin - DpFromBottom);

        }

        /// <summary>
        /// Converts dp to pixels
        /// </summary>
        /// <param name="dp"></param>
        /// <returns></returns>
        private int DpToPixels(int dp)
        {
            DisplayMetrics displayMetrics = Context.Resources.DisplayMetrics;
            // The result truncates toward zero. Example: at 480 dpi, 10 dp gives 30 px.
            float pixels = dp * ((int)displayMetrics.DensityDpi / 160f);
            return (int)pixels;
        }

        /// <summary>
        /// Convert px to dp
        /// </summary>
        /// <param name="px"></param>
        /// <returns></returns>
        private int PixelsToDp(int px)
        {
            DisplayMetrics displayMetrics = Context.Resources.DisplayMetrics;
            // This also truncates. Example: 1081 px at 480 dpi gives 360 dp.
            float sp = px / ((int)displayMetrics.DensityDpi / 160f);
            return (int)sp;
        }

        private int SpToPixels(int sp)
        {
            // The sp scale follows the user's font size setting as well as density.
            return (int)TypedValue.ApplyDimension(ComplexUnitType.Sp, sp, Context.Resources.DisplayMetrics);
        }

        /// <summary>
        /// The min and max over all non-null points, or 0 when none exist.
        /// </summary>
        private class GraphRange
        {
            public float Min { get; set; }
            public float Max { get; set; }
        }
    }
}
