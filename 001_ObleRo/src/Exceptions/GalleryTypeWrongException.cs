/*
 * Exception that carries a GalleryTypeWrongType value and a file name alongside its message. Both
 * are stored unchecked by the constructor and stay writable afterwards through public setters, so
 * a handler can read or replace them.
 */
using System;

namespace ObleRo.Exceptions
{
    public class GalleryTypeWrongException : Exception
    {
        private GalleryTypeWrongType _wrongType;
        private string _galleryDataFileName;

        public GalleryTypeWrongException(GalleryTypeWrongType wrongType, string fileName, string message) : base(message)
        {
            _wrongType = wrongType;
            _galleryDataFileName = fileName;
        }

        public GalleryTypeWrongType WrongType
        {
            get { return _wrongType; }
            set { _wrongType = value; }
        }

        public string GalleryDataFileName
        {
            get { return _galleryDataFileName; }
            set { _galleryDataFileName = value; }
        }
    }
}
