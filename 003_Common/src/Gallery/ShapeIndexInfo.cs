/*
 * Holds an index, two names and a GeoString value for one shape, and makes instances sortable by
 * Index alone through the non-generic IComparable.
 */
using System;
using System.Linq;

namespace Common.Gallery
{
    public class ShapeIndexInfo : IComparable
    {
        public int Index { get; set; }
        public string NameZh { get; set; }
        public string NameEn { get; set; }
        public string GeoString { get; set; }

        public ShapeIndexInfo(int index, string nameZh, string nameEn, string geoString)
        {
            Index = index;
            NameZh = nameZh;
            NameEn = nameEn;
            GeoString = geoString;
        }

        public int CompareTo(object obj)
        {
            int result;

            // Any argument that is not a ShapeIndexInfo, null included, returns -1, so this
            // instance sorts before it.
            if (!(obj is ShapeIndexInfo)){
                return -1;
            }

            // NameZh, NameEn and GeoString are ignored, so two shapes with equal Index compare as
            // 0; for example, Index 3 against 5 gives -1, and 5 against 3 gives 1.
            if (this.Index == ((ShapeIndexInfo)obj).Index){
                result = 0;
            }
            else if (this.Index > ((ShapeIndexInfo)obj).Index) {
                result = 1;
            }
            else{
                result = -1;
            }

            return result;
        }

    }
}
