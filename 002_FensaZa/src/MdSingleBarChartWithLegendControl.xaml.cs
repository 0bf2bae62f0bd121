/*
 * Shows one list of records as a single Telerik bar series in the chart named ChartMain, with bar
 * categories taken from ElementName and heights from Val. The view model comes from the
 * DataContext set up by the markup. Axis title and label-fit settings reach the chart through
 * bindings to that view model, and the property setters write each value to both the view model
 * and _chartProp. The caller's list is kept in _data, while the chart always shows _dataCurrent, a
 * list of copies. The Data setter, Sort and NoSort each rebuild those copies, replace the series
 * and reapply the label style. Palette recolours both lists in place.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Markup;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Telerik.Charting;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.ChartView;
using Telerik.Windows.Media.Imaging;
using Axis = Telerik.Windows.Controls.ChartView.Axis;

using System.Linq;

namespace FensaZa
{
    /// <summary>
    /// Логика взаимодействия для MdSingleBarChartWithLegendControl.xaml
    /// </summary>
    public partial class MdSingleBarChartWithLegendControl : UserControl
    {
        #region private

        /// <summary>
        /// Decides which axis is rebuilt as the category axis and where the value labels sit; it
        /// starts false, which gives vertical bars with labels centred above them.
        /// </summary>
        private bool _horizonalBar;

        private string _fontFamily = "Times New Roman";

        private double _fontSize = 10;

        /// <summary>
        /// The series now shown in the chart. Each rebuild replaces it, so later ShowLabel changes
        /// act on the newest series only.
        /// </summary>
        private CartesianSeries _barSeries;

        private ChartPalette _palette = ChartPalettes.Material;

        /// <summary>
        /// Read once from DataContext in the constructor; because it is readonly, a later
        /// DataContext change does not reach this field.
        /// </summary>
        private readonly MdSingleBarChartWithLegendViewModel _viewModel;

        /// <summary>
        /// 数据点的模板
        /// </summary>
        private const string DataTemplateStringChart = XAMLCollection.LABEL_MAIN;

        #endregion


        #region public

        /// <summary>
        /// Writing this field directly, instead of going through ShowLabel, leaves the current
        /// series unchanged until the next rebuild.
        /// </summary>
        public bool _showLabel = true;



        public List<BaseData> Data
        {
            get { return _data; }
            set
            {
                // Keeps a reference to the caller's list rather than a copy, so Palette later
                // recolours the caller's own objects. The value must not be null, because the loop
                // below would throw after _data has already been replaced.
                _data = value;

                _dataCurrent.Clear();



                foreach (var node in _data)
                {
                    // Each node is copied so that sorting works on separate objects; the last two
                    // constructor arguments are always 0 here.
                    var a = new BaseData(node.ElementName, node.ClusterName, node.NetworkName, node.Val, node.ValOfCluster, node.Color, 0, 0);

                    _dataCurrent.Add(a);
                }

                // The old series is cleared first so that the chart holds exactly one series once
                // the new one is added.
                ChartMain.Series.Clear();

                _barSeries = ResetBarSeries(_dataCurrent);

                ChartMain.Series.Add(_barSeries);

                _barSeries.DataContext = _dataCurrent;

                // With horizontal bars the categories run along the vertical axis, and otherwise
                // along the horizontal one; only that axis gets a new bound CategoricalAxis.
                if (_horizonalBar)
                {
                    ChartMain.VerticalAxis = ResetAxis();
                }
                else
                {
                    ChartMain.HorizontalAxis = ResetAxis();
                }

                var l = new ChartSeriesLabelDefinition();

                l.DefaultVisualStyle = new Style(typeof(TextBlock));

                l.DefaultVisualStyle.Setters.Add(new Setter(TextBlock.FontSizeProperty, 11.5));
                l.DefaultVisualStyle.Setters.Add(new Setter(TextBlock.TextAlignmentProperty, TextAlignment.Center));
                l.DefaultVisualStyle.Setters.Add(new Setter(TextBlock.FontWeightProperty, FontWeights.Light));

                // A trailing space follows each value, so a bar with Val 42 is labelled "42 ".
                l.Format = "{0} ";

                if (_horizonalBar)
                {
                    l.VerticalAlignment = VerticalAlignment.Center;
                    l.HorizontalAlignment = HorizontalAlignment.Right;
                }
                else
                {
                    l.VerticalAlignment = VerticalAlignment.Top;
                    l.HorizontalAlignment = HorizontalAlignment.Center;
                }

                _barSeries.LabelDefinitions.Add(l);

                // A fresh series would otherwise keep its own default, so the current ShowLabel
                // choice is copied onto it.
                _barSeries.ShowLabels = ShowLabel;

                _barSeries.InvalidateVisual();
            }
        }

        /// <summary>
        /// The template string is parsed again on each call, so every series gets its own
        /// DataTemplate. If the XAML is malformed, XamlReader.Load throws and no series is built.
        /// </summary>
        CartesianSeries ResetBarSeries(System.Collections.IEnumerable dataSource)
        {
            var barSeries = new BarSeries();
          
            barSeries.CategoryBinding =  new PropertyNameDataPointBinding("ElementName");
            barSeries.ValueBinding = new PropertyNameDataPointBinding("Val");
          
            barSeries.ItemsSource =   dataSource  ;

            var itemTemplate =
            (DataTemplate)XamlReader.Load(
                 new MemoryStream(Encoding.UTF8.GetBytes(DataTemplateStringChart)));
            barSeries.PointTemplate = itemTemplate; ;

            return barSeries;
        }
        /// <summary>
        /// Both bindings use the view model as their source. Later changes to LabelFitMode or the
        /// axis title reach the axis without it being rebuilt. The title follows the side the
        /// axis is placed on.
        /// </summary>
        CategoricalAxis ResetAxis()
        {
            var axis = new CategoricalAxis();
            

            var bindingLabelFitMode = new Binding("LabelFitMode");
            bindingLabelFitMode.Source = _viewModel;
            BindingOperations.SetBinding(axis, Axis.LabelFitModeProperty, bindingLabelFitMode);

            // The property path is fixed when the axis is built and must match the view-model
            // property name exactly; a misspelt path does not throw but leaves the title empty.
            var bindingSetTitle = new Binding(_horizonalBar ? "AxisTitleVerical" : "AxisTitleHorizontal");
            bindingSetTitle.Source = _viewModel;

            BindingOperations.SetBinding(axis, Axis.TitleProperty, bindingSetTitle);

            return axis;
        }

        /// <summary>
        /// The setter changes only the series now in the chart. Series built later read ShowLabel
        /// when they are created.
        /// </summary>
        public bool ShowLabel
        {
            get
            {
                return _showLabel;
            }
            set
            {
                _showLabel = value;
                _barSeries.ShowLabels = _showLabel;
            }
        }

        /// <summary>
        /// The title is also stored in _chartProp, so ChartProperties returns it. Writing it to the
        /// view model updates any axis bound to it.
        /// </summary>
        public string AxisTitleVerical
        {
            get
            {
                return _viewModel.AxisTitleVerical;
            }
            set
            {
                _chartProp.AxisTitleV = value;
                _viewModel.AxisTitleVerical = value;
            }
        }
        public string AxisTitleHorizontal
        {
            get
            {
                return _viewModel.AxisTitleHorizontal ;
            }
            set
            {
                _chartProp.AxisTitleH = value;
                _viewModel.AxisTitleHorizontal = value;
            }
        }

        /// <summary>
        /// Mirrored into _chartProp and the view model; the binding made in ResetAxis carries the
        /// change to the axis.
        /// </summary>
        public AxisLabelFitMode LabelFitMode
        {
            get
            {
                return _viewModel.LabelFitMode;
            }
            set
            {
                _chartProp.LabelFitMode = value;
                _viewModel.LabelFitMode = value;
            }
        }


        public bool HorizonalBar
        {
            get
            {
                return _horizonalBar;
            }
        }


        /// <summary>
        /// Colours are handed out in turn with a modulo. With 3 global entries and 5 nodes the
        /// indices are 0, 1, 2, 0, 1. A palette with no global entries would cause a divide-by-zero
        /// here. The series is not rebuilt, so the new colours reach the chart only through the
        /// nodes themselves.
        /// </summary>
        public ChartPalette Palette
        {
            get { return _palette; }
            set
            {
                _palette = value;

                _viewModel.Palette = value;

                if(Data!=null && _dataCurrent != null)
                {
                    int i = 0;
                    foreach (var node in _data)
                    {
                        node.Color = _palette.GlobalEntries[i % _palette.GlobalEntries.Count].Fill;
                        i++;
                    }

                    i = 0;
                    foreach (var node in _dataCurrent)
                    {
                        node.Color = _palette.GlobalEntries[i % _palette.GlobalEntries.Count].Fill;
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
                // A null value is ignored, so the options in use stay set.
                if (value == null)
                    return;

                _chartProp = value;

                // The setter can run before the constructor has read the view model; in that case
                // the value is only stored.
                if (_viewModel == null)
                    return;

                _viewModel.ChartOrientation = value.ChartOrientation;
                _viewModel.LabelFitMode = value.LabelFitMode;
                // This sets the view model's ShowLabels only; _showLabel and the series'
                // ShowLabels stay as they were.
                _viewModel.ShowLabels = value.ShowLabels;
                _viewModel.MajorLinesVisibility = value.MajorLinesVisibility;
                _viewModel.GapLength = value.GapLength;
                _viewModel.BarCombineMode = value.BarCombineMode;

                _viewModel.IsShowLabelsEnabled = value.IsShowLabelsEnabled;
                _viewModel.AxisLabelFormat = value.AxisLabelFormat;
                // The short names AxisTitleV and AxisTitleH map onto the view model's
                // AxisTitleVerical and AxisTitleHorizontal.
                _viewModel.AxisTitleVerical = value.AxisTitleV;
                _viewModel.AxisTitleHorizontal = value.AxisTitleH;
                _viewModel.AxisMaxValue = value.AxisMaxValue;
                _viewModel.AxisStep = value.AxisStep;
            }
        }

        #endregion



        public MdSingleBarChartWithLegendControl()
        {
            // This must run first, because DataContext and ChartMain both come from the markup.
            this.InitializeComponent();

            // The cast throws if the markup sets a DataContext of another type.
            _viewModel = (MdSingleBarChartWithLegendViewModel)this.DataContext;

            _data = new List<BaseData>();
        
            _dataCurrent = new List<BaseData>();

            _chartProp = new ChartProp();

            // The markup has to declare at least one series, otherwise Series[0] throws.
            _barSeries = ChartMain.Series[0];

            _barSeries.ShowLabels = true;

            _barSeries.DataContext = _dataCurrent;
        }

        List<BaseData> _data;
        List<BaseData> _dataCurrent;
        ChartProp _chartProp;

        /// <summary>
        /// Only true selects descending order; false and null both sort ascending.
        /// </summary>
        public void Sort(bool? descend = true)
        {
            if (_data != null)
            {
                // Sorting starts each time from fresh copies of _data, so repeated calls never
                // build on an earlier order. The copies take the colours that Palette last wrote
                // to _data.
                var a = new List<BaseData>(_data.Count);

                foreach (var node in _data)
                {
                    var b = new BaseData(node.ElementName, node.ClusterName, node.NetworkName, node.Val, node.ValOfCluster, node.Color, 0, 0);

                    a.Add(b);
                }

                IComparer<BaseData> c;

                if (descend == true)
                    c = new BaseDescentComparer();
                else
                    c = new BaseAscentComparer();

                // List.Sort is not stable, so records with equal values may swap places between
                // calls.
                a.Sort(c);

                _dataCurrent = a;

                _barSeries.DataContext = _dataCurrent;

                // Unlike the Data setter, this rebuilds only the series; the existing category
                // axis and its bindings are kept.
                ChartMain.Series.Clear();

                _barSeries = ResetBarSeries(_dataCurrent);

            
                ChartMain.Series.Add(_barSeries);


              

                var l = new ChartSeriesLabelDefinition();

                l.DefaultVisualStyle = new Style(typeof(TextBlock));

                l.DefaultVisualStyle.Setters.Add(new Setter(TextBlock.FontSizeProperty, 11.5));
                l.DefaultVisualStyle.Setters.Add(new Setter(TextBlock.TextAlignmentProperty, TextAlignment.Center));


             
           
                l.DefaultVisualStyle.Setters.Add(new Setter(TextBlock.FontWeightProperty, FontWeights.Light));

                l.Format = "{0} ";

                if (_horizonalBar)
                {
                    l.VerticalAlignment = VerticalAlignment.Center;
                    l.HorizontalAlignment = HorizontalAlignment.Right;
                }
                else
                {
                    l.VerticalAlignment = VerticalAlignment.Top;
                    l.HorizontalAlignment = HorizontalAlignment.Center;
                }

                _barSeries.LabelDefinitions.Add(l);

                _barSeries.ShowLabels = ShowLabel;

                _barSeries.InvalidateVisual();
            }
        }

        /// <summary>
        /// Brings back the caller's original order by copying _data without sorting, then rebuilds
        /// the series as Sort does.
        /// </summary>
        public void NoSort()
        {
            if (_data != null)
            {
                var a = new List<BaseData>(_data.Count);

                foreach (var node in _data)
                {
                    var b = new BaseData(node.ElementName, node.ClusterName, node.NetworkName, node.Val, node.ValOfCluster, node.Color, 0, 0);

                    a.Add(b);
                }

                _dataCurrent = a;

                _barSeries.DataContext = _dataCurrent;

                ChartMain.Series.Clear();

                _barSeries = ResetBarSeries(_dataCurrent);

                ChartMain.Series.Add(_barSeries);

                var l = new ChartSeriesLabelDefinition();

                l.DefaultVisualStyle = new Style(typeof(TextBlock));

                l.DefaultVisualStyle.Setters.Add(new Setter(TextBlock.FontSizeProperty, 11.5));
                l.DefaultVisualStyle.Setters.Add(new Setter(TextBlock.TextAlignmentProperty, TextAlignment.Center));
                l.DefaultVisualStyle.Setters.Add(new Setter(TextBlock.FontWeightProperty, FontWeights.Light));

                l.Format = "{0} ";

                if (_horizonalBar)
                {
                    l.VerticalAlignment = VerticalAlignment.Center;
                    l.HorizontalAlignment = HorizontalAlignment.Right;
                }
                else
                {
                    l.VerticalAlignment = VerticalAlignment.Top;
                    l.HorizontalAlignment = HorizontalAlignment.Center;
                }

                _barSeries.LabelDefinitions.Add(l);

                _barSeries.ShowLabels = ShowLabel;

                (_barSeries).InvalidateVisual();
            }
          
        }


        public void ExportToPng(string filename)
        {
            // FileMode.Create overwrites any existing file, and the using block closes the stream
            // even if the export throws.
            using (Stream stream = File.Open(filename, FileMode.Create))
            {

                ChartMain.ExportToImage(stream, new PngBitmapEncoder());
            }
        }
    }
}
