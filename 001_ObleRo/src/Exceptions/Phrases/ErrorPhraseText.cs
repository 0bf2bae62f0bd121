/*
 * Collects the fixed message texts for loading, saving and checking encrypted files and project
 * files. The *_ERROR strings begin with a space so they can be joined directly after another
 * message, while the *_EXCEPTION strings are whole sentences that stand alone.
 */
namespace ObleRo.Exceptions.Phrases
{
    /// <summary>
    /// Messages of the encrypted file reader and writer; the *_ERROR ones follow the cause's message.
    /// </summary>
    public class ErrorPhraseText
    {
        public const string FILE_WRITING_ERROR = " The file content could not be written.";
        public const string FILE_SAVING_ERROR = " The file could not be saved.";
        public const string FILE_LOADING_ERROR = " The file could not be loaded.";
        public const string FILE_CATEGORY_EXCEPTION = "The file is not of the expected kind.";
        public const string FILE_VERIFIED_FAILED_EXCEPTION = "The file failed its verification: it was changed or damaged.";
        public const string PROJECT_LOADING_ERROR = " The project file could not be loaded.";
        public const string PROJECT_CATEGORY_EXCEPTION = "The file is not a project file.";
        public const string PROJECT_TYPE_EXCEPTION = "The project file has no valid model type.";
        public const string PROJECT_VERIFIED_FAILED_EXCEPTION = "The project file failed its verification: it was changed or damaged.";
        /// <summary>
        /// Used for both a network entry that is absent and one whose verification failed.
        /// </summary>
        public const string NETWORK_CATEGORY_EXCEPTION = "A network of the project file is missing or failed its verification.";
    }
}
