/*
 * A model element with its texts, plus working fields for ordering and grouping. CompareTo uses
 * only SortIndex, so List.Sort puts elements in ascending SortIndex order. The constructor creates
 * both lists empty, so callers can add to them at once.
 */
using System;
using System.Collections.Generic;

namespace ObleRo.DataStructure
{
    public class ModelElement : IComparable<ModelElement>
    {
        public string Id { get; set; }
        public int TypeNumber { get; set; }
        public string MainText { get; set; }
        public string ShortText { get; set; }
        public string Comment { get; set; }

        public int SortIndex { get; set; }
        public List<AbsorbedSet> AbsorbedElements { get; set; }
        public int InCount { get; set; }
        public List<ModelElement> ElementsOfCluster { get; set; }
        public ModelElement()
        {
            AbsorbedElements = new List<AbsorbedSet>();
            ElementsOfCluster = new List<ModelElement>();
        }

        public int CompareTo(ModelElement other)
        {
            // For example, SortIndex 3 against 5 returns -1, so 3 sorts first.
            if (this.SortIndex > other.SortIndex)
            {
                return 1;
            }
            else if (this.SortIndex == other.SortIndex)
            {
                // Elements with equal SortIndex compare as equal, and List.Sort keeps no fixed
                // order among them.
                return 0;
            }
            else
            {
                return -1;
            }
        }
    }
}
