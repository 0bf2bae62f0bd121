/*
 * Describes one gallery shape with Chinese and English names, a tooltip, geometry text, a
 * UseGeometry flag, and image content in both Base64 and ImageSource form.
 */
using System.Windows.Media;

namespace Common.Gallery
{
public partial class ShapeInfo
{
public string NameZh { get; set; }

public string NameEn { get; set; }

public string Tooltip { get; set; }

public string Geometry { get; set; }

public bool UseGeometry { get; set; }

public ImageSource Content { get; set; }

public string ContentBase64 { get; set; }

/// <summary>
/// Both content forms are stored as given and neither is derived from the other.
/// </summary>
public ShapeInfo(string nameZh, string nameEn, string tooltip, string geo, bool useGeometry, string contentBase64, ImageSource content)
{
NameZh = nameZh;
NameEn = nameEn;
Tooltip = tooltip;
Geometry = geo;
UseGeometry = useGeometry;
ContentBase64 = contentBase64;
Content = content;
}
}
}
