namespace ObleRo.DataStructure
{
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Holds an Id together with a Uid. Both are plain strings with no checks, so either may be
    /// null or empty and the pair is mutable after construction.
    /// </summary>
    public class IdUidPair
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IdUidPair(string id, string uid)
        {
            Id = id;
            Uid = uid;
        }

        private string _id;

        private string _uid;
        public string Id
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._id;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._id = value;
            }
        }

        public string Uid
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._uid;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._uid = value;
            }
        }
    }
}
