/*
 * Holds the display settings of a Telerik chart as bindable properties that raise change
 * notifications. Each setter raises its notification only when the value actually changes. Setting
 * BarCombineMode cascades into the label and axis properties, and setting ChartOrientation
 * cascades into grid line visibility, so one user choice can update several bound settings. The
 * constructor writes defaults straight into the fields, then fills the palette list and selection
 * through their properties.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using Telerik.Charting;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.ChartView;

namespace FensaZa
{
    //ViewModel for all business logics
    public class MdRangeChartControlViewModel : ViewModelBase
    {
        #region Fields

        /// <summary>
        /// Drives the label and axis settings: each change runs UpdateLabelsConfiguration and then
        /// UpdateAxisConfiguration.
        /// </summary>
        ChartSeriesCombineMode _barCombineMode;
        Orientation _chartOrientation;
        /// <summary>
        /// True only while the combine mode is Cluster; it starts true because the default mode is
        /// Cluster.
        /// </summary>
        bool _isShowLabelsEnabled;
        /// <summary>
        /// Starts false and is reset to false on every combine mode change.
        /// </summary>
        bool _showLabels;
        /// <summary>
        /// Spacing between bars: 0.2 for Cluster and 0.5 for both stacked modes.
        /// </summary>
        double _gapLength;
        /// <summary>
        /// Together with _axisStep this sets the value axis labels. For Cluster, 20000 and 5000
        /// give labels at 0, 5000, 10000, 15000 and 20000. For Stack100, 1 and 0.25 give 0, 0.25,
        /// 0.5, 0.75 and 1, which the P0 format shows as 0% to 100%.
        /// </summary>
        double _axisMaxValue;
        double _axisStep;
        string _axisTitleHorizontal;
        string _axisTitleVerical;
        /// <summary>
        /// "N0" shows whole numbers with group separators; "P0" multiplies by 100 and shows a whole
        /// percentage, which suits the 0 to 1 range of Stack100.
        /// </summary>
        string _axisLabelFormat;
        /// <summary>
        /// Y while the orientation is vertical and X while it is horizontal, as kept by
        /// UpdateMajorLinesVisibility.
        /// </summary>
        GridLineVisibility _majorLinesVisibility;
        #region Color Palettes Properties
        /// <summary>
        /// The selected palette, which is always one of the presets after construction.
        /// </summary>
        ChartPalette _palette;
        private List<ChartPalette> _palettes;
        #endregion

        AxisLabelFitMode _axisLabelFitMode;
        #endregion

        /// <summary>
        /// ViewModel class constructor
        /// </summary>
        public MdRangeChartControlViewModel()
        {
            // These fields are set directly, so no change notifications fire here. The axis values
            // match the Cluster branch of UpdateAxisConfiguration, so the initial state is the
            // same as choosing Cluster.
            _chartOrientation = Orientation.Vertical;
            _isShowLabelsEnabled = true;
            _axisTitleVerical = "Count of Access";
            _axisLabelFormat = "N0";
            _axisTitleHorizontal = "Business Types";
            _axisStep = 5000;
            _axisMaxValue = 20000;
            _gapLength = 0.2;
            _barCombineMode = ChartSeriesCombineMode.Cluster;
            // Unlike the assignments around it, this call goes through the Palettes and Palette
            // setters.
            InitializePalettePresets();
            // Y matches the vertical default orientation set above.
            _majorLinesVisibility = GridLineVisibility.Y;
            _axisLabelFitMode = AxisLabelFitMode.Rotate;
        }

        #region Properties

        #region Combine MODE
        /// <summary>
        /// Get or set combine mode
        /// </summary>
        public ChartSeriesCombineMode BarCombineMode
        {
            get { return _barCombineMode; }
            set
            {
                // Because of this equality guard, assigning the current mode again does not reset
                // ShowLabels or the axis settings.
                if (_barCombineMode != value)
                {
                    _barCombineMode = value;
                    OnPropertyChanged("BarCombineMode");
                    // Labels are updated before the axis, and both run after BarCombineMode's own
                    // notification, so listeners see the mode change first and then the dependent
                    // values.
                    UpdateLabelsConfiguration(_barCombineMode);
                    UpdateAxisConfiguration(_barCombineMode);
                }
            }
        }
        #endregion

        #region Label Config
        /// <summary>
        /// Update Show Count Text as per selection
        /// </summary>
        public bool ShowLabels
        {
            get { return _showLabels; }
            set
            {
                // Uses the same pattern as the other setters: store, then notify, only on a real
                // change.
                if (_showLabels != value)
                {
                    _showLabels = value;
                    OnPropertyChanged("ShowLabels");
                }
            }
        }

        /// <summary>
        /// Only enable when combine type is cluster
        /// </summary>
        public bool IsShowLabelsEnabled
        {
            get { return _isShowLabelsEnabled; }
            set
            {
                if (_isShowLabelsEnabled != value)
                {
                    _isShowLabelsEnabled = value;
                    OnPropertyChanged("IsShowLabelsEnabled");
                }
            }
        }
        #endregion

        #region Chart Orientation
        /// <summary>
        /// Changes chart orientation between vertical and horizontal
        /// </summary>
        public Orientation ChartOrientation
        {
            get
            {
                return _chartOrientation;
            }
            set
            {
                // Grid lines are updated only when the orientation actually changes.
                if (_chartOrientation != value)
                {
                    _chartOrientation = value;
                    OnPropertyChanged("ChartOrientation");
                    UpdateMajorLinesVisibility(_chartOrientation);
                }
            }
        }
        #endregion

        #region Gap Length
        /// <summary>
        /// Update the Gap Length which is basically spaceing between two bars
        /// </summary>
        public double GapLength
        {
            get { return _gapLength; }
            set
            {
                // Doubles are compared exactly, so any different value raises a notification.
                if (_gapLength != value)
                {
                    _gapLength = value;
                    OnPropertyChanged("GapLength");
                }
            }
        }
        #endregion

        #region Axis Properties

        /// <summary>
        /// Update the Maximum value stored in Value Axis
        /// </summary>
        public double AxisMaxValue
        {
            get { return _axisMaxValue; }
            set
            {
                if (_axisMaxValue != value)
                {
                    _axisMaxValue = value;
                    OnPropertyChanged("AxisMaxValue");
                }
            }
        }

        /// <summary>
        /// Update the STEP amount of Value Axis defines how frequent the label will appear on Value Axis
        /// </summary>
        public double AxisStep
        {
            get { return _axisStep; }
            set
            {
                if (_axisStep != value)
                {
                    _axisStep = value;
                    OnPropertyChanged("AxisStep");
                }
            }
        }

        /// <summary>
        /// Set the title on horizontal axis as per selected deal type 
        /// </summary>
        public string AxisTitleHorizontal
        {
            get { return _axisTitleHorizontal; }
            set
            {
                // Strings compare by value here, so assigning an equal title raises nothing.
                if (_axisTitleHorizontal != value)
                {
                    _axisTitleHorizontal = value;
                    OnPropertyChanged("AxisTitleHorizontal");
                }
            }
        }

        /// <summary>
        /// Set the title on vertical axis as per selected deal type 
        /// </summary>
        public string AxisTitleVerical
        {
            get { return _axisTitleVerical; }
            set
            {
                if (_axisTitleVerical != value)
                {
                    _axisTitleVerical = value;
                    OnPropertyChanged("AxisTitleVerical");
                }
            }
        }

        /// <summary>
        /// Change the lable Fit Mode to see proper text on horizontal axis
        /// </summary>
        public AxisLabelFitMode LabelFitMode
        {
            get { return _axisLabelFitMode; }
            set
            {
                if (_axisLabelFitMode != value)
                {
                    _axisLabelFitMode = value;
                    OnPropertyChanged("LabelFitMode");
                }
            }
        }

        /// <summary>
        /// Sets LabelFormat as per selecte Combine mode of stacked or Full Stack
        /// </summary>
        public string AxisLabelFormat
        {
            get { return _axisLabelFormat; }
            set
            {
                if (_axisLabelFormat != value)
                {
                    _axisLabelFormat = value;
                    OnPropertyChanged("AxisLabelFormat");
                }
            }
        }
        #endregion

        #region Grid Line Style
        /// <summary>
        /// Changes grid line style as per orientation of chart
        /// </summary>
        public GridLineVisibility MajorLinesVisibility
        {
            get { return _majorLinesVisibility; }
            set
            {
                if (_majorLinesVisibility != value)
                {
                    _majorLinesVisibility = value;
                    OnPropertyChanged("MajorLinesVisibility");
                }
            }
        }
        #endregion

        #region Resource Theme Colors
        public ChartPalette Palette
        {
            get { return _palette; }
            set
            {
                // The palette reference is compared, so selecting the same preset object again is
                // ignored.
                if (_palette != value)
                {
                    _palette = value;
                    OnPropertyChanged("Palette");
                }
            }
        }

        public List<ChartPalette> Palettes
        {
            get { return _palettes; }
            set
            {
                // Only a new list instance raises a notification. Adding or removing items in the
                // existing list is not reported.
                if (_palettes != value)
                {
                    _palettes = value;
                    OnPropertyChanged("Palettes");
                }
            }
        }
        #endregion

        #endregion

        #region Private Methods

        /// <summary>
        /// Initialized Resource Color palett presets
        /// </summary>
        private void InitializePalettePresets()
        {
            // Builds the 20 presets in the order they are offered for selection.
            var presets = new List<ChartPalette>();
            presets.Add(ChartPalettes.Material);
            presets.Add(ChartPalettes.Office2016);
            presets.Add(ChartPalettes.Green);
            presets.Add(ChartPalettes.VisualStudio2013);
            presets.Add(ChartPalettes.Office2013);
            presets.Add(ChartPalettes.Windows8);
            presets.Add(ChartPalettes.Arctic);
            presets.Add(ChartPalettes.Autumn);
            presets.Add(ChartPalettes.Cold);
            presets.Add(ChartPalettes.Flower);
            presets.Add(ChartPalettes.Forest);
            presets.Add(ChartPalettes.Grayscale);
            presets.Add(ChartPalettes.Ground);
            presets.Add(ChartPalettes.Lilac);
            presets.Add(ChartPalettes.Natural);
            presets.Add(ChartPalettes.Pastel);
            presets.Add(ChartPalettes.Rainbow);
            presets.Add(ChartPalettes.Spring);
            presets.Add(ChartPalettes.Summer);
            presets.Add(ChartPalettes.Warm);
            Palettes = presets;
            // Windows8 is in the list above, so the initial selection matches one of its entries.
            Palette = ChartPalettes.Windows8;
        }

        /// <summary>
        /// Updates MajorLinesVisibility as per Chart Orientation
        /// </summary>
        /// <param name="chartOrientation"></param>
        private void UpdateMajorLinesVisibility(Orientation chartOrientation)
        {
            // Only Horizontal switches the grid lines to X. Every other orientation value falls
            // back to Y.
            if (chartOrientation == Orientation.Horizontal)
            {
                MajorLinesVisibility = GridLineVisibility.X;
            }
            else
            {
                MajorLinesVisibility = GridLineVisibility.Y;
            }
        }

        /// <summary>
        /// Update labels configuration as per given Enum value
        /// </summary>
        /// <param name="mode">ChartSeriesCombineMode</param>
        private void UpdateLabelsConfiguration(ChartSeriesCombineMode mode)
        {
            // Labels are switched off on every mode change, including a change back to Cluster, so
            // the user has to turn them on again.
            ShowLabels = false;
            // Only Cluster leaves the label option enabled. Both stacked modes disable it while
            // ShowLabels stays false.
            IsShowLabelsEnabled = (mode == ChartSeriesCombineMode.Cluster);
        }

        /// <summary>
        /// Update axis configuration as per given Enum value
        /// </summary>
        /// <param name="mode">ChartSeriesCombineMode</param>
        private void UpdateAxisConfiguration(ChartSeriesCombineMode mode)
        {
            // Each branch sets all five axis values. Any mode other than these three leaves the
            // previous values unchanged.
            if (mode == ChartSeriesCombineMode.Cluster)
            {
                GapLength = 0.2;
                AxisMaxValue = 20000;
                AxisStep = 5000;
                AxisTitleVerical = "Count of Access";
                AxisLabelFormat = "N0";
            }
            else if (mode == ChartSeriesCombineMode.Stack)
            {
                GapLength = 0.5;
                // In Stack mode the bars of each category add up, so the axis needs a larger
                // range. With a step of 16500, labels fall at 0, 16500, 33000, 49500 and 66000,
                // all within the 70000 maximum.
                AxisMaxValue = 70000;
                AxisStep = 16500;
                AxisTitleVerical = "Count of Access";
                AxisLabelFormat = "N0";
            }
            else if (mode == ChartSeriesCombineMode.Stack100)
            {
                GapLength = 0.5;
                // Stack100 shows each series as a fraction of its category total, so the axis
                // spans 0 to 1. The title and the P0 format change to match.
                AxisMaxValue = 1;
                AxisStep = 0.25;
                AxisTitleVerical = "Availabilities";
                AxisLabelFormat = "P0";
            }
        }
        #endregion
    }
}
