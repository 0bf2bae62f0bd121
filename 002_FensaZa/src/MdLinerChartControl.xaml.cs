/*
 * Shows several lines of values in one chart, one line per inner list of data, with a legend, and
 * can write the chart and legend out as one PNG. Setting Data copies each inner list, colors it
 * from the palette by its position, rebuilds the series and the legend, and then sets the vertical
 * limits from all values. Titles, palette and options are kept both in this control and in the
 * view model taken from DataContext at construction. Export draws the legend as its own bitmap and
 * joins it to an image of the chart.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using FensaZa.DataStructure;
using Common.Utilities;
using Telerik.Charting;
using Telerik.Windows.Controls.ChartView;
using Telerik.Windows.Media.Imaging;
using Bitmap = System.Drawing.Bitmap;
using Brushes = System.Windows.Media.Brushes;
using Color = System.Windows.Media.Color;
using Colors = System.Windows.Media.Colors;
using Control = System.Windows.Controls.Control;
using DataPointInfo = Telerik.Windows.Controls.ChartView.DataPointInfo;
using Image = System.Windows.Controls.Image;
using Point = System.Windows.Point;
using SeekOrigin = System.IO.SeekOrigin;
using UserControl = System.Windows.Controls.UserControl;
using LineSeries = Telerik.Windows.Controls.ChartView.LineSeries;



namespace FensaZa
{
	/// <summary>
	/// MdLinerChartControl.xaml 的交互逻辑
	/// </summary>
	public partial class MdLinerChartControl : UserControl
	{
		public bool _showLabel = false;
		private bool _reverseXyAxis;
		private string _fontFamily;
		private double _fontSize;
		/// <summary>
		/// Holds a series from the chart; after Data is set it is the last line added.
		/// </summary>
		private CartesianSeries _barSeries;
		/// <summary>
		/// Supplies one fill per inner list, picked by list position modulo the number of entries.
		/// </summary>
		private ChartPalette _palette;
		
		private readonly MdLinerChartViewModel _viewModel;
		/// <summary>
		/// The lists as the caller gave them; their items are recolored in place by Data and
		/// Palette.
		/// </summary>
		private List<List<BaseData>> _data;
		/// <summary>
		/// Copies of the caller's lists; these are what the series and legend read.
		/// </summary>
		private List<List<BaseData>> _dataCurrent;
		private ChartProp _chartProp;

		public List<List<BaseData>> Data
		{
			get
			{
				return _data;
			}
			set
			{
				// Example with a palette of 10 entries: the list at index 12 gets entry 2, so
				// colors repeat after the tenth line.
				_data = value;
				_dataCurrent.Clear();

				int cnIndex = 0;
				
				foreach (var cn in _data)
				{
					var paletteEntry = _palette.GlobalEntries[cnIndex % _palette.GlobalEntries.Count];
					var brush = paletteEntry.Fill;

					var li = new List<BaseData>();
					foreach (var c in cn)
					{
						// Writes the color into the caller's item as well as into the copy made on
						// the next line.
						c.Color = brush;
						var data = new BaseData(c.ElementName, c.ClusterName, c.NetworkName, c.Val, c.ValOfCluster, c.Color, 0, c.XAxisVal);
						li.Add(data);
					}
					cnIndex++;
					_dataCurrent.Add(li);
				}

				// Clearing the series also removes the series declared in XAML. After this loop,
				// _barSeries refers only to the last series added.
				ChartMain.Series.Clear();
				
				foreach (var cn in _dataCurrent)
				{
					_barSeries = ResetLinearSeries(cn);
					ChartMain.Series.Add(_barSeries);
					_barSeries.DataContext = cn;
					
					// Each legend entry uses the first item's color and NetworkName; empty or null
					// lists get no entry.
					var itemList = new List<LegendItemData>();
					foreach (var n in _dataCurrent)
					{
						if (n == null || n.Count <= 0) continue;
						
						var item =
							new LegendItemData(n[0].Color, "", n[0].NetworkName);
						itemList.Add(item);

					}
					LegendVerticalAnaChart.InitLegend(itemList);
				}

				// Max starts at 0 and min at 1, so values above 1 never raise min and an empty
				// chart ends up with limits 0 to 1.
				double max = 0;
				double min = 1;
				foreach (var series in ChartMain.Series)
				{
					foreach (var item in series.ItemsSource)
					{
						if (item is BaseData)
						{
							var data = (BaseData) item;
							if (data.Val > max)
							{
								max = data.Val;
							}
							if (data.Val < min)
							{
								min = data.Val;
							}
						}
					}
				}
				// Rounds max up to the next tenth above it, capped at 1. Example: 0.43 becomes
				// truncate(4.3)/10 + 0.1 = 0.5; any max above 0.9, or near zero, becomes 1.
				if (max < 0.000001)
				{
					max = 1;
				}else if (max > 0.9)
				{
					max = 1;
				}
				else
				{
					max = Math.Truncate(max * 10)/10+0.1;
				}

				// Rounds min down to a step of 0.05. Example: 0.37 gives t = 0.3 and, since 0.07 >
				// 0.05, min = 0.35; 0.32 gives 0.3. Values below 0.1 or at 1 become 0.
				if (min > 0.999999)
				{
					min = 0;
				}else if (min < 0.1)
				{
					min = 0;
				}
				else
				{
					var t = Math.Truncate(min * 10)/10;
					if (min - t > 0.05)
					{
						min = t + 0.05;
					}
					else
					{
						min = t;
					}
				}
				((LinearAxis)ChartMain.VerticalAxis).Maximum = max;
				((LinearAxis)ChartMain.VerticalAxis).Minimum = min;
				
				foreach (var series in ChartMain.Series)
				{
					series.InvalidateVisual();
				}

			}
		}

		/// <summary>
		/// A null source yields a line series with no bindings or trackball template.
		/// </summary>
		private CartesianSeries ResetLinearSeries(System.Collections.IEnumerable dataSource)
		{
			var series = new LineSeries();
			if (dataSource == null)
				return series;
			
			// Each point takes its category from XAxisVal and its height from Val on the item.
			series.CategoryBinding = new PropertyNameDataPointBinding("XAxisVal");
			series.ValueBinding = new PropertyNameDataPointBinding("Val");
			// The trackball entry shows NetworkName, a colon and Val, all drawn in the item's own
			// Color.
			DataTemplate dt =
				(DataTemplate)
				XamlReader.Load(
					new MemoryStream(System.Text.Encoding.UTF8.GetBytes(@"
                                <DataTemplate
                                    xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation"" >
                                    <StackPanel Orientation=""Horizontal"">
                                        <TextBlock Text=""{Binding NetworkName}"" Foreground=""{Binding Color}"" FontSize=""18""/>
                                        <TextBlock Text=""："" Foreground=""{Binding Color}"" FontSize=""18""/>
                                        <TextBlock Text=""{Binding Val}"" Foreground=""{Binding Color}"" FontSize=""18""/>
                                    </StackPanel>
                                </DataTemplate>")));

			series.TrackBallInfoTemplate = dt;
			// The handler is attached before ItemsSource is set, so it is already in place when
			// binding completes.
			series.DataBindingComplete += ChartSeries_OnDataBindingComplete;
			series.ItemsSource = dataSource;
			return series;
		}

		/// <summary>
		/// Only changes the view model, and only when DataContext is that view model type; unlike
		/// AxisTitleHorizontal it leaves the chart options untouched.
		/// </summary>
		public void SetHorizalTitle(string title)
		{
			if (DataContext != null && DataContext is MdLinerChartViewModel)
			{
				((MdLinerChartViewModel) DataContext).AxisTitleHorizontal = title;
			}
		}

		private CategoricalAxis ResetAxis()
		{
			var xAxis = new CategoricalAxis();
			// The title binding names the view model as its source, while the label binding below
			// has none and so resolves against the axis's own DataContext.
			var bindingX = new Binding("LabelFitMode") {Source = _viewModel};
			xAxis.SetBinding(Axis.TitleProperty, bindingX);
			var labelBinding = new Binding("LabelValue");
			var labelTemplateSelector = new ZeroOneTemplateSelector();
			var template =
				(DataTemplate)
				XamlReader.Load(
					new MemoryStream(System.Text.Encoding.UTF8.GetBytes(@"
                <DataTemplate
                    xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation""
                    xmlns:x=""http://schemas.microsoft.com/winfx/2006/xaml"">

                    <TextBlock Text=""{Binding ValString}""/>
                </DataTemplate>")));
			var emptyTemplate =
				(DataTemplate)
				XamlReader.Load(
					new MemoryStream(System.Text.Encoding.UTF8.GetBytes(@"
                <DataTemplate
                    xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation"" >
                    <TextBlock Text=""""/>
                </DataTemplate>")));

			labelTemplateSelector.TemplateNormal = template;
			labelTemplateSelector.TemplateTransparent = emptyTemplate;
			xAxis.SetBinding(Axis.LabelTemplateSelectorProperty, labelBinding);

			return xAxis;
		}

		public bool ShowLabel
		{
			get { return _showLabel; }
			set
			{
				_showLabel = value;
				// Every line follows the setting, not only the last one added.
				foreach (var series in ChartMain.Series)
					series.ShowLabels = _showLabel;
			}
		}

		/// <summary>
		/// Both title setters store the value in the chart options and the view model so the two
		/// stay in step.
		/// </summary>
		public string AxisTitleVerical
		{
			get { return _viewModel.AxisTitleVerical; }
			set
			{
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

		public bool ReverseXYAxis
		{
			get { return _reverseXyAxis; }
		}

		public ChartPalette Palette
		{
			get { return _palette; }
			set
			{
				// Recolors both the caller's lists and the copies by the same index rule as Data,
				// then rebuilds the legend; the series are not recreated.
				_palette = value;
				_viewModel.Palette = value;

				if (_data == null)
					return;
				if (_dataCurrent == null)
					return;
				var index = 0;
				foreach (var list in _data)
				{
					var paletteEntry = _palette.GlobalEntries[index % _palette.GlobalEntries.Count];
					var clr = paletteEntry.Fill;
					foreach (var item in list)
					{
						item.Color = clr;
					}
					index++;
				}
				index = 0;
				foreach (var items in _dataCurrent)
				{
					var paletteEntry = _palette.GlobalEntries[index % _palette.GlobalEntries.Count];
					var clr = paletteEntry.Fill;
					foreach (var item in items)
					{
						item.Color = clr;
					}
					index++;
				}

				foreach (var cn in _dataCurrent)
				{
					var itemList = new List<LegendItemData>();
					foreach (var n in _dataCurrent)
					{
						if (n == null || n.Count <= 0) continue;

						var item = new LegendItemData(n[0].Color, "", n[0].NetworkName);
						itemList.Add(item);

					}
					LegendVerticalAnaChart.InitLegend(itemList);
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
				// With no view model the options are stored but nothing is pushed to the bindings.
				if (_viewModel == null)
					return;
				_viewModel.ChartOrientation = _chartProp.ChartOrientation;
				_viewModel.BarCombineMode = _chartProp.BarCombineMode;
				_viewModel.ShowLabels = _chartProp.ShowLabels;
				_viewModel.MajorLinesVisibility = _chartProp.MajorLinesVisibility;
				_viewModel.LabelFitMode = _chartProp.LabelFitMode;
				_viewModel.AxisLabelFormat = _chartProp.AxisLabelFormat;
				_viewModel.AxisTitleHorizontal = _chartProp.AxisTitleH;
				_viewModel.AxisTitleVerical = _chartProp.AxisTitleV;
				_viewModel.IsShowLabelsEnabled = _chartProp.IsShowLabelsEnabled;
				_viewModel.GapLength = _chartProp.GapLength;
				_viewModel.AxisStep = _chartProp.AxisStep;
				_viewModel.AxisMaxValue = _chartProp.AxisMaxValue;
			}
		}

		/// <summary>
		/// The XAML must declare at least one series, since the first one is read here, and
		/// DataContext must already hold the view model or be null, or the cast fails.
		/// </summary>
		public MdLinerChartControl()
		{
			InitializeComponent();
			_barSeries = ChartMain.Series[0];
			_fontFamily = "Lanco Latina";
			_fontSize = 10;

			_data = new List<List<BaseData>>();
			_dataCurrent = new List<List<BaseData>>();
			_chartProp = new ChartProp();
			_barSeries.ShowLabels = false;
			_palette = ChartPalettes.Material;
			_barSeries.DataContext = _dataCurrent;
			_viewModel = (MdLinerChartViewModel) DataContext;
		}

		/// <summary>
		/// OnLoad makes the image read the whole PNG during EndInit, which lets the memory stream
		/// be disposed right after.
		/// </summary>
		public static BitmapImage RenderTargetBitmapToBitmapImage(RenderTargetBitmap rtb)
		{
			var bmp = new BitmapImage();
			var encoder = new PngBitmapEncoder();
			using (var stream = new MemoryStream())
			{
				encoder.Frames.Add(BitmapFrame.Create(rtb));
				encoder.Save(stream);
				stream.Seek(0, SeekOrigin.Begin);
				bmp.BeginInit();
				bmp.CacheOption = BitmapCacheOption.OnLoad;
				bmp.StreamSource = stream;
				bmp.EndInit();
			}

			return bmp;
		}

		/// <summary>
		/// Draws one row per non-empty list: a color swatch then the first item's NetworkName,
		/// using the control's FontFamily and FontSize. Width is 6 + 32 + 3 + widest name + 6 and
		/// height is 2 + 18 × rows + 2; with three rows and a widest name of 60 that is 107 by 58.
		/// </summary>
		public Bitmap GenLegendImage(string filename=null)
		{
			var culture = "";
			// The text culture follows the UI language, Chinese or US English.
			culture = LanguageHelper.IsZhLanguage() ? "zh-cn" : "en-us";
			const double secSpace = 6.0;
			const double columnWidth = 32.0;
			const double columnHeight = 5.0;
			const double rowHeight = 18.0;
			var valNum = 0;
			var legendX = 6d;
			var colWidth = 3.0;
			var secRowSpace = 2d;

			if (_dataCurrent == null)
			{
				return null;
			}

			//计算图的宽度
			var w = 0.0;
			foreach (var bsdtGroup in _dataCurrent)
			{
				if (bsdtGroup == null) continue;

				if (bsdtGroup.Count > 0)
				{
					var text = new FormattedText(bsdtGroup[0].NetworkName,
						new CultureInfo(culture),
						FlowDirection.LeftToRight,
						new Typeface(new FontFamily(FontFamily.Source),
							FontStyles.Normal,
							FontWeights.Normal, new FontStretch()),
						FontSize,
						new SolidColorBrush(Colors.Black));
					if (text.Width > w)
					{
						w = text.Width;
					}
					valNum ++;
				}

			}
			w = legendX + columnWidth + colWidth + w + secSpace;
			var h = secRowSpace + (rowHeight * valNum) + 2d;

			var p = new DrawingVisual();
			var dc = p.RenderOpen();
			dc.DrawRectangle(new SolidColorBrush(Colors.White), new Pen(new SolidColorBrush(Colors.White), 1), new Rect(0, 0, w, h));
			var valueCount = 0;
			foreach (var saList in _dataCurrent)
			{
				if (saList == null) continue;

				if (saList.Count > 0)
				{
					var brush = saList[0].Color;
					// The 5-pixel swatch sits 6 pixels below the top of its 18-pixel row; the text
					// starts at the row top.
					dc.DrawRectangle(brush, new Pen(brush, 1),
						new Rect(legendX, secRowSpace + rowHeight * valueCount + 6, columnWidth, columnHeight));

					var valueText = saList[0].NetworkName;

					var valueFormatText = new FormattedText(valueText,
						new CultureInfo(culture),
						FlowDirection.LeftToRight,
						new Typeface(new FontFamily(FontFamily.Source),
							FontStyles.Normal,
							FontWeights.Normal, new FontStretch()),
						FontSize,
						new SolidColorBrush(Color.FromRgb(0, 0, 0)));

					dc.DrawText(valueFormatText, new Point(legendX + columnWidth + colWidth, secRowSpace + rowHeight * valueCount));
					valueCount++;
				}
			}
			dc.Close();
			// The size is truncated to whole pixels at 96 DPI.
			var bmp = new RenderTargetBitmap((int)w, (int)h, 96, 96, PixelFormats.Pbgra32);
			bmp.Render(p);
			var image = new Image {Source = bmp};
			var source = (BitmapSource)image.Source;

			var bmpResult = ImageHelper.GetBitmap(source);

			// A file is written only when a name is given; the bitmap is returned either way.
			if (filename != null)
			{
				var enc = new PngBitmapEncoder();
				enc.Frames.Add(BitmapFrame.Create(source));
				using (var stream = File.Create(filename))
				{
					enc.Save(stream);
				}
			}

			return bmpResult;
		}

		/// <summary>
		/// Each stage catches any failure and throws a new exception with a fixed message, without
		/// keeping the original one as the inner exception.
		/// </summary>
		public void ExportToPng(string filename)
		{
			System.Drawing.Bitmap bmpChart;
			System.Drawing.Bitmap bmpLegend;

			try
			{
				var memoryStream = new MemoryStream();
				// The chart is rendered to PNG in memory at 96 DPI and loaded as a drawing bitmap
				// for joining.
				ChartMain.ExportToImage(memoryStream, 96.0, 96.0, new PngBitmapEncoder());
				bmpChart = new Bitmap(memoryStream);
			}
			catch (Exception)
			{
				throw new Exception("导出excele4");
			}

			try
			{
				bmpLegend = GenLegendImage();
			}
			catch (Exception)
			{
				throw new Exception("导出error7");
			}

			Bitmap bmp;
			try
			{
				bmp = ImageHelper.AddBitmap(bmpChart, bmpLegend);
			}
			catch (Exception)
			{
				throw new Exception("导出Excrrore");
			}

			BitmapSource imageSrc1;
			try
			{
				imageSrc1 = ImageHelper.ConvertBitmapToBitmapSource(bmp);
				// The source holds its own copy, so the joined bitmap is released.
				bmp.Dispose();
			}
			catch (Exception)
			{
				throw new Exception("导出Errore");
			}
			try
			{
				// With a null name every stage still runs but nothing is saved.
				if (filename != null)
				{
					var enc = new PngBitmapEncoder();
					enc.Frames.Add(BitmapFrame.Create(imageSrc1));
					using (var stream = File.Create(filename))
						enc.Save(stream);
				}
			}
			catch (Exception)
			{
				throw new Exception("导出Exceere");
			}
		}

		/// <summary>
		/// Gives each line series its own vertical axis on the right, copying the main axis limits
		/// as they stand at that moment; later changes to the main axis do not reach it.
		/// </summary>
		private void ChartSeries_OnDataBindingComplete(object sender, EventArgs e)
		{
			if (!(sender is LineSeries))
				return;
			var axis = new LinearAxis();
			axis.Maximum = ((LinearAxis) ChartMain.VerticalAxis).Maximum;
			axis.Minimum = ((LinearAxis) ChartMain.VerticalAxis).Minimum;
			axis.HorizontalLocation = AxisHorizontalLocation.Right;
			((LineSeries) sender).VerticalAxis = axis;
		}

		/// <summary>
		/// Builds the trackball header as "name：value" for each point, with a space between points;
		/// points whose item is not BaseData add only the space.
		/// </summary>
		private void ChartTrackBallBehavior_TrackInfoUpdated(object sender, TrackBallInfoEventArgs e)
		{
			var dataPointInfos = e.Context.DataPointInfos;

			StringBuilder sb = new StringBuilder();
			var isFirst = true;
			foreach (DataPointInfo dpi in dataPointInfos)
			{
				if (isFirst)
				{
					isFirst = false;
				}
				else
				{
					sb.Append(" ");
				}

				if (dpi.DataPoint.DataItem is BaseData info)
				{
					sb.Append(info.NetworkName + "：" + info.ValString);
				}
			}
			e.Header = sb.ToString();
		}
	}
}
