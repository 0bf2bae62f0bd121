/*
 * Holds the settings of a multi-series bar chart as bindable properties, and each setter raises a
 * change notification through the base class only when the value actually changes. Two setters
 * also update other settings. Changing the combine mode clears ShowLabels and allows the label
 * toggle only in Cluster mode. Changing the orientation moves the major grid lines to the value
 * axis, which is X for horizontal and Y otherwise. The constructor sets the starting values, then
 * fills the list of twenty palette presets and selects one of them.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using Telerik.Charting;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.ChartView;

namespace FensaZa
{
    /// <summary>
    /// Multi-Linear Chart View Model.
    /// Exposes the chart settings:
    ///   BarCombineMode, ChartOrientation, GapLength, AxisLabelFormat,
    ///   AxisMaxValue, AxisStep, IsShowLabelsEnabled,
    ///   Axis Titles (horizontal + vertical),
    ///   MajorLinesVisibility, Palette (20 built-in presets).
    /// </summary>
    public class MdMultiLinearChartViewModel : ViewModelBase
    {
        private ChartSeriesCombineMode _barCombineMode;
        private Orientation _chartOrientation;
        private bool _isShowLabelsEnabled;
        /// <summary>
        /// Not set in the constructor, so labels start hidden (false).
        /// </summary>
        private bool _showLabels;
        private double _gapLength;
        private double _axisMaxValue;
        private double _axisStep;
        private string _axisTitleHorizontal;
        private string _axisTitleVerical;
        private string _axisLabelFormat;
        private GridLineVisibility _majorLinesVisibility;
        private ChartPalette _palette;
        private List<ChartPalette> _palettes;
        private AxisLabelFitMode _axisLabelFitMode;

        public MdMultiLinearChartViewModel()
        {
            _barCombineMode = ChartSeriesCombineMode.Stack;
            _chartOrientation = Orientation.Vertical;
            _gapLength = 0.2;
            // With a maximum of 20000 and a step of 5000, the value axis is split into four equal
            // intervals.
            _axisMaxValue = 20000;
            _axisStep = 5000;
            _isShowLabelsEnabled = true;
            _axisTitleHorizontal = "Age Categories";
            _axisTitleVerical = "Millions";
            // This .NET custom format adds group separators and drops decimals, so 12345.6 is
            // shown as "12,346", with the separator taken from the current culture.
            _axisLabelFormat = "#,##0";
            _majorLinesVisibility = GridLineVisibility.Y;
            _axisLabelFitMode = AxisLabelFitMode.Rotate;

            // Runs after the fields above are set and goes through the property setters, so
            // Palettes and Palette raise change notifications while the object is being built.
            InitializePalettePresets();
        }

        public ChartSeriesCombineMode BarCombineMode
        {
            get { return _barCombineMode; }
            set
            {
                // The equality guard skips redundant notifications and stops the label reset below
                // from running when the same mode is assigned again.
                if (_barCombineMode != value)
                {
                    _barCombineMode = value;
                    OnPropertyChanged(nameof(BarCombineMode));
                    // Runs after this property's own notification, so listeners see the new mode
                    // before the ShowLabels and IsShowLabelsEnabled notifications that follow it.
                    UpdateLabelsConfiguration(_barCombineMode);
                }
            }
        }

        /// <summary>
        /// Can be turned on by the user, but it is reset to false whenever BarCombineMode changes.
        /// </summary>
        public bool ShowLabels
        {
            get { return _showLabels; }
            set
            {
                if (_showLabels != value)
                {
                    _showLabels = value;
                    OnPropertyChanged(nameof(ShowLabels));
                }
            }
        }

        public AxisLabelFitMode LabelFitMode
        {
            get { return _axisLabelFitMode; }
            set
            {
                if (_axisLabelFitMode != value)
                {
                    _axisLabelFitMode = value;
                    OnPropertyChanged(nameof(LabelFitMode));
                }
            }
        }

        public bool IsShowLabelsEnabled
        {
            get { return _isShowLabelsEnabled; }
            set
            {
                if (_isShowLabelsEnabled != value)
                {
                    _isShowLabelsEnabled = value;
                    OnPropertyChanged(nameof(IsShowLabelsEnabled));
                }
            }
        }

        public Orientation ChartOrientation
        {
            get { return _chartOrientation; }
            set
            {
                // Assigning the current orientation again does nothing, including leaving any
                // grid-line visibility that was set by hand untouched.
                if (_chartOrientation != value)
                {
                    _chartOrientation = value;
                    OnPropertyChanged(nameof(ChartOrientation));
                    // This overwrites any value set earlier through MajorLinesVisibility, so
                    // grid-line choices made by hand do not survive an orientation change.
                    UpdateMajorLinesVisibility(_chartOrientation);
                }
            }
        }

        public double GapLength
        {
            get { return _gapLength; }
            set
            {
                // This is exact floating-point comparison, and the value is stored without any
                // range check.
                if (_gapLength != value)
                {
                    _gapLength = value;
                    OnPropertyChanged(nameof(GapLength));
                }
            }
        }

        public double AxisMaxValue
        {
            get { return _axisMaxValue; }
            set
            {
                if (_axisMaxValue != value)
                {
                    _axisMaxValue = value;
                    OnPropertyChanged(nameof(AxisMaxValue));
                }
            }
        }

        public double AxisStep
        {
            get { return _axisStep; }
            set
            {
                if (_axisStep != value)
                {
                    _axisStep = value;
                    OnPropertyChanged(nameof(AxisStep));
                }
            }
        }

        public string AxisTitleHorizontal
        {
            get { return _axisTitleHorizontal; }
            set
            {
                // String inequality in C# compares the text by value, so assigning an equal string
                // raises no notification.
                if (_axisTitleHorizontal != value)
                {
                    _axisTitleHorizontal = value;
                    OnPropertyChanged(nameof(AxisTitleHorizontal));
                }
            }
        }

        public string AxisTitleVerical
        {
            get { return _axisTitleVerical; }
            set
            {
                if (_axisTitleVerical != value)
                {
                    _axisTitleVerical = value;
                    OnPropertyChanged(nameof(AxisTitleVerical));
                }
            }
        }

        public string AxisLabelFormat
        {
            get { return _axisLabelFormat; }
            set
            {
                if (_axisLabelFormat != value)
                {
                    _axisLabelFormat = value;
                    OnPropertyChanged(nameof(AxisLabelFormat));
                }
            }
        }

        public GridLineVisibility MajorLinesVisibility
        {
            get { return _majorLinesVisibility; }
            set
            {
                if (_majorLinesVisibility != value)
                {
                    _majorLinesVisibility = value;
                    OnPropertyChanged(nameof(MajorLinesVisibility));
                }
            }
        }

        public ChartPalette Palette
        {
            get { return _palette; }
            set
            {
                if (_palette != value)
                {
                    _palette = value;
                    OnPropertyChanged(nameof(Palette));
                }
            }
        }

        /// <summary>
        /// Notification fires only when a different list instance is assigned; adding to or
        /// removing from the existing List raises nothing, because List&lt;T&gt; does not report
        /// item changes.
        /// </summary>
        public List<ChartPalette> Palettes
        {
            get { return _palettes; }
            set
            {
                if (_palettes != value)
                {
                    _palettes = value;
                    OnPropertyChanged(nameof(Palettes));
                }
            }
        }

        private void InitializePalettePresets()
        {
            // The order here is the order the presets appear in any control bound to Palettes.
            Palettes = new List<ChartPalette>
            {
                ChartPalettes.Material,
                ChartPalettes.Office2016,
                ChartPalettes.Green,
                ChartPalettes.VisualStudio2013,
                ChartPalettes.Office2013,
                ChartPalettes.Windows8,
                ChartPalettes.Arctic,
                ChartPalettes.Autumn,
                ChartPalettes.Cold,
                ChartPalettes.Flower,
                ChartPalettes.Forest,
                ChartPalettes.Grayscale,
                ChartPalettes.Ground,
                ChartPalettes.Lilac,
                ChartPalettes.Natural,
                ChartPalettes.Pastel,
                ChartPalettes.Rainbow,
                ChartPalettes.Spring,
                ChartPalettes.Summer,
                ChartPalettes.Warm
            };

            // Windows8 is the sixth entry in the list above, so the initial selection matches one
            // of the listed presets.
            Palette = ChartPalettes.Windows8;
        }

        private void UpdateMajorLinesVisibility(Orientation chartOrientation)
        {
            // Example: Horizontal gives GridLineVisibility.X, and Vertical gives Y; the property
            // setter raises a notification only if this result differs from the current value.
            MajorLinesVisibility = chartOrientation == Orientation.Horizontal
                ? GridLineVisibility.X
                : GridLineVisibility.Y;
        }

        private void UpdateLabelsConfiguration(ChartSeriesCombineMode mode)
        {
            // Labels are always switched off first. For example, switching from Stack to Cluster
            // leaves ShowLabels false and sets IsShowLabelsEnabled to true, so the user has to
            // turn labels on again.
            ShowLabels = false;
            // Only Cluster enables the label toggle; Stack, Stack100 and any other combine mode
            // disable it.
            IsShowLabelsEnabled = mode == ChartSeriesCombineMode.Cluster;
        }

        private void UpdateAxisConfiguration(ChartSeriesCombineMode mode)
        {
            if (mode == ChartSeriesCombineMode.Cluster)
            {
                GapLength = 0.2;
                AxisMaxValue = 20000;
                AxisStep = 5000;
                AxisTitleVerical = "Millions";
                AxisLabelFormat = "#,##0";
                return;
            }

            if (mode == ChartSeriesCombineMode.Stack)
            {
                GapLength = 0.5;
                AxisMaxValue = 70000;
                AxisStep = 16500;
                AxisTitleVerical = "Millions";
                AxisLabelFormat = "#,##0";
                return;
            }

            if (mode == ChartSeriesCombineMode.Stack100)
            {
                GapLength = 0.5;
                AxisMaxValue = 1;
                AxisStep = 0.25;
                AxisTitleVerical = "%";
                AxisLabelFormat = "P0";
            }
        }
    }
}
