/*
 * Sends HTTP requests and collects their replies into TorvidexWebResponse objects. Each public
 * verb method creates an HttpWebRequest, copies the caller's extra headers, sets ContentLength
 * where there is a body and traces the request. It then writes the body through the request stream
 * and only afterwards calls GetResponse, which reads the whole reply body into memory together
 * with its content type and any Location header. Error replies surface as a WebException from
 * GetResponse, and GetResponseFromException turns such an exception's response into the same
 * result type. Every step is logged through TorvidexTrace.
 */
using System;
using System.Linq;
using System.Text;
using System.Net;
using System.IO;

namespace Scan2GoogleDocs
{
    // Classes for supporting communication with Web(http).
    public class TorvidexWebResponse
    {
        /// <summary>
        /// Must not be null before ReadResponseStream runs, because it appends. Both builders in
        /// TorvidexWebClient start it as an empty array.
        /// </summary>
        protected byte[] _ResponseData;
        public byte[] ResponseData
        {
            get { return _ResponseData; }
            set { _ResponseData = value; }
        }

        protected string _ContentType = string.Empty;
        public string ContentType
        {
            get { return _ContentType; }
            set { _ContentType = value; }
        }

        /// <summary>
        /// Filled by GetResponse from a Location header, and stays empty if the reply has none.
        /// GetResponseFromException never sets it.
        /// </summary>
        protected string _Location = string.Empty;
        public string Location
        {
            get { return _Location; }
            set { _Location = value; }
        }
    }

    public class TorvidexWebClient
    {
        /// <summary>
        /// Copies each header by index. Get(key) returns all values for that name joined with
        /// commas, so a repeated name is added once with the combined value. Headers that
        /// HttpWebRequest restricts, such as Content-Type or Content-Length, make Headers.Add
        /// throw, so those go through the method parameters instead.
        /// </summary>
        protected static void AddHeaders(ref HttpWebRequest request, WebHeaderCollection headers)
        {
            if (headers == null)
            {
                return;
            }

            for (int i = 0; i < headers.Count; i++ )
            {
                string key = headers.GetKey(i);
                string value = headers.Get(key);

                request.Headers.Add(key, value);
            }
        }

        /// <summary>
        /// Reads up to 1024 bytes at a time and appends only the bytes actually read, so a
        /// 2500-byte body might arrive as 1024, 1024 and 452. Each append builds a new array
        /// holding everything read so far, and the loop ends when Read returns 0.
        /// </summary>
        protected static void ReadResponseStream(Stream st, TorvidexWebResponse webres)
        {
            byte[] buffer = new byte[1024];
            int readsize = 0;
            while ((readsize = st.Read(buffer, 0, 1024) ) > 0)
            {
                byte[] cur = new byte[readsize];
                Array.Copy(buffer, cur, readsize);
                webres.ResponseData = webres.ResponseData.Concat(cur).ToArray();
            }
        }

        protected static void TraceWebResponse(HttpWebResponse response)
        {
            TorvidexTrace.Instance.TraceLog("---HttpWebResponse---");
            TorvidexTrace.Instance.TraceLog(string.Format("Server : {0}", response.Server));
            TorvidexTrace.Instance.TraceLog(string.Format("ResponseUri : {0}", response.ResponseUri));
            TorvidexTrace.Instance.TraceLog(string.Format("StatusCode : {0}", response.StatusCode));
            TorvidexTrace.Instance.TraceLog(string.Format("ProtocolVersion : {0}", response.ProtocolVersion));
            TorvidexTrace.Instance.TraceLog(string.Format("StatusDescription : {0}", response.StatusDescription));
            TorvidexTrace.Instance.TraceLog(string.Format("ContentType : {0}", response.ContentType));
            TorvidexTrace.Instance.TraceLog(string.Format("ContentLength : {0}", response.ContentLength));
            TorvidexTrace.Instance.TraceLog(string.Format("CharacterSet : {0}", response.CharacterSet));
            TorvidexTrace.Instance.TraceLog(string.Format("ContentEncoding : {0}", response.ContentEncoding));
            TorvidexTrace.Instance.TraceLog(string.Format("IsFromCache : {0}", response.IsFromCache));
            // Mono does not implement IsMutuallyAuthenticated (it throws), so it is traced on other runtimes only.
            if (Type.GetType("Mono.Runtime") == null) TorvidexTrace.Instance.TraceLog(string.Format("IsMutuallyAuthenticated : {0}", response.IsMutuallyAuthenticated));

            for (int i = 0; i < response.Headers.Count; i++)
            {
                string key = response.Headers.GetKey(i);
                string value = response.Headers.Get(key);
                TorvidexTrace.Instance.TraceLog(string.Format("Header<{0}> : {1}", key, value));
            }
        }

        /// <summary>
        /// Must run after any body has been written and its request stream closed.
        /// request.GetResponse throws a WebException for error statuses and network failures, and
        /// in that case no result is returned.
        /// </summary>
        protected static TorvidexWebResponse GetResponse(ref HttpWebRequest request)
        {
            TorvidexWebResponse webres = new TorvidexWebResponse();
            // ReadResponseStream appends to this array, so it needs a non-null starting value.
            webres.ResponseData = new byte[0];

            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            {
                TraceWebResponse(response);
                webres.ContentType = response.ContentType;

                for (int i = 0; i < response.Headers.Count; i++)
                {
                    string key = response.Headers.GetKey(i);
                    string value = response.Headers.Get(key);
                    // Header names are compared case-insensitively, so either "location" or
                    // "Location" fills Location.
                    if (key.ToUpperInvariant().Equals("LOCATION"))
                    {
                        webres.Location = value;
                    }
                }                
                using (Stream st = response.GetResponseStream())
                {
                    ReadResponseStream(st, webres);
                }
            }
            return webres;
        }

        /// <summary>
        /// GET sends no body, so ContentLength is left unset, but the content type is still applied
        /// as given.
        /// </summary>
        public static TorvidexWebResponse GET(string url, string contenttype, WebHeaderCollection headers)
        {
            TorvidexTrace.Instance.TraceLog("TorvidexWebClient GET start"); 
            HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(url);
            request.ContentType = contenttype;
            request.Method = "GET";
            AddHeaders(ref request, headers);
            TraceWebRequest(ref request);
            return GetResponse(ref request);
        }

        // Post data to destination.
        protected static void PostData(Stream st, byte[] data)
        {
            // Writes the array in slices of at most 1 MiB, using data.Length - leng as the offset
            // of the next slice. For 2621440 bytes it writes 1048576 at 0, 1048576 at 1048576,
            // then 524288 at 2097152. An empty array writes nothing.
            int leng = data.Length;
            int l = 0;
            while (leng > 0)
            {
                if (leng < 1048576)
                {
                    l = leng;
                }
                else
                {
                    l = 1048576;
                }
                st.Write(data, data.Length - leng, l);
                leng -= l;
            }
        }

        /// <summary>
        /// Disposing the request stream finishes the body, so GetResponse has to come after this.
        /// ContentLength must already be set when GetRequestStream is called.
        /// </summary>
        protected static void PostData(ref HttpWebRequest request, byte[] data)
        {
            using (Stream st = request.GetRequestStream())
            {
                PostData(st, data);
            }
        }

        public static void TraceWebRequest(ref HttpWebRequest request)
        {
            TorvidexTrace.Instance.TraceLog("---HttpWebRequest---");
            TorvidexTrace.Instance.TraceLog(string.Format("Address : {0}", request.Address));
            TorvidexTrace.Instance.TraceLog(string.Format("Method : {0}", request.Method));
            TorvidexTrace.Instance.TraceLog(string.Format("Content Length : {0}", request.ContentLength));
            TorvidexTrace.Instance.TraceLog(string.Format("Content Type : {0}", request.ContentType));
            TorvidexTrace.Instance.TraceLog(string.Format("Connection : {0}", request.Connection));
            TorvidexTrace.Instance.TraceLog(string.Format("ProtocolVersion : {0}", request.ProtocolVersion));

            for ( int i=0; i < request.Headers.Count; i++ )
            {
                string key = request.Headers.GetKey(i);
                string value = request.Headers.Get(key);
                // Only the Authorization value is masked; every other header is logged as is. The
                // null check guards the ToUpperInvariant call.
                if (key != null && key.ToUpperInvariant().Equals("AUTHORIZATION"))
                {
                    value = "(hidden)";
                }
                TorvidexTrace.Instance.TraceLog(string.Format("Header<{0}> : {1}", key, value));
            }
        }

        public static TorvidexWebResponse POST(string url, string poststring, Encoding enc, string contenttype, WebHeaderCollection headers)
        {
            TorvidexTrace.Instance.TraceLog("TorvidexWebClient POST start"); 
            HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(url);
            request.ContentType = contenttype;
            request.Method = "POST";
            AddHeaders(ref request, headers);
            // ContentLength is the encoded byte count, not the character count: "é" is one
            // character but two bytes in UTF-8. It is set before tracing so the trace shows it,
            // and before PostData opens the request stream.
            byte[] data = enc.GetBytes(poststring);
            request.ContentLength = data.Length;
            TraceWebRequest(ref request);
            PostData(ref request, data);
            return GetResponse(ref request);
        }

        /// <summary>
        /// Sends the bytes exactly as given. The string overload below encodes first and otherwise
        /// takes the same steps.
        /// </summary>
        public static TorvidexWebResponse PUT(string url, byte[] data, string contenttype, WebHeaderCollection headers)
        {
            TorvidexTrace.Instance.TraceLog("TorvidexWebClient PUT start"); 
            HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(url);
            request.ContentType = contenttype;
            request.Method = "PUT";
            AddHeaders(ref request, headers);
            request.ContentLength = data.Length;
            TraceWebRequest(ref request);
            PostData(ref request, data);
            return GetResponse(ref request);
        }

        public static TorvidexWebResponse PUT(string url, string putstring, Encoding enc, string contenttype, WebHeaderCollection headers)
        {
            TorvidexTrace.Instance.TraceLog("TorvidexWebClient PUT start"); 
            HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(url);
            request.ContentType = contenttype;
            request.Method = "PUT";
            AddHeaders(ref request, headers);
            byte[] data = enc.GetBytes(putstring);
            request.ContentLength = data.Length;
            TraceWebRequest(ref request);
            PostData(ref request, data);
            return GetResponse(ref request);
        }

        /// <summary>
        /// Streams a file as the body without loading it whole. ContentLength is set to the file
        /// length, and the file is then read in pieces of at most 1 MiB, each sized to what
        /// remains, and passed to PostData. FileMode.Open makes a missing file throw before any
        /// data is sent.
        /// </summary>
        protected static void POSTFILE_ReadAndPostProc(ref HttpWebRequest request, string filepath)
        {
            using (FileStream fsread = new FileStream(filepath, FileMode.Open, FileAccess.Read))
            {
                // Before You can get reqeuststream, Have to call ContentLength.
                request.ContentLength = fsread.Length;

                // Traced here rather than in POSTFILE because ContentLength is known only once the
                // file is open.
                TraceWebRequest(ref request);

                long tmpleng = fsread.Length;
                int l = 1048576;
                int rl = 0;
                using (Stream writeStream = request.GetRequestStream())
                {
                    while ( tmpleng > 0 )
                    {
                        if (tmpleng < l)
                        {
                            rl = (int) tmpleng;
                        }
                        else
                        {
                            rl = l;
                        }
                        byte[] fileData = new byte[rl];

                        fsread.Read(fileData, 0, fileData.Length);                   
                        PostData(writeStream, fileData);
                        tmpleng -= rl;
                    }                          
                }
            }
        }

        public static TorvidexWebResponse POSTFILE(string url, string filepath, string contenttype, WebHeaderCollection headers)
        {
            TorvidexTrace.Instance.TraceLog("TorvidexWebClient POSTFILE start"); 
            HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(url);
            request.ContentType = contenttype;
            request.Method = "POST";
            AddHeaders(ref request, headers);
            
            POSTFILE_ReadAndPostProc(ref request, filepath);
 
            return GetResponse(ref request);
        }

        /// <summary>
        /// Checks each part of the error response for null before logging it, so it can take any
        /// WebException, including one with no response, such as a connection failure.
        /// </summary>
        public static void TraceWebException(WebException excp)
        {
            TorvidexTrace.Instance.TraceLog("---WebException Response---");
            TorvidexTrace.Instance.TraceLog(excp.Message);

            if (excp.Response != null)
            {
                TorvidexTrace.Instance.TraceLog(string.Format("ResponseUri : {0}", excp.Response.ResponseUri != null ? excp.Response.ResponseUri.ToString() : "(null)"));
                TorvidexTrace.Instance.TraceLog(string.Format("ContentType : {0}", excp.Response.ContentType != null ? excp.Response.ContentType : "(null)"));
                TorvidexTrace.Instance.TraceLog(string.Format("ContentLength : {0}", excp.Response.ContentLength));

                if (excp.Response.Headers != null)
                {
                    for (int i = 0; i < excp.Response.Headers.Count; i++)
                    {
                        string key = excp.Response.Headers.GetKey(i);
                        string value = excp.Response.Headers.Get(key);
                        TorvidexTrace.Instance.TraceLog(string.Format("Header<{0}> : {1}", key, value));
                    }
                }
            }
            else
            {
                TorvidexTrace.Instance.TraceLog("excp.Response == null");
            }
        }

        /// <summary>
        /// Requires excp.Response to be non-null, because its ContentType and stream are read
        /// without a check. Protocol errors that carry an HTTP reply meet this. The result holds
        /// the error body and its content type.
        /// </summary>
        public static TorvidexWebResponse GetResponseFromException(WebException excp)
        {
            TraceWebException(excp);
            TorvidexWebResponse webres = new TorvidexWebResponse();
            webres.ContentType = excp.Response.ContentType;
            webres.ResponseData = new byte[0];
            using (Stream readStream = excp.Response.GetResponseStream() )
            {
                ReadResponseStream(readStream, webres);
            }
            return webres;
        }
    }
}
