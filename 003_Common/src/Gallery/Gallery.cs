/*
 * Holds a shape gallery's bilingual names and authors, a date and its shapes, and builds a
 * one-line label for it. ToString compares the current thread's culture name with a decoded string
 * and joins fields with decoded separators.
 */
using System.Collections.Generic;
using System.Threading;

namespace Common.Gallery
{
public partial class Gallery
{
public string NameZh { get; set; }

public string NameEn { get; set; }

public string AuthorZh { get; set; }

public string AuthorEn { get; set; }

public string Date { get; set; }

public List<ShapeInfo> Shapes { get; set; }

public bool IsSystemGallery { get; set; }

public Gallery()
{
Shapes = new List<ShapeInfo>();
}

internal static string DecodeString(int id)
{
return btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(id);
}

public void AddShape(ShapeInfo s)
{
Shapes.Add(s);
}

public override string ToString()
{
// The culture name is upper-cased before the comparison.
if (Thread.CurrentThread.CurrentCulture.Name.ToUpper().Equals(DecodeString(6664)))
{
return NameZh + DecodeString(6788) + AuthorZh + DecodeString(6802) + Date + DecodeString(6812);
}
// Any culture that does not match uses the English name and author.
return NameEn + DecodeString(6788) + AuthorEn + DecodeString(6802) + Date + DecodeString(6812);
}
}
}
