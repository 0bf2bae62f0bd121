/*
 * Code-behind for a Telerik ChartView doughnut chart. It binds the first series of ChartMain to a
 * list of BaseData and copies chart options from a ChartProp into the view model cast from the
 * control's DataContext. Radio button click handlers replace the chart's smart-label strategy, and
 * SelectStrategyRadioButton reads that strategy back to check the matching radio button.
 * SetLanguage sets the radio captions from a culture name, and ExportToPng writes the rendered
 * chart to a file.
 */
using System.Collections.Generic;
using System.CodeDom.Compiler;
using Telerik.Windows.Controls.ChartView;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Threading;
using System.Windows.Media;
using System.IO;
using Telerik.Windows.Media.Imaging;
using System.Windows.Media.Imaging;

namespace FensaZa
{
    /// <summary>
    /// Interaction logic for MdDoughnutChartCtrl.xaml
    /// </summary>
    public partial class MdDoughnutChartCtrl
    {
        private string _fontFamily;
        private double _fontSize;
        /// <summary>
        /// First series of ChartMain, captured after InitializeComponent; ShowLabel and Data both
        /// act on it.
        /// </summary>
        private ChartSeries _pieSeries;
        private ChartPalette _palette;
        /// <summary>
        /// Cast from DataContext right after InitializeComponent; it receives the palette and the
        /// ChartProp values.
        /// </summary>
        readonly MdDoughnutViewModel _viewModel;
        /// <summary>
        /// The Data setter assigns the same list reference to both fields, while the three-argument
        /// constructor sets only _data.
        /// </summary>
        private List<BaseData> _data, _dataOri;
        private ChartProp _chartProp;

        /// <summary>
        /// Reads and writes the series directly, so it can differ from ChartProp.ShowLabels, which
        /// only reaches the view model.
        /// </summary>
        public bool ShowLabel
        {
            get { return _pieSeries.ShowLabels; }
            set { _pieSeries.ShowLabels = value; }
        }

        public ChartPalette Palette
        {
            get { return _palette; }
            // Stores the palette and passes it to the view model; unlike the three-argument
            // constructor, it does not recolor the existing data items.
            set
            {
                _palette = value;
                _viewModel.Palette = value;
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

                // Guards against a DataContext that did not cast to a view model, since the cast
                // yields null for a null DataContext.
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
                }
            }
        }

        public List<BaseData> Data
        { 
            get { return _data; } 
            // Items are bound as given, with no palette colors assigned, so each keeps whatever
            // Color it already has.
            set 
            { 
                _data = value;
                _dataOri = value;
                 
                if (_pieSeries != null)
                {
                    _pieSeries.DataContext = _data;
                    _pieSeries.InvalidateVisual();
                    // Every new data set resets smart labels to SpiderAlignedInwards and checks
                    // the matching radio button, so an earlier user choice does not carry over.
                    ChartMain.SmartLabelsStrategy = new PieChartSmartLabelsStrategy
                    { 
                        DisplayMode = PieChartLabelsDisplayMode.SpiderAlignedInwards 
                    }; 
                    RadioSpiderAlignedInwards.IsChecked = true;
                }                
            } 
        }


        /// <summary>
        /// Starts with an empty list and the Material palette; colors are assigned only by the
        /// three-argument constructor.
        /// </summary>
        public MdDoughnutChartCtrl()
        {
            _fontFamily = "Segoe UI";
            _fontSize = 10;
            InitializeComponent();

            // ChartMain must already hold at least one series when InitializeComponent returns, or
            // indexing Series[0] throws.
            _pieSeries = ChartMain.Series[0];
            _pieSeries.ShowLabels = true;

            _data = new List<BaseData>();
            _pieSeries.DataContext = _data;
            _palette = Telerik.Windows.Controls.ChartView.ChartPalettes.Material;           
            _viewModel = (MdDoughnutViewModel)this.DataContext;
            _chartProp = new ChartProp();

            // The current culture name, such as "en-US", selects the caption language.
            string cur = System.Threading.Thread.CurrentThread.CurrentCulture.Name; 
            SetLanguage(cur);
        }

        /// <summary>
        /// Validates both arguments, copies ChartProp into the view model, then colors each data
        /// item from the palette before binding it. A null palette throws NullReferenceException
        /// when GlobalEntries is read.
        /// </summary>
        public MdDoughnutChartCtrl(List<BaseData> data, ChartPalette palette, ChartProp chartProp)
        {
            _fontFamily = "Segoe UI";
            _fontSize = 10;
            InitializeComponent();

            _viewModel = (MdDoughnutViewModel)this.DataContext;

            // Data is checked first; _chartProp is assigned before its own null check, but the
            // exception still stops construction.
            if (data == null) throw new Exception("Please set Data");

            _chartProp = chartProp;
            if (chartProp == null) throw new Exception("Please select ChartProperties");

            _viewModel.AxisLabelFormat = chartProp.AxisLabelFormat;
            _viewModel.AxisMaxValue = chartProp.AxisMaxValue;
            _viewModel.AxisStep = chartProp.AxisStep;
            _viewModel.AxisTitleVerical = _chartProp.AxisTitleV;
            _viewModel.AxisTitleHorizontal = _chartProp.AxisTitleH;
            _viewModel.BarCombineMode = chartProp.BarCombineMode;
            _viewModel.ChartOrientation = chartProp.ChartOrientation;
            _viewModel.GapLength = chartProp.GapLength;
            _viewModel.IsShowLabelsEnabled = chartProp.IsShowLabelsEnabled;
            _viewModel.MajorLinesVisibility = chartProp.MajorLinesVisibility;
            _viewModel.ShowLabels = chartProp.ShowLabels;           
            
            _pieSeries = ChartMain.Series[0];            
            _palette = palette;

            // A palette with no global entries makes entryCount zero, and the modulo below then
            // throws DivideByZeroException for any non-empty data list.
            int entryCount = _palette.GlobalEntries.Count;

            // Colors cycle through the palette: with 3 entries and 5 items, i % 3 gives entries 0,
            // 1, 2, 0, 1.
            for (int i = 0; i < data.Count; i++)
            {
                Brush myBrush = _palette.GlobalEntries[i % entryCount].Fill;
                // Writes into the caller's BaseData objects, so the list passed in is changed, not
                // copied.
                data[i].Color = myBrush;                 
            }

            _data = data;
            
            _pieSeries.ShowLabels = true;
            _pieSeries.DataContext = _data;

            string cur = System.Threading.Thread.CurrentThread.CurrentCulture.Name;
            SetLanguage(cur);
        }

        public void ExportToPng(string filename)
        {
            // FileMode.Create overwrites an existing file.
            using (Stream stream = File.Open(filename, FileMode.Create))
            {
                // Telerik renders the chart into the stream, and the PNG encoder sets the file
                // format.
                ChartMain.ExportToImage(stream, new PngBitmapEncoder());
            }
        }

        /// <summary>
        /// A null strategy maps to the disable option. Any strategy that is not a
        /// PieChartSmartLabelsStrategy makes the cast throw InvalidCastException. The checks are
        /// independent, but DisplayMode holds one value, so at most one button is checked.
        /// </summary>
        public void SelectStrategyRadioButton()
        {
            if (ChartMain.SmartLabelsStrategy == null)
            {
                RadioDisableSmartLabel.IsChecked = true;
                return;
            }
            PieChartSmartLabelsStrategy t = (PieChartSmartLabelsStrategy) ChartMain.SmartLabelsStrategy;
            if (t.DisplayMode == PieChartLabelsDisplayMode.Basic) RadioBasic.IsChecked = true;

            if (t.DisplayMode == PieChartLabelsDisplayMode.Outside) RadioOutside.IsChecked = true;

            if (t.DisplayMode == PieChartLabelsDisplayMode.SpiderAlignedInwards)
                RadioSpiderAlignedInwards.IsChecked = true;

            if (t.DisplayMode == PieChartLabelsDisplayMode.SpiderUnaligned) RadioSpiderUnaligned.IsChecked = true;
            if (t.DisplayMode == PieChartLabelsDisplayMode.SpiderAlignedOutwards)
                RadioSpiderAlignedOutwards.IsChecked = true;
        }

        /// <summary>
        /// Setting IsChecked in code does not raise Click, so this only moves the radio selection
        /// and leaves the chart's strategy as it is.
        /// </summary>
        public void ResetStrategyRadioButton()
        {
            RadioSpiderAlignedInwards.IsChecked = true;
        }

        /// <summary>
        /// Comparison is on the upper-cased name, so "en-us" and "EN-US" match; a null argument
        /// throws NullReferenceException.
        /// </summary>
        public void SetLanguage(string langString)
        {
            string lang = langString.ToUpper();
            if (lang == "EN-US")
            {
                LabelStrategyTitle.Content = "SMART LABELS STRATEGY:";

                RadioSpiderUnaligned.Content = "SpiderUnaligned";
                RadioSpiderAlignedInwards.Content = "SpiderAlignedInwards";
                RadioSpiderAlignedOutwards.Content = "SpiderAlignedOutwards";
                RadioDisableSmartLabel.Content = "DisableSmartLabels";
                RadioBasic.Content = "Basic";
                RadioOutside.Content = "Outside";
                return;
            }

               
            if (lang =="ID-ID")
            {
                LabelStrategyTitle.Content = "STRATEGI SMART LABELS:";

                RadioSpiderUnaligned.Content = "Serangga Bukan Lurus";
                RadioSpiderAlignedInwards.Content = "Serangga yang Diluruskan ke dalam";
                RadioSpiderAlignedOutwards.Content = "Serangga yang Diluruskan ke luar";
                RadioDisableSmartLabel.Content = "Nonaktifkan Label Pintar";
                RadioBasic.Content = "Basic";
                RadioOutside.Content = "Diluar";
                return;
            }

            if (lang == "JA-JP")
            {
                LabelStrategyTitle.Content = "スマートラベル戦略:";
                RadioSpiderUnaligned.Content = "蜘蛛の不整合";
                RadioSpiderAlignedInwards.Content = "内側に整列されたクモ";
                RadioSpiderAlignedOutwards.Content = "外向きに整列されたクモ";
                RadioDisableSmartLabel.Content = "スマートラベルを無効にする";
                RadioBasic.Content = "ベーシック";
                RadioOutside.Content = "外側";
                return;
            }

            // Any culture not handled above, such as "de-DE", gets the English captions.
            LabelStrategyTitle.Content = "SMART LABELS STRATEGY:";

            RadioSpiderUnaligned.Content = "SpiderUnaligned";
            RadioSpiderAlignedInwards.Content = "SpiderAlignedInwards";
            RadioSpiderAlignedOutwards.Content = "SpiderAlignedOutwards";
            RadioDisableSmartLabel.Content = "DisableSmartLabels";
            RadioBasic.Content = "Basic";
            RadioOutside.Content = "Outside";
        }

        private void RadioButtonDisableSmartLabels_Click(object sender, RoutedEventArgs e)
        {
            // Null turns smart labels off, and SelectStrategyRadioButton maps null back to this
            // radio button.
            ChartMain.SmartLabelsStrategy = null;
        }

        private void RadioButtonBasic_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // A default-constructed strategy, with DisplayMode left at the library default.
            ChartMain.SmartLabelsStrategy = new PieChartSmartLabelsStrategy();
        }

        private void RadioButtonOutside_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            ChartMain.SmartLabelsStrategy = new PieChartSmartLabelsStrategy { DisplayMode = PieChartLabelsDisplayMode.Outside };
        }

        private void RadioButtonSpider_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Sets the same SpiderAlignedInwards mode that the Data setter and
            // ResetStrategyRadioButton select.
            ChartMain.SmartLabelsStrategy = new PieChartSmartLabelsStrategy { DisplayMode = PieChartLabelsDisplayMode.SpiderAlignedInwards };
        }

        private void RadioButtonSpiderUnaligned_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            ChartMain.SmartLabelsStrategy = new PieChartSmartLabelsStrategy { DisplayMode = PieChartLabelsDisplayMode.SpiderUnaligned };
        }

        private void RadioButtonSpiderAlignedOutwards_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            ChartMain.SmartLabelsStrategy = new PieChartSmartLabelsStrategy { DisplayMode = PieChartLabelsDisplayMode.SpiderAlignedOutwards };
        }
    }
}
