/*
 * Records one error or warning found in a model item, through four constructors that each fill a
 * different subset of the fields and leave the rest null or false.
 */
namespace ObleRo.DataStructure
{
    public class CheckErrorOfModel
    {
        /// <summary>
        /// Only this constructor sets ItemText, and it defaults to Error.
        /// </summary>
        public CheckErrorOfModel(string itemId, string shapeText, string msg, ErrorType eType = ErrorType.Error)
        {
            ItemText = shapeText;
            Message = msg;
            ItemId = itemId;
            EType = eType;
        }

        /// <summary>
        /// Unlike the first constructor, this one defaults to Warning and leaves OwnerClusterId and
        /// ItemText null.
        /// </summary>
        public CheckErrorOfModel(string itemId, string msg, bool tooManyChildItems, ErrorType eType = ErrorType.Warning)
        {
            Message = msg;
            IsTooManyChildItems = tooManyChildItems;
            ItemId = itemId;
            EType = eType;
        }

        /// <summary>
        /// Both flags are taken as passed, overriding the false initializers; a call with only four
        /// leading arguments binds to the next constructor instead.
        /// </summary>
        public CheckErrorOfModel(string itemId, string ownerClusterId, string msg, bool unacceptable, bool notConsistent, ErrorType eType = ErrorType.Error)
        {
            ItemId = itemId;
            Message = msg;
            OwnerClusterId = ownerClusterId;
            IsUnacceptable = unacceptable;
            IsMatrixNotConsistent = notConsistent;
            EType = eType;
        }

        public CheckErrorOfModel(string itemId, string ownerClusterId, string msg, bool tooManyChildItems, ErrorType eType = ErrorType.Warning)
        {
            Message = msg;
            IsTooManyChildItems = tooManyChildItems;
            ItemId = itemId;
            OwnerClusterId = ownerClusterId;
            EType = eType;
        }

        /// <summary>
        /// Get-only, so only the second and fourth constructors can set it.
        /// </summary>
        public bool IsTooManyChildItems { get; }

        public bool IsUnacceptable { get; set; } = false;

        public bool IsMatrixNotConsistent { get; set; } = false;

        public string Message { get; set; }

        public ErrorType EType { get; set; }

        public string ItemId { get; set; }

        public string OwnerClusterId { get; set; }

        public string ItemText { get; set; }
    }
}
