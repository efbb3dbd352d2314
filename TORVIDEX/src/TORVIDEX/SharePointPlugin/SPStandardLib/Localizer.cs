/*
 * Looks up translated UI strings in a text resource loaded from disk, and runs consistency checks
 * over that resource. AddLocalizeSrc keeps the whole file as locSource. SetLocaleID or
 * AddLocalizeSrc then scans its leading header lines for the current locale to derive searchKey.
 * Loc uses that key to pick a translation from the block that begins with "English=" plus the
 * source text. The one object from Instance holds source and key, while localeID is static; each
 * check method rescans locSource on its own and returns a report for a person to read.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace TORVIDEX.SharePointPlugin.SPStandardLib
{
    /// <summary>
    /// Windows locale identifiers. The low 10 bits hold the primary language and the higher bits
    /// the region, so every English value shares 0x09 there and every Spanish value shares 0x0a,
    /// which GetStandardLCID relies on.
    /// </summary>
    public enum LCID
    {
        Arabic_SaudiArabia = 0x0401,
        Arabic_Iraq = 0x0801,
        Arabic_Egypt = 0x0c01,
        Arabic_Libya = 0x1001,
        Arabic_Algeria = 0x1401,
        Arabic_Morocco = 0x1801,
        Arabic_Tunisia = 0x1c01,
        Arabic_Oman = 0x2001,
        Arabic_Yemen = 0x2401,
        Arabic_Syria = 0x2801,
        Arabic_Jordan = 0x2c01,
        Arabic_Lebanon = 0x3001,
        Arabic_Kuwait = 0x3401,
        Arabic_UAE = 0x3801,
        Arabic_Bahrain = 0x3c01,
        Arabic_Qatar = 0x4001,
        Bulgarian = 0x0402,
        Catalan = 0x0403,
        Chinese_Taiwan = 0x0404,
        Chinese_PRC = 0x0804,
        Chinese_HongKong = 0x0c04,
        Chinese_Singapore = 0x1004,
        Czech = 0x0405,
        Danish = 0x0406,
        German_Standard = 0x0407,
        German_Swiss = 0x0807,
        German_Austrian = 0x0c07,
        German_Luxembourg = 0x1007,
        German_Liechtenstein = 0x1407,
        Greek = 0x0408,
        English_UnitedStates = 0x0409,
        English_UnitedKingdom = 0x0809,
        English_Australian = 0x0c09,
        English_Canadian = 0x1009,
        English_NewZealand = 0x1409,
        English_Ireland = 0x1809,
        English_SouthAfrica = 0x1c09,
        English_Jamaica = 0x2009,
        English_Caribbean = 0x2409,
        English_Belize = 0x2809,
        English_Trinidad = 0x2c09,
        Spanish_TraditionalSort = 0x040a,
        Spanish_Mexican = 0x080a,
        Spanish_ModernSort = 0x0c0a,
        Spanish_Guatemala = 0x100a,
        Spanish_CostaRica = 0x140a,
        Spanish_Panama = 0x180a,
        Spanish_DominicanRepublic = 0x1c0a,
        Spanish_Venezuela = 0x200a,
        Spanish_Colombia = 0x240a,
        Spanish_Peru = 0x280a,
        Spanish_Argentina = 0x2c0a,
        Spanish_Ecuador = 0x300a,
        Spanish_Chile = 0x340a,
        Spanish_Uruguay = 0x380a,
        Spanish_Paraguay = 0x3c0a,
        Spanish_Bolivia = 0x400a,
        Spanish_ElSalvador = 0x440a,
        Spanish_Honduras = 0x480a,
        Spanish_Nicaragua = 0x4c0a,
        Spanish_PuertoRico = 0x500a,
        Finnish = 0x040b,
        French_Standard = 0x040c,
        French_Belgian = 0x080c,
        French_Canadian = 0x0c0c,
        French_Swiss = 0x100c,
        French_Luxembourg = 0x140c,
        Hebrew = 0x040d,
        Hungarian = 0x040e,
        Icelandic = 0x040f,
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
        Croatian = 0x041a,
        Serbian_Latin = 0x081a,
        Serbian_Cyrillic = 0x0c1a,
        Slovak = 0x041b,
        Albanian = 0x041c,
        Swedish = 0x041d,
        Swedish_Finland = 0x081d,
        Thai = 0x041e,
        Turkish = 0x041f,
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
        Faeroese = 0x0438,
    }
    /// <summary>
    /// リソースから任意文字列を取得するクラス
    /// </summary>
    public sealed class Localizer
    {
        /// <summary>
        /// Backing store for Instance; null until the first access.
        /// </summary>
        private static Localizer locInstance { get; set; }

        /// <summary>
        /// ローカライズ時に使用する、言語毎のローカライズ先情報
        /// LocFileの翻訳後文字列を取得するために使用されます
        /// </summary>
        private string searchKey { get; set; }

        /// <summary>
        /// ローカライズ元になる、言語定義を含めた翻訳情報文字列
        /// 外部から取得することで、任意のローカライズ文字列を取得することも可能
        /// </summary>
        private string locSource { get; set; }

        /// <summary>
        /// Static, so the chosen locale is shared by the whole process. Its decimal text is the
        /// prefix FindSearchKey looks for, e.g. 1031 for German_Standard (0x0407).
        /// </summary>
        public static int localeID { get; private set; }
        /// <summary>
        /// ローカライズ済み文字列。
        /// </summary>
        public static Localizer Instance
        {
            get
            {
                // 未生成の場合はここで生成する
                if (locInstance == null)
                {
                    // Created on first access; every later access returns the same object, so the
                    // loaded source and search key are shared by all callers.
                    locInstance = new Localizer();
                }

                return locInstance;
            }
        }

        public static string FontStyle
        {
            get
            {
                // The fixed text "MS Sans Serif/8" is looked up like any UI string, so a
                // translation file can give each language its own "face/size" pair. With no source
                // or no match, Loc returns the text itself and the split yields the same defaults.
                string str = Localizer.Instance.Loc("MS Sans Serif/8");
                string[] font = str.Split(new char[] { '/' });
                // Exactly one '/' is required; a translation such as "Tahoma" or "A/B/9" falls
                // back to "MS Sans Serif".
                if (font.Length == 2)
                {
                    return font[0];
                }
                return "MS Sans Serif";
            }
        }

        public static int FontSize
        {
            get
            {
                // Same lookup as FontStyle, so the face and the size always come from one
                // translated string.
                string str = Localizer.Instance.Loc("MS Sans Serif/8");
                string[] font = str.Split(new char[] { '/' });
                if (font.Length == 2)
                {
                    // Int32.Parse throws FormatException when the part after '/' is not an
                    // integer, e.g. "Tahoma/big"; only a wrong part count falls back to 8.
                    return Int32.Parse(font[1]);
                }
                return 8;
            }
        }

        /// <summary>
        /// クラスを共有しない為、プライベート化
        /// </summary>
        private Localizer()
        {
            // Runs when Instance first creates the object, since the constructor is private.
            Localizer.localeID = 0;
            // An empty key makes Loc return its input, minus any '~' suffix, until a header line
            // matches the locale.
            this.searchKey = string.Empty;
            this.locSource = string.Empty;
        }

        /// <summary>
        /// Derives searchKey from the header, meaning the lines before the first empty line of
        /// locSource. The first header line that starts with the decimal localeID wins, and the key
        /// is everything after its first '='. For example, with localeID 1031 the line
        /// "1031=German" gives "German". The match is by prefix only, and a matching line without
        /// '=' makes the whole line the key.
        /// </summary>
        private void FindSearchKey()
        {
            // 読み込んだローカライズファイル
            using (StringReader sr = new StringReader(this.locSource))
            {
                while (sr.Peek() > -1)
                {
                    string line = sr.ReadLine();
                    if (line == string.Empty)
                    {
                        // The first empty line ends the header, so locale lines after it are never
                        // considered.
                        break;
                    }
                    // LCID文字列から始まる行を確認
                    if (line.StartsWith(Localizer.localeID.ToString()))
                    {
                        this.searchKey = line.Substring(line.IndexOf('=') + 1);
                        return;
                    }
                }
            }
            // Reached when no header line matches or the source is empty; this clears any key left
            // from an earlier locale or source.
            this.searchKey = string.Empty;
        }

        /// <summary>
        /// 作成されるフォームの言語指定 LCID
        /// </summary>
        /// <param name="lcid">ローカルコンピュータ識別子（LCID）</param>
        public void SetLocaleID(int lcid)
        {
            // Stored before FindSearchKey because the scan reads this static value. If no source
            // is loaded yet, the key stays empty and AddLocalizeSrc recomputes it later, so the
            // two calls may come in either order.
            Localizer.localeID = lcid;

            this.FindSearchKey();
        }

        /// <summary>
        /// ローカライズテキストを登録する
        /// </summary>
        public void AddLocalizeSrc(string filePath)
        {
            // A missing file is ignored without any message; the previous source and key stay in
            // place.
            if (!File.Exists(filePath))
            {
                return;
            }

            // 翻訳文の一行一行を読み込んでいく
            using (FileStream stream = new FileStream(
                filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (StreamReader locFile = new StreamReader(stream))
            {
                // 定義情報と翻訳文をそのまま記録するのと、外部から参照できるように登録
                // Replaces any earlier source; only the last file loaded is searched.
                this.locSource = locFile.ReadToEnd();
            }

            // Recomputes the key for the current localeID against the header of the new source.
            this.FindSearchKey();
        }

        /// <summary>
        /// ローカライズテキストをクリアする
        /// </summary>
        public void ClearLocalizeSrc()
        {
            // searchKey is left as it was. Loc then scans an empty source, finds no block and
            // returns its input, and the check methods find nothing to report.
            this.locSource = string.Empty;
        }


        /// <summary>
        /// 渡された文字列を翻訳して戻す(複数行)
        /// </summary>
        public string LocMultiline(string str_multiline)
        {
            string retVal = string.Empty;
            // "\r\n" is normalized first so both line endings split alike. Lines are translated
            // one by one and joined with "\r\n": "A\nB" gives Loc("A") + "\r\n" + Loc("B"). An
            // empty result falls back to the input.
            List<string> strLines = new List<string>(str_multiline.Replace("\r\n", "\n").Split(new char[] { '\n' }));
            foreach (string str in strLines)
            {
                // Goes through Instance rather than this; because the constructor is private, that
                // is the same object whenever this one came from Instance.
                retVal += Localizer.Instance.Loc(str) + "\r\n";
            }
            // Split always yields at least one element, so the text always ends with the
            // two-character "\r\n" added in the loop and this cut never goes below zero.
            retVal = retVal.Substring(0, retVal.Length - 2);
            if (!string.IsNullOrEmpty(retVal))
            {
                return retVal;
            }
            return str_multiline;
        }

        /// <summary>
        /// 渡された文字列を翻訳して戻す
        /// </summary>
        public string Loc(string str)
        {
            // Starts as the input, so an untranslated string comes back unchanged. With a key, the
            // scan finds the line exactly equal to "English=" + str. It then reads the following
            // lines of that block up to the next empty line, and takes the text after the first
            // '=' of the first line starting with searchKey. Example: key "German" and a block
            // "English=Save", "German=Speichern" returns "Speichern".
            string retVal = str;

            // An empty key means no header line matched, so the source is not searched at all.
            if (this.searchKey != string.Empty)
            {
                // The comparison is exact and case-sensitive, so a different case or extra spaces
                // in the file leave the string untranslated.
                string locFilePreview = "English=" + str;
                using (StringReader sr = new StringReader(this.locSource))
                {
                    bool isLocFileLine = false;
                    while (sr.Peek() > -1)
                    {
                        string line = sr.ReadLine();

                        // 「:」で始まる行は飛ばす
                        if (line.StartsWith(":"))
                        {
                            // Lines starting with ':' are skipped in both states, so they can sit
                            // inside a block without ending it or being taken as its translation.
                            continue;
                        }

                        // 見つかったキー行は、登録
                        if (!isLocFileLine)
                        {
                            // Only the first exactly matching English line opens a block; a later
                            // block with the same English text is never read.
                            if (line == locFilePreview)
                            {
                                isLocFileLine = true;
                            }
                        }
                        else
                        {
                            // 最終行の場合終了
                            if (line == string.Empty)
                            {
                                // The empty line closes the block; if no line in it started with
                                // searchKey, the input is returned.
                                break;
                            }

                            // 2行目からは、翻訳後文字列を確認
                            if (line.StartsWith(this.searchKey))
                            {
                                // Takes the text after the first '=' only, so '=' may appear
                                // inside the translation: "German=a=b" gives "a=b".
                                retVal = line.Substring(line.IndexOf('=') + 1);
                                break;
                            }
                        }
                    }
                }
            }

            // Applied to translated and untranslated strings alike. Everything from the last '~'
            // on is dropped, so "Open~2" returns "Open" and "a~b~c" returns "a~b".
            if (retVal.Contains("~"))
            {
                retVal = retVal.Substring(0, retVal.LastIndexOf('~'));
            }

            return retVal;
        }

        /// <summary>
        /// 渡された言語を翻訳して戻す
        /// </summary>
        public static int GetStandardLCID(int lcid)
        {
            // Languages not listed below are returned unchanged; e.g. 0x0804 (Chinese_PRC) stays
            // 0x0804.
            int retLCID = lcid;
            // Masks off the region bits to get the primary language. 0x0c0a & 0x3FF = 0x0a, so
            // every Spanish variant maps to Spanish_TraditionalSort (0x040a), and 0x0809 gives
            // 0x09, which maps to English_UnitedStates.
            int langID = (lcid & 0x3FF);
            // 英語の場合
            if (langID == 0x09)
            {
                retLCID = (int)TORVIDEX.SharePointPlugin.SPStandardLib.LCID.English_UnitedStates;
            }
            // オランダ語の場合
            else if (langID == 0x13)
            {
                retLCID = (int)TORVIDEX.SharePointPlugin.SPStandardLib.LCID.Dutch_Standard;
            }
            // イタリア語の場合
            else if (langID == 0x10)
            {
                retLCID = (int)TORVIDEX.SharePointPlugin.SPStandardLib.LCID.Italian_Standard;
            }
            // ドイツ語の場合
            else if (langID == 0x07)
            {
                retLCID = (int)TORVIDEX.SharePointPlugin.SPStandardLib.LCID.German_Standard;
            }
            // フランス語の場合
            else if (langID == 0x0C)
            {
                retLCID = (int)TORVIDEX.SharePointPlugin.SPStandardLib.LCID.French_Standard;
            }
            // スペイン語（スペイン）の場合
            else if (langID == 0x0A)
            {
                retLCID = (int)TORVIDEX.SharePointPlugin.SPStandardLib.LCID.Spanish_TraditionalSort;
            }
            // スウェーデン語の場合
            else if (langID == 0x1D)
            {
                retLCID = (int)TORVIDEX.SharePointPlugin.SPStandardLib.LCID.Swedish;
            }
            // ポルトガル語の場合
            else if (langID == 0x16)
            {
                // Portuguese folds onto the Portugal locale, so Portuguese_Brazil 0x0416 becomes
                // 0x0816.
                retLCID = (int)TORVIDEX.SharePointPlugin.SPStandardLib.LCID.Portuguese_Portugal;
            }
            // 韓国語の場合
            else if (langID == 0x12)
            {
                // Korean_Johab 0x0812 has language 0x12 and so becomes Korean 0x0412.
                retLCID = (int)TORVIDEX.SharePointPlugin.SPStandardLib.LCID.Korean;
            }
            // ルーマニア語の場合
            else if (langID == 0x18)
            {
                retLCID = (int)TORVIDEX.SharePointPlugin.SPStandardLib.LCID.Romanian;
            }

            return retLCID;
        }

        /// <summary>
        /// 翻訳文の重複をチェックして結果を戻す
        /// </summary>
        public string LocFileDuplicateCheck()
        {
            // Reports translation texts that occur on more than one line, whichever language key
            // comes before them. Returns an empty string when nothing repeats, whereas
            // LocFileAmpersandCheck returns an OK text.
            string ret = string.Empty;

            List<string> locFileStrList = new List<string>();
            using (var sr = new StringReader(this.locSource))
            {
                // A 1-based count of every physical line, so the "N行目 / " prefix points back into
                // the file.
                int row = 0;
                while (sr.Peek() > -1)
                {
                    ++row;
                    var line = sr.ReadLine();
                    //コメントと定義行は除く、翻訳文がない行はキーだけ抜き出す
                    if (!line.StartsWith(";") 
                        && (line != String.Empty) 
                        && line.Contains("=") 
                        && !line.EndsWith("=") )
                    {
                        // Lines without '=' and lines whose value is empty (ending in '=') are
                        // left out, so untranslated keys never count as duplicates; any other line
                        // with '=' that does not start with ';' takes part.
                        locFileStrList.Add(row + "行目 / " + line);
                    }
                }
            }

            List<string> checkedStrList = new List<string>();
            foreach (var checksrc in locFileStrList)
            {
                // 重複あるか探索
                string dupleStrMsgLine = string.Empty;

                // Strips the "N行目 / " prefix, and the next line strips everything through the
                // first '='; "5行目 / English=OK" reduces to "OK".
                string checksrc_removelines = checksrc.Substring(checksrc.IndexOf(" / ") + " / ".Length);
                //  LCIDを除外して比較する
                checksrc_removelines = checksrc_removelines.Substring(checksrc_removelines.IndexOf("=") + 1);
                // Each value is reported once. After its first report it goes into checkedStrList,
                // so later lines with the same value skip the inner scan.
                if (!checkedStrList.Exists(delegate(string searchword) { return searchword == checksrc_removelines; }))
                {
                    // Starts at 1 to count checksrc itself: rows 5 "English=OK" and 9 "German=OK"
                    // give 2.
                    int dupleCnt = 1;
                    foreach (var match in locFileStrList)
                    {
                        // Entries differ by their row prefix, so this skips only the entry itself
                        // and never another line with the same text.
                        if (checksrc == match) 
                            continue;
                  
                        string matchsrc_removelines = match.Substring(match.IndexOf(" / ") + " / ".Length);
                        //  LCIDを除外して比較する
                        matchsrc_removelines = matchsrc_removelines.Substring(matchsrc_removelines.IndexOf("=") + 1);
                        if (checksrc_removelines == matchsrc_removelines)
                        {
                            dupleCnt++;
                            dupleStrMsgLine = dupleStrMsgLine + match + "\r\n";
                        }
                    }

                    if (!String.IsNullOrEmpty(dupleStrMsgLine))
                    {
                        // Report layout: hit count and value, then the first line found, then the
                        // other matching lines, then a blank line.
                        ret = ret + "検索ヒット数:" + dupleCnt + " / 検索ワード:" + checksrc_removelines + "\r\n";
                        ret = ret + checksrc + "\r\n";
                        ret = ret + dupleStrMsgLine + "\r\n";
                        checkedStrList.Add(checksrc_removelines);
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// 翻訳文の&の付加状態をチェックして結果を戻す
        /// </summary>
        public string LocFileAmpersandCheck()
        {
            // 戻りになる文字列
            string ret = string.Empty;

            // Checks the '&' markers of each translation block. A block starts at an "English="
            // line and runs to the next empty line, with ';' lines left out. If any collected line
            // has '&', every collected line must have exactly one '&' and must not end with it;
            // each violation adds a message.
            List<string> locMultiLine = new List<string>();
            bool chkTarget = false;
            // Set when any collected line of the current block has '&'. If it stays false the
            // block is skipped, so a block with no '&' anywhere yields no message.
            bool mlineContainAmp = false;
            // Counts every physical line, comments included, so the reported numbers match the
            // file.
            int lineNum = 0;
            using (var sr = new StringReader(this.locSource))
            {
                while (sr.Peek() > -1)
                {
                    ++lineNum;
                    var line = sr.ReadLine();
                    //コメント行はスルー
                    if (line.StartsWith(";"))
                        continue;

                    //翻訳文の終了
                    if (line == string.Empty)
                    {
                        //複数行を抽出
                        if (mlineContainAmp)
                        {
                            // Evaluated only when an empty line follows the block, so a block at
                            // the very end of the source with no empty line after it is not
                            // checked.
                            foreach (var checksrc in locMultiLine)
                            {
                                if (checksrc.Contains("&"))
                                {
                                    // A line ending in '&' is reported even when that is its only
                                    // '&'; with more than one '&' the count test below reports it
                                    // as well.
                                    if (checksrc.EndsWith("&"))
                                        ret = ret + "以下の翻訳文の文末に&が付加されています。\r\n => " + checksrc + "\r\n\r\n";
                                    // Counts '&' by length difference: "&File&&" is 7 characters
                                    // and "File" is 4, so 3.
                                    int cnt = checksrc.Length - checksrc.Replace("&", string.Empty).Length;
                                    if (1 < cnt)
                                        ret = ret + "以下の翻訳文内に&が" + cnt + "個含まれています。\r\n => " + checksrc + "\r\n\r\n";
                                }
                                else
                                {
                                    // Reached only when some other line of the same block does
                                    // have '&'.
                                    ret = ret + "以下の翻訳文に&が含まれていません。その他の言語の翻訳文から&の有無を確認して下さい。\r\n => " + checksrc + "\r\n\r\n";
                                }
                            }
                        }
                        // Reset on every empty line, so nothing carries over into the next block.
                        chkTarget = false;
                        mlineContainAmp = false; 
                        locMultiLine.Clear();
                        continue;
                    }

                    // Lines of a block before its "English=" line are not collected; the English
                    // line and everything after it up to the empty line are.
                    if (line.StartsWith("English="))
                    {
                        chkTarget = true;
                    }

                    //翻訳文を抽出
                    if (chkTarget)
                    {
                        // The "N行目 / " prefix holds no '&', so the '&' tests above see only the
                        // text from the file.
                        locMultiLine.Add(lineNum + "行目 / " + line);

                        if (line.Contains("&"))
                            mlineContainAmp = true;
                    }
                }
            }

            // An OK text, never an empty string, is returned when no block has a problem.
            if (String.IsNullOrEmpty(ret))
                ret = "チェックOK!";
            return ret;
        }

        /// <summary>
        /// 画面毎のアクセスキーの重複をチェックして結果を戻す
        /// </summary>
        public string LocFileDialogAccessKeyCheck()
        {
            // 戻りになる文字列
            string ret = string.Empty;

            // Finds duplicate access keys, meaning the character after the first '&', among the
            // lines of one language within each ;@START … ;@END section. It runs three passes.
            // First it collects the ;@DEFINE blocks. Then it expands the source into
            // locTargetLines, replacing ";@name" references with the defined lines. Finally it
            // scans the sections and writes a banner for each ;@FORM line, plus messages or an OK
            // line for each section.
            List<string> locMultiLine = new List<string>();
            // Language keys, checked one at a time. A line counts for a language only when its
            // text after the "N行目:" prefix starts with that key, so lines of different languages
            // are never compared.
            List<string> locValidateLine = new List<string>();
            List<string> locContainsAmpLine = new List<string>();
            // Pairs already reported, stored in both orders; never cleared, so they stay in force
            // across languages and sections.
            List<string> checkedMsgLine = new List<string>();
            List<string> defineTrans = new List<string>();

            //チェック対象の言語
            locValidateLine.Add("English=");
            locValidateLine.Add("Japanese=");
            locValidateLine.Add("Dutch=");
            locValidateLine.Add("Italian=");
            locValidateLine.Add("German=");
            locValidateLine.Add("French=");
            locValidateLine.Add("Spanish=");
            locValidateLine.Add("Russian=");
            locValidateLine.Add("Portugese=");
            locValidateLine.Add("Korean=");
            locValidateLine.Add("Chinese-Traditional=");
            locValidateLine.Add("Chinese-Simplified=");
            locValidateLine.Add("Thai=");
            locValidateLine.Add("Vietnamese=");
            //;@DEFINE:から;@ENDDEFINEまでの翻訳文を事前にテーブルに登録しておく
            //  - サブ画面で使用される翻訳文の場合、翻訳性のみ考慮して入力されているだけの可能性があるため事前に登録する
            string subTransLines = string.Empty;
            bool isDefining = false;
            int lineNum = 0;
            // Pass 1: each ";@DEFINE" … ";@ENDDEFINE" range becomes one string in defineTrans,
            // holding the DEFINE line, the numbered lines between, then the ENDDEFINE line.
            using (var sr = new StringReader(this.locSource))
            {
                while (sr.Peek() > -1)
                {
                    ++lineNum;
                    var line = sr.ReadLine();

                    //定義開始行か
                    if (line.StartsWith(";@DEFINE"))
                    {
                        isDefining = true;
                        subTransLines = subTransLines + line + "\r\n";
                    }
                    else if (line.StartsWith(";@ENDDEFINE"))
                    {
                        subTransLines = subTransLines + line + "\r\n";
                        isDefining = false;
                        // Stored with its header first, so pass 2 can find it with StartsWith on
                        // ";@DEFINE:" plus the name.
                        defineTrans.Add(subTransLines);
                        subTransLines = string.Empty;
                    }
                    else if (isDefining)
                    {
                        subTransLines = subTransLines + lineNum + "行目:" + line + "\r\n";
                    }
                }
            }

            string locTargetLines = string.Empty;
            lineNum = 0;
            // Pass 2 rebuilds the text in locTargetLines. Each kept line is numbered "N行目:" by its
            // place in the source, and the ;@START, ;@END and ;@FORM markers are copied without
            // numbers.
            using (var sr = new StringReader(this.locSource))
            {
                while (sr.Peek() > -1)
                {
                    ++lineNum;
                    var line = sr.ReadLine();
                    //定義行はスルー
                    if (line.StartsWith(";@DEFINE") || line.StartsWith(";@ENDDEFINE"))
                        continue;

                    // Only non-DEFINE lines get here. The skip above has to stay first, because
                    // ";@ENDDEFINE" also starts with ";@END" and would otherwise be copied as a
                    // section end.
                    if (line.StartsWith(";@START"))
                    {
                        locTargetLines = locTargetLines + line + "\r\n";
                    }
                    else if (line.StartsWith(";@END"))
                    {
                        locTargetLines = locTargetLines + line + "\r\n";
                    }
                    else if (line.StartsWith(";@FORM"))
                    {
                        locTargetLines = locTargetLines + line + "\r\n";
                    }
                    //定義済み翻訳文をサブ画面に適応させる
                    else if (line.StartsWith(";@"))
                    {
                        // Any other ";@name" line is a reference. Its name is the text after '@':
                        // ";@Common" gives "Common", and every definition whose header starts with
                        // ";@DEFINE:Common" is inlined here.
                        string defineKey = line.Substring(line.IndexOf("@") + 1);
                        foreach (string defTransLine in defineTrans)
                        {
                            if (defTransLine.StartsWith(";@DEFINE:" + defineKey))
                            {
                                using (var sr2 = new StringReader(defTransLine))
                                {
                                    while (sr2.Peek() > -1)
                                    {
                                        var transline = sr2.ReadLine();
                                        // Copies the defined lines with their original "N行目:"
                                        // numbers and drops the DEFINE and ENDDEFINE markers, so
                                        // one definition can be brought into several sections.
                                        if (!transline.StartsWith(";@"))
                                        {
                                            locTargetLines = locTargetLines + transline + "\r\n";
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        //コメント行はスルー
                        if (line.StartsWith(";"))
                            continue;
                        //定義の定義でsplitする仕様なので処理を記述していません
                        if (line == string.Empty)
                            continue;

                        // Comment and empty lines are dropped above, so blank lines never end a
                        // section here; only ;@END does.
                        locTargetLines = locTargetLines + lineNum + "行目:" + line + "\r\n";
                    }
                }
            }

            //目的の翻訳文に定義済み翻訳文もあるのでながしてから文字列要素の抽出開始
            bool chkTarget = false;
            // Pass 3 walks the expanded text and gathers into locMultiLine the lines between
            // ;@START and ;@END, leaving out comments and blanks.
            using (var sr = new StringReader(locTargetLines))
            {
                while (sr.Peek() > -1)
                {
                    var line = sr.ReadLine();

                    //翻訳文の解析対処
                    if (line.StartsWith(";@FORM"))
                    {
                        ret += "\r\n**********************************************************\r\n";
                        // The ";@FORM " prefix is removed so the banner shows only the screen name
                        // that follows it.
                        ret = ret + line.Replace(";@FORM ", string.Empty) + "\r\n";
                        ret += "**********************************************************\r\n\r\n";
                        continue;
                    }
                    //ターゲット:翻訳文の始まり
                    else if (line.StartsWith(";@START"))
                    {
                        chkTarget = true;
                    }
                    //ターゲット:翻訳文の終了
                    else if (line.StartsWith(";@END"))
                    {
                        //安定性アップのため、locValidateLineに登録してある翻訳文のみ
                        //  - 埋設されているダミー翻訳文は1つのKeyが複数言語の翻訳文が登録されているパターンもある模様。
                        bool containsError = false;
                        // At ;@END the section's lines are compared language by language; only
                        // lines with a key after their first '&' take part; a trailing '&' gives
                        // none.
                        if (0 < locMultiLine.Count)
                        {
                            foreach (string validateline in locValidateLine)
                            {
                                foreach (string checksrc in locMultiLine)
                                {
                                    //目的の言語かチェック
                                    //- 翻訳されていないlocファイル定義内容に行頭の言語指定がない文言が含まれるので、
                                    //  Keyを登録してあるかどうかでチェックしている。
                                    if (checksrc.Contains("行目:" + validateline) && checksrc.Contains("&") && checksrc.IndexOf("&") + 1 < checksrc.Length)
                                    {
                                        locContainsAmpLine.Add(checksrc);
                                    }
                                }

                                //重複チェック
                                foreach (string checkLine in locContainsAmpLine)
                                {
                                    string checkedAccessKey = string.Empty;
                                    string errMsgHeader = string.Empty;
                                    string tmpMessage = string.Empty;
                                    string accessKeys = string.Empty;
                                    bool isAlreadyChecked = false;
                                    foreach (string matchLine in locContainsAmpLine)
                                    {
                                        // 比較元の翻訳文のチェックは飛ばす
                                        if (checkLine == matchLine)
                                            continue;

                                        //アクセスキーを抽出し比較する
                                        var checkAccessKey = checkLine.Substring(checkLine.IndexOf("&") + 1, 1);
                                        // Takes the one character after the first '&'. The filter
                                        // above guarantees that character exists, so Substring
                                        // cannot run past the end.
                                        var matchAccessKey = matchLine.Substring(matchLine.IndexOf("&") + 1, 1);
                                        // Collects the keys of the other lines, each once.
                                        // Contains tests the bare character, so a key already
                                        // present is not added again.
                                        accessKeys += accessKeys.Contains(matchAccessKey) ? string.Empty : "&" + matchAccessKey + " ";

                                        // 途中でチェック済みのアクセスキーか判定
                                        foreach (string checkedmsg in checkedMsgLine)
                                        {
                                            // Pairs are stored in both orders, so when the later
                                            // line of a reported pair becomes checkLine, the same
                                            // collision is not reported a second time.
                                            if (checkLine + "\r\n" + matchLine == checkedmsg)
                                            {
                                                isAlreadyChecked = true;
                                            }
                                        }
                                        if (isAlreadyChecked)
                                        {
                                            isAlreadyChecked = false;
                                        }
                                        else if (string.Compare(checkAccessKey, matchAccessKey, true) == 0)
                                        {
                                            errMsgHeader = "以下の翻訳文のアクセスキー &" + checkAccessKey + " が重複しています。 &" + checkAccessKey + " 以外に変更してください" + "\r\n";
                                            // Overwritten on each new collision, so when checkLine
                                            // clashes with several lines only the last one is
                                            // shown; the shared key is removed from accessKeys.
                                            tmpMessage = " => " + checkLine + "\r\n => " + matchLine + "\r\n\r\n";
                                            accessKeys = accessKeys.Replace("&" + matchAccessKey + " ", string.Empty);
                                            checkedMsgLine.Add(checkLine + "\r\n" + matchLine);
                                            checkedMsgLine.Add(matchLine + "\r\n" + checkLine);
                                        }
                                    }
                                    if (!String.IsNullOrEmpty(errMsgHeader))
                                    {
                                        ret += errMsgHeader;
                                        // accessKeys lists the keys of the other lines of this
                                        // language, minus the duplicated one.
                                        ret = ret + "ただし " + accessKeys + "はすでに使用されています。\r\n";
                                        ret += tmpMessage;
                                        containsError = true;
                                    }
                                }
                                // Cleared for each language, so every language is compared only
                                // with itself.
                                locContainsAmpLine.Clear();
                            }
                        }

                        // One OK line per section when no language in it had a duplicate.
                        if (!containsError)
                            ret += "チェックOK!\r\n";

                        chkTarget = false;
                        locMultiLine.Clear();
                        continue;
                    }

                    //翻訳文を抽出
                    if (chkTarget && !line.StartsWith(";") && line != string.Empty)
                    {
                        // Lines outside a section are ignored, and so are comment and empty lines
                        // inside one.
                        locMultiLine.Add(line);
                    }
                }
            }

            // Empty only when the source has neither sections nor ;@FORM lines; each section adds
            // either messages or an OK line.
            return ret;
        }
    }
}
