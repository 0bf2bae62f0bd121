/*
 * Holds, for one item, the id and the text of a network, of a cluster and of the item itself, as
 * six independent strings. The constructor sets all six in one call, and each can then be read or
 * replaced on its own through a plain property. Nothing links the ids to their texts or checks
 * that the cluster and item ids go together, so keeping them consistent is left to the code that
 * builds or edits these objects.
 */
namespace ObleRo.DataStructure
{
    public class RelationItemOfNetwork
    {
        /// <summary>
        /// Assigns through the properties in argument order, keeping null or empty strings as
        /// given.
        /// </summary>
        public RelationItemOfNetwork(string networkId, string networkText, string clusterId, string clusterText, string itemId, string itemText)
        {
            NetworkId = networkId;
            NetworkText = networkText;
            ClusterId = clusterId;
            ClusterText = clusterText;
            ItemId = itemId;
            ItemText = itemText;
        }

        private string _networkId;

        private string _networkText;

        private string _clusterId;

        private string _clusterText;

        private string _itemId;

        private string _itemText;
        /// <summary>
        /// Each id and its matching text are separate fields, so replacing one leaves the other
        /// unchanged.
        /// </summary>
        public string NetworkId
        {
            get
            {
                return this._networkId;
            }
            set
            {
                this._networkId = value;
            }
        }

        public string NetworkText
        {
            get
            {
                return this._networkText;
            }
            set
            {
                this._networkText = value;
            }
        }

        public string ClusterId
        {
            get
            {
                return this._clusterId;
            }
            set
            {
                this._clusterId = value;
            }
        }

        public string ClusterText
        {
            get
            {
                return this._clusterText;
            }
            set
            {
                this._clusterText = value;
            }
        }

        public string ItemId
        {
            get
            {
                return this._itemId;
            }
            set
            {
                this._itemId = value;
            }
        }

        public string ItemText
        {
            get
            {
                return this._itemText;
            }
            set
            {
                this._itemText = value;
            }
        }
    }
}
