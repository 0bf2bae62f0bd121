/*
 * Shows a Telerik pie chart for a list of BaseData items and lets the user choose how slice labels
 * are laid out, using a row of radio buttons. Both constructors take the first series of
 * ChartMain, bind it to the data list, switch its labels on, and set the radio captions from the
 * current thread culture. The view model comes from the XAML DataContext and receives chart
 * options from a ChartProp, either in the parameterized constructor or through ChartProperties.
 * Assigning Data rebinds the series and resets the label strategy to spider aligned inwards. The
 * click handlers replace ChartMain.SmartLabelsStrategy, and SelectStrategyRadioButton maps the
 * current strategy back to a checked radio button.
 */
namespace FensaZa
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using Telerik.Windows.Controls.ChartView;
    using Telerik.Windows.Media.Imaging;

    /// <summary>
    /// Interaction logic for MdPieChartControl.xaml
    /// </summary>
    public partial class MdPieChartControl : UserControl
    {
        /// <summary>
        /// Read from DataContext after InitializeComponent. The cast gives null when DataContext is
        /// null and throws InvalidCastException when it holds another type.
        /// </summary>
        private readonly MdPieChartViewModel _viewModel;
        private string _fontFamily;
        private double _fontSize;

        /// <summary>
        /// _data and _dataOri refer to the same list after a Data assignment. The constructors set
        /// only _data, so _dataOri stays null until Data is assigned.
        /// </summary>
        private List<BaseData> _data;
        private List<BaseData> _dataOri;
        /// <summary>
        /// Always Series[0] of ChartMain, so the XAML must declare at least one series.
        /// </summary>
        private ChartSeries _pieSeries;
        private ChartPalette _palette;

        /// <summary>
        /// 选项参数
        /// </summary>
        private ChartProp _chartProp;

        /// <summary>
        /// 是否显示数据标签
        /// </summary>
        public bool ShowLabel
        {
            // Reads and writes the series directly. The view model's ShowLabels value is not
            // updated here.
            get => _pieSeries.ShowLabels;
            set => _pieSeries.ShowLabels = value;
        }

        /// <summary>
        /// 调色板
        /// </summary>
        public ChartPalette Palette
        {
            get => _palette;
            set
            {
                _palette = value;
                // Only the view model gets the new palette. Items that were already colored keep
                // their brushes, because only the parameterized constructor assigns colors from
                // the palette.
                _viewModel.Palette = value;
            }
        }

        /// <summary>
        /// 选项参数
        /// </summary>
        public ChartProp ChartProperties
        {
            get => _chartProp;
            set
            {
                // A null value is ignored and nothing is copied to the view model.
                if (value == null)
                {
                    return;
                }

                _chartProp = value;
                // A null _viewModel means DataContext was null. In that case the options are kept
                // in _chartProp but nothing is pushed to the view model.
                if (_viewModel == null)
                {
                    return;
                }

                // These are the same fields the parameterized constructor copies, so a new
                // ChartProp field must be added in both places.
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

        /// <summary>
        /// 饼图数据
        /// </summary>
        public List<BaseData> Data
        {
            get => _data;
            set
            {
                // No copy is made, so later changes the caller makes to the list also reach the
                // chart. The new items are not recolored from the palette.
                _data = value;
                _dataOri = value;
                if (_pieSeries != null)
                {
                    _pieSeries.DataContext = _data;
                    _pieSeries.InvalidateVisual();
                    // Setting IsChecked in code does not raise the radio button's Click event, so
                    // the matching strategy is assigned here explicitly to keep the chart and the
                    // radio group in step.
                    ChartMain.SmartLabelsStrategy = new PieChartSmartLabelsStrategy()
                        {DisplayMode = PieChartLabelsDisplayMode.SpiderAlignedInwards};
                    RadioSpiderAlignedInwards.IsChecked = true;
                }
            }
        }

        /// <summary>
        /// Default constructor that starts with empty data and chooses the color palette for the chart.
        /// </summary>
        public MdPieChartControl()
        {
            _fontFamily = MessageConstant.DefaultFontFamily;
            _fontSize = 10;

            this.InitializeComponent();

            // Must come after InitializeComponent, which builds ChartMain and its series from
            // XAML.
            _pieSeries = this.ChartMain.Series[0];
            _data = new List<BaseData>();
            _pieSeries.DataContext = _data;
            _pieSeries.ShowLabels = true;
            _chartProp = new ChartProp();
            _viewModel = (MdPieChartViewModel) this.DataContext;
            // Unlike the Palette setter, this does not pass the palette to the view model, and no
            // item colors are assigned.
            _palette = ChartPalettes.Material;

            var thisCultureName = Thread.CurrentThread.CurrentCulture.Name;
            SetLanguage(thisCultureName);
        }

        /// <summary>
        /// C#初始化
        /// </summary>
        /// <param name="data"></param>
        /// <param name="palette"></param>
        /// <param name="chartProp"></param>
        public MdPieChartControl(List<BaseData> data, ChartPalette palette, ChartProp chartProp)
        {
            _fontFamily = MessageConstant.DefaultFontFamily;
            _fontSize = 10;

            InitializeComponent();
            // The view model is taken before the arguments are checked, and it is not checked for
            // null before the copies below.
            _viewModel = (MdPieChartViewModel)this.DataContext;

            if (data == null)
            {
                throw new Exception("data == null");
            }

            // Stored before the null check, but a null value throws right after, so the control is
            // never used with a null _chartProp from this path.
            _chartProp = chartProp;
            if (chartProp == null)
            {
                throw new Exception("chartProp == null");
            }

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

            _pieSeries = this.ChartMain.Series[0];
            _palette = palette;

            // 设置颜色
            int paletteCount = _palette.GlobalEntries.Count;
            // Items take palette colors in cycles. For example, with 4 palette entries and 6
            // items, items 4 and 5 get entries 0 and 1. The brushes are written into the caller's
            // own items. A non-empty list needs at least one palette entry, or i % 0 throws
            // DivideByZeroException.
            for (int i = 0; i < data.Count; i++)
            {
                var brush = _palette.GlobalEntries[i % paletteCount].Fill;
                data[i].Color = brush;
            }

            // Only _data is set here, so _dataOri stays null until Data is assigned.
            _data = data;
            _pieSeries.ShowLabels = true;
            _pieSeries.DataContext = _data;

            var thisCultureName = Thread.CurrentThread.CurrentCulture.Name;
            SetLanguage(thisCultureName);
        }

        /// <summary>
        /// 导出png格式文件
        /// </summary>
        /// <param name="filename">输出文件名称</param>
        public void ExportToPng(string filename)
        {
            // FileMode.Create replaces any existing file. Only ChartMain is rendered, not the
            // radio panel.
            using (Stream stream = File.Open(filename, FileMode.Create))
            {
                this.ChartMain.ExportToImage(stream, new PngBitmapEncoder());
            }
        }

        /// <summary>
        /// 选中数据标签智能填充模式
        /// </summary>
        public void SelectStrategyRadioButton()
        {
            // A null strategy is what the disable handler sets, so it maps back to the disable
            // button.
            if (ChartMain.SmartLabelsStrategy == null)
            {
                RadioDisableSmartLabel.IsChecked = true;
            }
            else
            {
                // The cast relies on every handler in this control assigning a
                // PieChartSmartLabelsStrategy. The ifs below are independent, but DisplayMode
                // holds one value, so at most one of them matches.
                var smartLabelsStrategy = (PieChartSmartLabelsStrategy)ChartMain.SmartLabelsStrategy;
                if (smartLabelsStrategy.DisplayMode == PieChartLabelsDisplayMode.Basic)
                {
                    RadioBasic.IsChecked = true;
                }

                if (smartLabelsStrategy.DisplayMode == PieChartLabelsDisplayMode.Outside)
                {
                    RadioOutside.IsChecked = true;
                }

                if (smartLabelsStrategy.DisplayMode == PieChartLabelsDisplayMode.SpiderAlignedInwards)
                {
                    RadioSpiderAlignedInwards.IsChecked = true;
                }

                if (smartLabelsStrategy.DisplayMode == PieChartLabelsDisplayMode.SpiderUnaligned)
                {
                    RadioSpiderUnaligned.IsChecked = true;
                }

                if (smartLabelsStrategy.DisplayMode == PieChartLabelsDisplayMode.SpiderAlignedOutwards)
                {
                    RadioSpiderAlignedOutwards.IsChecked = true;
                }
            }
        }

        /// <summary>
        /// 重置数据标签智能填充模式
        /// </summary>
        public void ResetStrategyRadioButton()
        {
            // Only the radio button changes. ChartMain.SmartLabelsStrategy is left as it is, so
            // the caller must set the strategy separately if the chart should match.
            RadioSpiderAlignedInwards.IsChecked = true;
        }

        /// <summary>
        /// 设置语言
        /// </summary>
        /// <param name="langString">语言编码</param>
        public void SetLanguage(string langString)
        {
            // ToUpper makes the comparison case-insensitive, so "de-DE" matches "DE-DE". Any
            // culture name other than the three listed, such as "en-US", falls through to the
            // English captions at the end.
            var str = langString.ToUpper();

            if (str == "EN-EU")
            {
                RadioDisableSmartLabel.Content = "DISABLE";
                RadioBasic.Content = "BASIC";
                RadioOutside.Content = "OUTSIDE";
                RadioSpiderUnaligned.Content = "SPIDER UNALIGNED";
                RadioSpiderAlignedInwards.Content = "SPIDER ALIGNED INWARDS";
                RadioSpiderAlignedOutwards.Content = "SPIDER ALIGNED OUTWARDS";
                LabelStrategyTitle.Content = "Smart label strategy";
                return;
            }

            // 德语
            if (str == "DE-DE")
            {
                RadioDisableSmartLabel.Content = "Nicht angerechnet";
                // BASIC and SPIDER UNALIGNED stay in English in every branch.
                RadioBasic.Content = "BASIC";
                RadioOutside.Content = "NACH AUẞEN";
                RadioSpiderUnaligned.Content = "SPIDER UNALIGNED";
                RadioSpiderAlignedInwards.Content = "SPIDER AUSGERICHTET NACH INNEN";
                RadioSpiderAlignedOutwards.Content = "SPIDER ALIGNED NACH AUẞEN";
                LabelStrategyTitle.Content = "Intelligente Etikettenstrategie";
                return;
            }
            if (str == "VI-VN")
            {
                RadioDisableSmartLabel.Content = "Không có";
                RadioBasic.Content = "BASIC";
                RadioOutside.Content = "ĐẾN BÊN NGOÀI";
                RadioSpiderUnaligned.Content = "SPIDER UNALIGNED";
                RadioSpiderAlignedInwards.Content = "SPIDER ALIGNED HƯỚNG VÀO TRONG";
                RadioSpiderAlignedOutwards.Content = "SPIDER ALIGNED RA NGOÀI";
                LabelStrategyTitle.Content = "Chiến lược nhãn thông minh";
                return;
            }

            // These English captions match the EN-EU branch. Any change to the wording has to be
            // made in both places.
            LabelStrategyTitle.Content = "Smart label strategy";
            RadioDisableSmartLabel.Content = "DISABLE";
            RadioBasic.Content = "BASIC";
            RadioOutside.Content = "OUTSIDE";
            RadioSpiderUnaligned.Content = "SPIDER UNALIGNED";
            RadioSpiderAlignedInwards.Content = "SPIDER ALIGNED INWARDS";
            RadioSpiderAlignedOutwards.Content = "SPIDER ALIGNED OUTWARDS";
        }

        /// <summary>
        /// Each handler below replaces the strategy with a new instance. A null strategy turns
        /// smart label placement off.
        /// </summary>
        private void RadioButtonDisableSmartLabels_Click(object sender, RoutedEventArgs e)
        {
            this.ChartMain.SmartLabelsStrategy = null;
        }

        private void RadioButtonBasic_Click(object sender, RoutedEventArgs e)
        {
            // DisplayMode is left at the library's default.
            this.ChartMain.SmartLabelsStrategy = new PieChartSmartLabelsStrategy();
        }

        private void RadioButtonOutside_Click(object sender, RoutedEventArgs e)
        {
            this.ChartMain.SmartLabelsStrategy = new PieChartSmartLabelsStrategy() { DisplayMode = PieChartLabelsDisplayMode.Outside };
        }

        private void RadioButtonSpider_Click(object sender, RoutedEventArgs e)
        {
            // This is the same mode that the Data setter applies and that ResetStrategyRadioButton
            // checks.
            this.ChartMain.SmartLabelsStrategy = new PieChartSmartLabelsStrategy() { DisplayMode = PieChartLabelsDisplayMode.SpiderAlignedInwards };
        }

        private void RadioButtonSpiderUnaligned_Click(object sender, RoutedEventArgs e)
        {
            this.ChartMain.SmartLabelsStrategy = new PieChartSmartLabelsStrategy() { DisplayMode = PieChartLabelsDisplayMode.SpiderUnaligned };
        }

        private void RadioButtonSpiderAlignedOutwards_Click(object sender, RoutedEventArgs e)
        {
            this.ChartMain.SmartLabelsStrategy = new PieChartSmartLabelsStrategy() { DisplayMode = PieChartLabelsDisplayMode.SpiderAlignedOutwards };
        }
    }
}
