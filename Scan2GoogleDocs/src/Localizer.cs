/*
 * Translates English interface strings into the current locale using plain-text sources loaded
 * from files. FindSearchKey scans the lines of each source before its first blank line for one
 * that starts with the numeric Locale, and takes the text after '=' as the search key. Loc then
 * finds the block that starts with "English=<text>" and returns the value of the line in that
 * block that begins with the key. Setting Locale and adding a source both recompute the key, so
 * they can be done in either order before Loc is called. A single shared instance is reached
 * through Instance.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Scan2GoogleDocs
{
    public class Localizer
    {
        /// <summary>
        /// Windows locale identifiers: the low ten bits hold the primary language and the bits
        /// above them the sublanguage, which is why GetStandardLCID and CountryCode mask with
        /// 0x3FF.
        /// </summary>
        public enum LCID
        {
            #region Locale
            Arabic_SaudiArabia = 0x0401,
            Arabic_Iraq = 0x0801,
            Arabic_Egypt = 0x0C01,
            Arabic_Libya = 0x1001,
            Arabic_Algeria = 0x1401,
            Arabic_Morocco = 0x1801,
            Arabic_Tunisia = 0x1C01,
            Arabic_Oman = 0x2001,
            Arabic_Yemen = 0x2401,
            Arabic_Syria = 0x2801,
            Arabic_Jordan = 0x2C01,
            Arabic_Lebanon = 0x3001,
            Arabic_Kuwait = 0x3401,
            Arabic_UAE = 0x3801,
            Arabic_Bahrain = 0x3C01,
            Arabic_Qatar = 0x4001,
            Bulgarian = 0x0402,
            Catalan = 0x0403,
            Chinese_Taiwan = 0x0404,
            Chinese_PRC = 0x0804,
            Chinese_HongKong = 0x0C04,
            Chinese_Singapore = 0x1004,
            Czech = 0x0405,
            Danish = 0x0406,
            German_Standard = 0x0407,
            German_Swiss = 0x0807,
            German_Austrian = 0x0C07,
            German_Luxembourg = 0x1007,
            German_Liechtenstein = 0x1407,
            Greek = 0x0408,
            English_UnitedStates = 0x0409,
            English_UnitedKingdom = 0x0809,
            English_Australian = 0x0C09,
            English_Canadian = 0x1009,
            English_NewZealand = 0x1409,
            English_Ireland = 0x1809,
            English_SouthAfrica = 0x1C09,
            English_Jamaica = 0x2009,
            English_Caribbean = 0x2409,
            English_Belize = 0x2809,
            English_Trinidad = 0x2C09,
            Spanish_TraditionalSort = 0x040A,
            Spanish_Mexican = 0x080A,
            Spanish_ModernSort = 0x0C0A,
            Spanish_Guatemala = 0x100A,
            Spanish_CostaRica = 0x140A,
            Spanish_Panama = 0x180A,
            Spanish_DominicanRepublic = 0x1C0A,
            Spanish_Venezuela = 0x200A,
            Spanish_Colombia = 0x240A,
            Spanish_Peru = 0x280A,
            Spanish_Argentina = 0x2C0A,
            Spanish_Ecuador = 0x300A,
            Spanish_Chile = 0x340A,
            Spanish_Uruguay = 0x380A,
            Spanish_Paraguay = 0x3C0A,
            Spanish_Bolivia = 0x400A,
            Spanish_ElSalvador = 0x440A,
            Spanish_Honduras = 0x480A,
            Spanish_Nicaragua = 0x4C0A,
            Spanish_PuertoRico = 0x500A,
            Finnish = 0x040B,
            French_Standard = 0x040C,
            French_Belgian = 0x080C,
            French_Canadian = 0x0C0C,
            French_Swiss = 0x100C,
            French_Luxembourg = 0x140C,
            Hebrew = 0x040D,
            Hungarian = 0x040E,
            Icelandic = 0x040F,
            Italian_Standard = 0x0410,
            Italian_Swiss = 0x0810,
            Japanese = 0x0411,
            Korean = 0x0412,
            Korean_Johab = 0x0812,
            Dutch_Standard = 0x0413,
            Dutch_Belgian = 0x0813,
            Norwegian_Bokmal = 0x0414,
            Norwegian_Nynorsk = 0x0814,
            Polish = 0x0415,
            Portuguese_Brazil = 0x0416,
            Portuguese_Portugal = 0x0816,
            Romanian = 0x0418,
            Russian = 0x0419,
            Croatian = 0x041A,
            Serbian_Latin = 0x081A,
            Serbian_Cyrillic = 0x0C1A,
            Slovak = 0x041B,
            Albanian = 0x041C,
            Swedish = 0x041D,
            Swedish_Finland = 0x081D,
            Thai = 0x041E,
            Turkish = 0x041F,
            Indonesian = 0x0421,
            Ukrainian = 0x0422,
            Belarusian = 0x0423,
            Slovenian = 0x0424,
            Estonian = 0x0425,
            Latvian = 0x0426,
            Lithuanian = 0x0427,
            Farsi = 0x0429,
            Vietnamese = 0x042A,
            Basque = 0x042D,
            Afrikaans = 0x0436,
            Faeroese = 0x0438
            #endregion
        }

        /// <summary>
        /// Created on first access to Instance; the constructor is private, so this is the only
        /// instance.
        /// </summary>
        static Localizer _theLoc;

        public static Localizer Instance 
        {
            get
            {
                if (_theLoc == null)
                {
                    _theLoc = new Localizer();
                }
                return _theLoc;
            }
        }

        public string FontStyle
        {
            get
            {
                // The font is itself a translatable entry whose translated value is expected in
                // the form "name/size", so a locale can change both font and size. For example,
                // "Name/10" gives FontStyle "Name" and FontSize 10. Any value that does not split
                // into exactly two parts falls back to "MS Sans Serif".
                string str = Instance.Loc("MS Sans Serif/8");
                string[] params2 = str.Split('/');
                if (params2.Length == 2)
                {
                    return params2[0];
                }
                return "MS Sans Serif";
            }
        }

        public int FontSize
        {
            get 
            {
                string str = Instance.Loc("MS Sans Serif/8");
                string[] params2 = str.Split('/');
                if (params2.Length == 2)
                {
                    // int.Parse throws a FormatException if the translated size part is not an
                    // integer, for example "Name/large".
                    return int.Parse(params2[1]);
                }
                return 8;
            }
        }

        /// <summary>
        /// Maps any locale of ten listed languages to one fixed locale of that language by
        /// comparing only the primary language bits. For example, English_UnitedKingdom 0x0809
        /// &amp; 0x3FF = 0x09, so it returns English_UnitedStates (0x0409). 0x0411 gives 0x11,
        /// which is not listed, so 0x0411 is returned unchanged.
        /// </summary>
        public static int GetStandardLCID(int lcid)
        {
            int retLCID = lcid;
            int langID = (lcid & 0x3FF);
            if (langID == 0x09)
            {
                retLCID = (int)LCID.English_UnitedStates;
            } 
            else if (langID == 0x13)
            {
                retLCID = (int)LCID.Dutch_Standard;
            }
            else if (langID == 0x10)
            {
                retLCID = (int)LCID.Italian_Standard;
            }
            else if (langID == 0x07)
            {
                retLCID = (int)LCID.German_Standard;
            }
            else if (langID == 0x0C)
            {
                retLCID = (int)LCID.French_Standard;
            }
            else if (langID == 0x0A)
            {
                retLCID = (int)LCID.Spanish_TraditionalSort;
            }
            else if (langID == 0x1D)
            {
                retLCID = (int)LCID.Swedish;
            }
            else if (langID == 0x16)
            {
                retLCID = (int)LCID.Portuguese_Brazil;
            }
            else if (langID == 0x12)
            {
                retLCID = (int)LCID.Korean;
            }
            else if (langID == 0x18)
            {
                retLCID = (int)LCID.Romanian;
            }
            return retLCID;
        }

        /// <summary>
        /// Derives a code from the primary language of Locale alone, except for Chinese, where the
        /// full value decides. Chinese_Taiwan gives "Tra" and Chinese_PRC gives "Sim", while other
        /// Chinese locales such as 0x0C04 fall through to "EN", as does any unlisted language.
        /// </summary>
        public string CountryCode
        {
            get
            {
                int lcidWl = (this._Locale & 0x3FF);
                switch (lcidWl)
                {
                    case 0x11:
                        // Japanese
                        return "JP";
                    case 0x19:
                        // Russian
                        return "RU";
                    case 0x12:
                        // Korean
                        return "KR";
                    case 0x09:
                        // English
                        return "EN";
                    case 0x13:
                        // Dutch
                        return "DU";
                    case 0x10:
                        // Italian
                        return "IT";
                    case 0x07:
                        // German
                        return "GE";
                    case 0x0C:
                        // French
                        return "FR";
                    case 0x0a:
                        // Spanish
                        return "SP";
                    case 0x04:
                        // Chinese
                        if (this.Locale == (int)LCID.Chinese_Taiwan)
                        {
                            return "Tra";
                        }
                        else if (this.Locale == (int)LCID.Chinese_PRC)
                        {
                            return "Sim";
                        }
                        return "EN";
                    default:
                        return "EN";
                }
            }
        }

        int _Locale;
        public int Locale
        {
            get { return _Locale; }
            set 
            { 
                _Locale = value;
                // Recomputing here makes Loc use the new locale at once. Before any assignment
                // _Locale is 0, so the key search looks for lines starting with "0".
                FindSearchKey();
            }
        }

        string _SearchKey = string.Empty;
        /// <summary>
        /// Each entry is the whole text of one loaded file. Order matters, because FindSearchKey
        /// takes the first source that lists the locale.
        /// </summary>
        List<string> _LocSourceList = new List<string>();
        
        private Localizer()
        {
            
        }

        /// <summary>
        /// A missing path is ignored silently, and adding the same path twice stores its text
        /// twice. FileShare.ReadWrite lets the file be read while another process has it open for
        /// writing. The whole file is read as one string before the key is recomputed, so the new
        /// source can supply the key.
        /// </summary>
        public void AddLocalizeSrc(string filepath)
        {
            if (!File.Exists(filepath))
            {
                return;
            }

            using (FileStream fs = new FileStream(filepath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                using (StreamReader sr = new StreamReader(fs))
                {
                    string all = sr.ReadToEnd();
                    _LocSourceList.Add(all);
                }
            }
            FindSearchKey();
        }

        /// <summary>
        /// Only the sources are dropped; _SearchKey keeps its old value until Locale is set or a
        /// source is added. With no sources, Loc returns its input (after the ~ cut) anyway.
        /// </summary>
        public void ClearLocalizeSrc()
        {
            _LocSourceList.Clear();
        }

        /// <summary>
        /// Stops scanning a source at its first empty line, so the locale lines must come before
        /// any blank line. The locale is matched as a decimal text prefix, so Locale 1041 matches a
        /// line starting "1041". The key is whatever follows the first '=', or the whole line if
        /// there is none, because IndexOf returns -1 and the substring then starts at 0. If no
        /// source matches, the key becomes empty and Loc returns its input apart from the ~ cut.
        /// </summary>
        public void FindSearchKey()
        {
            foreach (string s in _LocSourceList)
            {
                StringReader reader = new StringReader(s);
                try
                {
                    while (reader.Peek() > -1)
                    {
                        string linestr = reader.ReadLine();
                        if (linestr == string.Empty)
                        {
                            break;
                        }
                        if ( linestr.StartsWith( _Locale.ToString() ) )
                        {
                            _SearchKey = linestr.Substring(linestr.IndexOf('=') + 1);
                            return;
                        }
                    }
                }
                finally
                {
                    if (reader != null)
                    {
                        reader.Dispose();
                    }
                }
            }
            _SearchKey = string.Empty;
        }

        /// <summary>
        /// Without a search key, or without a matching entry, str comes back untranslated, still
        /// subject to the ~ cut. Lines starting with ':' are skipped everywhere. A block starts at
        /// the exact line "English=" + str and ends at the next empty line, and the first line in
        /// it that starts with the key supplies the text after its first '='. Every source is
        /// searched, so a match in a later source replaces one found in an earlier source.
        /// </summary>
        public string Loc(string str)
        {
            string input = str;
            if (_SearchKey != string.Empty)
            {
                string head = "English=" + str;
                foreach (string s in _LocSourceList)
                {
                    StringReader reader = new StringReader(s);
                    try
                    {
                        bool bFoundtop = false;
                        string line;
                        while (reader.Peek() > -1)
                        {
                            line = reader.ReadLine();

                            if (line.StartsWith(":"))
                            {
                                continue;
                            }

                            if (!bFoundtop)
                            {
                                // This is an exact, case-sensitive comparison, so extra leading or
                                // trailing spaces in the source line or in str prevent a match.
                                if (line == head)
                                {
                                    bFoundtop = true;
                                }
                            }
                            else
                            {
                                if (line == string.Empty)
                                {
                                    break;
                                }
                                if (line.StartsWith(_SearchKey))
                                {
                                    input = line.Substring(line.IndexOf('=') + 1);
                                    break;
                                }
                            }
                        }
                    }
                    finally
                    {
                        if (reader != null)
                        {
                            reader.Dispose();
                        }
                    }
                }
            }

            // cut the path hint.
            if (input.Contains("~"))
            {
                // Cuts at the last '~', so "a~b~c" becomes "a~b". This runs whether or not a
                // translation was found.
                input = input.Substring(0, input.LastIndexOf('~'));
            }

            return input;
        }
    }
}
