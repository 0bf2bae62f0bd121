/*
 * RangeData describes a numeric range between a minimum and a maximum, and formats it as display
 * text. Its direction label comes from application resources, and only its Color property raises
 * change notification. Ranges are ordered by their span, Maximum minus Minmum, through CompareTo.
 * The two comparers reuse that ordering to sort largest-first or smallest-first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;
using Common.Annotations;

namespace FensaZa.DataStructure {
    /// <summary>
    /// 变异范围结构
    /// </summary>
    public class RangeData : INotifyPropertyChanged, IComparable {

        /// <summary>
        /// 范围标识
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 范围名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 范围最小值
        /// </summary>
        public double Minmum { get; set; }

        /// <summary>
        /// 范围最大值
        /// </summary>
        public double Maximum { get; set; }

        /// <summary>
        /// 范围值
        /// </summary>
        public string Range => "[" + Minmum.ToString("0.##") + "," + Maximum.ToString("0.##") + "]";

        /// <summary>
        /// 偏差值
        /// </summary>
        public string Variation => (Maximum - Minmum).ToString("0.##");

        /// <summary>
        /// 是否为下降率
        /// </summary>
        public bool IsDecreasing { get; set; }

        /// <summary>
        /// The constructor assigns this field directly, so setting the color at construction raises
        /// no PropertyChanged.
        /// </summary>
        private Brush _color;

        /// <summary>
        /// 颜色
        /// </summary>
        public Brush Color {
            get { return _color; }
            // This is the only setter that notifies, so bindings to the other properties do not
            // refresh when those change.
            set { _color = value; OnPropertyChanged("Color"); }
        }

        /// <summary>
        /// 方向描述
        /// </summary>
        public string Direction {
            // This needs a running WPF Application, and both resource keys must resolve before
            // ToString is called.
            get {
                if (IsDecreasing) {
                    return Application.Current.Resources["DownRateDirection"].ToString();
                }
                return Application.Current.Resources["UpRateDirection"].ToString();
            }
        }

        public RangeData(string id, string name, double min, double max, Brush color = null, bool isDecreasing = false) {
            Id = id;
            Name = name;
            Minmum = min;
            Maximum = max;
            _color = color;
            IsDecreasing = isDecreasing;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null) {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// 按偏差(最大值与最小值之差)比较
        /// </summary>
        public int CompareTo(object obj) {
            // A non-RangeData argument makes the cast throw.
            var other = (RangeData)obj;
            // For example, [1,4] has a span of 3 and [0,5] a span of 5, so comparing the first to
            // the second returns -1.
            return (Maximum - Minmum).CompareTo(other.Maximum - other.Minmum);
        }
    }

    /// <summary>
    /// 按偏差从大到小排序
    /// </summary>
    public class RangeDescentComparer : IComparer<RangeData> {
        public int Compare(RangeData x, RangeData y) {
            // Swapping the operands reverses the order, so the [0,5] range sorts before [1,4].
            return y.CompareTo(x);
        }
    }

    /// <summary>
    /// 按偏差从小到大排序
    /// </summary>
    public class RangeAscentComparer : IComparer<RangeData> {
        public int Compare(RangeData x, RangeData y) {
            return x.CompareTo(y);
        }
    }
}
