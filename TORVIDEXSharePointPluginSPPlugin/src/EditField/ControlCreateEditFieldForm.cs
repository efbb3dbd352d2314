/*
 * Builds a Windows Forms file-property entry form inside a panel supplied by the caller, using the
 * fields of a document library content type. CreateField lays out a header, then a content-type
 * selector row placed directly on the edit panel, then a child panel with one
 * title/input/description row for each editable field. Each helper adds its controls and returns
 * the bottom Y, so the next row stacks below it. The field lists come from DocLibInformation.
 * Choosing another content type or pressing the init button disposes the child panel and rebuilds
 * it at the location CreateField stored, so CreateField must run before either event handler.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using TORVIDEX.SharePointPlugin.SPAccessLib;
using TORVIDEX.SharePointPlugin.SPAccessLib.SPObject;
using TORVIDEX.SharePointPlugin.SPAccessLib.SPObject.SPField;
using TORVIDEX.SharePointPlugin.SPStandardLib;
using TORVIDEX.UI.Util;

namespace TORVIDEX.SharePointPlugin.SPPlugin.EditField
{
    /// <summary>
    /// Holds the state of one edit form. The event handlers rebuild only the field child panel,
    /// while the header and the content-type row stay where CreateField put them.
    /// </summary>
    class ControlCreateEditFieldForm
    {
        //■定数 ******************************************************
        private static readonly int TitleAreaMinimumPreferredWidth = SPPluginDefine.EditFieldFormLabelMinWidth;
        /// <summary>
        /// Together with the minimum above, this bounds the title column width that
        /// GetTitleAreaPreferredWidth computes, so very long or very short display names are held
        /// within a fixed range.
        /// </summary>
        private static readonly int TitleAreaMaximumPreferredWidth = SPPluginDefine.EditFieldFormLabelMaxWidth;
        //■メンバー変数 **********************************************
        private string FileName { get; set; }
        /// <summary>
        /// When true, the header shows only the prompt to press OK. When false, the
        /// upload-completed line comes first.
        /// </summary>
        private bool IsAutoInputFileProperty { get; set; }
        /// <summary>
        /// Set by AddAreaInputControls when the choice builder exposes a combo box. CreateField
        /// prunes its items and hooks its selection event, and CreateEditFormField realigns its
        /// parent container.
        /// </summary>
        private ComboBox ContentTypeIDComboBox { get; set; }
        /// <summary>
        /// Title label of the ContentType field row. It is remembered so its width can be reset to
        /// the current title width after each field rebuild.
        /// </summary>
        private Label ContentTypeIDLabel { get; set; }
        private Font Font { get; set; }
        /// <summary>
        /// Panel owned by the caller that receives the header, the content-type row and the field
        /// child panel.
        /// </summary>
        private Panel EditFormPanel { get; set; }
        private DocLibInformation DocLibInfo { get; set; }
        /// <summary>
        /// Child panel that holds the field rows. It is replaced on every rebuild, so any reference
        /// held to an older instance points at a disposed panel.
        /// </summary>
        private Panel FieldSettingPanel { get; set; }
        /// <summary>
        /// Set by CreateField just below the content-type row. Each rebuild reuses it so the new
        /// child panel appears in the same place.
        /// </summary>
        private Point FieldSettingPanelLocation { get; set; }
        private LoginAccountInformation AccountInfo { get; set; }

        //■関数 ******************************************************
        #region コンストラクタ・デストラクタ
        /// <summary>
        /// Field入力フォーム作成クラスのインスタンス初期化
        /// </summary>
        /// <param name="font">作成する画面のフォント</param>
        /// <param name="file_name">ファイル名</param>
        /// <param name="panel">編集画面を表示するパネル</param>
        /// <param name="doclibInfo">ドキュメントライブラリ情報</param>
        /// <param name="accountInfo">ログインアカウント情報</param>
        /// <param name="is_autoindexinput">自動フィールド入力かどうか</param>
        /// <returns>無し</returns>
        public ControlCreateEditFieldForm(
            Font font, 
            string file_name, 
            Panel panel, 
            DocLibInformation doclibInfo,
            LoginAccountInformation accountInfo,
            bool is_autoindexinput)
        {
            SPWriteLog.Instance.Debug("Start");
            this.Font = font;
            this.FileName = file_name;
            this.EditFormPanel = panel;
            this.DocLibInfo = doclibInfo;
            this.AccountInfo = accountInfo;
            // An empty panel exists from the start, so CreateField can add it and
            // RefreshEditFormFieldSettingPanel can dispose it without first checking for null.
            this.FieldSettingPanel = new Panel();
            this.IsAutoInputFileProperty = is_autoindexinput;
            SPWriteLog.Instance.Debug("End");
        }
        #endregion

        #region ■表示
        //■コントロール

        /// <summary>
        /// フィールド項目表示欄優先Width取得
        /// </summary>
        /// <returns>項目表示欄優先Width</returns>
        private int GetTitleAreaPreferredWidth(List<FieldInformation> fieldinfoList)
        {
            SPWriteLog.Instance.Debug("Start");
            // A null list returns the minimum width unchanged.
            int ret = TitleAreaMinimumPreferredWidth;

            //表示項目リストの要素数が1以上にある場合
            //項目タイトルエリアのコントロールの優先横幅を求める
            if (fieldinfoList != null)
            {
                //一番大きな優先幅
                int max_width = 0;

                //表示項目リストを走査
                foreach (FieldInformation fieldinfo in fieldinfoList)
                {
                    //読み取り専用、非表示でない場合、隠し項目でないかどうか
                    if ((
                        (fieldinfo.ReadOnly != "TRUE")
                        && (fieldinfo.Hidden != "TRUE"))
                        && (fieldinfo.Type != FieldType.File.ToString()))
                    {
                        //項目タイトルのLabelオブジェクト作成
                        Label label = new Label();

                        //テキストは項目の名前をセットする
                        label.Text = fieldinfo.DisplayName;

                        //優先的に必要とされる幅が、一番大きな優先幅だったら、一番大きな優先幅を更新する
                        if (label.PreferredWidth > max_width)
                        {
                            // Only editable, visible, non-file fields are measured. These labels
                            // are used only for measuring and are never added to a panel.
                            max_width = label.PreferredWidth;
                        }
                    }
                }

                // Clamp example: a widest name of 250 against a maximum of 200 gives 200, and 30
                // against a minimum of 80 gives 80. An empty list leaves max_width at 0, which
                // then becomes the minimum.
                if (TitleAreaMaximumPreferredWidth < max_width)
                {
                    max_width = TitleAreaMaximumPreferredWidth;
                }
                else if (max_width < TitleAreaMinimumPreferredWidth)
                {
                    max_width = TitleAreaMinimumPreferredWidth;
                }

                //一番大きな優先幅を返す
                ret = max_width;
            }
            SPWriteLog.Instance.Trace("ret:" + ret);
            SPWriteLog.Instance.Debug("End");
            return ret;
        }
        //■作成
        private int AddEditFormDescriptionLabel(
            int inputWidth,
            Point startDrawLocation)
        {
            SPWriteLog.Instance.Debug("Start");
            //説明文
            string description = string.Empty;
            if (this.IsAutoInputFileProperty)
            {
                // The OK button name is localized separately and inserted into the {0} slot of the
                // localized prompt.
                description  = string.Format(
                    Localizer.Instance.Loc("Enter file property settings and then press the [{0}] button."),
                                             Localizer.Instance.Loc("OK"));
            }
            else
            {
                // The upload message and the prompt are joined with a CRLF, so the label shows two
                // lines.
                description = Localizer.Instance.Loc("Upload completed.") + "\r\n"
                            + string.Format(
                    Localizer.Instance.Loc("Enter file property settings and then press the [{0}] button."),
                                            Localizer.Instance.Loc("OK"));
            }

            InitializeLabelControlProperty initLabel = new InitializeLabelControlProperty(
                description,
                inputWidth,
                startDrawLocation);
            Label label = new Label();
            // Returns the bottom edge of the header label, which the caller uses to place the
            // required-marker line below it.
            int ret = AddControl2Panel(label, this.EditFormPanel, initLabel);
            SPWriteLog.Instance.Trace("ret:" + ret);
            SPWriteLog.Instance.Debug("End");
            return ret;
        }
        private int AddEditFormRequiredMessageLabel(
            int inputWidth,
            Point startDrawLocation)
        {
            SPWriteLog.Instance.Debug("Start");
            //説明文
            Label requiredMessage1 = new Label();
            // The red star is auto-sized, so its Width is its measured text width. That width sets
            // how far right the following text label starts.
            requiredMessage1.ForeColor = Color.Red;
            requiredMessage1.AutoSize = true;
            string star = " * ";
            //初期化処理
            InitializeLabelControlProperty initLabelRM = null;
            // Right-to-left environments get an initializer with explicit Top|Left anchors. Other
            // environments use the constructor without anchors.
            if (Utility.isLayoutRightToLeftEnv(Localizer.localeID))
            {
                initLabelRM = new InitializeLabelControlProperty(
                    AnchorStyles.Top | AnchorStyles.Left,
                    star,
                    inputWidth,
                    startDrawLocation);
            }
            else
            {
                initLabelRM = new InitializeLabelControlProperty(
                    star,
                    inputWidth,
                    startDrawLocation);
            }
            //コントロール追加
            AddControl2Panel(requiredMessage1, this.EditFormPanel, initLabelRM);

            //説明文
            string description = Localizer.Instance.Loc("is a file that needs to be input.");
            // The text label starts where the star ends, on the same Y. For example, a star at
            // X=10 that measures 15 wide puts the text at X=25.
            Point description2Point = new Point(startDrawLocation.X + requiredMessage1.Width, startDrawLocation.Y);
            initLabelRM = new InitializeLabelControlProperty(
                description,
                inputWidth,
                description2Point);

            Label requiredMessage2 = new Label();
            int ret = AddControl2Panel(requiredMessage2, this.EditFormPanel, initLabelRM);
            // Brought to the front of the z-order, so where the two labels overlap the text is
            // drawn over the star.
            requiredMessage2.BringToFront();

            // The returned Y is the bottom of the text label only. The star's height is not taken
            // into account.
            SPWriteLog.Instance.Trace("ret:" + ret);
            SPWriteLog.Instance.Debug("End");
            return ret;
        }
        /// <summary>
        /// 編集フォーム上部説明文作成
        /// <returns>現在の描画位置</returns>
        /// </summary>
        private int AddEditFieldFormDescription()
        {
            SPWriteLog.Instance.Debug("Start");
            // The input width is the panel width minus the left and right padding; for example,
            // 400 with 10 on each side gives 380. The header starts at the padding corner, and the
            // required line sits 3 px below the header's bottom. The method returns the bottom of
            // the required line.
            int ret = 0;
            //入力欄の幅
            int inputWidth = this.EditFormPanel.Width
                    - this.EditFormPanel.Padding.Right
                    - this.EditFormPanel.Padding.Left;

            //編集フォーム説明コントロール作成
            int previousy = AddEditFormDescriptionLabel(
                inputWidth,
                new Point(this.EditFormPanel.Padding.Left, this.EditFormPanel.Padding.Top));

            //必須項目表示
            ret = AddEditFormRequiredMessageLabel(
                inputWidth,
                new Point(this.EditFormPanel.Padding.Left, previousy + 3));

            SPWriteLog.Instance.Trace("ret:" + ret);
            SPWriteLog.Instance.Debug("End");
            return ret;
        }
        //■操作
        private int AddControl2Panel(Control control, Control panel, InterfaceInitializeControlProperty init)
        {
            SPWriteLog.Instance.Debug("Start");
            //フォント設定
            control.Font = this.Font;

            // The initializer returns the control to add, and the result is assigned back, so the
            // panel receives whatever instance it returns. The form font has already been set on
            // the control before this call.
            control = init.ControlPropertyInitialize(control);   //コントロールの初期化処理
            panel.Controls.Add(control);                //パネルにコントロール追加
            // Bottom edge of the control. For example, a control at Y=40 with height 23 gives 63,
            // which callers use as the next start Y.
            int ret = control.Location.Y + control.Size.Height;  //引数yとControlオブジェクトの高さを足した値
            SPWriteLog.Instance.Trace("ret:" + ret);
            SPWriteLog.Instance.Debug("End");
            return ret;
        }

        /// <summary>
        /// 編集フォームフィールド項目表示欄作成処理
        /// </summary>
        /// <param name="titleWidth"></param>
        /// <param name="startLocationY"></param>
        /// <param name="fieldInfo"></param>
        /// <param name="panel"></param>
        /// <returns>ラベル描画後の描画開始位置のY値</returns>
        private int AddAreaTitleControls(
            int titleWidth, 
            int startLocationY, 
            FieldInformation fieldInfo,
            Panel panel)
        {
            SPWriteLog.Instance.Debug("Start");
            //必須チェック用判定変数
            bool required = ((fieldInfo.Required == "TRUE") && (fieldInfo.GetType() != typeof(TypeFileInfo)));
            //重複禁止チェック用判定変数
            bool enforceUnique = ((fieldInfo.EnforceUniqueValues == "TRUE") && (fieldInfo.GetType() != typeof(TypeFileInfo)));
            //初期化処理に使うPoint構造体を作成
            Point p = new Point(panel.Padding.Left, startLocationY + 3);
            // The required and unique markers are forced off when the runtime type is exactly
            // TypeFileInfo. The title sits 3 px below the row start, while the input controls
            // start at the row start itself.
            InitializeFieldTitleLabelControlProperty init = new InitializeFieldTitleLabelControlProperty(
                fieldInfo.DisplayName,
                required,
                enforceUnique,
                titleWidth,
                p);

            //フィールド項目表示コントロール作成クラスのインスタンス作成
            Label label = new Label();
            if (fieldInfo.FieldName == "ContentType")
            {
                // Remembered only for the ContentType field, whose row CreateField builds.
                // CreateEditFormField later resizes this label.
                this.ContentTypeIDLabel = label;
            }

            //静的コントロール作成メソッドを呼び出し、作成したコントロールを編集フォームパネルに追加する
            int ret = AddControl2Panel(label, panel, init);
            SPWriteLog.Instance.Trace("ret:" + ret);
            SPWriteLog.Instance.Debug("End");
            return ret;
        }
        /// <summary>
        /// 編集フォームフィールド入力欄作成処理
        /// </summary>
        /// <param name="startLocation"></param>
        /// <param name="fieldInfo"></param>
        /// <param name="panel"></param>
        /// <returns>ラベル描画後の描画開始位置のY値</returns>
        private int AddAreaInputControls(Point startLocation, FieldInformation fieldInfo, Panel panel)
        {
            SPWriteLog.Instance.Debug("Start");
            int sLocationX = startLocation.X;
            int sLocationY = startLocation.Y;
            int ret = sLocationY;

            //fieldInfoの実体の型を調べる
            var valueType = fieldInfo.GetType();

            //フィールド実体がテキスト型だった場合
            if ((valueType == typeof(TypeTextInfo))  || (valueType == typeof(FieldInformation)))
            {   //入力欄作成クラスのインスタンス作成
                // The runtime type is compared exactly, so a subclass of any listed type falls
                // through to the unknown builder. A plain FieldInformation is rendered the same
                // way as text. Every branch assigns ret from its builder's returned Y.
                CreateTypeTextInputForm newForm = new CreateTypeTextInputForm(fieldInfo);
                ret = newForm.CreateFieldInputForm(this.Font, sLocationX, sLocationY, panel);
            }
            //フィールド実体がノート型だった場合
            else if (valueType == typeof(TypeNoteInfo))
            {   //入力欄作成クラスのインスタンス作成
                CreateTypeNoteInputForm newForm = new CreateTypeNoteInputForm(fieldInfo);
                ret = newForm.CreateFieldInputForm(this.Font, sLocationX, sLocationY, panel);
            }
            //フィールド実体がURL型だった場合
            else if (valueType == typeof(TypeURLInfo))
            {   //入力欄作成クラスのインスタンス作成
                CreateTypeURLInputForm newForm = new CreateTypeURLInputForm(fieldInfo);
                ret = newForm.CreateFieldInputForm(this.Font, sLocationX, sLocationY, panel);
            }
            //フィールド実体が数値型だった場合
            else if (valueType == typeof(TypeNumberInfo))
            {   //入力欄作成クラスのインスタンス作成
                CreateTypeNumberInputForm newForm = new CreateTypeNumberInputForm(fieldInfo);
                ret = newForm.CreateFieldInputForm(this.Font, sLocationX, sLocationY, panel);
            }
            //フィールド実体がチェックボックス型だった場合
            else if (valueType == typeof(TypeBooleanInfo))
            {   //入力欄作成クラスのインスタンス作成
                CreateTypeBooleanInputForm newForm = new CreateTypeBooleanInputForm(fieldInfo);
                ret = newForm.CreateFieldInputForm(this.Font, sLocationX, sLocationY, panel);
            }
            //フィールド実体がファイル型だった場合
            else if (valueType == typeof(TypeFileInfo))
            {   //入力欄作成クラスのインスタンス作成
                CreateTypeFileInputForm newForm = new CreateTypeFileInputForm(fieldInfo);
                ret = newForm.CreateFieldInputForm(this.Font, sLocationX, sLocationY, panel);
            }
            //フィールド実体が通貨型だった場合
            else if (valueType == typeof(TypeCurrencyInfo))
            {   //入力欄作成クラスのインスタンス作成
                CreateTypeCurrencyInputForm newForm = new CreateTypeCurrencyInputForm(fieldInfo);
                ret = newForm.CreateFieldInputForm(this.Font, sLocationX, sLocationY, panel);
            }
            //フィールド実体が計算型だった場合
            else if (valueType == typeof(TypeCalculatedInfo))
            {   //入力欄作成クラスのインスタンス作成
                CreateTypeCalculatedInputForm newForm = new CreateTypeCalculatedInputForm(fieldInfo);
                ret = newForm.CreateFieldInputForm(this.Font, sLocationX, sLocationY, panel);
            }
            //フィールド実体が日付時刻型だった場合
            else if (valueType == typeof(TypeDateTimeInfo))
            {   //入力欄作成クラスのインスタンス作成
                CreateTypeDateTimeInputForm newForm = new CreateTypeDateTimeInputForm(fieldInfo);
                ret = newForm.CreateFieldInputForm(this.Font, sLocationX, sLocationY, panel);
            }
            //フィールド実体がルックアップ型だった場合
            else if (valueType == typeof(TypeLookupInfo))
            {   //入力欄作成クラスのインスタンス作成
                CreateTypeLookupInputForm newForm = new CreateTypeLookupInputForm(fieldInfo);
                // Lookup and user builders are the only ones given the login account information,
                // and they receive it before building.
                newForm.AccountInfo = AccountInfo;
                ret = newForm.CreateFieldInputForm(this.Font, sLocationX, sLocationY, panel);
            }
            //フィールド実体がユーザー型だった場合
            else if (valueType == typeof(TypeUserInfo))
            {   //入力欄作成クラスのインスタンス作成
                CreateTypeUserInputForm newForm = new CreateTypeUserInputForm(fieldInfo);
                newForm.AccountInfo = AccountInfo;
                ret = newForm.CreateFieldInputForm(this.Font, sLocationX, sLocationY, panel);
            }
            //フィールド実体がチェック型だった場合
            else if (valueType == typeof(TypeChoiceInfo))
            {   //入力欄作成クラスのインスタンス作成
                CreateTypeChoiceInputForm newForm = new CreateTypeChoiceInputForm(fieldInfo);
                ret = newForm.CreateFieldInputForm(this.Font, sLocationX, sLocationY, panel);
                if (newForm.ContentTypeIDComboBox != null)
                {   //作ったコンボボックスをフィールドにする
                    // Only a non-null combo box is stored, so a later choice field without one
                    // does not clear a reference already captured.
                    this.ContentTypeIDComboBox = newForm.ContentTypeIDComboBox;
                }
            }
            //フィールド実体がその他型だった場合
            else
            {   //入力欄作成クラスのインスタンス作成
                // Any type not matched above is built by the unknown-type builder.
                CreateTypeUnknownInputForm newForm = new CreateTypeUnknownInputForm(fieldInfo);
                ret = newForm.CreateFieldInputForm(this.Font, sLocationX, sLocationY, panel);
            }
            SPWriteLog.Instance.Trace("ret:" + ret);
            SPWriteLog.Instance.Debug("End");
            return ret;
        }
        /// <summary>
        /// 編集フォームフィールド項目説明欄作成処理
        /// </summary>
        /// <param name="startLocation"></param>
        /// <param name="description"></param>
        /// <param name="panel"></param>
        /// <returns>ラベル描画後の描画開始位置のY値</returns>
        private int AddAreaDescriptionControls(Point startLocation, string description, Panel panel)
        {
            SPWriteLog.Instance.Debug("Start");
            int sLocationX = startLocation.X;
            int sLocationY = startLocation.Y;
            // The description width runs from X to the panel's right padding edge. For example, a
            // panel of 400 with right padding 10 and X=150 gives 240.
            Point p = new Point(sLocationX, sLocationY);
            //入力欄設定
            int inputWidth = panel.Width - panel.Padding.Right - sLocationX;
            //コントロールの初期化処理
            InitializeLabelControlProperty init = new InitializeLabelControlProperty(
                description,
                inputWidth,
                p);
            Label label = new Label();
            //ラベル描画後の描画開始位置のY値を得る
            int ret = AddControl2Panel(label, panel, init);
            SPWriteLog.Instance.Trace("ret:" + ret);
            SPWriteLog.Instance.Debug("End");
            return ret;
        }
        /// <summary>
        /// 編集フォームフィールド表示欄作成処理
        /// </summary>
        /// <param name="titleWidth"></param>
        /// <param name="fieldInfo"></param>
        /// <param name="startLocationY"></param>
        /// <param name="panel"></param>
        /// <returns></returns>
        private int AddInputControls2EditFieldForm(int titleWidth, FieldInformation fieldInfo, int startLocationY, Panel panel)
        {
            SPWriteLog.Instance.Debug("Start");
            //項目表示設定
            int titleY = AddAreaTitleControls(titleWidth, startLocationY, fieldInfo, panel);
            //編集欄設定
            int sLocationX = panel.Padding.Left + titleWidth + 3;
            // The input column starts at left padding plus title width plus a 3 px gap; for
            // example, 10+120+3=133. The input row starts at the row's Y, while the title starts 3
            // px lower.
            int inputY = AddAreaInputControls(new Point(sLocationX, startLocationY), fieldInfo, panel);
            //説明文表示設定
            string description = fieldInfo.Description;
            // A null or empty description adds no control, and the input bottom is kept.
            if ((description != null) && (description != string.Empty))
            {
                string shortDescription = description;
                if (SPPluginDefine.EditFieldFormLabelMaxLength < description.Length)
                {    //65535より長くしようとしている場合は短くする
                    // Truncation keeps the total at the configured maximum. For example, with a
                    // maximum of 10, a 12-character text keeps its first 7 characters and adds
                    // "...".
                    shortDescription = description.Substring(0, SPPluginDefine.EditFieldFormLabelMaxLength - ("...".Length)) + "...";
                }
                // The description goes under the input controls in the input column, and its
                // bottom becomes the bottom of that column.
                inputY = AddAreaDescriptionControls(new Point(sLocationX, inputY), shortDescription, panel);
            }
            //コントロールを追加した最終的な座標を取得
            int ret = (titleY > inputY ? titleY : inputY);
            // The row ends at the lower of the two column bottoms. For example, a title bottom of
            // 35 and an input bottom of 60 give 60.
            SPWriteLog.Instance.Trace("ret:" + ret);
            SPWriteLog.Instance.Debug("End");
            return ret;
        }
        /// <summary>
        /// 編集フォームフィールド作成処理
        /// </summary>
        /// <param name="titleWidth"></param>
        /// <param name="fieldInfo"></param>
        /// <param name="filename"></param>
        /// <returns>パネルComponentsに載せたコントロールそれぞれにつけた座標のうちでY値の最大値</returns>
        private int CreateEditFormField(int titleWidth, List<FieldInformation> fieldinfoList, string filename)
        {
            SPWriteLog.Instance.Debug("Start");
            //初期化
            int ret = 0;

            //表示項目リストの要素数が1以上にあるかどうか
            if (fieldinfoList != null)
            {
                //表示項目リストを走査
                foreach (FieldInformation fieldinfo in fieldinfoList)
                {
                    //読み取り専用、非表示でない場合、隠し項目でないかどうか
                    if (((fieldinfo.ReadOnly != "TRUE")
                    && (fieldinfo.Hidden != "TRUE"))
                    //コンテンツタイプはスキップ
                    && (fieldinfo.FieldName != "ContentType"))
                    {
                        //ファイル名はダイアログで指定されたものを使用するのでリスト上のファイル名項目はスキップする
                        if (fieldinfo.Type == FieldType.File.ToString())
                        {   //ファイル名に空欄以外が指定されていれば設定する
                            // For the file-type field, the dialog's file name is written into the
                            // FieldInformation object itself. With no file name, that field gets
                            // no row.
                            if (filename != null && filename != string.Empty)
                            {
                                fieldinfo.FieldValue = filename;
                            }
                            else
                            {   //スキップする
                                continue;
                            }
                        }

                        //編集フォームフィールド入力欄を1行追加する前の高さ取得
                        //次に表示フィールドを置く位置の高さ取得
                        ret += 9;
                        // Each row is preceded by a 9 px gap, and Y is relative to
                        // FieldSettingPanel, so the first row starts at 9. The final value is the
                        // bottom of the last row, which callers use as the panel height.
                        ret = AddInputControls2EditFieldForm(titleWidth, fieldinfo, ret, this.FieldSettingPanel);
                    }
                }
            }

            //コンテントタイプ情報をセットする
            if(ContentTypeIDComboBox != null)
            {
                // The content-type row lives on EditFormPanel, so its container is moved to the
                // input column for the current title width. A rebuild for another content type can
                // change that width. The container is then widened to the right padding, and the
                // title label is resized to the title width.
                int sLocationX = this.FieldSettingPanel.Padding.Left + titleWidth + 3;
                this.ContentTypeIDComboBox.Parent.Location = new Point(sLocationX, this.ContentTypeIDComboBox.Parent.Location.Y);
                int inputWidth = this.FieldSettingPanel.Width
                        - this.FieldSettingPanel.Padding.Right
                        - sLocationX;
                this.ContentTypeIDComboBox.Parent.Size = new Size(inputWidth, this.ContentTypeIDComboBox.Parent.Height);
                this.ContentTypeIDLabel.Size = new Size(titleWidth, this.ContentTypeIDLabel.Height);
            }
            SPWriteLog.Instance.Trace("ret:" + ret);
            SPWriteLog.Instance.Debug("End");
            return ret;
        }
        //■編集フォーム再構築
        /// <summary>
        /// フィールド編集パネル在描画
        /// </summary>
        private void RefreshEditFormFieldSettingPanel(List<FieldInformation> fieldinfoList)
        {
            SPWriteLog.Instance.Debug("Start");
            //現在表示しているフィールド編集パネルを一旦削除
            this.FieldSettingPanel.Dispose();

            //フィールド編集パネル作成
            this.FieldSettingPanel = new Panel();
            // The new panel is placed at the location CreateField stored, so this method depends
            // on CreateField having run first.
            InitializePanelControlProperty init = new InitializePanelControlProperty(
                this.EditFormPanel.Width,
                this.FieldSettingPanelLocation,
                new FieldInformation());
            AddControl2Panel(this.FieldSettingPanel, this.EditFormPanel, init);
            // Padding is copied so the field rows use the same margins as the header rows.
            this.FieldSettingPanel.Padding = this.EditFormPanel.Padding;
            // A height of 100 is used only until the rows are built. It is then replaced by the
            // actual bottom of the last row.
            this.FieldSettingPanel.Size = new Size(this.FieldSettingPanel.Width,
                                             100);//仮

            //表示コントロールの位置をどこに配置したら入力欄の位置が決められるか
            //表示項目リストから表示コントロールの優先される横幅を決める
            int titleWidth = GetTitleAreaPreferredWidth(fieldinfoList);
            //フィールドの表示コントロールを作成
            int height = CreateEditFormField(titleWidth, fieldinfoList, this.FileName);
            this.FieldSettingPanel.Size = new Size(this.FieldSettingPanel.Width, height);

            //RightToLeftレイアウト適用
            if (Utility.isLayoutRightToLeftEnv(Localizer.localeID))
            {
                // Only the new child panel is mirrored here. CreateField already mirrored the rest
                // of the edit panel.
                Utility.SetR2LChildContainers(this.FieldSettingPanel, true);
            }
            SPWriteLog.Instance.Debug("End");
        }
        #endregion

        #region ■イベント
        /// <summary>
        /// コンテンツタイプ選択時イベント
        /// </summary>
        private void Event_ContentTypeIDComboBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            SPWriteLog.Instance.Debug("Start");
            List<FieldInformation> fieldinfoList = null;
            if (this.ContentTypeIDComboBox != null)
            {
                // Looks up the field list by the display text of the selected content type.
                fieldinfoList = this.DocLibInfo.FindFieldInfoListFromName(this.ContentTypeIDComboBox.SelectedItem.ToString());
            }
            //選択しているコンテンツタイプ情報の取得に失敗した場合、デフォルトのフィールド情報に変更する
            if (fieldinfoList == null)
            {
                // Falls back to the library's selected content type. If that is also null, nothing
                // is rebuilt.
                fieldinfoList = this.DocLibInfo.FindSelectContentTypeFieldInfoList();
            }
            if (fieldinfoList != null)
            {
                //フィールド項目欄を再構築
                RefreshEditFormFieldSettingPanel(fieldinfoList);
            }
            SPWriteLog.Instance.Debug("End");
        }

        private void UpdateContentTypeIDComboBox(ComboBox combobox)
        {
            SPWriteLog.Instance.Debug("Start");
            // Only the first unmatched name is recorded on each pass, and it is removed after the
            // loop ends. The method then calls itself until a pass finds no unmatched name.
            string nonExistDeleteName = null;
            

            foreach (string checkstr in combobox.Items)
            {
				//探査できているかどうかの判定に使うbool型の値
                bool check = false;

                // An item is kept when any library entry's content type Name equals it exactly,
                // including case.
                foreach (DocLibFieldInformation fieldinfo in DocLibInfo.DocLibFieldInfoList)
                {
                    //指定した名前がリスト上に見つかった場合は削除リストに入れない
                    if (fieldinfo.ContentTypeInfo.Name == checkstr)
                    {
                        check = true;
                        break;
                    }
                }

                if(check == false)
                {
                    nonExistDeleteName = checkstr;
                    break;
                }
            }

			//リスト上に存在しない値を検出した場合(指定した名前のCTがライブラリに存在しなかった場合)は、
            //CB上のアイテムから削除してから再度比較する(以降はnullになるまで繰り返す)
            //削除したアイテムはnullに戻してもう一回選択肢上のコンテントタイプ名とドキュメントライブリの重複チェックを行わせる。
            if (nonExistDeleteName != null)
            {
                ContentTypeIDComboBox.Items.Remove(nonExistDeleteName);
                // Example: items A, B, C with library names A and C. The first pass removes B, and
                // the second pass finds nothing and stops. The recursion goes one level deeper for
                // each removed item.
                UpdateContentTypeIDComboBox(combobox);
            }
            SPWriteLog.Instance.Debug("End");
        }
        /// <summary>
        /// 初期化ボタンイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Event_ButtonInit_Click(object sender, EventArgs e)
        {
            SPWriteLog.Instance.Debug("Start");
            //表示項目リストを消費貸借
            List<FieldInformation> fieldinfoList = null;
            // With nothing selected (a saved content type name the library no longer has), the
            // default content type is used below.
            if ((this.ContentTypeIDComboBox != null) && (this.ContentTypeIDComboBox.SelectedItem != null))
            {
                // Unlike the selection handler, the fallback here is the library's default content
                // type list.
                fieldinfoList = this.DocLibInfo.FindFieldInfoListFromName(this.ContentTypeIDComboBox.SelectedItem.ToString());
            }
            //選択しているコンテンツタイプ情報の取得に失敗した場合、デフォルトのフィールド情報に変更する
            if (fieldinfoList == null)
            {
                fieldinfoList = this.DocLibInfo.FindDefaultContentTypeFieldInfoList();
            }
            //どちらのフィールド情報も取得できない場合は何もしない
            if (fieldinfoList == null)
            {
                // With no list at all, the panel is left unchanged.
                SPWriteLog.Instance.Debug("End");
                return;
            }
            //初期化前の値
            List<FieldNameValue> undoValue = new List<FieldNameValue>();
            foreach (FieldInformation fieldinfo in fieldinfoList)
            {
                //読み取り専用、非表示、隠し項目、コンテンツタイプでない場合
                if (!(fieldinfo.ReadOnly == "TRUE")
                 && !(fieldinfo.Hidden == "TRUE")
                 //コンテンツタイプは変更不能
                 && !(fieldinfo.FieldName == "ContentType"))
                {
                    // Each editable field's name and current value are saved, and then the value
                    // is replaced by its DefaultValue so the rebuild works from defaults.
                    undoValue.Add(new FieldNameValue(new Guid(), fieldinfo.FieldName, fieldinfo.FieldValue, fieldinfo.DisplayName, fieldinfo.DefaultValue));
                    //デフォルト値で初期化する
                    fieldinfo.FieldValue = fieldinfo.DefaultValue;
                }
            }

            //フィールド項目欄を再構築
            if (fieldinfoList != null)
            {
                // The rebuild runs while the defaults are in place, so the new controls are
                // created from the default values.
                RefreshEditFormFieldSettingPanel(fieldinfoList);
            }
            //初期化値を戻す
            foreach (FieldInformation fieldInfo in fieldinfoList)
            {
                //取消
                //読み取り専用、非表示、隠し項目、コンテンツタイプでない場合
                if (!(fieldInfo.ReadOnly == "TRUE")
                 && !(fieldInfo.Hidden == "TRUE")
                 //コンテンツタイプは変更不能
                 && !(fieldInfo.FieldName == "ContentType"))
                {
                    //取消索引用ローカル変数
                    FieldNameValue fnvalue = undoValue.Find(undo => undo.FieldName == fieldInfo.FieldName);
                    //取消索引成功してたら
                    if (fnvalue != null)
                    {
                        // After the rebuild, the FieldInformation objects get back their earlier
                        // values. Matching is by FieldName, and Find returns the first saved entry
                        // when names repeat.
                        fieldInfo.FieldValue = fnvalue.FieldValue;
                    }
                }
            }
            SPWriteLog.Instance.Debug("End");
        }
        #endregion

        #region ■外部公開
        /// <summary>
        /// 編集フォーム作成
        /// </summary>
        public void CreateField()
        {
            SPWriteLog.Instance.Debug("Start");
            // The header is built first, and titleY becomes its bottom edge.
            int titleY = AddEditFieldFormDescription();
            //表示する項目のリストを作成のための値を得る
            List<FieldInformation> fieldinfoList = this.DocLibInfo.FindSelectContentTypeFieldInfoList();
           //表示項目リストを作成できなかったらデフォルトのコンテンツタイプ情報を格納した表示項目リストを作る
           if (fieldinfoList == null)
            {
                // If both lookups return null, the title width stays at the minimum, no
                // content-type row is built and the field panel gets height 0.
                fieldinfoList = this.DocLibInfo.FindDefaultContentTypeFieldInfoList();
            }
           
            
            //フィールドの表示コントロールをどこに配置したら入力欄の位置が決められるか
            //表示項目リストから表示コントロールの優先される横幅を決める
            int titleWidth = GetTitleAreaPreferredWidth(fieldinfoList);

            //項目リストが得られた場合、コンテンツタイプ欄を作成する
            if (fieldinfoList != null)
            {
                //表示項目リストを走査
                foreach (FieldInformation fieldinfo in fieldinfoList)
                {
                    //読み取り専用、非表示、隠し項目でないコンテンツタイプの場合
                    if (!(fieldinfo.ReadOnly == "TRUE")
                    && !(fieldinfo.Hidden == "TRUE")
                    //コンテンツタイプ取得
                    && (fieldinfo.FieldName == "ContentType"))
                    {
                        //コンテントタイプコンボボックスを作成
                        titleY += 9;
                        // The ContentType row is placed directly on EditFormPanel rather than on
                        // the child panel, so it survives rebuilds. Only the first qualifying
                        // ContentType field is used.
                        titleY = AddInputControls2EditFieldForm(titleWidth, fieldinfo, titleY, this.EditFormPanel);
                        if(this.ContentTypeIDComboBox == null)
                        {
                            // Without a combo box, no pruning is done and no selection handler is
                            // attached, so this form never rebuilds on a content-type change.
                            break;
                        }
                        //将来的にコンテンツタイプ情報を使ってフィールド入力欄を再構築したときにリスト上に存在しない値が出る場合を考えて、
                        //ComboBoxを使う前にコンボボックスからリストに存在しない値を削除する
                        UpdateContentTypeIDComboBox(this.ContentTypeIDComboBox);
                        //コンテンツタイプを変更したときに画面表示を再構築するイベントを付加
                        this.ContentTypeIDComboBox.SelectionChangeCommitted += new EventHandler(Event_ContentTypeIDComboBox_SelectionChangeCommitted);
                        break;
                    }
                }
            }

            //フィールド編集パネルの大まかな表示位置を決める
            this.FieldSettingPanelLocation = new Point(0, titleY);

            //フィールド編集パネル作成
            InitializePanelControlProperty init = new InitializePanelControlProperty(
                this.EditFormPanel.Width,
                this.FieldSettingPanelLocation,
                new FieldInformation());
            // The child panel spans the edit panel's width at (0, titleY), below the content-type
            // row, and takes a height of 100 until its rows are built.
            AddControl2Panel(this.FieldSettingPanel, this.EditFormPanel, init);
            this.FieldSettingPanel.Padding = this.EditFormPanel.Padding;
            this.FieldSettingPanel.Size = new Size(this.FieldSettingPanel.Width,
                                             100);//仮

            //フィールドの表示コントロールを作成
            titleY = CreateEditFormField(titleWidth, fieldinfoList, this.FileName);
            // The final height is the bottom of the last field row, or 0 when no row was added.
            this.FieldSettingPanel.Size = new Size(this.FieldSettingPanel.Width, titleY);

            //RightToLeftレイアウト適用
            if (Utility.isLayoutRightToLeftEnv(Localizer.localeID))
            {
                // The whole edit panel is mirrored here, including the header, the content-type
                // row and the child panel. Later rebuilds mirror only the replaced child panel.
                Utility.SetR2LChildContainers(this.EditFormPanel, true);
            }

            SPWriteLog.Instance.Debug("End");
        }
        #endregion
    }
}
