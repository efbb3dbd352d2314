/*
 * Pairs a file extension with its HTTP content type string. Both values start empty and can be set
 * through the two-argument constructor or the properties, with no checks on either value.
 */
namespace Scan2GoogleDocs
{
    public class GDocContentType
    {
        protected string _Extension = string.Empty;
        protected string _HttpContentType = string.Empty;

        /// <summary>
        /// Leaves both values empty, so callers must set them through the properties.
        /// </summary>
        public GDocContentType()
        {
        }

        public GDocContentType(string extension, string httpcontenttype)
        {
            _Extension = extension;
            _HttpContentType = httpcontenttype;
        }

        public string Extension
        {
            get
            {
                return _Extension;
            }
            set
            {
                _Extension = value;
            }
        }

        public string HttpContentType
        {
            get
            {
                return _HttpContentType;
            }
            set
            {
                _HttpContentType = value;
            }
        }
    }
}
