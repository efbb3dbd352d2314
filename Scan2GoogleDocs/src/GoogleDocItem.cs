/*
 * Wraps one Atom entry from the Google Docs list feed and reads document details out of it. Every
 * property works on the current FeedItem each time it is read. IDs come from the last path segment
 * of the parent links and of the entry id, the etag comes from the attribute extensions, and
 * folder status comes from the id prefix.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel.Syndication;
using System.Xml;

namespace Scan2GoogleDocs
{
    // Google Docsの1つの文書またはフォルダ要素
    //
    // sample
    //  &lt;entry gd:etag='&quot;czcyfiM.&quot;'&gt;
    // 	&lt;id&gt;https://docs.google.com/feeds/document/private/full/document%3A0Bwbiy91rCEOVZDA5OGZkYWUtNDFkNC00Y2NkLWIyZDQtYTAzM2NkMGRiMDY3&lt;/id&gt;
    // 	&lt;updated&gt;2007-11-30T00:32:31.219Z&lt;/updated&gt;
    // 	&lt;title type='text'&gt;My new title&lt;/title&gt;
    // 	&lt;content type='text/html' src='https://docs.google.com/feeds/download/documents/Export?docID=0uvsdbtzu&amp;exportFormat=html'/&gt;
    // 	&lt;link rel='http://schemas.google.com/docs/2007#edit' type='application/atom+xml' href='https://docs.google.com/feeds/entry/full/document%3A0Bwbiy91rCEOVZDA5OGZkYWUtNDFkNC00Y2NkLWIyZDQtYTAzM2NkMGRiMDY3/czcyfiM'/&gt;
    // 	&lt;link rel='alternate' type='text/html' href='http://docs.google.com/pictures?docid=0uvsdbtzu'/&gt;
    // 	&lt;gd:description&gt;Some words about the scans.&lt;/gd:description&gt;
    // &lt;/entry&gt;
    public class GoogleDocItem
    {
        // google custom schemas
        public const string GOOGLE_LISTDOCAPI_SCHEMA_PARENTFOLDER = "http://schemas.google.com/docs/2007#parent";

        // Folder ID (解っている場合)
        public const string GOOGLE_LISTDOCAPI_FOLDER_ID = "https://docs.google.com/feeds/id/folder";

        // メイン要素
        private SyndicationItem _FeedItem = new SyndicationItem();
        
        public GoogleDocItem()
        {
        }

        /// <summary>
        /// Stores the given reference itself, so later changes to that SyndicationItem show through
        /// every property.
        /// </summary>
        public GoogleDocItem(SyndicationItem feeditem)
        {
            _FeedItem = feeditem;
        }

        public int ParentFolderCount
        {
            get
            {
                int cnt = 0;

                foreach (SyndicationLink link in FeedItem.Links)
                {
                    // Uses Contains rather than equality, so any relationship type that includes
                    // the parent schema string counts.
                    if (link.RelationshipType.Contains(GOOGLE_LISTDOCAPI_SCHEMA_PARENTFOLDER))
                    {
                        cnt++;
                    }
                }

                return cnt;
            }
        }
        public List<string> ParentFolderIds
        {
            get
            {
                List<string> folders = new List<string>();

                // With no parent links the list holds one empty string rather than being empty, so
                // callers always get at least one entry.
                if (ParentFolderCount != 0)
                {
                    foreach (SyndicationLink link in FeedItem.Links)
                    {
                        if (link.RelationshipType.Contains(GOOGLE_LISTDOCAPI_SCHEMA_PARENTFOLDER))
                        {
                            // Keeps the text after the last slash of the link URI; for example, a
                            // link ending in /folders/abc yields abc.
                            folders.Add(link.Uri.AbsoluteUri.Substring(link.Uri.AbsoluteUri.LastIndexOf('/') + 1));
                        }
                    }
                }
                else
                {
                    // folderに入っていない場合
                    folders.Add(string.Empty);
                }

                return folders;
            }
        }

        public string ETag
        {
            get
            {
                string etag = string.Empty;
                if (FeedItem.AttributeExtensions != null)
                {
                    foreach (XmlQualifiedName qname in FeedItem.AttributeExtensions.Keys)
                    {
                        // Any attribute whose local name contains ETAG in any letter case matches,
                        // such as gd:etag. If several match, the last one wins; if none match, the
                        // result stays empty.
                        if (qname.Name.ToUpper().Contains("ETAG"))
                        {
                            etag = FeedItem.AttributeExtensions[qname];
                        }
                    }
                }
                return etag;
            }
        }

        // フォルダ判断
        public bool IsFolder
        {
            get
            {
                // An entry counts as a folder when its id contains the folder feed prefix constant
                // anywhere.
                if (FeedItem.Id.Contains(GOOGLE_LISTDOCAPI_FOLDER_ID))
                {
                    return true;
                }
                return false;
            }
        }

        public string ItemId
        {
            get
            {
                string id = FeedItem.Id;
                // Returns the text after the last slash of the id. An id with no slash is returned
                // whole, because LastIndexOf gives -1 and Substring(0) takes everything.
                return id.Substring(id.LastIndexOf('/')+1);
            }
        }
        public SyndicationItem FeedItem
        {
            get { return _FeedItem; }
            set { _FeedItem = value; }
        }
        public string Name
        {
            get
            {
                return FeedItem.Title.Text;
            }
        }
    }
}
