namespace Lorsaro.Android.Bargraph
{
    public partial class Resource
    {
        public partial class Id
        {
            public const int gvLegend = 0x7f010100;
            public const int hsBarGraph = 0x7f010101;
            public const int rlGraph = 0x7f010102;
            public const int rlGraphYLegend = 0x7f010103;
            public const int tvLegendLabel = 0x7f010104;
            public const int vwLegendColor = 0x7f010105;
        }

        public partial class Layout
        {
            public const int bargraph = 0x7f010000;
            public const int legend_item = 0x7f010001;
        }
    }
}
