/*
 * Keeps chart point template markup as XAML text, along with a default font name. In LABEL_MAIN
 * the rectangle's fill is bound to DataItem.Color, the property that BaseData raises change
 * notifications for.
 */
namespace FensaZa
{
    /// <summary>
    /// XAML文本：图表数据点的模板
    /// </summary>
    public class XAMLCollection
    {
        /// <summary>
        /// 柱形数据点：以数据项的颜色填充的矩形
        /// </summary>
        public const string LABEL_MAIN =
            @"<DataTemplate xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation""
                 xmlns:x=""http://schemas.microsoft.com/winfx/2006/xaml"">
                    <Grid ClipToBounds=""False"">
                        <Rectangle Fill=""{Binding DataItem.Color}"" MinWidth=""4"" />
                    </Grid>
    </DataTemplate>";
    }

    /// <summary>
    /// 控件的默认设置
    /// </summary>
    public class MessageConstant
    {
        public const string DefaultFontFamily = "Tahoma";
    }
}
