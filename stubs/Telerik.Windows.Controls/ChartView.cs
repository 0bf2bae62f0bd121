// STAND-IN for Telerik UI for WPF (ChartView, Telerik.Charting, the image export extensions and
// ViewModelBase), a commercial renderer that no registry serves. It only lets FensaZa's controls
// and their XAML compile and run their own logic: the types and members they use, held in plain
// WPF dependency properties and collections. It draws nothing.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Telerik.Charting;
using Telerik.Windows.Controls.ChartView;

[assembly: XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Controls")]
[assembly: XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Controls.ChartView")]

namespace Telerik.Charting
{
    public enum ChartSeriesCombineMode { Cluster, Stack, Stack100 }

    public enum AxisLabelFitMode { Rotate }

    public enum GridLineVisibility { X, Y }

    public enum AxisHorizontalLocation { Right }
}

namespace Telerik.Windows.Controls
{
    public class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public class Label : System.Windows.Controls.Label
    {
    }

    public abstract class RadChartBase : Control
    {
        public static readonly DependencyProperty PaletteProperty =
            DependencyProperty.Register("Palette", typeof(ChartPalette), typeof(RadChartBase));

        public ChartPalette Palette
        {
            get { return (ChartPalette)GetValue(PaletteProperty); }
            set { SetValue(PaletteProperty, value); }
        }
    }

    [ContentProperty("Series")]
    public class RadCartesianChart : RadChartBase
    {
        public static readonly DependencyProperty HorizontalAxisProperty =
            DependencyProperty.Register("HorizontalAxis", typeof(CartesianAxis), typeof(RadCartesianChart));
        public static readonly DependencyProperty VerticalAxisProperty =
            DependencyProperty.Register("VerticalAxis", typeof(CartesianAxis), typeof(RadCartesianChart));
        public static readonly DependencyProperty GridProperty =
            DependencyProperty.Register("Grid", typeof(CartesianChartGrid), typeof(RadCartesianChart));

        public RadCartesianChart()
        {
            Series = new PresenterCollection<CartesianSeries>();
            Behaviors = new ChartBehaviorCollection();
            LegendItems = new LegendItemCollection();
        }

        public CartesianAxis HorizontalAxis
        {
            get { return (CartesianAxis)GetValue(HorizontalAxisProperty); }
            set { SetValue(HorizontalAxisProperty, value); }
        }

        public CartesianAxis VerticalAxis
        {
            get { return (CartesianAxis)GetValue(VerticalAxisProperty); }
            set { SetValue(VerticalAxisProperty, value); }
        }

        public CartesianChartGrid Grid
        {
            get { return (CartesianChartGrid)GetValue(GridProperty); }
            set { SetValue(GridProperty, value); }
        }

        public PresenterCollection<CartesianSeries> Series { get; }

        public ChartBehaviorCollection Behaviors { get; }

        /// <summary>
        /// The stub never adds to this collection, so a legend bound to it stays empty. Telerik's
        /// chart fills it from the legend settings of its series.
        /// </summary>
        public LegendItemCollection LegendItems { get; private set; }
    }

    [ContentProperty("Series")]
    public class RadPieChart : RadChartBase
    {
        public RadPieChart()
        {
            Series = new PresenterCollection<PieSeries>();
        }

        public PresenterCollection<PieSeries> Series { get; }

        public ChartSmartLabelsStrategyBase SmartLabelsStrategy { get; set; }
    }

    public class RadLegend : Control
    {
        public static readonly DependencyProperty ItemsProperty =
            DependencyProperty.Register("Items", typeof(LegendItemCollection), typeof(RadLegend));

        public LegendItemCollection Items
        {
            get { return (LegendItemCollection)GetValue(ItemsProperty); }
            set { SetValue(ItemsProperty, value); }
        }
    }

    public class LegendItem
    {
    }

    public class LegendItemCollection : ObservableCollection<LegendItem>
    {
    }
}

namespace Telerik.Windows.Controls.ChartView
{
    public class PresenterCollection<T> : ObservableCollection<T>
    {
    }

    public class PaletteEntry
    {
        public PaletteEntry(Brush fill)
        {
            Fill = fill;
        }

        public Brush Fill { get; set; }
    }

    public class ChartPalette
    {
        public ChartPalette()
        {
            GlobalEntries = new Collection<PaletteEntry>();
        }

        public Collection<PaletteEntry> GlobalEntries { get; private set; }
    }

    /// <summary>
    /// The named palettes; each holds a few colours of its own.
    /// </summary>
    public static class ChartPalettes
    {
        private static ChartPalette Create(params string[] colors)
        {
            var palette = new ChartPalette();
            foreach (string color in colors)
            {
                var brush = new SolidColorBrush((Color)ColorConverter.ConvertFromString(color));
                brush.Freeze();
                palette.GlobalEntries.Add(new PaletteEntry(brush));
            }
            return palette;
        }

        public static readonly ChartPalette Arctic = Create("#FF4D8DC6", "#FF93C7E9", "#FF2F5D8A", "#FFB8DBEF");
        public static readonly ChartPalette Autumn = Create("#FFC0504D", "#FFF79646", "#FF9BBB59", "#FF8C6239");
        public static readonly ChartPalette Cold = Create("#FF1F4E79", "#FF2E75B6", "#FF9DC3E6", "#FF5B9BD5");
        public static readonly ChartPalette Flower = Create("#FFE06C9F", "#FFB66DFF", "#FFF4A6C4", "#FF8E44AD");
        public static readonly ChartPalette Forest = Create("#FF2E7D32", "#FF66BB6A", "#FF8D6E63", "#FFA5D6A7");
        public static readonly ChartPalette Grayscale = Create("#FF333333", "#FF666666", "#FF999999", "#FFCCCCCC");
        public static readonly ChartPalette Ground = Create("#FF795548", "#FFA1887F", "#FF5D4037", "#FFD7CCC8");
        public static readonly ChartPalette Green = Create("#FF1B5E20", "#FF43A047", "#FF81C784", "#FFC8E6C9");
        public static readonly ChartPalette Lilac = Create("#FF7E57C2", "#FFB39DDB", "#FF5E35B1", "#FFD1C4E9");
        public static readonly ChartPalette Material = Create("#FF2196F3", "#FFF44336", "#FF4CAF50", "#FFFFC107", "#FF9C27B0");
        public static readonly ChartPalette Natural = Create("#FF8BC34A", "#FFCDDC39", "#FF795548", "#FFFF9800");
        public static readonly ChartPalette Office2013 = Create("#FF5B9BD5", "#FFED7D31", "#FFA5A5A5", "#FFFFC000", "#FF4472C4");
        public static readonly ChartPalette Office2016 = Create("#FF4472C4", "#FFED7D31", "#FFA5A5A5", "#FFFFC000", "#FF5B9BD5");
        public static readonly ChartPalette Pastel = Create("#FFAEC6CF", "#FFFFB347", "#FFB39EB5", "#FF77DD77");
        public static readonly ChartPalette Rainbow = Create("#FFE53935", "#FFFB8C00", "#FFFDD835", "#FF43A047", "#FF1E88E5");
        public static readonly ChartPalette Spring = Create("#FF66BB6A", "#FFFFEE58", "#FFF06292", "#FF4FC3F7");
        public static readonly ChartPalette Summer = Create("#FFFFCA28", "#FFFF7043", "#FF26C6DA", "#FF9CCC65");
        public static readonly ChartPalette VisualStudio2013 = Create("#FF68217A", "#FF007ACC", "#FF1E1E1E", "#FFCA5100");
        public static readonly ChartPalette Warm = Create("#FFD84315", "#FFFF8F00", "#FFFFD54F", "#FFBF360C");
        public static readonly ChartPalette Windows8 = Create("#FF0078D7", "#FF00B294", "#FFE81123", "#FFFFB900");
    }

    /// <summary>
    /// Names the data item property a series reads; in XAML a plain property name.
    /// </summary>
    [TypeConverter(typeof(DataPointBindingConverter))]
    public abstract class DataPointBinding
    {
    }

    public class PropertyNameDataPointBinding : DataPointBinding
    {
        /// <summary>
        /// The property name is dropped here, so no series can read values from its items.
        /// Telerik's class keeps the name in PropertyName and reads that property of each data
        /// item.
        /// </summary>
        public PropertyNameDataPointBinding(string propertyName)
        {
        }
    }

    public class DataPointBindingConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            return new PropertyNameDataPointBinding((string)value);
        }
    }

    public class ChartSeriesLabelDefinition
    {
        public Style DefaultVisualStyle { get; set; }
        public string Format { get; set; }
        public VerticalAlignment VerticalAlignment { get; set; }
        public HorizontalAlignment HorizontalAlignment { get; set; }
    }

    public class SeriesLegendSettings : DependencyObject
    {
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(object), typeof(SeriesLegendSettings));
    }

    public abstract class ChartSeries : Control
    {
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(ChartSeries));

        protected ChartSeries()
        {
            LabelDefinitions = new Collection<ChartSeriesLabelDefinition>();
        }

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// ShowLabels is a plain property in this stub, so XAML can give it a fixed value but not a
        /// Binding. In Telerik it is a dependency property.
        /// </summary>
        public bool ShowLabels { get; set; }

        public Collection<ChartSeriesLabelDefinition> LabelDefinitions { get; private set; }

        public SeriesLegendSettings LegendSettings { get; set; }

        public DataTemplate TrackBallInfoTemplate { get; set; }

        /// <summary>
        /// Raised when ItemsSource has been set.
        /// </summary>
        public event EventHandler DataBindingComplete;

        /// <summary>
        /// The renderer would take the chart's palette again; the stand-in draws nothing.
        /// </summary>
        public void InvalidatePalette()
        {
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == ItemsSourceProperty)
                DataBindingComplete?.Invoke(this, EventArgs.Empty);
        }
    }

    public abstract class CartesianSeries : ChartSeries
    {
        public CartesianAxis VerticalAxis { get; set; }
        public DataTemplate PointTemplate { get; set; }
    }

    public abstract class CategoricalSeries : CartesianSeries
    {
        public static readonly DependencyProperty CombineModeProperty =
            DependencyProperty.Register("CombineMode", typeof(ChartSeriesCombineMode), typeof(CategoricalSeries));

        public DataPointBinding CategoryBinding { get; set; }
        public DataPointBinding ValueBinding { get; set; }
    }

    public class BarSeries : CategoricalSeries
    {
    }

    public class LineSeries : CategoricalSeries
    {
    }

    public class RangeBarSeries : CartesianSeries
    {
        public DataPointBinding CategoryBinding { get; set; }
        public DataPointBinding LowBinding { get; set; }
        public DataPointBinding HighBinding { get; set; }
    }

    public class PieSeries : ChartSeries
    {
        public DataPointBinding ValueBinding { get; set; }
    }

    public class DoughnutSeries : PieSeries
    {
    }

    public abstract class Axis : Control
    {
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(object), typeof(Axis));
        public static readonly DependencyProperty LabelFitModeProperty =
            DependencyProperty.Register("LabelFitMode", typeof(AxisLabelFitMode), typeof(Axis));
        public static readonly DependencyProperty LabelFormatProperty =
            DependencyProperty.Register("LabelFormat", typeof(string), typeof(Axis));
        public static readonly DependencyProperty LabelTemplateSelectorProperty =
            DependencyProperty.Register("LabelTemplateSelector", typeof(DataTemplateSelector), typeof(Axis));

        public object Title
        {
            get { return GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public AxisLabelFitMode LabelFitMode
        {
            get { return (AxisLabelFitMode)GetValue(LabelFitModeProperty); }
            set { SetValue(LabelFitModeProperty, value); }
        }

        public string LabelFormat
        {
            get { return (string)GetValue(LabelFormatProperty); }
            set { SetValue(LabelFormatProperty, value); }
        }

        public DataTemplateSelector LabelTemplateSelector
        {
            get { return (DataTemplateSelector)GetValue(LabelTemplateSelectorProperty); }
            set { SetValue(LabelTemplateSelectorProperty, value); }
        }
    }

    public abstract class CartesianAxis : Axis
    {
        public AxisHorizontalLocation HorizontalLocation { get; set; }
    }

    public class CategoricalAxis : CartesianAxis
    {
        public static readonly DependencyProperty GapLengthProperty =
            DependencyProperty.Register("GapLength", typeof(double), typeof(CategoricalAxis));

        public double GapLength
        {
            get { return (double)GetValue(GapLengthProperty); }
            set { SetValue(GapLengthProperty, value); }
        }
    }

    public abstract class NumericalAxis : CartesianAxis
    {
        /// <summary>
        /// Maximum and Minimum are plain properties in this stub, so a Binding on them fails when
        /// the XAML loads. Telerik's NumericalAxis declares them as dependency properties.
        /// </summary>
        public double Maximum { get; set; }
        public double Minimum { get; set; }
    }

    public class LinearAxis : NumericalAxis
    {
    }

    public class CartesianChartGrid : Control
    {
        public static readonly DependencyProperty MajorLinesVisibilityProperty =
            DependencyProperty.Register("MajorLinesVisibility", typeof(GridLineVisibility), typeof(CartesianChartGrid));

        public GridLineVisibility MajorLinesVisibility
        {
            get { return (GridLineVisibility)GetValue(MajorLinesVisibilityProperty); }
            set { SetValue(MajorLinesVisibilityProperty, value); }
        }
    }

    public abstract class ChartBehavior : DependencyObject
    {
    }

    public class ChartBehaviorCollection : ObservableCollection<ChartBehavior>
    {
    }

    public class DataPoint
    {
        /// <summary>
        /// This property and the get-only properties of the track ball types below are never
        /// assigned in this stub, so each is always null. In Telerik, DataItem is the data item the
        /// point was made from.
        /// </summary>
        public object DataItem { get; }
    }

    public class DataPointInfo
    {
        public DataPoint DataPoint { get; }
    }

    public class ChartDataContext
    {
        public Collection<DataPointInfo> DataPointInfos { get; }
    }

    public class TrackBallInfoEventArgs : EventArgs
    {
        public ChartDataContext Context { get; }

        /// <summary>
        /// The text the track ball shows.
        /// </summary>
        public object Header { get; set; }
    }

    /// <summary>
    /// The renderer raises TrackInfoUpdated with the points under the track ball; the stand-in never does.
    /// </summary>
    public class ChartTrackBallBehavior : ChartBehavior
    {
        public event EventHandler<TrackBallInfoEventArgs> TrackInfoUpdated;
    }

    public enum PieChartLabelsDisplayMode { Basic, Outside, SpiderUnaligned, SpiderAlignedInwards, SpiderAlignedOutwards }

    public abstract class ChartSmartLabelsStrategyBase
    {
    }

    public class PieChartSmartLabelsStrategy : ChartSmartLabelsStrategyBase
    {
        public PieChartLabelsDisplayMode DisplayMode { get; set; }
    }
}

namespace Telerik.Windows.Media.Imaging
{
    public static class ExportExtensions
    {
        /// <summary>
        /// Renders the element's own WPF visual (the stand-in charts draw nothing) and encodes it.
        /// </summary>
        public static void ExportToImage(this FrameworkElement element, Stream stream, BitmapEncoder encoder)
        {
            ExportToImage(element, stream, 96, 96, encoder);
        }

        public static void ExportToImage(this FrameworkElement element, Stream stream, double dpiX, double dpiY, BitmapEncoder encoder)
        {
            var bitmap = new RenderTargetBitmap(Math.Max(1, (int)(element.ActualWidth * dpiX / 96)), Math.Max(1, (int)(element.ActualHeight * dpiY / 96)), dpiX, dpiY, PixelFormats.Pbgra32);
            bitmap.Render(element);
            encoder.Frames.Add(BitmapFrame.Create(bitmap));
            encoder.Save(stream);
        }
    }
}
