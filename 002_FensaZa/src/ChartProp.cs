/*
 * Holds one copy of a chart's settings, so they can be passed between controls and view models.
 * These cover the series combine mode, orientation, labels, bar gap, axis range and step, titles,
 * label format, grid lines and label fitting.
 */
using System.Windows.Controls;
using Telerik.Charting;

namespace FensaZa
{
    /// <summary>
    /// 图表设置的快照，各控件在它和自己的ViewModel之间复制；初值同MdSingleBarChartViewModel
    /// </summary>
    public class ChartProp
    {
        public ChartSeriesCombineMode BarCombineMode { get; set; } = ChartSeriesCombineMode.Cluster;
        public Orientation ChartOrientation { get; set; } = Orientation.Vertical;
        public bool IsShowLabelsEnabled { get; set; } = true;
        public bool ShowLabels { get; set; }
        public double GapLength { get; set; } = 0.2;
        public double AxisMaxValue { get; set; } = 20000;
        public double AxisStep { get; set; } = 5000;
        public string AxisTitleH { get; set; } = "株別原料";
        public string AxisTitleV { get; set; } = "数量 (T)";
        /// <summary>
        /// {N0} formats axis labels as whole numbers with group separators.
        /// </summary>
        public string AxisLabelFormat { get; set; } = "{N0}";
        public GridLineVisibility MajorLinesVisibility { get; set; } = GridLineVisibility.Y;
        public AxisLabelFitMode LabelFitMode { get; set; } = AxisLabelFitMode.Rotate;
    }
}
