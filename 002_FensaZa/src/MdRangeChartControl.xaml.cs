using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.ChartView;
using Telerik.Windows.Media.Imaging;
using FensaZa.DataStructure;
using Telerik.Charting;

namespace FensaZa
{
    public partial class MdRangeChartControl : UserControl
    {
        public bool _showLabel;
        private bool _horizonalBar;
        private string _fontFamily;
        private double _fontSize;
        private CartesianSeries _barSeries;
        private ChartPalette _palette;
        private readonly MdRangeChartControlViewModel _viewModel;
        private List<RangeData> _data;
        private List<RangeData> _dataCurrent;
        private ChartProp _chartProp;

        /// <summary>
        /// _data keeps the caller's order as the source for Sort and NoSort; the chart only ever
        /// shows the copies in _dataCurrent.
        /// </summary>
        public List<RangeData> Data
        {
            get { return _data; }
            set
            {
                this._data = value;
                _dataCurrent.Clear();


                foreach (var d in _data)
                {
                    // Copies are made, so the displayed points are separate objects from the
                    // caller's items, and Palette has to recolor both lists.
                    var rangeData = new RangeData(d.Id, d.Name, d.Minmum, d.Maximum, d.Color, d.IsDecreasing);
                    _dataCurrent.Add(rangeData);
                }
                // The series is rebuilt, not updated: the previous one, including the series
                // declared in XAML, is removed and a fresh RangeBarSeries is added.
                ChartMain.Series.Clear();
                this._barSeries = (this.ResetBarSeries(this._dataCurrent));
                ChartMain.Series.Add(this._barSeries);
                this._barSeries.DataContext = _dataCurrent;

                // For horizontal bars the category axis goes on the vertical side, otherwise on
                // the horizontal side.
                if (_horizonalBar)
                {
                    ChartMain.VerticalAxis = this.ResetAxis();
                }
                else ChartMain.HorizontalAxis = this.ResetAxis();
                ////create a series Label:
                ChartSeriesLabelDefinition labelRule = new ChartSeriesLabelDefinition();
                Style lbl = new Style(typeof(TextBlock));
                lbl.Setters.Add(new Setter(TextBlock.FontSizeProperty, 11.5));
                lbl.Setters.Add(new Setter(TextBlock.TextAlignmentProperty, TextAlignment.Center));
                lbl.Setters.Add(new Setter(TextBlock.FontWeightProperty, FontWeights.Light));
                labelRule.DefaultVisualStyle = lbl;
                labelRule.Format = @"{0}:{1}-{2}";
                if (_horizonalBar)
                {
                    labelRule.VerticalAlignment = VerticalAlignment.Center;
                    labelRule.HorizontalAlignment = HorizontalAlignment.Right;
                }
                else
                {
                    labelRule.VerticalAlignment = VerticalAlignment.Top;
                    labelRule.HorizontalAlignment = HorizontalAlignment.Center;
                }

                this._barSeries.LabelDefinitions.Add(labelRule);
                // A new series does not inherit the earlier setting, so ShowLabel is reapplied
                // here or a toggle made before the reload is lost.
                this._barSeries.ShowLabels = ShowLabel;
                _barSeries.InvalidateVisual();

            }
        }

        /// <summary>
        /// The property names are bound as strings, so they must match RangeData's Name, Maximum
        /// and Minmum exactly, spelling included.
        /// </summary>
        private CartesianSeries ResetBarSeries(System.Collections.IEnumerable dataSource)
        {
            RangeBarSeries cbs = new RangeBarSeries();

            cbs.CategoryBinding = new PropertyNameDataPointBinding("Name");
            cbs.HighBinding = new PropertyNameDataPointBinding("Maximum");
            cbs.LowBinding = new PropertyNameDataPointBinding("Minmum");
            cbs.ItemsSource = dataSource;

            // The point template is parsed from XAML at run time: each bar is a rectangle filled
            // from the item's Color, rotated 90 degrees and at least 4 pixels wide.
            MemoryStream xaml = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(
    @"<DataTemplate xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation""
                 xmlns:x=""http://schemas.microsoft.com/winfx/2006/xaml""
                 xmlns:telerikInternal=""clr-namespace:Telerik.Windows.Controls.Chart;assembly=Telerik.Windows.Controls.Chart"">
                    <Grid Margin=""{Binding Converter={x:Static telerikInternal:StackedSeriesMarginCalculator.Instance}}""
                          ClipToBounds = ""False"">
                        <Grid.RowDefinitions>
                            <RowDefinition/>
                        </Grid.RowDefinitions>

                        <Grid.ColumnDefinitions>
                            <ColumnDefinition/>
                        </Grid.ColumnDefinitions>
                        <Grid.LayoutTransform>
                            <RotateTransform Angle=""90""/>
                        </Grid.LayoutTransform>

                        <Rectangle Fill=""{Binding Color}""
                                   Grid.Row=""0""
                                   MinWidth=""4""
                                   Grid.Column=""0"" />

                    </Grid>
    </DataTemplate>"));
            // XamlReader.Load throws if the markup or the Telerik namespace mapping does not
            // resolve, and it runs on every rebuild.
            DataTemplate dataTemplate = (DataTemplate)System.Windows.Markup.XamlReader.Load(xaml);
            cbs.PointTemplate = dataTemplate;
            return cbs;

        }

        private CategoricalAxis ResetAxis()
        {
            CategoricalAxis axis = new CategoricalAxis();
            // Bound rather than copied, so later changes to the view model's LabelFitMode reach
            // the axis.
            var bindingLblFit = new Binding("LabelFitMode");
            bindingLblFit.Source = _viewModel;
            BindingOperations.SetBinding(axis, Axis.LabelFitModeProperty, bindingLblFit);
            // The names are passed as strings and must keep the view model's property names
            // exactly as spelled.
            var bindingTitle = new Binding(_horizonalBar ? "AxisTitleVerical" : "AxisTitleHorizontal");
            bindingTitle.Source = _viewModel;
            BindingOperations.SetBinding(axis, Axis.TitleProperty, bindingTitle);
            return axis;

        }

        public bool ShowLabel
        {
            get
            {
                return _showLabel;
            }
            set
            {
                this._showLabel = value;
                // This applies straight to the current series; rebuilds reapply it from
                // _showLabel.
                _barSeries.ShowLabels = this._showLabel;
            }
        }

        public string AxisTitleVerical
        {
            get { return this._viewModel.AxisTitleVerical; }
            set
            {
                // Each axis setter writes both the ChartProp snapshot and the view model so the
                // two stay in step.
                this.ChartProperties.AxisTitleV = value;
                this._viewModel.AxisTitleVerical = value;
            }
        }

        public string AxisTitleHorizontal
        {
            get { return this._viewModel.AxisTitleHorizontal; }
            set
            {
                this.ChartProperties.AxisTitleH = value;
                this._viewModel.AxisTitleHorizontal = value;
            }
        }

        public AxisLabelFitMode LabelFitMode
        {
            get { return this._viewModel.LabelFitMode; }
            set
            {
                this.ChartProperties.LabelFitMode = value;
                this._viewModel.LabelFitMode = value;
            }
        }
        public bool HorizonalBar
        {
            get { return _horizonalBar; }
        }

        public ChartPalette Palette
        {
            get { return _palette; }
            set
            {
                _palette = value;
                _viewModel.Palette = value;

                // Colors cycle by index: with 3 palette entries, the fourth item gets the first
                // color again.
                if (_data != null && _dataCurrent != null)
                {
                    int i = 0;
                    foreach (var d in _data)
                    {
                        var color = _palette.GlobalEntries[i % _palette.GlobalEntries.Count].Fill;
                        d.Color = color;
                        i++;
                    }
                    i = 0;
                    foreach (var d in _dataCurrent)
                    {
                        var color = _palette.GlobalEntries[i % _palette.GlobalEntries.Count].Fill;
                        d.Color = color;
                        i++;
                    }
                }
            }
        }

        public ChartProp ChartProperties
        {
            get { return _chartProp; }
            set
            {
                // A null value is ignored and the previous settings are kept.
                if (value == null)
                    return;
                this._chartProp = value;
                // _viewModel is only read at the end of the constructor, so settings assigned
                // earlier reach _chartProp but not the view model.
                if (_viewModel != null)
                {
                    this._viewModel.AxisLabelFormat = _chartProp.AxisLabelFormat;
                    this._viewModel.AxisMaxValue = _chartProp.AxisMaxValue;
                    this._viewModel.AxisStep = _chartProp.AxisStep;
                    this._viewModel.AxisTitleVerical = _chartProp.AxisTitleV;
                    this._viewModel.AxisTitleHorizontal = _chartProp.AxisTitleH;
                    this._viewModel.BarCombineMode = _chartProp.BarCombineMode;
                    this._viewModel.ChartOrientation = _chartProp.ChartOrientation;
                    this._viewModel.GapLength = _chartProp.GapLength;
                    this._viewModel.IsShowLabelsEnabled = _chartProp.IsShowLabelsEnabled;
                    this._viewModel.MajorLinesVisibility = _chartProp.MajorLinesVisibility;
                    this._viewModel.ShowLabels = _chartProp.ShowLabels;
                    this._viewModel.LabelFitMode = _chartProp.LabelFitMode;
                }
            }
        }



        public MdRangeChartControl()
        {
            this._showLabel = true;
            this._fontFamily = "Times New Roman";
            this._fontSize = 10.0;
            // InitializeComponent must run before ChartMain and DataContext are read below.
            InitializeComponent();
            this._palette = Telerik.Windows.Controls.ChartView.ChartPalettes.Material;
            this._chartProp = new ChartProp();
            // The XAML must declare at least one series, or this indexer throws.
            this._barSeries = this.ChartMain.Series[0];
            this._data = new List<RangeData>();
            this._dataCurrent = new List<RangeData>();
            this._barSeries.ShowLabels = true;
            this._barSeries.DataContext = _dataCurrent;
            // The XAML must set a view model of this type as DataContext, or the cast throws.
            this._viewModel = (MdRangeChartControlViewModel)this.DataContext;
        }

        /// <summary>
        /// Sorts copies of _data and leaves the source order for NoSort; only true sorts
        /// descending, while null and false sort ascending.
        /// </summary>
        public void Sort(bool? descend = true)
        {
            if (_data == null)
                return;
            List<RangeData> sorted = new List<RangeData>(_data.Count);

            foreach (var d in _data)
            {
                var rangeData = new RangeData(d.Id, d.Name, d.Minmum, d.Maximum, d.Color, d.IsDecreasing);
                sorted.Add(rangeData);
            }

            if (descend == true)
            {
                sorted.Sort(new RangeDescentComparer());
            }
            else
            {
                sorted.Sort(new RangeAscentComparer());
            }

            this._dataCurrent = sorted;
            this._barSeries.DataContext = _dataCurrent;
            ChartMain.Series.Clear();
            this._barSeries = (this.ResetBarSeries(this._dataCurrent));
            ChartMain.Series.Add(this._barSeries);
            ////create a series Label:
            ChartSeriesLabelDefinition labelRule = new ChartSeriesLabelDefinition();
            Style lbl = new Style(typeof(TextBlock));
            lbl.Setters.Add(new Setter(TextBlock.FontSizeProperty, 11.5));
            lbl.Setters.Add(new Setter(TextBlock.TextAlignmentProperty, TextAlignment.Center));
            lbl.Setters.Add(new Setter(TextBlock.FontWeightProperty, FontWeights.Light));
            labelRule.DefaultVisualStyle = lbl;
            labelRule.Format = @"{0}:{1}-{2}";
            if (_horizonalBar)
            {
                labelRule.VerticalAlignment = VerticalAlignment.Center;
                labelRule.HorizontalAlignment = HorizontalAlignment.Right;
            }
            else
            {
                labelRule.VerticalAlignment = VerticalAlignment.Top;
                labelRule.HorizontalAlignment = HorizontalAlignment.Center;
            }

            this._barSeries.LabelDefinitions.Add(labelRule);
            this._barSeries.ShowLabels = ShowLabel;
            _barSeries.InvalidateVisual();
        }

        /// <summary>
        /// Restores the original order by copying _data again, then rebuilds the series the same
        /// way Data does.
        /// </summary>
        public void NoSort()
        {
            List<RangeData> sorted;
            if (_data != null)
            {
                sorted = new List<RangeData>(_data.Count);
                foreach (var d in _data)
                {
                    var rangeData = new RangeData(d.Id, d.Name, d.Minmum, d.Maximum, d.Color, d.IsDecreasing);
                    sorted.Add(rangeData);
                }
                _dataCurrent = sorted;
                _barSeries.DataContext = _dataCurrent;


                ChartMain.Series.Clear();
                this._barSeries = (this.ResetBarSeries(this._dataCurrent));
                ChartMain.Series.Add(this._barSeries);
                //create a series Label:
                ChartSeriesLabelDefinition labelRule = new ChartSeriesLabelDefinition();
                Style lbl = new Style(typeof(TextBlock));
                lbl.Setters.Add(new Setter(TextBlock.FontSizeProperty, 11.5));
                lbl.Setters.Add(new Setter(TextBlock.TextAlignmentProperty, TextAlignment.Center));
                lbl.Setters.Add(new Setter(TextBlock.FontWeightProperty, FontWeights.Light));
                labelRule.DefaultVisualStyle = lbl;
                labelRule.Format = @"{0}:{1}-{2}";
                if (_horizonalBar)
                {
                    labelRule.VerticalAlignment = VerticalAlignment.Center;
                    labelRule.HorizontalAlignment = HorizontalAlignment.Right;
                }
                else
                {
                    labelRule.VerticalAlignment = VerticalAlignment.Top;
                    labelRule.HorizontalAlignment = HorizontalAlignment.Center;
                }

                this._barSeries.LabelDefinitions.Add(labelRule);
                this._barSeries.ShowLabels = ShowLabel;
                _barSeries.InvalidateVisual();
            }
        }


        public void ExportToPng(string filename)
        {

            // FileMode.Create overwrites an existing file of the same name.
            using (Stream stream = File.Open(filename, FileMode.Create))
            {
                this.ChartMain.ExportToImage(stream, new System.Windows.Media.Imaging.PngBitmapEncoder());
            }
        }
    }
}
