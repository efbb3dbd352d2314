/*
 * Shows each uploaded file's result in a sortable list, marks failed rows, and lets the user copy
 * failed source files to a chosen folder. The constructor stores the result list, localizes the
 * texts and wires the sorter and events. The Load handler picks the failure message, fills the
 * list and brings the form to the front. The OK handler copies files only when the save checkbox
 * is checked, uses CheckFileExists to settle name clashes, and then closes with DialogResult.OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using TORVIDEX.SharePointPlugin.SPPlugin.FileUpload;
using TORVIDEX.SharePointPlugin.SPAccessLib;
using TORVIDEX.SharePointPlugin.SPStandardLib;
using TORVIDEX.UI;

namespace TORVIDEX.SharePointPlugin.SPPlugin.UI {
  /// <summary>
  /// UploadResultFormクラスはユーザーにアップロードの結果を確認させる
  /// </summary>
  public partial class UploadResultForm : TorvidexBaseForm {

    #region プロパティ

    /// <summary>
    /// 結果情報
    /// </summary>
    private List<UploadResultInformation> UploadResultInfoList { get; set; }

    /// <summary>
    /// アップロードするファイルのリストビューソート用オブジェクト
    /// </summary>
    private ListViewColumnSorter lvwColumnSorter { get; set; }

    #endregion プロパティ

    #region コンストラクタ

    /// <summary>
    /// UploadResultFormクラスのコンストラクタ
    /// </summary>
    /// <param name="uploadResultInfoList">アップロード結果のリスト</param>
    public UploadResultForm(List<UploadResultInformation> uploadResultInfoList) {
      SPWriteLog.Instance.Debug("Start");

      InitializeComponent();
      // Must follow InitializeComponent, because it overwrites the text of controls that only
      // exist once the designer code has created them.
      InitializeControlsText();

      // リストを初期化
      UploadResultInfoList = uploadResultInfoList;

      // Create an instance of a ListView column sorter and assign it 
      // to the ListView control.
      lvwColumnSorter = new ListViewColumnSorter();
      // The ColumnClick handler casts ListViewItemSorter back to ListViewColumnSorter, so putting
      // a sorter of another type here would make that cast throw.
      this.listView_FileList.ListViewItemSorter = lvwColumnSorter;
      this.listView_FileList.FullRowSelect = true;

      // イベントハンドラを登録
      this.listView_FileList.ColumnClick += new ColumnClickEventHandler(Event_ListViewFileList_ColumnClick);
      // The list is filled in Load rather than here, so UploadResultInfoList must already be set
      // before the form is shown.
      this.Load += new EventHandler(Event_UploadResultForm_Load);

      SetR2LOrL2R(Localizer.localeID);

      SPWriteLog.Instance.Debug("End");
    }
    #endregion コンストラクタ

    /// <summary>
    /// ダイアログのテキストを初期化する
    /// </summary>
    private void InitializeControlsText() {
      SPWriteLog.Instance.Debug("Start");

      this.Text = Localizer.Instance.Loc("Transmission results");
      this.label_UploadFailed.Text = Localizer.Instance.Loc("There is a file that failed to upload.");
      this.label_UploadSuccess.Text = Localizer.Instance.Loc("Upload completed.");
      this.columnHeader_Name.Text = Localizer.Instance.Loc("Name of file at source");
      this.columnHeader_Result.Text = Localizer.Instance.Loc("Transmission results");
      this.checkBox_FileSave.Text = Localizer.Instance.Loc("&Save file that failed to upload");
      this.button_OK.Text = Localizer.Instance.Loc("OK");
      Font = new Font(Localizer.FontStyle, Localizer.FontSize);

      SPWriteLog.Instance.Debug("End");
    }

    /// <summary>
    /// ファイル名のリストからファイルリストビューの表示を更新する
    /// </summary>
    /// <param name="uploadResultInfoList">更新を行うファイルパスのリスト</param>
    private void UpdateFileListViewFromFilePathList(List<UploadResultInformation> uploadResultInfoList) {
      SPWriteLog.Instance.Debug("Start");

      // Starts from the success state, and only a qualifying failure switches it. For example, one
      // completed file plus one cancelled file gives a yellow row, but the success label stays and
      // the save checkbox stays disabled.
      label_UploadFailed.Visible = false;
      this.label_UploadSuccess.Visible = true;

      listView_FileList.Items.Clear();

      foreach (var resultInfo in uploadResultInfoList) {
        ListViewItem item = listView_FileList.Items.Add(Path.GetFileName(resultInfo.UploadFileFullPath));
        item.SubItems.Add(Localizer.Instance.LocMultiline(resultInfo.ErrorMessage));
        item.Tag = resultInfo.ErrorCode;
        if (resultInfo.IsFileUploadCompleted == false) {
          item.BackColor = Color.Yellow;
          // Failures caused by a missing source file or a cancelled send do not enable saving.
          // Nothing here disables the checkbox again; it starts disabled from the designer.
          if (resultInfo.ErrorCode != PluginException.SPControlException.SPCTRL_ERROR_FILE_NOTFOUND &&
              resultInfo.ErrorCode != PluginException.SPControlException.SPCTRL_ERROR_FILESEND_CANCEL) {
            this.checkBox_FileSave.Enabled = true;
            this.label_UploadFailed.Visible = true;
            this.label_UploadSuccess.Visible = false;
          }
        }
      }
      SPWriteLog.Instance.Debug("End");
    }

    /// <summary>
    /// ファイルが存在したら、別名を付けて保存ダイアログを開く
    /// </summary>
    /// <param name="destFilename">ファイル名</param>
    /// <returns>変換後のファイル名 (保存ダイアログがキャンセルされた場合は null)</returns>
    private string CheckFileExists(string destFilename) {
      SPWriteLog.Instance.Debug("Start");

      // When no file of that name exists, the path is returned unchanged and no dialog is shown.
      if (File.Exists(destFilename)) {   //ファイルの存在確認
        TorvidexMessageBox.Show(Localizer.Instance.Loc("File with the same name already exists."), Localizer.localeID);

        var dlg = new System.Windows.Forms.SaveFileDialog();
        dlg.FileName = destFilename;

        // Takes the extension as whatever follows the extension-less name. For "report.xlsx", 6 is
        // not 11, so the extension is ".xlsx" and the filter becomes "*.xlsx|*.xlsx". For "README"
        // both lengths match, so no filter is set.
        var extension = (
          Path.GetFileNameWithoutExtension(destFilename).Length != Path.GetFileName(destFilename).Length
          ? Path.GetFileName(destFilename).Substring(Path.GetFileNameWithoutExtension(destFilename).Length)
          : string.Empty);
        if (!string.IsNullOrEmpty(extension)) {
          dlg.Filter = "*" + extension + "|*" + extension;
        }
        // If the dialog is cancelled, null is returned and the caller copies nothing, so the
        // existing file is kept.
        if (dlg.ShowDialog() == DialogResult.OK) {
          destFilename = dlg.FileName;
        }
        else {
          destFilename = null;
        }
        dlg.Dispose();
      }

      SPWriteLog.Instance.Debug("End");

      return destFilename;
    }

    #region イベント

    /// <summary>
    /// アップロード結果画面のロードイベント
    /// </summary>
    /// <param name="sender">イベントの発生元となったオブジェクト</param>
    /// <param name="e">イベント発生時に渡された追加情報を格納してるクラス</param>
    private void Event_UploadResultForm_Load(object sender, EventArgs e) {
      SPWriteLog.Instance.Debug("Start");

      foreach (var resultInfo in UploadResultInfoList) {
        // Only the text is replaced here, and only once, for the first matching code. Whether the
        // label becomes visible is still decided later by UpdateFileListViewFromFilePathList.
        if (resultInfo.ErrorCode == SPAccessLibException.SPACCESS_ERROR_CHECKEDOUT_OTHERUSER ||
            resultInfo.ErrorCode == SPAccessLibException.SPACCESS_ERROR_REQUIREDFIELD_EMPTY ||
            resultInfo.ErrorCode == SPAccessLibException.SPACCESS_ERROR_FILE_NOTFOUND) {
          this.label_UploadFailed.Text = Localizer.Instance.Loc("Operation failed.") + Localizer.Instance.Loc("The file may be checked out.") + Localizer.Instance.Loc("Check the destination.");
          break;
        }
      }

      // ファイルをファイルリストビューに表示
      UpdateFileListViewFromFilePathList(UploadResultInfoList);
      // Runs after filling, so each column width follows its localized header text instead of the
      // designer widths 147 and 326.
      listView_FileList.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);

      // 最前面に表示
      BringToFrontAndActivate.Execute(this);

      SPWriteLog.Instance.Debug("End");
    }

    /// <summary>
    /// リストビューの項目がクリックされたときのイベント
    /// </summary>
    /// <param name="sender">イベントの発生元となったオブジェクト</param>
    /// <param name="e">イベント発生時に渡された追加情報を格納してるクラス</param>
    private void Event_ListViewFileList_ColumnClick(object sender, ColumnClickEventArgs e) {
      SPWriteLog.Instance.Debug("Start");

      // Get the new sorting column. 
      ListViewColumnSorter sorter = (ListViewColumnSorter)listView_FileList.ListViewItemSorter;
      // Only the clicked column index is passed to the sorter; how rows compare is left to
      // ListViewColumnSorter.
      sorter.CurrentColumn = e.Column;

      // Perform the sort with these new sort options.
      this.listView_FileList.Sort();

      SPWriteLog.Instance.Debug("End");
    }

    /// <summary>
    /// アップロード結果画面のOKボタンがクリックされたときのイベント
    /// </summary>
    /// <param name="sender">イベントの発生元となったオブジェクト</param>
    /// <param name="e">イベント発生時に渡された追加情報を格納してるクラス</param>
    private void Event_ButtonOK_Click(object sender, EventArgs e) {
      SPWriteLog.Instance.Debug("Start");

      // アップロードに失敗したファイルを保存する
      if (this.checkBox_FileSave.Checked) {

        // フォルダ選択ダイアログを表示
        var dlg = new FolderBrowserDialog();
        dlg.Description = Localizer.Instance.Loc("Specify a folder as a storage location.");
        // If the folder dialog is cancelled, neither DialogResult nor Close is reached, so the
        // form stays open and OK can be pressed again.
        if (dlg.ShowDialog(this) == DialogResult.OK) {

          string outputFileFullPath;
          foreach (var resultInfo in UploadResultInfoList) {
            // Every row that did not complete is copied, including missing-file and cancelled ones
            // that did not enable the checkbox. A copy that throws is reported, and the loop moves
            // on to the next file.
            if (resultInfo.IsFileUploadCompleted == false) {
              try {
                outputFileFullPath = dlg.SelectedPath + "\\" + Path.GetFileName(resultInfo.UploadFileFullPath);
                // A null result means the user cancelled the rename dialog, and that file is
                // skipped.
                outputFileFullPath = CheckFileExists(outputFileFullPath);
                if (outputFileFullPath != null) {
                  // Overwriting is allowed because any existing target was already raised with the
                  // user through CheckFileExists.
                  File.Copy(resultInfo.UploadFileFullPath, outputFileFullPath, true);
                }
              } catch (IOException ex) {
                // Both handlers only show the message, so one failed copy does not stop the
                // remaining files or the closing of the form.
                TorvidexMessageBox.Show(ex.Message, Localizer.localeID);
              } catch (Exception ex) {
                TorvidexMessageBox.Show(ex.Message, Localizer.localeID);
              }
            }
          }
          // Reached after every failed file has been attempted, whether or not each copy
          // succeeded.
          DialogResult = DialogResult.OK;
          Close();
        }
      }
      else {
        DialogResult = DialogResult.OK;
        Close();
      }

      SPWriteLog.Instance.Debug("End");
    }
    #endregion イベント
  }
}
