using System;
using System.Collections.Generic;

namespace FensaZa
{
    public class BarSeriesData
	{
		private List<BaseData> _barSeries;

		private string _title;

		public List<BaseData> BarSeries
		{
			get
			{
				return _barSeries;
			}
			set
			{
				_barSeries = value;
			}
		}

		public string Title
		{
			get
			{
				return _title;
			}
			set
			{
				_title = value;
			}
		}

		/// <summary>
		/// Keeps the caller's list itself, not a copy, so later edits to it show through BarSeries;
		/// Title stays null until assigned.
		/// </summary>
		public BarSeriesData(List<BaseData> barSeries)
		{
			// Only this constructor rejects null; the BarSeries setter stores null as given.
			if (barSeries == null)
			{
				throw new Exception("barSeries");
			}
			_barSeries = barSeries;
		}
	}
}
