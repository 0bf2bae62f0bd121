/*
 * Picks a chart template per item. A BaseData whose Val is exactly 0 gets TemplateTransparent;
 * anything else, including items that are not BaseData, gets TemplateNormal.
 */
using System.Windows;
using System.Windows.Controls;

namespace FensaZa
{
    /// <summary>
    /// 值为0的数据项用透明模板(不显示)，其余用正常模板
    /// </summary>
    public class ZeroOneTemplateSelector : DataTemplateSelector
    {
        public DataTemplate TemplateNormal { get; set; }
        public DataTemplate TemplateTransparent { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var data = item as BaseData;
            if (data != null && data.Val == 0)
                return TemplateTransparent;
            return TemplateNormal;
        }
    }
}
