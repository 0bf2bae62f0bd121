/*
 * Holds a pair of strings, Id and Uid, that the constructor sets together and that can each be
 * read or replaced later.
 */
namespace ObleRo.DataStructure
{
    public class IdUidPair
    {
        /// <summary>
        /// Stores both values through the properties as given, without checking for null or empty
        /// strings.
        /// </summary>
        public IdUidPair(string id, string uid)
        {
            Id = id;
            Uid = uid;
        }

        private string _id;

        private string _uid;
        public string Id
        {
            get
            {
                return this._id;
            }
            set
            {
                this._id = value;
            }
        }

        public string Uid
        {
            get
            {
                return this._uid;
            }
            set
            {
                this._uid = value;
            }
        }
    }
}
