/*
 * Calls the Google Documents List Data API, version 3.0, over HTTP through TorvidexWebClient, and
 * turns the Atom responses into GoogleDocItem arrays. Every request except the upload chunk PUTs
 * gets its GData-Version and Authorization headers from MakeBasisHeader. Successful responses are
 * decoded as UTF-8, traced, and parsed with SyndicationFeed. Listing follows "next" links
 * recursively. Folder creation and starring send small hand-built Atom entries. Uploading takes
 * two steps: ResumableUpload_GetUploadUri opens a session, then ResumableUploadFile PUTs the file
 * in READ_SIZE chunks. WebExceptions that carry a response end in HandleWebException, which always
 * throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Net;
using System.IO;
using System.Xml;
using System.ServiceModel.Syndication;
using System.Web;

namespace Scan2GoogleDocs
{
    public class GoogleDocumentsListDataAPI
    {
        public static string GOOGLE_DOCLISTDATAAPI_URL = "https://docs.google.com/feeds/default/private/full";
        public static string GOOGLE_DOCLISTDATAAPI_RETRIEVE_LIST_OF_DOCS_URL = "https://docs.google.com/feeds/default/private/full";
        public static string GOOGLE_DOCLISTDATAAPI_RETRIEVE_LIST_OF_FOLDER_URL = "https://docs.google.com/feeds/default/private/full/-/folder";
        public static string GOOGLE_DOCLISTDATAAPI_UPLOADING_DOCUMENT_URL = "https://docs.google.com/feeds/default/private/full";
        /// <summary>
        /// Sent as the GData-Version header value by MakeBasisHeader.
        /// </summary>
        public const string GOOGLE_DOCUMENTS_LIST_DATA_API_VERSION = "3.0";
        /// <summary>
        /// Used only as a fallback: Response2ResumableCreateMediaURL returns it when the feed has
        /// no resumable-create-media link or cannot be parsed.
        /// </summary>
        public static string GOOGLE_DOCLISTDATAAPI_RESUMABLE_UPLOADING_URL = "https://docs.google.com/feeds/upload/create-session/default/private/full";

        public const string XML_SCHEMA_PARENT_FOLDER_IN_LINK = "http://schemas.google.com/docs/2007#parent";

        // 0.5MB
        public static int READ_SIZE
        {
            // 0x400*0x200 = 1024*512 = 524288 bytes per upload chunk. A 1,200,000-byte file goes
            // up as chunks of 524288, 524288 and 151424 bytes.
            get
            {
                return 0x400*0x200; // 0.5MB, 512Kbyte
            }
        }

        /// <summary>
        /// Never returns normally, so a caller's catch block that calls it never reaches the
        /// caller's return with a null result. Without a response, the original exception is
        /// rethrown. Otherwise the body is decoded as ASCII, so non-ASCII bytes turn into '?', then
        /// traced and wrapped in a GoogleDocumentsListDataAPIException.
        /// </summary>
        public static void HandleWebException(WebException excp)
        {
            TorvidexTrace.Instance.TraceLog("GoogleDocumentsListDataAPI.HandleWebException");
            if (excp.Response == null)
            {
                TorvidexTrace.Instance.TraceLog("GoogleDocumentsListDataAPI.HandleWebException excp.Response == null");
                throw excp;
            }
            TorvidexWebResponse response = TorvidexWebClient.GetResponseFromException(excp);
            String responsestring = Encoding.ASCII.GetString(response.ResponseData);
            TorvidexTrace.Instance.TraceLog("---ResponseData string start---");
            TorvidexTrace.Instance.TraceLog(responsestring);
            TorvidexTrace.Instance.TraceLog("---ResponseData string end---");
            throw new GoogleDocumentsListDataAPIException(responsestring);
        }

        /// <summary>
        /// Only token.Auth is used; auth is not read. Each call appends both headers, so it is
        /// meant for a freshly created collection.
        /// </summary>
        public static void MakeBasisHeader(ref WebHeaderCollection headers, GoogleAuth auth, GoogleAuthorizedToken token)
        {
            headers.Add("GData-Version", GOOGLE_DOCUMENTS_LIST_DATA_API_VERSION);
            String headerValue = String.Format("GoogleLogin auth={0}",token.Auth);
            headers.Add("Authorization", headerValue);
        }

        /// <summary>
        /// Example: "scan 01.pdf" is URL-encoded to "scan+01.pdf" and then turned back into "scan
        /// 01.pdf". Non-ASCII characters stay as %XX escapes of their UTF-8 bytes. A literal '+' in
        /// the name is encoded as %2b, so the Replace does not touch it.
        /// </summary>
        public static void AddSlugToHeader(ref WebHeaderCollection headers, string filepath)
        {
            TorvidexTrace.Instance.TraceLog("AddSlugToHeader");
            FileInfo fileinfo = new FileInfo(filepath);
            TorvidexTrace.Instance.TraceLog(string.Format("Original string : {0}", fileinfo.Name));

            // non-ascii string must encoded.
            string slugString = System.Web.HttpUtility.UrlEncode(fileinfo.Name);
            TorvidexTrace.Instance.TraceLog(string.Format("Url Encoded string : {0}", slugString));

            // UrlEncoder puts '+' instead of ' '. because of spec of UrlEncoder.
            slugString = slugString.Replace('+', ' ');

            TorvidexTrace.Instance.TraceLog(string.Format("Slug value : {0}", slugString));

            headers.Add("Slug", slugString);
        }

        /// <summary>
        /// Scans the feed's links for a rel containing "resumable-create-media". If several match,
        /// the last one wins. Malformed XML silently leaves the default URL in place.
        /// </summary>
        public static string Response2ResumableCreateMediaURL(string responsestring, Encoding enc)
        {
            string url = GOOGLE_DOCLISTDATAAPI_RESUMABLE_UPLOADING_URL; // default value

            using (Stream stream = new MemoryStream(enc.GetBytes(responsestring)))
            using(XmlReader xmlReader = XmlReader.Create(stream))
            {
                try
                {

                    SyndicationFeed feed = SyndicationFeed.Load(xmlReader);
                    foreach(SyndicationLink link in feed.Links)
                    {
                        if(link.RelationshipType.Contains("resumable-create-media"))
                        {
                            url = link.Uri.AbsoluteUri;
                            TorvidexTrace.Instance.TraceLog(string.Format("ResumableUpload URL is {0}", url));
                        }
                    }
                }
                catch (XmlException)
                {
                }
            }
            return url;
        }

        /// <summary>
        /// A feed gives one GoogleDocItem per entry, and an entry-less feed gives an empty array.
        /// Any exception from the fallback SyndicationItem.Load is not caught here and reaches the
        /// caller.
        /// </summary>
        public static GoogleDocItem[] Response2GoogleDocItem(string responsestring, Encoding enc)
        {
            List<GoogleDocItem> gdocitems = new List<GoogleDocItem>();

            using (Stream stream = new MemoryStream(enc.GetBytes(responsestring)))
            using (XmlReader xmlReader = XmlReader.Create(stream))
            {
                try
                {
                    SyndicationFeed feed =
                        SyndicationFeed.Load(xmlReader);

                    foreach (SyndicationItem item in feed.Items)
                    {
                        GoogleDocItem gdocitem = new GoogleDocItem();
                        gdocitem.FeedItem = item.Clone();
                        gdocitems.Add(gdocitem);
                    }
                }
                catch (XmlException)
                {
                    // If SyndicationFeed.Load() throws XmlException,
                    // the response is read as a single item with SyndicationItem.Load() instead.
                    SyndicationItem item = SyndicationItem.Load(xmlReader);
                    GoogleDocItem gdocitem = new GoogleDocItem();
                    gdocitem.FeedItem = item.Clone();
                    gdocitems.Add(gdocitem);
                }
            }
            return gdocitems.ToArray();
        }


        /// <summary>
        /// Matches any link whose rel contains "next", and the last match wins. An empty return,
        /// including after an XmlException, is what stops Retrieve's recursion.
        /// </summary>
        public static String GetNextItemURL(string responsestring, Encoding enc)
        {
            string nextItemURL = string.Empty;
            using (Stream stream = new MemoryStream(enc.GetBytes(responsestring)))
            using (XmlReader xmlReader = XmlReader.Create(stream))
            {
                try
                {

                    SyndicationFeed feed = SyndicationFeed.Load(xmlReader);
                    foreach (SyndicationLink link in feed.Links)
                    {
                        if (link.RelationshipType.Contains("next"))
                        {
                            nextItemURL = link.Uri.AbsoluteUri;

                            TorvidexTrace.Instance.TraceLog(string.Format("Next Item URL found, {0}", nextItemURL));
                        }
                    }
                }
                catch (XmlException)
                {
                }
            }
            return nextItemURL;
        }

        /// <summary>
        /// Creates a folder by POSTing an Atom entry of kind folder. With a non-empty parentfolder,
        /// DecidePostURL targets "&lt;feed&gt;/&lt;parentfolder&gt;/contents" so the folder is
        /// created inside that parent. Returns the parsed entry or entries from the server's reply.
        /// </summary>
        public static GoogleDocItem[] CreateFolder(GoogleAuth auth, GoogleAuthorizedToken token, String foldername, String parentfolder)
        {
            GoogleDocItem[] gdocitems = null;
            try
            {
                // make header
                WebHeaderCollection headers = new WebHeaderCollection();
                GoogleDocumentsListDataAPI.MakeBasisHeader(ref headers, auth, token);

                // make URL
                String url = GoogleDocumentsListDataAPI.DecidePostURL(parentfolder, false, auth, token);

                // foldername HtmlEncode
                string utf8FolderName = HttpUtility.HtmlEncode(foldername);
                TorvidexTrace.Instance.TraceLog(string.Format("Url Encoded folder name : {0}", utf8FolderName));

                // make xml data
                string sXml = string.Empty;
                sXml += "<?xml version='1.0' encoding='UTF-8'?>";
                sXml += "<entry xmlns=\"http://www.w3.org/2005/Atom\">";
                sXml += "<category scheme=\"http://schemas.google.com/g/2005#kind\"";
                sXml += " term=\"http://schemas.google.com/docs/2007#folder\"/>";
                sXml += "<title>";
                sXml += utf8FolderName;
                sXml += "</title>";
                sXml += "</entry>";

                // POST
                TorvidexWebResponse response = TorvidexWebClient.POST(url, sXml, Encoding.UTF8, "application/atom+xml", headers);
                String responsestring = Encoding.UTF8.GetString(response.ResponseData);
                TorvidexTrace.Instance.TraceLog("---ResponseData string start---");
                TorvidexTrace.Instance.TraceLog(responsestring);
                TorvidexTrace.Instance.TraceLog("---ResponseData string end---");

                // Parse
                gdocitems = GoogleDocumentsListDataAPI.Response2GoogleDocItem(responsestring, Encoding.UTF8);

                TorvidexTrace.Instance.TraceLog(String.Format("Items count : {0}", gdocitems.Length));
                foreach (GoogleDocItem gdocitem in gdocitems)
                {
                    TorvidexTrace.Instance.TraceLog(String.Format("Item id : {0}", gdocitem.ItemId));
                    TorvidexTrace.Instance.TraceLog(String.Format("Item name : {0}", gdocitem.Name));
                }
            }
            catch (WebException excp)
            {
                HandleWebException(excp);
            }
            return gdocitems;
        }


        /// <summary>
        /// Does a GET on the main feed, because the session-creation link is read from that feed's
        /// links. If the link is absent, the value falls back to
        /// GOOGLE_DOCLISTDATAAPI_RESUMABLE_UPLOADING_URL. On a WebException, HandleWebException
        /// throws, so the empty initial value is not returned.
        /// </summary>
        protected static String GetResumableCreateMediaURL(GoogleAuth auth, GoogleAuthorizedToken token)
        {
            String resumableCreateMediaURL = String.Empty;

            try
            {
                // make header
                WebHeaderCollection headers = new WebHeaderCollection();
                GoogleDocumentsListDataAPI.MakeBasisHeader(ref headers, auth, token);

                // GET
                TorvidexWebResponse response = TorvidexWebClient.GET(GoogleDocumentsListDataAPI.GOOGLE_DOCLISTDATAAPI_URL, String.Empty, headers);
                string responsestring = Encoding.UTF8.GetString(response.ResponseData);
                TorvidexTrace.Instance.TraceLog("---ResponseData string start---");
                TorvidexTrace.Instance.TraceLog(responsestring);
                TorvidexTrace.Instance.TraceLog("---ResponseData string end---");

                resumableCreateMediaURL = GoogleDocumentsListDataAPI.Response2ResumableCreateMediaURL(responsestring, Encoding.UTF8);
            }
            catch (WebException excp)
            {
                HandleWebException(excp);
            }

            return resumableCreateMediaURL;
        }


        /// <summary>
        /// Fetches one page, appends its items to the caller's list in page order, then recurses on
        /// the "next" URL. The recursion depth equals the number of pages. A WebException on any
        /// page propagates, and items already added stay in the list.
        /// </summary>
        protected static void Retrieve(GoogleAuth auth, GoogleAuthorizedToken token, String url, List<GoogleDocItem> gdocitems)
        {
            String nextItemUrl = String.Empty;
            try
            {
                // GoogleDocItem
                GoogleDocItem[] temp_gdocitems = null;

                // make header
                WebHeaderCollection headers = new WebHeaderCollection();
                GoogleDocumentsListDataAPI.MakeBasisHeader(ref headers, auth, token);

                // GET
                TorvidexWebResponse response = TorvidexWebClient.GET(url, String.Empty, headers);
                String responsestring = Encoding.UTF8.GetString(response.ResponseData);
                TorvidexTrace.Instance.TraceLog("---ResponseData string start---");
                TorvidexTrace.Instance.TraceLog(responsestring);
                TorvidexTrace.Instance.TraceLog("---ResponseData string end---");

                // Parse
                temp_gdocitems = GoogleDocumentsListDataAPI.Response2GoogleDocItem(responsestring, Encoding.UTF8);

                TorvidexTrace.Instance.TraceLog(String.Format("Items count : {0}",temp_gdocitems.Length)); 
                // The items are added before the next-link lookup, so the pages accumulate in the
                // order they are fetched.
                gdocitems.AddRange(temp_gdocitems);

                foreach (GoogleDocItem gdocitem in temp_gdocitems)
                {
                    TorvidexTrace.Instance.TraceLog(String.Format("Item id : {0}", gdocitem.ItemId));
                    TorvidexTrace.Instance.TraceLog(String.Format("Item name : {0}", gdocitem.Name));
                }


                // Retrieve until next item is lost
                nextItemUrl = GoogleDocumentsListDataAPI.GetNextItemURL(responsestring, System.Text.Encoding.UTF8);
            }
            catch (WebException excp)
            {
                HandleWebException(excp);
            }

            // The recursion is outside the try block, so a failure on a later page is handled by
            // that call's own catch.
            if (!String.IsNullOrEmpty(nextItemUrl))
            {
                Retrieve(auth, token, nextItemUrl, gdocitems);
            }
        }

        public static GoogleDocItem[] RetrieveFiles(GoogleAuth auth, GoogleAuthorizedToken token)
        {
            TorvidexTrace.Instance.TraceLog("GoogleDocumentsListDataAPI.RetrieveFiles");
            List<GoogleDocItem> retgdocitems = new List<GoogleDocItem>();
            // An empty list starts the paging; the finished list is copied into an array.
            Retrieve(auth, token, GoogleDocumentsListDataAPI.GOOGLE_DOCLISTDATAAPI_RETRIEVE_LIST_OF_DOCS_URL , retgdocitems);

            return retgdocitems.ToArray();
        }

        public static GoogleDocItem[] RetrieveFolders(GoogleAuth auth, GoogleAuthorizedToken token)
        {
            TorvidexTrace.Instance.TraceLog("GoogleDocumentsListDataAPI.RetrieveFolders");
            List<GoogleDocItem> retgdocitems = new List<GoogleDocItem>();
            // Same paging as RetrieveFiles, against the folder-only feed.
            Retrieve(auth, token, GoogleDocumentsListDataAPI.GOOGLE_DOCLISTDATAAPI_RETRIEVE_LIST_OF_FOLDER_URL, retgdocitems);

            return retgdocitems.ToArray();
        }

        /// <summary>
        /// FileInfo.Extension includes the leading dot, e.g. ".pdf", and that is the key passed to
        /// the lookup.
        /// </summary>
        public static string DecideContentType(string filepath)
        {
            FileInfo fi = new FileInfo(filepath);
            return GDocContentTypeList.Instance.ExtensionToContentType(fi.Extension);
        }

        public static string DecidePostURL(string folder, bool bResumableUpload, GoogleAuth auth, GoogleAuthorizedToken token)
        {
            string url = string.Empty;
            if (bResumableUpload)
            {
                url = GetResumableCreateMediaURL(auth, token);
            }
            else
            {
                url = GoogleDocumentsListDataAPI.GOOGLE_DOCLISTDATAAPI_UPLOADING_DOCUMENT_URL;
            }

            if (folder != String.Empty)
            {
                if (!url.EndsWith("/"))
                {
                    url += '/';
                }
                url += folder;

                if (!url.EndsWith("/"))
                {
                    url += '/';
                }
                url += "contents";
            }
            return url;
        }

        /// <summary>
        /// Sends a PUT to "&lt;feed&gt;/&lt;ItemId&gt;" with an entry whose only content is the
        /// starred label category. Returns the entry or entries parsed from the reply.
        /// </summary>
        public static GoogleDocItem[] AddStarToFile(GoogleAuth auth, GoogleAuthorizedToken token,GoogleDocItem gdocitem)
        {
            TorvidexTrace.Instance.TraceLog("GoogleDocumentListDataAPI.AddStarToFile");
            GoogleDocItem[] gdocitems = null;

            try
            {
                // make header
                WebHeaderCollection headers = new WebHeaderCollection();
                GoogleDocumentsListDataAPI.MakeBasisHeader(ref headers, auth, token);

                // make contenttype
                string contenttype = "application/atom+xml";


                // make XML data
                string sXml = string.Empty;
                sXml += "<?xml version='1.0' encoding='UTF-8'?>";
                sXml += "<entry xmlns=\"http://www.w3.org/2005/Atom\">";
                sXml += "<category scheme=\"http://schemas.google.com/g/2005/labels\" term=\"http://schemas.google.com/g/2005/labels#starred\" label=\"starred\"/>";
                sXml += "</entry>";

                // make URL
                string url = GoogleDocumentsListDataAPI.GOOGLE_DOCLISTDATAAPI_UPLOADING_DOCUMENT_URL;
                // The slash is added only when missing, so the ItemId is never joined without a
                // separator or after a double slash.
                if (!url.EndsWith("/"))
                {
                    url += "/";
                }
                url += gdocitem.ItemId;

                // overwrite all data!
                headers.Add("If-Match", "*");
                
                TorvidexWebResponse response = TorvidexWebClient.PUT(url, sXml, Encoding.UTF8, contenttype, headers);

                string responsestring = Encoding.UTF8.GetString(response.ResponseData);
                TorvidexTrace.Instance.TraceLog("---ResponseData string start---");
                TorvidexTrace.Instance.TraceLog(responsestring);
                TorvidexTrace.Instance.TraceLog("---ResponseData string end---");


                // Parse
                gdocitems = GoogleDocumentsListDataAPI.Response2GoogleDocItem(responsestring, Encoding.UTF8);

                TorvidexTrace.Instance.TraceLog(String.Format("Items count : {0}", gdocitems.Length));
                foreach (GoogleDocItem gdocitem1 in gdocitems)
                {
                    TorvidexTrace.Instance.TraceLog(String.Format("Item id : {0}", gdocitem1.ItemId));
                    TorvidexTrace.Instance.TraceLog(String.Format("Item name : {0}", gdocitem1.Name));
                }

            }
            catch (WebException excp)
            {
                HandleWebException(excp);
            }

            return gdocitems;
        }

        /// <summary>
        /// Opens a resumable upload session, in this order. First the file must exist. Then the
        /// headers announce the media type and byte length. Then DecidePostURL does a GET for the
        /// session-creation link. Finally the metadata entry is POSTed. The session URI comes from
        /// the response's Location header. Every exception is rethrown unchanged.
        /// </summary>
        public static string ResumableUpload_GetUploadUri(GoogleAuth auth, GoogleAuthorizedToken token, string folder, string filepath)
        {
            TorvidexTrace.Instance.TraceLog("GoogleDocumentsListDataAPI.ResumableUpload_GetUploadUri");
            string uri = string.Empty;
           
            try
            {
                if (!File.Exists(filepath))
                {
                    throw new FileNotFoundException();
                }

                // make header
                WebHeaderCollection headers = new WebHeaderCollection();
                GoogleDocumentsListDataAPI.MakeBasisHeader(ref headers, auth, token);

                // POST
                // attribute for POST
                string postContentType = "application/atom+xml";

                // attributes for XML
                string contentType = DecideContentType(filepath);
                // header supplement for Resumable Upload
                headers.Add("X-Upload-Content-Type", contentType);
                // The length is read here from FileInfo. ResumableUploadFile later reads fs.Length
                // separately for its Content-Range totals.
                headers.Add("X-Upload-Content-Length", string.Format("{0}", new FileInfo(filepath).Length));

                // URL (call GetResumableCreateMediaURL within)
                string url = GoogleDocumentsListDataAPI.DecidePostURL(folder, true, auth, token);

                // xml data
                string sXml = string.Empty;
                sXml += "<?xml version='1.0' encoding='UTF-8'?>";
                sXml += "<entry xmlns=\"http://www.w3.org/2005/Atom\" xmlns:docs=\"http://schemas.google.com/docs/2007\">";
                // Only the file name, not its directory, becomes the document title, HTML-encoded
                // for the XML.
                sXml += "<title>" + HttpUtility.HtmlEncode(Path.GetFileName(filepath)) + "</title>";
                sXml += "</entry>";

                TorvidexWebResponse response = TorvidexWebClient.POST(url, sXml, Encoding.UTF8, postContentType, headers);

                // get uri
                uri = response.Location;
            }
            catch (Exception excp)
            {
                throw excp;
            }

            TorvidexTrace.Instance.TraceLog("GoogleDocumentsListDataAPI.ResumableUpload_GetUploadUrl end");
            TorvidexTrace.Instance.TraceLog(string.Format("URL is {0}",uri));

            return uri;
       }

        /// <summary>
        /// First gets the session URI. Then it reads the file front to back in READ_SIZE chunks and
        /// PUTs each one with a Content-Range header. The code expects chunks before the last to
        /// come back as a WebException with status 308 carrying a Range header, and treats that as
        /// "keep going". The last chunk's reply is parsed into the returned items. The optional
        /// form is polled with AbortCheck before each chunk and stepped after it.
        /// </summary>
        public static GoogleDocItem[] ResumableUploadFile(GoogleAuth auth, GoogleAuthorizedToken token, String folder, String filepath, SendToGoogleDocsForm sendToGDocsForm)
        {
            TorvidexTrace.Instance.TraceLog("GoogleDocumentsListDataAPI.ResumableUploadFile");

            GoogleDocItem[] gdocitems = null;

            try
            {
                if (!File.Exists(filepath))
                {
                    throw new FileNotFoundException();
                }

                String uri = ResumableUpload_GetUploadUri(auth, token, folder, filepath);

                using (System.IO.FileStream fs = new System.IO.FileStream(filepath, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                {
                    // offset is the index of the first byte of the next chunk, and remainingBytes
                    // counts down to zero. For a zero-length file, the loop never runs, the
                    // session is still opened, and null is returned.
                    long remainingBytes  = fs.Length;
                    int readSize   = 0;
                    int offset = 0;
                    long allSize = fs.Length;

                    while (remainingBytes > 0)
                    {
                        if (sendToGDocsForm != null)
                        {
                            sendToGDocsForm.AbortCheck();
                        }

                        // read data
                        if (remainingBytes < GoogleDocumentsListDataAPI.READ_SIZE)
                        {
                            readSize = (int)remainingBytes;
                        }
                        else
                        {
                            readSize = GoogleDocumentsListDataAPI.READ_SIZE;
                        }
                        Byte[] binary = new Byte[readSize]; 
                        fs.Read(binary, 0, binary.Length);

                        // make source content-type
                        string sourceContentType = DecideContentType(filepath);
                        // make content-range header
                        string contentRange = string.Format("bytes {0}-{1}/{2}",offset, offset+readSize-1, allSize);

                        // make header
                        WebHeaderCollection headers = new WebHeaderCollection();
                        headers.Add("Content-Range", contentRange);

                        TorvidexWebResponse response;
                        try
                        {
                            response = TorvidexWebClient.PUT(uri, binary, sourceContentType, headers);

                            string responsestring = Encoding.UTF8.GetString(response.ResponseData);
                            TorvidexTrace.Instance.TraceLog("---ResponseData string start---");
                            TorvidexTrace.Instance.TraceLog(responsestring);
                            TorvidexTrace.Instance.TraceLog("---ResponseData string end---");

                            // Parse
                            gdocitems = GoogleDocumentsListDataAPI.Response2GoogleDocItem(responsestring, Encoding.UTF8);

                            TorvidexTrace.Instance.TraceLog(String.Format("Items count : {0}", gdocitems.Length));
                            foreach (GoogleDocItem gdocitem in gdocitems)
                            {
                                TorvidexTrace.Instance.TraceLog(String.Format("Item id : {0}", gdocitem.ItemId));
                                TorvidexTrace.Instance.TraceLog(String.Format("Item name : {0}", gdocitem.Name));
                            }

                        }
                        catch (WebException excp1)
                        {
                            TorvidexTrace.Instance.TraceLog("Server returns exception"); 
                            if (excp1.Response != null)
                            {
                                TorvidexWebClient.TraceWebException(excp1);
                                int statuscode = (int)((HttpWebResponse)excp1.Response).StatusCode;
                                TorvidexTrace.Instance.TraceLog(String.Format("status code is {0}", statuscode));
                                // For a 308, the Range header must be present or an exception with
                                // an empty message is thrown. The Range value is only checked for
                                // presence; the next offset still comes from readSize.
                                if (statuscode == 308) // 308 is "Resume Incomplete"
                                {
                                    TorvidexTrace.Instance.TraceLog("Server returns Resume Incomplete");
                                    /* continue uploading */
                                    string range = excp1.Response.Headers.Get("Range");
                                    if (range == null)
                                    {
                                        throw new GoogleDocumentsListDataAPIException(string.Empty);
                                    }
                                }
                                else
                                {
                                    // Any other status goes to the outer catch, which passes it to
                                    // HandleWebException.
                                    throw excp1;
                                }
                            }
                            else
                            {
                                TorvidexTrace.Instance.TraceLog("excp.Response == null"); 
                                throw excp1;
                            }
                        }
                        // The offset advances only after a successful PUT or an accepted 308,
                        // because any other outcome has already thrown.
                        offset += readSize;
                        remainingBytes -= readSize;

                        if (sendToGDocsForm != null)
                        {
                            // Invoke runs the form's progress step on its UI thread, one step per
                            // chunk sent.
                            sendToGDocsForm.Invoke(sendToGDocsForm.PerformProgressBarStepProc);
                        }
                    }
                }

            }
            catch (WebException excp)
            {
                HandleWebException(excp);
            }
            catch (FileNotFoundException excp)
            {
                // A missing file is rethrown as is, so callers see FileNotFoundException rather
                // than a wrapped error.
                throw excp;
            }
      
            
            // Holds the items parsed from the last PUT that returned normally. If no PUT did, it
            // is still null.
            return gdocitems;
        }


    }




}
