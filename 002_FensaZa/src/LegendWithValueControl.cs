/*
 * Builds a vertical legend in code. LegendItemData holds a brush, a value text and a name, and
 * LegendWithValueControl turns a list of them into rows inside a scroll viewer. The panel is
 * created once and reused, so each InitLegend call replaces the previous rows instead of adding to
 * them.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace FensaZa
{
    /// <summary>
    /// 图例中的一项：颜色、值和名称
    /// </summary>
    public class LegendItemData
    {
        public LegendItemData(Brush color, string value, string name)
        {
            Color = color;
            Value = value;
            Name = name;
        }

        public Brush Color { get; set; }
        public string Value { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// 竖排的图例：每行一个色块、名称和值
    /// </summary>
    public class LegendWithValueControl : UserControl
    {
        private readonly StackPanel _panel = new StackPanel { Orientation = Orientation.Vertical, Margin = new Thickness(4) };

        public LegendWithValueControl()
        {
            // The vertical scroll bar appears only when the rows overflow the control's height.
            Content = new ScrollViewer { VerticalScrollBarVisibility = ScrollBarVisibility.Auto, Content = _panel };
        }

        public void InitLegend(List<LegendItemData> items)
        {
            _panel.Children.Clear();
            // An empty list leaves an empty legend; a null list throws here.
            foreach (var item in items)
            {
                var row = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(0, 2, 0, 2) };
                // Each row holds a swatch, the name, then the value. The swatch is a thin 32 by 5
                // bar centred on the text.
                row.Children.Add(new Rectangle { Fill = item.Color, Width = 32, Height = 5, Margin = new Thickness(0, 0, 4, 0), VerticalAlignment = VerticalAlignment.Center });
                row.Children.Add(new TextBlock { Text = item.Name, Margin = new Thickness(0, 0, 4, 0) });
                row.Children.Add(new TextBlock { Text = item.Value });
                _panel.Children.Add(row);
            }
        }
    }
}
