// STAND-IN: the obfuscator's string table, whose encoded texts are not part of this source.
// It decodes nothing: every id gives a marker made from the id alone, so that the calls that
// read the table (exception messages, survey texts, gallery names) compile and run.
namespace btFy13pd5uf4WC4h18
{
    public static class kgbOBx7BanbFa22Hp9
    {
        public static string ol99ukmDA(int id)
        {
            return "#STR" + id + "#";
        }
    }
}
