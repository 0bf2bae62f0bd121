/*
 * Hosts a Telerik chart, ChartMain, that draws one line series per inner list of BaseMultiData.
 * Display settings are kept twice: in the view model read from DataContext and in a ChartProp
 * record that mirrors it. Data copies the caller's lists into _dataCurrent and builds the series
 * from that copy. LineCombineMode rebuilds the series from the same copy, with label alignment
 * chosen per mode. HorizonalBar swaps the two axes, and RedrawChart, ExportToPng and the size
 * handler act on the chart as already built.
 */
using System.CodeDom.Compiler;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls.ChartView;
using Telerik.Windows.Media.Imaging;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using Telerik.Charting;
using Telerik.Windows.Controls;

namespace FensaZa
{
	/// <summary>
	/// Interaction logic for MdMultiLinearChartControl.xaml
	/// </summary>
	/// ReSharper disable once InconsistentNaming
	// ReSharper disable once PartialTypeWithSinglePart
	public partial class MdMultiLinearChartControl : UserControl
	{
		private bool _showLabel ;
		private bool _horizonalBar ;

		private string _fontFamily ;

		private double _fontSize ;

		private List<ChartSeries> _barSeries ;

		public bool ShowLabel
		{
			get { return _showLabel ; }
			// Only series present at the time of the call are changed, and each one is cast to
			// LineSeries, so every series in ChartMain must be of that type.
			set
			{
				_showLabel = value ;
				foreach (var o in ChartMain.Series)
				{
					LineSeries bar = (LineSeries) o ;
					bar.ShowLabels = _showLabel ;
				}
			}
		}

		public string AxisTitleVerical
		{
			get { return _viewModel.AxisTitleVerical ; }
			// Writes both the ChartProp record and the view model, so ChartProperties keeps
			// reporting the current title; _chartProp must already exist, which the constructor
			// ensures.
			set
			{
				_chartProp.AxisTitleV = value ;
				_viewModel.AxisTitleVerical = value ;
			}
		}

		public string AxisTitleHorizontal
		{
			get { return _viewModel.AxisTitleHorizontal ; }
			set
			{
				_chartProp.AxisTitleH = value ;
				_viewModel.AxisTitleHorizontal = value ;
			}
		}

		public AxisLabelFitMode LabelFitMode
		{
			get { return _viewModel.LabelFitMode ; }
			set
			{
				_chartProp.LabelFitMode = value ;
				_viewModel.LabelFitMode = value ;
			}
		}

		private readonly MdMultiLinearChartViewModel _viewModel ;

		public ChartSeriesCombineMode LineCombineMode
		{
			get { return _viewModel.BarCombineMode ; }
			// The view model is updated first, so each rebuilt series picks up the new mode
			// through its BarCombineMode binding; the series are then rebuilt from _dataCurrent,
			// not from the caller's Data.
			set
			{
				_chartProp.BarCombineMode = value ;
				_viewModel.BarCombineMode = value ;

				ChartMain.Series.Clear() ;

				for ( var indexData = 0 ; indexData < _dataCurrent.Count ; indexData++ )
				{
					var series = new LineSeries
					             {
						             CategoryBinding =
							             new PropertyNameDataPointBinding( "RepresentativeName" ),
						             ValueBinding = new PropertyNameDataPointBinding( "Val" ),
						             ShowLabels = true
					             } ;

					var label = new ChartSeriesLabelDefinition
					            {
						            Format = "{0}" ,
						            VerticalAlignment = System.Windows.VerticalAlignment.Center ,
					            } ;

					series.LabelDefinitions.Add( label ) ;

					// The binding names no source, so it resolves against the series' DataContext,
					// keeping CombineMode tied to the view model's BarCombineMode instead of a
					// fixed value.
					Binding bindCombine = new Binding( "BarCombineMode" ) ;
					series.SetBinding( CategoricalSeries.CombineModeProperty , bindCombine ) ;
					series.LegendSettings = new SeriesLegendSettings() ;
					// The legend title is the Criterion of the first item, so every inner list
					// needs at least one item.
					series.LegendSettings.SetValue( SeriesLegendSettings.TitleProperty ,
					                                _dataCurrent[indexData][0].Criterion ) ;
					series.ItemsSource = _dataCurrent[indexData] ;

					// Stack and Stack100 centre labels on both axes; otherwise a horizontal chart
					// puts labels at the right and a vertical one at the top, each centred on the
					// other axis.
					if ( value == ChartSeriesCombineMode.Stack )
					{
						label.HorizontalAlignment = HorizontalAlignment.Center ;
						label.VerticalAlignment = System.Windows.VerticalAlignment.Center ;
					}
					else if ( value == ChartSeriesCombineMode.Stack100 )
					{
						label.VerticalAlignment = System.Windows.VerticalAlignment.Center ;
						label.HorizontalAlignment = HorizontalAlignment.Center ;
					}
					else if ( _horizonalBar )
					{
						label.HorizontalAlignment = HorizontalAlignment.Right ;
						label.VerticalAlignment = System.Windows.VerticalAlignment.Center ;
					}
					else
					{
						label.VerticalAlignment = System.Windows.VerticalAlignment.Top ;
						label.HorizontalAlignment = HorizontalAlignment.Center ;
					}

					ChartMain.Series.Add( series ) ;
				}
			}
		}

		public bool HorizonalBar
		{
			get { return _horizonalBar ; }
			set
			{
				// Only a change swaps the axes, so they always match the orientation.
				if ( _horizonalBar == value ) return ;
				_horizonalBar = value ;

				if ( _horizonalBar )
				{
					CartesianAxis h = ChartMain.HorizontalAxis;
					CartesianAxis v = ChartMain.VerticalAxis;

					// Both slots are cleared before reassignment, so one axis is never held by
					// both slots at once during the swap.
					ChartMain.HorizontalAxis = null ;
					ChartMain.VerticalAxis = null ;

					ChartMain.HorizontalAxis = v ;
					ChartMain.VerticalAxis = h ;
					_viewModel.ChartOrientation = System.Windows.Controls.Orientation.Horizontal ;
				}
				else
				{
					// The axes go back to their slots: categories horizontal, values vertical.
					CartesianAxis h = ChartMain.HorizontalAxis;
					CartesianAxis v = ChartMain.VerticalAxis;
					ChartMain.HorizontalAxis = null ;
					ChartMain.VerticalAxis = null ;
					ChartMain.HorizontalAxis = v ;
					ChartMain.VerticalAxis = h ;
					_viewModel.ChartOrientation = System.Windows.Controls.Orientation.Vertical ;
				}
			}
		}

		private ChartPalette _palette ;

		public ChartPalette Palette
		{
			get { return _palette ; }
			set
			{
				_palette = value ;
				_viewModel.Palette = _palette ;
			}
		}

		private ChartProp _chartProp ;

		public ChartProp ChartProperties
		{
			get { return _chartProp ; }
			set
			{
				// A null value is ignored and the previous ChartProp is kept.
				if ( value == null ) return ;

				_chartProp = value ;

				// Without a view model the record is only stored, and none of its settings reach
				// the chart.
				if ( _viewModel == null ) return ;

				_viewModel.AxisLabelFormat = _chartProp.AxisLabelFormat ;
				_viewModel.AxisMaxValue = _chartProp.AxisMaxValue ;
				_viewModel.AxisStep = _chartProp.AxisStep ;
				_viewModel.AxisTitleVerical = _chartProp.AxisTitleV ;
				_viewModel.AxisTitleHorizontal = _chartProp.AxisTitleH ;
				_viewModel.BarCombineMode = _chartProp.BarCombineMode ;
				_viewModel.ChartOrientation = _chartProp.ChartOrientation ;
				_viewModel.GapLength = _chartProp.GapLength ;
				_viewModel.IsShowLabelsEnabled = _chartProp.IsShowLabelsEnabled ;
				_viewModel.MajorLinesVisibility = _chartProp.MajorLinesVisibility ;
				_viewModel.ShowLabels = _chartProp.ShowLabels ;
				_viewModel.LabelFitMode = _chartProp.LabelFitMode ;
			}
		}

		private List<List<BaseMultiData>> _data ;

		public List<List<BaseMultiData>> Data
		{
			get { return _data ; }
			set
			{
				// The caller's lists are kept as given in _data, while the series draw from the
				// copies in _dataCurrent; later changes to the caller's items therefore do not
				// reach the chart until Data is set again. The value must not be null.
				_data = value ;

				_dataCurrent.Clear() ;

				foreach ( List<BaseMultiData> data in _data )
				{
					var group = new List<BaseMultiData>() ;
					foreach ( BaseMultiData baseMultiData in data )
					{
						BaseMultiData newData = new BaseMultiData( baseMultiData.RepresentativeName ,
						                                           baseMultiData.Criterion , baseMultiData.Val ) ;
						group.Add( newData ) ;
					}

					_dataCurrent.Add( group ) ;
				}

				// The series of earlier data are removed, so only the new data is shown.
				ChartMain.Series.Clear() ;

				// For example, two inner lists of three items each give two series of three
				// points, titled in the legend by each list's first Criterion. Labels here stay
				// vertically centred until LineCombineMode reapplies the per-mode alignment.
				for ( var indexData = 0 ; indexData < _dataCurrent.Count ; indexData++ )
				{
					// add line series
					var series = new LineSeries
					             {
						             CategoryBinding =
							             new PropertyNameDataPointBinding( "RepresentativeName" ) ,
						             ValueBinding = new PropertyNameDataPointBinding( "Val" ) ,
						             ShowLabels = true
					             } ;

					var label = new ChartSeriesLabelDefinition()
					            {
						            Format = "{0}" ,
						            VerticalAlignment = System.Windows.VerticalAlignment.Center
					            } ;
					series.LabelDefinitions.Add( label ) ;

					Binding bindCombine = new Binding( "BarCombineMode" ) ;
					series.SetBinding( CategoricalSeries.CombineModeProperty , bindCombine ) ;

					series.LegendSettings = new SeriesLegendSettings() ;
					series.LegendSettings.SetValue( SeriesLegendSettings.TitleProperty , _dataCurrent[indexData][0].Criterion ) ;
					series.ItemsSource = _dataCurrent[indexData] ;
					ChartMain.Series.Add( series ) ;
				}

				ChartMain.InvalidateVisual();
			}
		}

		public MdMultiLinearChartControl()
		{
			InitializeComponent() ;
			_fontSize = 10 ;

			_showLabel = true ;
			_barSeries = null ;

			_fontFamily = "Arial" ;

			// Whatever DataContext holds once InitializeComponent has run is cast here; the
			// property setters that forward to the view model depend on it.
			_viewModel = (MdMultiLinearChartViewModel) this.DataContext ;

			_data = new List<List<BaseMultiData>>() ;

			// Through the setter, so the view model draws with the palette reported here.
			Palette = Telerik.Windows.Controls.ChartView.ChartPalettes.Material ;
			// Created before any caller can set the axis titles, LabelFitMode or LineCombineMode,
			// whose setters write into this record.
			_chartProp = new ChartProp() ;

			// The Data setter clears this list before filling it, so it has to exist before Data
			// is first set.
			_dataCurrent = new List<List<BaseMultiData>>() ;
		}

		public void RedrawChart()
		{
			// Invalidating the palette and visual of each series makes a palette change on the
			// view model show on series that were already drawn.
			foreach ( var o in ChartMain.Series )
			{
				var e = o ;
				e.InvalidatePalette() ;
				e.InvalidateVisual() ;
			}
		}

		public void ExportToPng( string filename )
		{
			// FileMode.Create replaces an existing file of that name, and the using block closes
			// the stream even if the export fails.
			using ( Stream stream = File.Open( filename , FileMode.Create ) )
			{
				ChartMain.ExportToImage( stream , new PngBitmapEncoder() ) ;
			}
		}

		private List<List<BaseMultiData>> _dataCurrent ;

		private void UserControl_SizeChanged( object sender , SizeChangedEventArgs e )
		{
			// The legend's scroll area follows the grid height, never below zero, so a long legend
			// scrolls instead of growing past the control.
			ScrollLegend.Height = System.Math.Max( 0 , GridMain.ActualHeight - 29 ) ;
		}
	}
}
