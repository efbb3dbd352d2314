/*
 * Keeps a list of saved Google account settings and reads and writes it as an XML file of user
 * elements under a users root. Each user's fields are stored as attributes, and the password goes
 * through StringCrypto, so it only reads back for the same Windows user. Load and LoadUsers parse
 * the file the same way, into _Users or into a caller's list. Save writes _Users out, and Append
 * merges two files by user ID and saves the result over the destination.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;

namespace Scan2GoogleDocs
{
    /// <summary>
    /// The constants and _Users are protected, so derived types share the same XML layout and
    /// collection.
    /// </summary>
    public class GoogleDocUserDataBase
    {
        // ユーザ情報XMLのキー
        protected const string XML_PROP_ACCOUNT = "Account";
        /// <summary>
        /// Holds the Base64 of a password protected for the current user.
        /// </summary>
        protected const string XML_PROP_PASSWORD = "Password";
        /// <summary>
        /// These attribute names must match between Save and the two readers. Unknown attributes
        /// are ignored on load, so renaming one silently drops that field from files written
        /// earlier.
        /// </summary>
        protected const string XML_PROP_TARG_ID = "Target_Id";
        protected const string XML_PROP_TARG_NAME = "Target_Name";
        protected const string XML_PROP_ID = "ID";
        protected const string XML_ELEM_USERS = "users";
        protected const string XML_ELEM_USER = "user";
        protected const string XML_PROP_ADDSTAR = "AddStar";

        /// <summary>
        /// Load appends to this list without clearing it, so loading twice duplicates users; Append
        /// replaces its contents.
        /// </summary>
        protected List<GoogleDocUser> _Users = new List<GoogleDocUser>();
        // ユーザ情報オブジェクトのコレクション
        public List<GoogleDocUser> Users
        {
            get { return _Users; }
        }

        // ユーザIDからユーザ情報オブジェクトを取得
        public GoogleDocUser FindUser(string id)
        {
            // Searches by Id in list order, so the first match wins if IDs repeat. A missing ID
            // throws ArgumentException instead of returning null.
            foreach (GoogleDocUser u in Users)
            {
                if (u.Id == id)
                {
                    TorvidexTrace.Instance.TraceLog("GoogleDocUserDataBase FindUser succeeded");
                    u.Trace();
                    return u;
                }
            }
            throw new System.ArgumentException();
        }

        // ユーザ情報XMLを保存し、ユーザ追加、編集
        public void Save(string path)
        {
            TorvidexTrace.Instance.TraceLog(string.Format("GoogleDocUserDataBase save start, path:{0}", path));

            // The writer overwrites the file at path. The using block closes it even when an
            // exception escapes midway, and the file then holds only what was written before the
            // exception.
            using (XmlTextWriter writer = new XmlTextWriter(path, Encoding.UTF8))
            {
                writer.Formatting = Formatting.Indented;
                writer.WriteStartDocument();

                writer.WriteStartElement(XML_ELEM_USERS);

                foreach (GoogleDocUser u in _Users)
                {
                    TorvidexTrace.Instance.TraceLog(string.Format("Save user {0}...", u.Account));

                    string account = u.Account;
                    // Protected for the current user; a later run decrypts it with DecryptString.
                    string password = StringCrypto.EncryptString(u.Password);
                    string targetid = u.TargetCollectionId;
                    string targetname = u.TargetCollectionName;
                    string id = u.Id;
                    Boolean AddStar = u.AddStar;


                    writer.WriteStartElement(XML_ELEM_USER);
                    writer.WriteAttributeString(XML_PROP_ACCOUNT, account);
                    writer.WriteAttributeString(XML_PROP_PASSWORD, password);
                    writer.WriteAttributeString(XML_PROP_TARG_ID, targetid);
                    writer.WriteAttributeString(XML_PROP_TARG_NAME, targetname);
                    writer.WriteAttributeString(XML_PROP_ID, id);
                    // Boolean.ToString writes True or False, which bool.Parse in the readers
                    // accepts.
                    writer.WriteAttributeString(XML_PROP_ADDSTAR, AddStar.ToString());
                    writer.WriteEndElement();
                }

                writer.WriteEndElement();
                writer.WriteEndDocument();
            }
            TorvidexTrace.Instance.TraceLog(string.Format("GoogleDocUserDataBase save end."));
        }

        // xmlファイルからユーザ情報を読み込んで、コレクションを返す
        public void LoadUsers(string path, List<GoogleDocUser> Users)
        {
            using (XmlTextReader reader = new XmlTextReader(path))
            {
                // A null resolver keeps the reader from fetching external resources, such as a
                // DTD, while it parses.
                reader.XmlResolver = null;

                while (reader.Read())
                {
                    // ユーザ情報要素を探す
                    if (reader.NodeType == XmlNodeType.Element && reader.LocalName.Equals(XML_ELEM_USER))
                    {
                        string account = string.Empty;
                        string passwd = string.Empty;
                        string targ_id = string.Empty;
                        string targ_name = string.Empty;
                        string id = string.Empty;
                        Boolean AddStar = false;
                        // 要素の属性を確認する
                        for (int i = 0; i < reader.AttributeCount; i++)
                        {
                            // MoveToAttribute leaves the reader on an attribute. The next Read
                            // continues after the element, so the outer loop over elements is
                            // unaffected.
                            reader.MoveToAttribute(i);
                            switch (reader.Name)
                            {
                                case XML_PROP_ACCOUNT: account = reader.Value; break;
                                case XML_PROP_PASSWORD: passwd = reader.Value; break;
                                case XML_PROP_TARG_ID: targ_id = reader.Value; break;
                                case XML_PROP_TARG_NAME: targ_name = reader.Value; break;
                                case XML_PROP_ID: id = reader.Value; break;
                                // bool.Parse throws FormatException on any value other than true
                                // or false, in any letter case. The exception ends the whole load,
                                // and users already added stay in the list.
                                case XML_PROP_ADDSTAR: AddStar = bool.Parse(reader.Value); break;
                            }
                        }
                        GoogleDocUser gdu = new GoogleDocUser();
                        gdu.Account = account;
                        // Throws CryptographicException when the attribute is missing, because an empty
                        // string is not valid input for the password decryption.
                        gdu.Password = StringCrypto.DecryptString(passwd);
                        gdu.SetTarget(targ_id, targ_name);
                        gdu.Id = id;
                        gdu.AddStar = AddStar;

                        // Adds to the caller's list, not to _Users, so Append can read two files
                        // without touching the stored collection.
                        Users.Add(gdu);
                    }
                }
            }
        }

        // 現在のユーザーを末尾に追加して保存
        public void Append(string src, string dst)
        {
            // 保存先のユーザー情報
            List<GoogleDocUser> DstUsers = new List<GoogleDocUser>();
            // Both files must exist and decrypt for the current user. _Users is changed only after
            // both loads, so an exception from either one leaves it untouched.
            LoadUsers(dst, DstUsers);

            // 置き換え元のユーザー情報
            List<GoogleDocUser> SrcUsers = new List<GoogleDocUser>();
            LoadUsers(src, SrcUsers);

            // 末尾追加
            //  移行先と移行元のユーザーが同名ならばユーザーの情報を置き換える
            // そうでなければ移行元のユーザーの末尾に追加する
            foreach (GoogleDocUser DstUser in DstUsers)
            {
                bool bExist = false;

                // IDs are compared exactly. A destination user whose ID is found among the source
                // users is dropped, so the source version replaces it.
                foreach (GoogleDocUser SrcUser in SrcUsers)
                {
                    if (DstUser.Id.Equals(SrcUser.Id))
                    {
                        bExist = true;
                        break;
                    }
                }

                if (!bExist)
                {
                    // Destination-only users go after all source users, in destination order. For
                    // example, source [A,B] and destination [B,C] give [A,B,C], with B taken from
                    // the source.
                    SrcUsers.Add(DstUser);
                }
            }

            _Users.Clear();
            foreach (GoogleDocUser user in SrcUsers)
            {
                _Users.Add(user);
            }

            // Save overwrites dst with the merged list; src is only read.
            Save(dst);
        }

        // ユーザ情報を保持したXMLを読み込み、オブジェクトのコレクションに変換
        public void Load(string path)
        {
            // Uses the same parsing as LoadUsers, but the users go straight into _Users.
            using (XmlTextReader reader = new XmlTextReader(path))
            {
                reader.XmlResolver = null;

                while (reader.Read())
                {
                    // ユーザ情報要素を探す
                    if (reader.NodeType == XmlNodeType.Element && reader.LocalName.Equals(XML_ELEM_USER))
                    {
                        string account = string.Empty;
                        string passwd = string.Empty;
                        string targ_id = string.Empty;
                        string targ_name = string.Empty;
                        string id = string.Empty;
                        Boolean AddStar = false;

                        // 要素の属性を確認する
                        for (int i = 0; i < reader.AttributeCount; i++)
                        {
                            reader.MoveToAttribute(i);
                            switch (reader.Name)
                            {
                                case XML_PROP_ACCOUNT: account = reader.Value; break;
                                case XML_PROP_PASSWORD: passwd = reader.Value; break;
                                case XML_PROP_TARG_ID: targ_id = reader.Value; break;
                                case XML_PROP_TARG_NAME: targ_name = reader.Value; break;
                                case XML_PROP_ID: id = reader.Value;break;
                                case XML_PROP_ADDSTAR: AddStar = bool.Parse(reader.Value); break;
                            }
                        }

                        GoogleDocUser gdu = new GoogleDocUser();
                        gdu.Account = account;
                        gdu.Password = StringCrypto.DecryptString(passwd);
                        gdu.SetTarget(targ_id, targ_name);
                        gdu.Id = id;
                        gdu.AddStar = AddStar;

                        _Users.Add(gdu);
                    }
                }
            }
        }
    }
}
