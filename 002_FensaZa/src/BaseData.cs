/*
 * Defines the data items that the chart controls bind to and two comparers that sort them by
 * value. BaseData carries one element's names, value, cluster value, line-chart category and
 * brush. Only Color raises PropertyChanged, so changing any other property after binding does not
 * refresh the view. BaseMultiData is the plain item for multi-series charts and has no change
 * notification.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Media;

namespace FensaZa
{
    /// <summary>
    /// 图表中的一个元素的值：元素、所在簇和网络的名称，值及其颜色
    /// </summary>
    public class BaseData : INotifyPropertyChanged
    {
        /// <summary>
        /// This is the backing field for Color. The constructor sets it directly, so no
        /// PropertyChanged fires during construction.
        /// </summary>
        private Brush _color;

        /// <param name="order">调用者给出的序号；各控件都传0，不保存</param>
        /// <param name="xAxisVal">折线图横轴上的类别值</param>
        public BaseData(string elementName, string clusterName, string networkName, double val, double valOfCluster,
            Brush color, int order, double xAxisVal)
        {
            ElementName = elementName;
            ClusterName = clusterName;
            NetworkName = networkName;
            Val = val;
            ValOfCluster = valOfCluster;
            _color = color;
            XAxisVal = xAxisVal;
        }

        public string ElementName { get; set; }
        public string ClusterName { get; set; }
        public string NetworkName { get; set; }
        public double Val { get; set; }
        public double ValOfCluster { get; set; }
        public double XAxisVal { get; set; }

        /// <summary>
        /// 值的显示文本
        /// </summary>
        public string ValString => Val.ToString("0.####");

        /// <summary>
        /// 颜色；改变时通知绑定
        /// </summary>
        public Brush Color
        {
            get { return _color; }
            // CallerMemberName supplies "Color" as the property name.
            set { _color = value; OnPropertyChanged(); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Does nothing when no handler is attached.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// 多序列图表中的一个值：代表(类别)名称、所属准则(序列)和值
    /// </summary>
    public class BaseMultiData
    {
        public BaseMultiData(string representativeName, string criterion, double val)
        {
            RepresentativeName = representativeName;
            Criterion = criterion;
            Val = val;
        }

        public string RepresentativeName { get; set; }
        public string Criterion { get; set; }
        public double Val { get; set; }
    }

    /// <summary>
    /// 按值从大到小排序
    /// </summary>
    public class BaseDescentComparer : IComparer<BaseData>
    {
        public int Compare(BaseData x, BaseData y)
        {
            // Swapping x and y gives descending order. A NaN Val counts as smallest, so it lands
            // last, and equal values may change places because List.Sort is not stable.
            return y.Val.CompareTo(x.Val);
        }
    }

    /// <summary>
    /// 按值从小到大排序
    /// </summary>
    public class BaseAscentComparer : IComparer<BaseData>
    {
        public int Compare(BaseData x, BaseData y)
        {
            // Here a NaN Val counts as smallest and sorts first.
            return x.Val.CompareTo(y.Val);
        }
    }
}
