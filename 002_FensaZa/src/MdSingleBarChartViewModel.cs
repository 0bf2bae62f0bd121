/*
 * Holds the display settings of a bar chart as bindable properties and raises a change
 * notification through the base class's OnPropertyChanged whenever one changes. The constructor
 * fills the palette list and seeds defaults that match the Cluster axis preset. Changing
 * BarCombineMode triggers further updates: label visibility is reset and an axis preset for the
 * new mode is applied. Changing ChartOrientation decides which major grid lines are shown. Every
 * setter returns early when the value is unchanged, so notifications and these follow-up updates
 * fire only on a real change.
 */
using System.Collections.Generic;
using Telerik.Charting;
using Telerik.Windows.Controls;
using System.Windows.Controls;
using Telerik.Windows.Controls.ChartView;

namespace FensaZa
{
    public class MdSingleBarChartViewModel : ViewModelBase
    {
        /// <summary>
        /// Drives the label and axis presets. The constructor writes this and the other fields
        /// directly, so no notifications are raised for them during construction.
        /// </summary>
        private ChartSeriesCombineMode _barCombineMode;
        private Orientation _chartOrientation;
        private bool _isShowLabelsEnabled;
        /// <summary>
        /// Starts as false. IsShowLabelsEnabled decides whether the user may turn labels on, and
        /// every mode change resets this back to false.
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

        /// <summary>
        /// The palette setup runs through the properties and so raises notifications, while the
        /// remaining defaults bypass them. These defaults equal the Cluster preset in
        /// UpdateAxisConfiguration except for the vertical axis title, which differs from the
        /// preset's text. Switching the mode away from Cluster and back therefore replaces the
        /// initial title.
        /// </summary>
        public MdSingleBarChartViewModel()
        {
            InitializePalettePresets();

            _barCombineMode = ChartSeriesCombineMode.Cluster;
            _isShowLabelsEnabled = true;
            _chartOrientation = Orientation.Vertical;
            _gapLength = 0.2;
            _axisStep = 5000;
            _axisMaxValue = 20000;
            _axisTitleHorizontal = "株別原料";
            _axisTitleVerical = "数量 (T)";
            _axisLabelFormat = "{N0}";
            _majorLinesVisibility = GridLineVisibility.Y;
            _axisLabelFitMode = AxisLabelFitMode.Rotate;

        }

        public ChartSeriesCombineMode BarCombineMode
        {
            get
            {
                return _barCombineMode;
            }
            set
            {
                // Skipping equal values also skips the follow-up updates. For example, setting
                // Cluster while already in Cluster leaves ShowLabels as it is instead of clearing
                // it.
                if (_barCombineMode == value) return;
                _barCombineMode = value;

                // The mode notification is raised before the dependent updates, so listeners see
                // BarCombineMode change first. ShowLabels, IsShowLabelsEnabled and the axis
                // properties follow, each with its own notification.
                OnPropertyChanged("BarCombineMode");

                UpdateLabelsConfiguration(_barCombineMode);

                UpdateAxisConfiguration(_barCombineMode);
            }
        }
        public bool ShowLabels
        {
            get
            {
                return _showLabels;
            }
            set
            {
                // ShowLabels itself is not checked against IsShowLabelsEnabled here. Only the mode
                // change forces it to false.
                if (_showLabels == value) return;

                _showLabels = value;

                OnPropertyChanged("ShowLabels");
            }
        }
        public bool IsShowLabelsEnabled
        {
            get
            {
                return _isShowLabelsEnabled;
            }
            set
            {
                if (_isShowLabelsEnabled == value) return;

                _isShowLabelsEnabled = value;

                OnPropertyChanged("IsShowLabelsEnabled");
            }
        }
        public Orientation ChartOrientation
        {
            get
            {
                return _chartOrientation;
            }
            set
            {
                if (_chartOrientation == value) return;

                _chartOrientation = value;

                OnPropertyChanged("ChartOrientation");

                // Keeps the grid lines aligned with the value axis, which switches sides when the
                // bars change direction.
                UpdateMajorLinesVisibility(_chartOrientation);
            }
        }
        public double GapLength
        {
            get
            {
                return _gapLength;
            }
            set
            {
                // This is an exact double comparison, so only a bit-identical value is treated as
                // unchanged. Setting 0.2 when the field already holds 0.2 raises nothing.
                if (_gapLength == value) return;

                _gapLength = value;

                OnPropertyChanged("GapLength");
            }
        }

        public double AxisMaxValue
        {
            get
            {
                return _axisMaxValue;
            }
            set
            {
                if (_axisMaxValue == value) return;

                _axisMaxValue = value;

                OnPropertyChanged("AxisMaxValue");
            }
        }
        public double AxisStep
        {
            get
            {
                return _axisStep;
            }
            set
            {
                if (_axisStep == value) return;

                _axisStep = value;

                OnPropertyChanged("AxisStep");
            }
        }
        public string AxisTitleHorizontal
        {
            get
            {
                return _axisTitleHorizontal;
            }
            set
            {
                if (_axisTitleHorizontal == value) return;

                _axisTitleHorizontal = value;

                OnPropertyChanged("AxisTitleHorizontal");
            }
        }
        public string AxisTitleVerical
        {
            get
            {
                return _axisTitleVerical;
            }
            set
            {
                if (_axisTitleVerical == value) return;

                _axisTitleVerical = value;

                OnPropertyChanged("AxisTitleVerical");
            }
        }

        public AxisLabelFitMode LabelFitMode
        {
            get
            {
                return _axisLabelFitMode;
            }
            set
            {
                if (_axisLabelFitMode == value) return;

                _axisLabelFitMode = value;

                OnPropertyChanged("LabelFitMode");
            }
        }

        public string AxisLabelFormat
        {
            get
            {
                return _axisLabelFormat;
            }
            set
            {
                if (_axisLabelFormat == value) return;

                _axisLabelFormat = value;

                OnPropertyChanged("AxisLabelFormat");
            }
        }

        public GridLineVisibility MajorLinesVisibility
        {
            get
            {
                return _majorLinesVisibility;
            }
            set
            {
                if (_majorLinesVisibility == value) return;

                _majorLinesVisibility = value;

                OnPropertyChanged("MajorLinesVisibility");
            }
        }

        public ChartPalette Palette
        {
            get
            {
                return _palette;
            }
            set
            {
                // Palettes are compared by reference, so reselecting the same preset instance is a
                // no-op.
                if (_palette == value) return;

                _palette = value;

                OnPropertyChanged("Palette");
            }
        }
        public List<ChartPalette> Palettes
        {
            get
            {
                return _palettes;
            }
            set
            {
                if (_palettes == value) return;

                _palettes = value;

                OnPropertyChanged("Palettes");
            }
        }
        /// <summary>
        /// Builds a list of 20 presets and publishes it before choosing the default. Windows8 is
        /// one of the list's entries, so a selector bound to Palettes can find and show the
        /// selected Palette.
        /// </summary>
        private void InitializePalettePresets()
        {
            var palettes = new List<ChartPalette>();
            palettes.Add(ChartPalettes.Material);
            palettes.Add(ChartPalettes.Office2016);
            palettes.Add(ChartPalettes.Green);
            palettes.Add(ChartPalettes.VisualStudio2013);
            palettes.Add(ChartPalettes.Office2013);
            palettes.Add(ChartPalettes.Windows8);
            palettes.Add(ChartPalettes.Arctic);
            palettes.Add(ChartPalettes.Autumn);
            palettes.Add(ChartPalettes.Cold);
            palettes.Add(ChartPalettes.Flower);
            palettes.Add(ChartPalettes.Forest);
            palettes.Add(ChartPalettes.Grayscale);
            palettes.Add(ChartPalettes.Ground);
            palettes.Add(ChartPalettes.Lilac);
            palettes.Add(ChartPalettes.Natural);
            palettes.Add(ChartPalettes.Pastel);
            palettes.Add(ChartPalettes.Rainbow);
            palettes.Add(ChartPalettes.Spring);
            palettes.Add(ChartPalettes.Summer);
            palettes.Add(ChartPalettes.Warm);

            Palettes = palettes;

            Palette = ChartPalettes.Windows8;
        }

        /// <summary>
        /// Horizontal orientation shows X grid lines. Every other value, including the default
        /// Vertical, shows Y grid lines.
        /// </summary>
        private void UpdateMajorLinesVisibility(Orientation chartOrientation)
        {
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
        /// Any mode change clears ShowLabels first. The toggle stays enabled only in Cluster mode,
        /// so Stack or Stack100 leaves labels off and the toggle disabled until Cluster is chosen
        /// again.
        /// </summary>
        private void UpdateLabelsConfiguration(ChartSeriesCombineMode mode)
        {
            ShowLabels = false;
            IsShowLabelsEnabled = (mode == ChartSeriesCombineMode.Cluster);
        }

        /// <summary>
        /// Each branch sets the step, the maximum, the gap, the label format and the vertical title
        /// together through their properties, so each one notifies separately. A mode matching none
        /// of the three branches leaves the axis as it was, although the label reset has already
        /// run.
        /// </summary>
        private void UpdateAxisConfiguration(ChartSeriesCombineMode mode)
        {
            if (mode == ChartSeriesCombineMode.Stack)
            {
                // Starting from zero, a step of 16500 gives ticks at 0, 16500, 33000, 49500 and
                // 66000 below the 70000 maximum. The wider 0.5 gap spaces out the stacked bars.
                AxisStep = 16500;
                AxisMaxValue = 70000;
                GapLength = 0.5;
                AxisLabelFormat = "{N0}";
                AxisTitleVerical = "会年度の数量 (T)";
            }
            else if (mode == ChartSeriesCombineMode.Cluster)
            {
                // These values restore the constructor defaults: 20000 / 5000 gives four intervals
                // with five ticks.
                AxisStep = 5000;
                AxisMaxValue = 20000;
                GapLength = 0.2;
                AxisLabelFormat = "{N0}";
                AxisTitleVerical = "会年度の数量 (T)";
            }
            else if (mode == ChartSeriesCombineMode.Stack100)
            {
                // Values here are fractions of the whole, so the axis runs from 0 to 1 in
                // quarters. The P0 format renders a tick such as 0.25 as a whole-number
                // percentage, about 25 %.
                AxisStep = 0.25;
                AxisMaxValue = 1;
                GapLength = 0.5;
                AxisLabelFormat = "{P0}";
                AxisTitleVerical = "割合（％）";
            }
        }
    }
}
