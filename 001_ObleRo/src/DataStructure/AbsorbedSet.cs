using System.Collections.Generic;

namespace ObleRo.DataStructure
{
    /// <summary>
    /// set type, only content ElementIds, may be node cluster or cluster node
    /// </summary>
    public class AbsorbedSet
    {
        /// <summary>
        /// source element
        /// </summary>
        public ModelElement SourceElement { get; set; }

        /// <summary>
        /// type of set
        /// </summary>
        public AbsorbedSetType SetType { get; set; }

        /// <summary>
        /// if type is Cluster, this property is available, other just "" 
        /// </summary>
        public string ClusterId { get; set; }

        /// <summary>
        /// contents element ids, use list cause need rank
        /// </summary>
        public List<ModelElement> Elements { get; set; }

        /// <summary>
        /// constructor
        /// </summary>
        public AbsorbedSet()
        {
            // Defaults give an empty node set with no source, so Elements is never null and
            // ClusterId is empty unless a caller sets it.
            SourceElement = null;
            this.SetType = AbsorbedSetType.Node;
            this.ClusterId = "";
            this.Elements = new List<ModelElement>();
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="sourceElement"></param>
        public AbsorbedSet(ModelElement sourceElement)
        {
            // The source element is stored as given and may be null; the set type starts as Node
            // and the element list starts empty.
            this.SourceElement = sourceElement;

            this.SetType = AbsorbedSetType.Node;
            this.ClusterId = "";

            // Elements is a list so that the order of the ranked contents is kept.
            this.Elements = new List<ModelElement>();
        }

    }
}
