namespace ObleRo.Common
{
    /// <summary>
    /// An id with its text and its column prefix.
    /// </summary>
    public class IdTextPair
    {
        public string Id { get; set; }
        public string Text { get; set; }
        public string Prefix { get; set; }

        public IdTextPair(string id, string text, string prefix)
        {
            Id = id;
            Text = text;
            Prefix = prefix;
        }
    }
}
