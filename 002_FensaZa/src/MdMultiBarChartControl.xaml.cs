/*
 * Shows several data series as one Telerik bar chart, with one bar series per inner list of the
 * Data property and a legend entry named after that list's first item's Criterion. Setting Data
 * copies the items into a working list and rebuilds every series. Setting BarCombineMode rebuilds
 * the series from that working list with label positions chosen for stacking and orientation. Most
 * chart settings pass through to the view model taken from DataContext and are also written into a
 * ChartProp, which ChartProperties can replace in one step.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using Telerik.Charting;
using Telerik.Windows.Controls.ChartView;
using Telerik.Windows.Media.Imaging;

namespace FensaZa
{
    /// <summary>
    /// Логика взаимодействия для MdMultiBarChartControl.xaml
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentlySynchronizedField")]
    public partial class MdMultiBarChartControl
    {
        #region Fields

        /// <summary>
        /// Applies to every series that already exists, so the Data and BarCombineMode setters,
        /// which create series with labels on, do not keep a false value.
        /// </summary>
        private bool _showLabel = true;
        /// <summary>
        /// False means vertical bars: categories along the horizontal axis, values along the
        /// vertical one.
        /// </summary>
        private bool _horizonalBar;
        private string _fontFamily = MessageConstant.DefaultFontFamily;
        private double _fontSize = 10;
        private List<ChartSeries> _barSeries = null;
        private ChartPalette _palette = ChartPalettes.Material;

        private readonly MdMultiBarChartViewModel _viewModel;

        /// <summary>
        /// Keeps the caller's lists as given; the series are bound to the copies in _dataCurrent,
        /// not to these.
        /// </summary>
        private List<List<BaseMultiData>> _data = new List<List<BaseMultiData>>();
        private List<List<BaseMultiData>> _dataCurrent = new List<List<BaseMultiData>>();
        private ChartProp _chartProp;
        #endregion

        #region Properties

        public bool ShowLabel
        {
            get { return _showLabel; }
            set
            {
                _showLabel = value;
                // The cast holds because both setters that add series only add BarSeries.
                foreach (var item in ChartMain.Series)
                {
                    ((BarSeries)item).ShowLabels = _showLabel;
                }

            }
        }

        public string AxisTitleVerical
        {
            get { return _viewModel.AxisTitleVerical; }
            set
            {
                // Written to _chartProp as well as the view model, so ChartProperties returns the
                // current titles.
                _chartProp.AxisTitleV = value;
                _viewModel.AxisTitleVerical = value;
            }
        }

        public string AxisTitleHorizontal
        {
            get { return _viewModel.AxisTitleHorizontal; }
            set
            {
                _chartProp.AxisTitleH = value;
                _viewModel.AxisTitleHorizontal = value;
            }
        }

        public AxisLabelFitMode LabelFitMode
        {
            get { return _viewModel.LabelFitMode; }
            set
            {
                _chartProp.LabelFitMode = value;
                _viewModel.LabelFitMode = value;
            }
        }

        public ChartSeriesCombineMode BarCombineMode
        {
            get { return _viewModel.BarCombineMode; }
            set
            {
                // Recorded first, so the view model already holds the new mode when the rebuilt
                // series bind to it.
                _chartProp.BarCombineMode = value;
                _viewModel.BarCombineMode = value;
                ChartMain.Series.Clear();
                // One series is built per inner list; for example, three lists give three series
                // and three legend entries.
                for (int i = 0; i < _dataCurrent.Count; i++)
                {
                    var barSeries = new BarSeries
                    {
                        CategoryBinding = new PropertyNameDataPointBinding("RepresentativeName"),
                        ValueBinding = new PropertyNameDataPointBinding("Val"),
                        ShowLabels = true
                    };
                    var labelRight = new ChartSeriesLabelDefinition();
                    labelRight.Format = "{PointValue}";
                    // Stacked bars center their values inside each segment; clustered vertical
                    // bars put them at the top center; clustered horizontal bars put them centered
                    // at the right end. For example, Stack100 on a horizontal chart still centers
                    // the label.
                    if (value == ChartSeriesCombineMode.Stack || value == ChartSeriesCombineMode.Stack100)
                    {
                        labelRight.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                        labelRight.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                    }
                    else if (!_horizonalBar)
                    {
                        labelRight.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                        labelRight.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                    }
                    else
                    {
                        labelRight.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                        labelRight.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
                    }
                    barSeries.LabelDefinitions.Add(labelRight);
                    // CombineMode is bound by path to BarCombineMode, the same property name set
                    // on the view model above, instead of being copied as a fixed value.
                    var b = new Binding("BarCombineMode");
                    barSeries.SetBinding(BarSeries.CombineModeProperty, b);
                    barSeries.LegendSettings = new SeriesLegendSettings();
                    // Each inner list needs at least one item, since item 0 supplies the legend
                    // title; an empty list makes this index throw.
                    barSeries.LegendSettings.SetValue(SeriesLegendSettings.TitleProperty, _dataCurrent[i][0].Criterion);
                    barSeries.ItemsSource = _dataCurrent[i];
                    ChartMain.Series.Add(barSeries);
                }
            }
        }


        public bool HorizonalBar
        {
            get { return _horizonalBar; }
            set
            {
                // Only a change swaps the axes, so they always match the orientation.
                if (_horizonalBar == value) return;
                _horizonalBar = value;
                if (!_horizonalBar)
                {
                    // The axes go back to their slots: categories horizontal, values vertical.
                    var horizontal = ChartMain.HorizontalAxis;
                    var vertical = ChartMain.VerticalAxis;
                    ChartMain.HorizontalAxis = null;
                    ChartMain.VerticalAxis = null;
                    ChartMain.HorizontalAxis = vertical;
                    ChartMain.VerticalAxis = horizontal;
                    _viewModel.ChartOrientation = Orientation.Vertical;
                }
                else
                {
                    // This branch performs the same null-then-swap as the one above; both axes are
                    // cleared first so no axis is held in two slots at once.
                    var horizontal = ChartMain.HorizontalAxis;
                    var vertical = ChartMain.VerticalAxis;
                    ChartMain.HorizontalAxis = null;
                    ChartMain.VerticalAxis = null;
                    ChartMain.HorizontalAxis = vertical;
                    ChartMain.VerticalAxis = horizontal;
                    _viewModel.ChartOrientation = Orientation.Horizontal;
                }
            }
        }

        public ChartPalette Palette
        {
            get { return _palette; }
            set { _palette = value; _viewModel.Palette = _palette; }
        }


        public ChartProp ChartProperties
        {
            get { return _chartProp; }
            set
            {
                // A null value is ignored, so _chartProp stays set once the constructor creates
                // it.
                if (value != null)
                {
                    _chartProp = value;
                    if (_viewModel != null)
                    {
                        // Copies every setting to the view model; unlike HorizonalBar, setting
                        // ChartOrientation here does not swap the chart's axes.
                        _viewModel.AxisLabelFormat = _chartProp.AxisLabelFormat;
                        _viewModel.AxisMaxValue = _chartProp.AxisMaxValue;
                        _viewModel.AxisStep = _chartProp.AxisStep;
                        _viewModel.AxisTitleVerical = _chartProp.AxisTitleV;
                        _viewModel.AxisTitleHorizontal = _chartProp.AxisTitleH;
                        _viewModel.BarCombineMode = _chartProp.BarCombineMode;
                        _viewModel.ChartOrientation = _chartProp.ChartOrientation;
                        _viewModel.GapLength = _chartProp.GapLength;
                        _viewModel.IsShowLabelsEnabled = _chartProp.IsShowLabelsEnabled;
                        _viewModel.MajorLinesVisibility = _chartProp.MajorLinesVisibility;
                        _viewModel.ShowLabels = _chartProp.ShowLabels;
                        _viewModel.LabelFitMode = _chartProp.LabelFitMode;
                    }
                }
            }
        }

        public List<List<BaseMultiData>> Data
        {
            get { return _data; }
            set
            {
                // The reference is kept as given, while the copies below are new BaseMultiData
                // objects built from each item's RepresentativeName, Criterion and Val.
                _data = value;
                _dataCurrent.Clear();
                foreach (var baseDatas in _data)
                {
                    var t = new List<BaseMultiData>();
                    foreach (var baseData in baseDatas)
                    {
                        var multiData = new BaseMultiData(baseData.RepresentativeName, baseData.Criterion, baseData.Val);
                        t.Add(multiData);
                    }
                    _dataCurrent.Add(t);
                }
                // The series of earlier data are removed, so only the new data is shown.
                ChartMain.Series.Clear();
                for (int i = 0; i < _dataCurrent.Count; i++)
                {
                    var barSeries = new BarSeries
                    {
                        CategoryBinding = new PropertyNameDataPointBinding("RepresentativeName"),
                        ValueBinding = new PropertyNameDataPointBinding("Val"),
                        ShowLabels = true
                    };
                    // Labels here are only centered vertically, whatever the combine mode; setting
                    // BarCombineMode later applies the mode- and orientation-dependent placement.
                    var labelRight = new ChartSeriesLabelDefinition();
                    labelRight.Format = "{PointValue}";
                    labelRight.VerticalAlignment = VerticalAlignment.Center;
                    barSeries.LabelDefinitions.Add(labelRight);
                    var b = new Binding("BarCombineMode");
                    barSeries.SetBinding(BarSeries.CombineModeProperty, b);
                    barSeries.LegendSettings = new SeriesLegendSettings();
                    // Each inner list needs at least one item, because its first item's Criterion
                    // becomes the legend title.
                    barSeries.LegendSettings.SetValue(SeriesLegendSettings.TitleProperty, _dataCurrent[i][0].Criterion);
                    barSeries.ItemsSource = _dataCurrent[i];
                    ChartMain.Series.Add(barSeries);
                }
                ChartMain.InvalidateVisual();
            }
        }

        #endregion

        #region Constructors

        public MdMultiBarChartControl()
        {
            // Created before InitializeComponent, so the setters that write through _chartProp
            // always find an object.
            _chartProp = new ChartProp();
            InitializeComponent();
            // DataContext must already be an MdMultiBarChartViewModel here; any other type makes
            // the cast throw.
            _viewModel = (MdMultiBarChartViewModel)DataContext;
            // The chart draws with the view model's palette, so it starts with the one Palette
            // reports.
            _viewModel.Palette = _palette;
        }

        #endregion

        #region PublicMethods

        /// <summary>
        /// Palette's setter only updates the view model; this asks each existing series to re-read
        /// its palette and redraw.
        /// </summary>
        public void RedrawChart()
        {
            foreach (var chartSeries in ChartMain.Series)
            {
                chartSeries.InvalidatePalette();
                chartSeries.InvalidateVisual();
            }
        }

        /// <summary>
        /// FileMode.Create replaces an existing file, and the using block closes the stream even if
        /// the export throws.
        /// </summary>
        public void ExportToPng(string filename)
        {
            using (Stream fs = File.Open(filename, FileMode.Create))
            {
                ChartMain.ExportToImage(fs, new PngBitmapEncoder());
            }

        }
        #endregion

        #region NonPublicMethods

        /// <summary>
        /// A grid 200 pixels high gives a 171-pixel legend; one 20 pixels high gives 0.
        /// </summary>
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The legend's scroll viewer is kept 29 pixels shorter than the grid, and never below
            // zero. Because its height is fixed, a long legend scrolls instead of stretching the
            // panel.
            ScrollLegend.Height = System.Math.Max(0, GridMain.ActualHeight - 29);


        }

        #endregion
    }
}
