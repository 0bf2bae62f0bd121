/*
 * A WPF control that draws one Telerik bar chart of BaseData items. It keeps the caller's list in
 * _data and a separate copy in _dataCurrent, which is what the series draws. Setting Data, Sort
 * and NoSort each copy _data into new BaseData objects and drop the chart's series. Each then
 * builds a fresh BarSeries over the copy with ResetBarSeries and adds a value label whose
 * placement depends on _horizonalBar. Axis title and label fit mode bind to the view model read
 * from DataContext in the constructor, and setters write each value to both _chartProp and that
 * view model.
 */
#region

using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Telerik.Charting;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.ChartView;
using Telerik.Windows.Media.Imaging;
using ChartPalette = Telerik.Windows.Controls.ChartView.ChartPalette;

#endregion

namespace FensaZa
{
    /// <summary>
    /// Interaction logic for MdSingleBarChartControl.xaml
    /// </summary>
    public partial class MdSingleBarChartControl
    {
        #region Fields

        /// <summary>
        /// Backing value for ShowLabel. Writing this field directly skips the setter, so the series
        /// on screen is unchanged until the next rebuild by Data, Sort or NoSort reads ShowLabel.
        /// </summary>
        public bool _showLabel = true;
        /// <summary>
        /// Picks which axis ResetAxis replaces, which title it binds and where value labels sit.
        /// When false, categories run along the horizontal axis and labels sit top-centre on each
        /// bar.
        /// </summary>
        private bool _horizonalBar;
        private string _fontFamily = MessageConstant.DefaultFontFamily;
        private double _fontSize = 10;
        /// <summary>
        /// The series currently in ChartMain. The constructor takes it from the XAML, and every
        /// rebuild replaces it with a new BarSeries.
        /// </summary>
        private CartesianSeries _barSeries;
        private ChartPalette _palette;

        /// <summary>
        /// Read from DataContext once in the constructor, so it is null when no DataContext was set
        /// at that point.
        /// </summary>
        private readonly MdSingleBarChartViewModel _viewModel;

        /// <summary>
        /// The list exactly as the caller gave it; sorting never reorders it.
        /// </summary>
        private List<BaseData> _data;
        /// <summary>
        /// Copies of the _data items in displayed order; the series is built over this list.
        /// </summary>
        private List<BaseData> _dataCurrent;

        /// <summary>
        /// Chart options mirrored into the view model; the title and fit-mode setters also write
        /// here so the ChartProperties getter reports them.
        /// </summary>
        private ChartProp _chartProp;

        #endregion

        #region Properties

        public List<BaseData> Data
        {
            get
            {
                return _data;
            }
            set
            {
                _data = value;
                // The same list object is emptied and refilled, so code still holding it sees the
                // new items.
                _dataCurrent.Clear();
                foreach (var baseData in _data)
                {
                    // Each item is copied, with its last two constructor values passed as 0, so
                    // the chart never holds the caller's objects.
                    var bs = new BaseData(baseData.ElementName, baseData.ClusterName, baseData.NetworkName,
                        baseData.Val, baseData.ValOfCluster, baseData.Color, 0, 0);
                    _dataCurrent.Add(bs);
                }

                // The old series is removed first so only the new one is drawn.
                ChartMain.Series.Clear();
                _barSeries = ResetBarSeries(_dataCurrent);
                ChartMain.Series.Add(_barSeries);

                _barSeries.DataContext = _dataCurrent;
                // Only the category axis is replaced; horizontal bars put categories on the
                // vertical axis.
                if (_horizonalBar)
                {
                    ChartMain.VerticalAxis = ResetAxis();
                }
                else
                {
                    ChartMain.HorizontalAxis = ResetAxis();
                }
                
                // "#VAL" prints each bar's value in light 11.5 pt text.
                var labelDefinition = new ChartSeriesLabelDefinition
                {
                    DefaultVisualStyle = new Style(typeof(TextBlock))
                    {
                        Setters =
                        {
                            new Setter(TextBlock.FontSizeProperty, 11.5),
                            new Setter(TextBlock.TextAlignmentProperty, TextAlignment.Center),
                            new Setter(TextBlock.FontWeightProperty, FontWeights.Light),

                        }
                    },
                    Format = "#VAL",
                };
                if (_horizonalBar)
                {
                    labelDefinition.VerticalAlignment = VerticalAlignment.Center;
                    labelDefinition.HorizontalAlignment = HorizontalAlignment.Right;
                }
                else
                {
                    labelDefinition.VerticalAlignment = VerticalAlignment.Top;
                    labelDefinition.HorizontalAlignment = HorizontalAlignment.Center;
                }


                _barSeries.LabelDefinitions.Add(labelDefinition);
                // Reads ShowLabel so a hidden-label choice survives the rebuild.
                _barSeries.ShowLabels = ShowLabel;

                _barSeries.InvalidateVisual();
            }
        }

        private CartesianSeries ResetBarSeries(System.Collections.IEnumerable dataSource)
        {
            // Each point takes its category from the item's ElementName and its height from Val.
            var barSeries = new BarSeries
            {
                CategoryBinding = new PropertyNameDataPointBinding("ElementName"),
                ValueBinding = new PropertyNameDataPointBinding("Val"),
                ItemsSource = dataSource,
            };
            
            // The point template is parsed from the XAML text on every call, so each new series
            // gets its own template instance.
            var ms = new MemoryStream(Encoding.UTF8.GetBytes(XAMLCollection.LABEL_MAIN));
            var template = (DataTemplate) XamlReader.Load(ms);
            barSeries.PointTemplate = template;

            return barSeries;
        }

        private CategoricalAxis ResetAxis()
        {
            var axis = new CategoricalAxis();
            // Source is set explicitly so the binding does not depend on the axis inheriting a
            // DataContext.
            var bindingLabelFitMode = new Binding("LabelFitMode") { Source = _viewModel };

            BindingOperations.SetBinding(axis, CategoricalAxis.LabelFitModeProperty, bindingLabelFitMode);

            // The title follows the side the axis is placed on.
            var bindingAxisTitle = new Binding(_horizonalBar ? "AxisTitleVerical" : "AxisTitleHorizontal") { Source = _viewModel };
            BindingOperations.SetBinding(axis, CategoricalAxis.TitleProperty, bindingAxisTitle);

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
                _showLabel = value;
                // Applies at once to the series already shown.
                _barSeries.ShowLabels = _showLabel;
            }
        }
        
        public string AxisTitleVerical
        {
            get
            {
                return _viewModel.AxisTitleVerical;
            }
            set
            {
                // Also stored in _chartProp, as are the horizontal title and fit mode below.
                _chartProp.AxisTitleV = value;
                _viewModel.AxisTitleVerical = value;
            }
        }
        
        public string AxisTitleHorizontal
        {
            get
            {
                return _viewModel.AxisTitleHorizontal;
            }
            set
            {
                _chartProp.AxisTitleH = value;
                _viewModel.AxisTitleHorizontal = value;
            }
        }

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

        public bool HorizonalBar => _horizonalBar;

        public ChartPalette Palette
        {
            get
            {
                return _palette;
            }
            set
            {
                _palette = value;
                // The control's palette and the view model are updated even when there is no data
                // to recolour.
                _viewModel.Palette = value;
                {
                    var i = 0;
                    if (_data == null) return;
                    if (_dataCurrent == null) return;

                    foreach (var baseData in _data)
                    {
                        // Colours cycle by position: with 3 palette entries and 5 items, items get
                        // entries 0, 1, 2, 0, 1.
                        var entry = _palette.GlobalEntries[i % _palette.GlobalEntries.Count];
                        baseData.Color = entry.Fill;
                        i++;
                    }
                    i = 0;
                    // The displayed copy is recoloured by its own order. After a sort, colour
                    // follows position rather than item until the next rebuild copies colours from
                    // _data.
                    foreach (var baseData in _dataCurrent)
                    {
                        var entry = _palette.GlobalEntries[i % _palette.GlobalEntries.Count];
                        baseData.Color = entry.Fill;
                        i++;
                    }
                }
            }
        }
        
        public ChartProp ChartProperties
        {
            get
            {
                return _chartProp;
            }
            set
            {
                // A null value is ignored, so the options in use stay set.
                if (value == null) return;
                _chartProp = value;
                // Without a view model, only _chartProp is replaced.
                if (_viewModel != null)
                {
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

        #endregion

        #region Constructors
        
        public MdSingleBarChartControl()
        {
            // Must run first, because ChartMain and DataContext come from the XAML.
            InitializeComponent();

            _palette = ChartPalettes.Material;
            _chartProp = new ChartProp();

            // Expects the XAML to declare at least one series in ChartMain.
            _barSeries = ChartMain.Series[0];
            _data = new List<BaseData>();
            _dataCurrent = new List<BaseData>();

            _barSeries.ShowLabels = true;
            _barSeries.DataContext = _dataCurrent;

            // A DataContext of another type makes this cast throw.
            _viewModel = (MdSingleBarChartViewModel) DataContext;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Any value other than true, including null, sorts ascending with BaseAscentComparer.
        /// </summary>
        public void Sort(bool? descend = true)
        {
            if (_data == null) return;
            // The copy is built from _data, not from the shown order, so repeated sorts always
            // start from the caller's order.
            var dataCurrent = new List<BaseData>(_data.Count);
            foreach (var baseData in _data)
            {
                var bs = new BaseData(baseData.ElementName, baseData.ClusterName, baseData.NetworkName, baseData.Val,
                    baseData.ValOfCluster, baseData.Color,0, 0);
                dataCurrent.Add(bs);
            }

            if (descend == true)
            {
                IComparer<BaseData> desComp = new BaseDescentComparer();
                dataCurrent.Sort(desComp);
            }
            else
            {
                IComparer<BaseData> desComp = new BaseAscentComparer();
                dataCurrent.Sort(desComp);
            }

            // The sorted copy replaces _dataCurrent as a new list. The list the Data setter filled
            // is no longer the one shown.
            _dataCurrent = dataCurrent;

            _barSeries.DataContext = _dataCurrent;

            ChartMain.Series.Clear();

            // Unlike the Data setter, the axes are left as they are; only the series and its label
            // are rebuilt.
            _barSeries = ResetBarSeries(_dataCurrent);
            ChartMain.Series.Add(_barSeries);
            var labelDefinition = new ChartSeriesLabelDefinition
            {
                DefaultVisualStyle = new Style(typeof(TextBlock))
                {
                    Setters =
                    {
                        new Setter(TextBlock.FontSizeProperty, 11.5),
                        new Setter(TextBlock.TextAlignmentProperty, TextAlignment.Center),
                        new Setter(TextBlock.FontWeightProperty, FontWeights.Light),

                    }
                },
                Format = "#VAL",
            };

            // Same label placement rule as the Data setter: right-centre for horizontal bars,
            // top-centre otherwise.
            if (_horizonalBar)
            {
                labelDefinition.VerticalAlignment = VerticalAlignment.Center;
                labelDefinition.HorizontalAlignment = HorizontalAlignment.Right;
            }
            else
            {
                labelDefinition.VerticalAlignment = VerticalAlignment.Top;
                labelDefinition.HorizontalAlignment = HorizontalAlignment.Center;
            }

            _barSeries.LabelDefinitions.Add(labelDefinition);
            _barSeries.ShowLabels = ShowLabel;

            _barSeries.InvalidateVisual();
        }

        /// <summary>
        /// Shows a fresh copy of _data in the caller's original order, undoing any Sort.
        /// </summary>
        public void NoSort()
        {
            if (_data == null) return;
            var dataCurrent = new List<BaseData>(_data.Count);
            foreach (var baseData in _data)
            {
                var bs = new BaseData(baseData.ElementName, baseData.ClusterName, baseData.NetworkName, baseData.Val,
                    baseData.ValOfCluster, baseData.Color,0, 0);
                dataCurrent.Add(bs);
            }

            // As in Sort, a new list replaces _dataCurrent instead of the old one being refilled.
            _dataCurrent = dataCurrent;

            _barSeries.DataContext = _dataCurrent;

            ChartMain.Series.Clear();


            
            // Rebuilt the same way as after a sort, so label style and ShowLabel stay the same.
            _barSeries = ResetBarSeries(_dataCurrent);
            ChartMain.Series.Add(_barSeries);

            var labelDefinition = new ChartSeriesLabelDefinition
            {
                DefaultVisualStyle = new Style(typeof(TextBlock))
                {
                    Setters =
                    {
                        new Setter(TextBlock.FontSizeProperty, 11.5),
                        new Setter(TextBlock.TextAlignmentProperty, TextAlignment.Center),
                        new Setter(TextBlock.FontWeightProperty, FontWeights.Light),

                    }
                },
                Format = "#VAL",
            };

            // Label placement again follows _horizonalBar, matching Sort and the Data setter.
            if (_horizonalBar)
            {
                labelDefinition.VerticalAlignment = VerticalAlignment.Center;
                labelDefinition.HorizontalAlignment = HorizontalAlignment.Right;
            }
            else
            {
                labelDefinition.VerticalAlignment = VerticalAlignment.Top;
                labelDefinition.HorizontalAlignment = HorizontalAlignment.Center;
            }

            _barSeries.LabelDefinitions.Add(labelDefinition);
            _barSeries.ShowLabels = ShowLabel;
            
            _barSeries.InvalidateVisual();

        }

        public void ExportToPng(string filename)
        {
            // FileMode.Create overwrites an existing file of that name, and the using block closes
            // it after the PNG is written.
            using (var fs = File.Open(filename, FileMode.Create))
            {
                // Telerik renders the chart as it currently looks into the stream, encoded as PNG.
                ChartMain.ExportToImage(fs, new PngBitmapEncoder());
            }            
        }

        #endregion

    }
}
