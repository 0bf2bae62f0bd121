/*
 * Holds a name together with a diagram string as one serializable value, and the constructor
 * stores both exactly as given.
 */
using System;

namespace Common.Clipboard
{
    [Serializable]
    public class ClipboardItem
    {
        private string _name;
        private string _diaStr;

        public string Name { get => _name; set => _name = value; }
        public string DiagramString { get => _diaStr; set => _diaStr = value; }

        public ClipboardItem(string name,string diaStr)
        {
            Name = name;
            DiagramString = diaStr;
        }
    }
}
