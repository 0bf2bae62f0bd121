/*
 * Pairs a node ID with its text, both set at construction and writable afterwards.
 */
namespace ObleRo.DataStructure
{
    public class CtrlNodeInfo
    {
        public CtrlNodeInfo(string id, string text)
        {
            Id = id;
            Text = text;
        }

        public string Id { get; set; }
        public string Text { get; set; }
    }
}
