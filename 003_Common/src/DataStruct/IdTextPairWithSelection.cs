/*
 * Mutable record that bundles an id, a text, a prefix and a selection flag. The constructor copies
 * all four arguments through the properties without validation, so null strings are kept as
 * passed.
 */
namespace Common.DataStruct
{
    public class IdTextPairWithSelection
    {
        private string _id;
        private string _text;
        private string _prefix;
        private bool _selected;

        public string Id { get => _id; set => _id = value; }
        public string Text { get => _text; set => _text = value; }
        public string Prefix { get => _prefix; set => _prefix = value; }
        public bool Selected { get => _selected; set => _selected = value; }

        public IdTextPairWithSelection(string id, string text, string prefix, bool selected)
        {
            Id = id;
            Text = text;
            Prefix = prefix;
            Selected = selected;
        }
    }
}
