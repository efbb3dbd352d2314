/*
 * Uploads a list of local files to a SharePoint document library folder chosen in the application
 * settings. ExecuteFileUpload reads the path list file and loads the folder's existing files,
 * showing a login form until access succeeds or the user gives up. It then prepares the library
 * field values and hands each path to the per-file loop, which resolves name conflicts, uploads,
 * fills index fields and checks the file in. The folder listing in fileInfoListInUploadFolder is
 * shared state: the loop reads it to detect conflicts, and each new-file upload reloads it.
 * Results are shown in a form, and successfully uploaded files can then be deleted locally.
 */
namespace TORVIDEX.SharePointPlugin.SPPlugin.FileUpload {

    using TORVIDEX.SharePointPlugin.SPAccessLib;
    using TORVIDEX.SharePointPlugin.SPAccessLib.SPObject;
    using TORVIDEX.SharePointPlugin.SPAccessLib.SPObject.SPField;
    using TORVIDEX.SharePointPlugin.SPPlugin.ApplicationSetting;
    using TORVIDEX.SharePointPlugin.SPPlugin.UI;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Windows.Forms;
    using TORVIDEX.SharePointPlugin.SPStandardLib;

    /// <summary>
    /// Runs one upload batch: sign in, list the target folder, upload each file with conflict
    /// handling, show results, and optionally delete the local files that were uploaded.
    /// </summary>
    internal class ControlFileUpload {

        /// <summary>
        /// Key passed to ControlApplicationSetting.GetFileUploadSetting to select the upload
        /// setting this run uses.
        /// </summary>
        public Guid Guid {
            get;
            set;
        }

        public string UploadFileListFullPath {
            get;
            set;
        }

        /// <summary>
        /// When true, local files whose upload ended with the success code are deleted after the
        /// results form closes.
        /// </summary>
        public bool IsFileDelete {
            get;
            set;
        }

        /// <summary>
        /// Snapshot of the destination folder's files. It is filled by
        /// LoadContentInfoListInSendFolder and reloaded after every new-file upload in
        /// FileUploadAndCheckin, so later files in the same batch see earlier uploads as existing.
        /// </summary>
        protected List<ContentInformation> fileInfoListInUploadFolder {
            get;
            set;
        }

        /// <summary>
        /// Static, so it covers every instance. ExecuteFileUpload sets it for the whole run and
        /// clears it in finally, so IsExecutable refuses a second concurrent run.
        /// </summary>
        public static bool IsFileUploading {
            get;
            set;
        }

        public ControlFileUpload( Guid guid, string uploadFileListFullPath, bool isFileDelete ) {
            SPWriteLog.Instance.Debug("Start");
            this.Guid = guid;
            this.UploadFileListFullPath = uploadFileListFullPath;
            this.IsFileDelete = isFileDelete;
            SPWriteLog.Instance.Debug("End");
        }

        public ControlFileUpload() {
            SPWriteLog.Instance.Debug("Start");
            this.Guid = new Guid();
            this.UploadFileListFullPath = string.Empty;
            this.IsFileDelete = false;
            SPWriteLog.Instance.Debug("End");
        }

        /// <summary>
        /// Returns false only when the server reports access denied, which ExecuteFileUpload treats
        /// as the cue to show the login form. Any other SPAccessLibException propagates. On
        /// success, the folder listing field is replaced.
        /// </summary>
        private bool LoadContentInfoListInSendFolder( FileUploadSetting fileUploadSetting ) {
            SPWriteLog.Instance.Debug("Start");
            try {

                // ローディングフォルダのファイル一覧取得（すべてのコンテンツタイプ）
                SPAccessFieldInformationService fieldInformationService = new SPAccessFieldInformationService(fileUploadSetting.AccountInfo);
                fieldInformationService.SetSelectedFileUploadTreeNodeInfo(fileUploadSetting.SelectedFileUploadTreeNodeInfo);
                this.fileInfoListInUploadFolder = fieldInformationService.GetFileTypeContentInfoList();

            } catch( SPAccessLibException ex ) {
                if( ex.ErrorCode == SPAccessLibException.SPACCESS_ERROR_ACCESS_DENIED ) {//アクセス拒否
                    return false;
                }
                throw ex;
            }
            SPWriteLog.Instance.Debug("End");
            return true;
        }

        /// <summary>
        /// Reads one path per line until the end of the stream. A line is dropped when it is blank
        /// after trimming or is exactly a single NUL or backspace character. Kept lines are stored
        /// untrimmed, so surrounding spaces stay part of the path, and duplicate lines are kept as
        /// separate entries.
        /// </summary>
        private List<string> GetUploadFilePathList( string uploadFileListFullPath ) {
            SPWriteLog.Instance.Debug("Start");
            SPWriteLog.Instance.Trace("uploadFileListFullPath:" + uploadFileListFullPath);
            StreamReader reader = new StreamReader(uploadFileListFullPath);
            List<string> uploadFilePathList = new List<string>();
            while( reader.Peek() > -1 ) {//最終読み取り位置までループ
                string line = reader.ReadLine();
                if( string.IsNullOrEmpty(line.Trim())
                    || line == "\r\n"
                    || line == "\r"
                    || line == "\n"
                    || line == "\0"
                    || line == "\t"
                    || line == "\b" ) {
                    continue;
                }
                uploadFilePathList.Add(line);
                SPWriteLog.Instance.Trace("readline:" + line);
            }
            reader.Close();
            SPWriteLog.Instance.Debug("End");
            return uploadFilePathList;
        }

        /// <summary>
        /// Fetches the library description and, when automatic index input is on, copies each
        /// configured field value into the fields listed for the configured content type ID,
        /// matching by field name. If several configured fields share a name, the last one wins.
        /// When auto input is off or no list is found for that ID, no values are written.
        /// </summary>
        private DocLibInformation GetDocLibInfoFromSendSetting( FileUploadSetting fileUploadSetting ) {
            SPWriteLog.Instance.Debug("Start");

            SPAccessFieldInformationService fieldInformationService = new SPAccessFieldInformationService(fileUploadSetting.AccountInfo);
            fieldInformationService.SetSelectedFileUploadTreeNodeInfo(fileUploadSetting.SelectedFileUploadTreeNodeInfo);
            DocLibInformation docLibInfo = fieldInformationService.GetDocLibInfo();

            string contentTypeId = fileUploadSetting.DocLibFieldInfo.ContentTypeInfo.ID;
            List<FieldInformation> docLibInfoList = docLibInfo.FindFieldInfoListFromID(contentTypeId);
            //インデックス情報自動入力
            if( fileUploadSetting.IsAutoInputIndex && docLibInfoList != null ) {
                foreach( FieldInformation fieldInfo in docLibInfoList ) {
                    foreach( FieldInformation autoInputIndexFieldInfo in fileUploadSetting.DocLibFieldInfo.FieldInfoList ) {
                        if( fieldInfo.FieldName == autoInputIndexFieldInfo.FieldName ) {
                            fieldInfo.FieldValue = autoInputIndexFieldInfo.FieldValue;
                        }
                    }
                }
            }

            SPWriteLog.Instance.Debug("End");
            return docLibInfo;
        }

        /// <summary>
        /// Processes the paths in order and returns one result per path, including skipped,
        /// cancelled and failed ones. The finally block adds the result even when the try body
        /// leaves through continue. If the progress dialog is already cancelled, an empty list is
        /// returned at once.
        /// </summary>
        private List<UploadResultInformation> ExecuteFileUploadFromFileUploadSetting( ProgressDialog pd, FileUploadSetting fileUploadSetting, List<string> uploadFilePathList, DocLibInformation doclibInfo ) {

            SPWriteLog.Instance.Debug("Start");
            List<UploadResultInformation> uploadResultInfoList = new List<UploadResultInformation>();
            if( pd.Canceled ) {
                return uploadResultInfoList;
            }

            //アップロード先サーバに存在するファイル名一覧
            List<string> alreadyExistFileNameList = new List<string>();
            // Existing server file names are collected once here, for display in the overwrite
            // dialog; this list is not updated as files are uploaded.
            foreach( ContentInformation fileInfo in this.fileInfoListInUploadFolder ) {
                alreadyExistFileNameList.Add(System.IO.Path.GetFileName(fileInfo.DecodedAbsUrl));
            }
            //ファイルアップロード
            int i = 1;
            bool isCancelProcess = false;
            // One dialog controller serves the whole batch, so an "apply to all" choice carries
            // over to every later conflict in this run.
            ControlConfirmOverWriteDialog confirmOverWriteDialog = new ControlConfirmOverWriteDialog();
            foreach( string uploadFilePath in uploadFilePathList ) {
                UploadResultInformation uploadResultInfo = new UploadResultInformation(uploadFilePath);

                //ファイルアップロード
                try {
                    // After a cancel, the remaining paths still pass through the loop: each gets a
                    // result entry and advances the progress bar, but nothing is uploaded.
                    if( !isCancelProcess ) {

                        //アップロード対象ファイルが存在するかーチェック
                        if( File.Exists(uploadFilePath) == false ) {

                            // A missing local file throws here and is reported by the catch block
                            // below, and the loop moves on to the next path.
                            string errMsg = PluginException.SPControlException.ToErrorMessage(PluginException.SPControlException.SPCTRL_ERROR_FILE_NOTFOUND);
                            SPWriteLog.Instance.Error(errMsg);
                            throw new PluginException.SPControlException(errMsg + "File : " + uploadFilePath, PluginException.SPControlException.SPCTRL_ERROR_FILE_NOTFOUND);
                        }

                        //ファイル名存在チェック
                        string uploadFileName = System.IO.Path.GetFileName(uploadFilePath);
                        // Conflicts are detected by file name only, the last segment of each
                        // server URL, using exact case-sensitive string equality.
                        int index = fileInfoListInUploadFolder.FindIndex(
                            delegate( ContentInformation finfo ) {
                                return System.IO.Path.GetFileName(finfo.DecodedAbsUrl) == uploadFileName;
                            });
                        bool isExist = false;//ファイルが存在しているか
                        // For a new file, this empty ContentInformation is passed on;
                        // FileUploadAndCheckin replaces only its own local copy after re-reading
                        // the folder.
                        ContentInformation uploadFileInfo = new ContentInformation();
                        if( index >= 0 ) {
                            isExist = true;
                            uploadFileInfo = fileInfoListInUploadFolder[index];
                        }

                        if( isExist ) {

                            BringToFrontAndActivate.SetPluginClientWindowForeground();
                            confirmOverWriteDialog.ShowDialog(uploadFileName, alreadyExistFileNameList);

                            ConfirmOverWriteDialogResultType resultType = confirmOverWriteDialog.ResultType;
                            if( resultType == ConfirmOverWriteDialogResultType.Skip ) {
                                //スキップ
                                int percent = i * 100 / uploadFilePathList.Count;
                                pd.Message = percent.ToString() + "/100%";
                                pd.Value = i++;
                                continue;//次のファイルアップロードへ

                            } else if( resultType == ConfirmOverWriteDialogResultType.Cancel ) {
                                //キャンセル
                                isCancelProcess = true;

                            } else if( resultType == ConfirmOverWriteDialogResultType.FileNameChange ) {
                                //ファイル名称変更
                                uploadFileName = confirmOverWriteDialog.UploadFileName;
                                // A renamed file is handled as new: it is not checked out before
                                // upload and follows the new-file path in FileUploadAndCheckin.
                                isExist = false;
                            }
                        }

                        // Cancelling the progress dialog takes effect only for batches of more
                        // than one file, and only at this point between the conflict check and the
                        // upload.
                        if( uploadFilePathList.Count > 1
                            && pd.Canceled ) {
                            //キャンセル
                            isCancelProcess = true;
                        }

                        if( !isCancelProcess ) {
                            // The destination URL is the selected folder URL plus the file name,
                            // which may have been renamed.
                            string uploadFileDirFullPath = fileUploadSetting.SelectedFileUploadTreeNodeInfo.URL + @"/" + uploadFileName;
                            bool isSuccess = true;//アップロード成功しているか

                            //チェックインで不備がある場合、不備内容を表示して再サブミットする。
                            do {
                                // Repeats while check-in fails on an empty required field. The
                                // first call passes true; each retry passes false, which forces
                                // the field entry form open even when automatic index input is on.
                                // Every attempt uploads the file again.
                                isSuccess = this.FileUploadAndCheckin(fileUploadSetting, uploadFilePath, uploadFileDirFullPath, isExist, uploadFileInfo, doclibInfo, isSuccess);
                            } while( isSuccess == false );
                            // The success code is set only after a check-in completes, so
                            // cancelled files get no code from this block.
                            uploadResultInfo.ErrorMessage = PluginException.SPControlException.ToErrorMessage(PluginException.SPControlException.SPCTRL_ERROR_SUCCESS_SENDFILE);
                            uploadResultInfo.ErrorCode = PluginException.SPControlException.SPCTRL_ERROR_SUCCESS_SENDFILE;
                        }
                    }
                } catch( Exception ex ) {
                    //エラー
                    if( ex.GetType() == typeof(SPAccessLibException)
                        || ex.GetType() == typeof(PluginException.SPControlException) ) {
                        SPAccessLibException spEx = (SPAccessLibException)ex;
                        uploadResultInfo.ErrorMessage = spEx.SimpleError;
                        uploadResultInfo.ErrorCode = spEx.ErrorCode;
                    } else {
                        uploadResultInfo.ErrorMessage = SPAccessLibException.ToErrorMessage(SPAccessLibException.SPACCESS_ERROR_UNKNOWN);
                        uploadResultInfo.ErrorCode = SPAccessLibException.SPACCESS_ERROR_UNKNOWN;
                    }

                    //アップロード情報入力ダイアログでキャンセルの場合、スキップ
                    if( uploadResultInfo.ErrorCode == PluginException.SPControlException.SPCTRL_ERROR_SETPROPERTY_CANCEL ) {
                        uploadResultInfo.IsFileUploadCompleted = true;
                    } else {
                        //エラー表示
                        ErrorMessageForm errorMessageForm = new ErrorMessageForm(ex);

                        BringToFrontAndActivate.SetPluginClientWindowForeground();
                        errorMessageForm.ShowDialog();
                        uploadResultInfo.IsFileUploadCompleted = false;
                    }

                } finally {
                    uploadResultInfoList.Add(uploadResultInfo);
                }

                //プログレスバー設定
                int p = i * 100 / uploadFilePathList.Count;
                pd.Value = i++;
                pd.Message = p.ToString() + "/100%";
            }
            SPWriteLog.Instance.Debug("End");
            return uploadResultInfoList;
        }

        /// <summary>
        /// ファイルアップロード処理
        /// </summary>
        /// <param name="fileUploadSetting"></param>
        /// <param name="sourceFilePath"></param>
        /// <param name="uploadFilePath"></param>
        /// <param name="isOverWrite"></param>
        /// <param name="uploadFileInfo"></param>
        /// <returns>アップロード、インデックス情報をチェックインしたかどうか</returns>
        private bool FileUploadAndCheckin( FileUploadSetting fileUploadSetting, string sourceFilePath, string uploadFilePath, bool isOverWrite, ContentInformation uploadFileInfo, DocLibInformation doLibInfo, bool isSuccess ) {
            SPWriteLog.Instance.Debug("Start");

            // Taken from the destination URL, so after a rename this is the new name; it labels
            // the field entry form and locates the newly created server entry.
            string upload_filename = System.IO.Path.GetFileName(uploadFilePath);

            //アップロード
            SPAccessFileUploadAndUpdateService fileUploadAndUpdateService = new SPAccessFileUploadAndUpdateService(fileUploadSetting.AccountInfo);
            string uploadDocLibName = fileUploadSetting.SelectedFileUploadTreeNodeInfo.GetDocLibName();
            // An existing file is checked out before its content is replaced; a new file is
            // checked out only after upload, further below.
            if( isOverWrite ) {
                //既にドキュメントライブラリに上がっているファイルの場合、チェックアウト
                fileUploadAndUpdateService.CheckOutFile(uploadFilePath);
            }

            //ファイルをアップロードする。
            fileUploadAndUpdateService.FileUpload(sourceFilePath, uploadFilePath);

            //インデックス入力
            if( !fileUploadSetting.IsAutoInputIndex || !isSuccess ) {//自動インデックス入力しない場合かエラーがある場合

                //アップロード情報登録ダイアログ表示
                EditFieldForm editFormRegIndex = new EditFieldForm(fileUploadSetting.AccountInfo, doLibInfo, upload_filename, fileUploadSetting.IsAutoInputIndex);

                BringToFrontAndActivate.SetPluginClientWindowForeground();
                DialogResult result = editFormRegIndex.ShowDialog();
                // 閉じたダイアログはここで破棄する (破棄しないと終了時のファイナライザが閉じた後の親フォームに触れる)
                editFormRegIndex.Dispose();

                if( DialogResult.No == result ) {
                    throw new PluginException.SPControlException(PluginException.SPControlException.ToErrorMessage(PluginException.SPControlException.SPCTRL_ERROR_SETPROPERTY_CANCEL), PluginException.SPControlException.SPCTRL_ERROR_SETPROPERTY_CANCEL);
                }

            } else {
                //自動入力設定上のコンテンツタイプが存在している場合、コンテンツタイプを設定する。
                ContentTypeInformation contentTypeInfo = fileUploadSetting.DocLibFieldInfo.ContentTypeInfo;
                // With auto input, only the settings' content type is selected here; the field
                // values were already copied in GetDocLibInfoFromSendSetting.
                if( contentTypeInfo != null ) {
                    doLibInfo.SetSelectContentTypeInfo(contentTypeInfo.Name);
                }
            }

            //新規の場合、CheckInとCheckOutの両方を行うと-2130245367(コンテンツ追加エラー)で
            //インデックス情報が更新できない時がある。
            //作成した新規ファイル情報もサーバから再取得する。
            if( !isOverWrite ) {
                // 対象ファイルをチェックアウト。（新規の場合はチェックアウトしないと更新書き込みできない。）
                fileUploadAndUpdateService.CheckOutFile(uploadFilePath);

                //アップロード先サーバから作成した新規ファイル再取得する。
                SPAccessFieldInformationService fieldInformationService = new SPAccessFieldInformationService(fileUploadSetting.AccountInfo);
                fieldInformationService.SetSelectedFileUploadTreeNodeInfo(fileUploadSetting.SelectedFileUploadTreeNodeInfo);
                fileInfoListInUploadFolder = fieldInformationService.GetFileTypeContentInfoList();
                int index = fileInfoListInUploadFolder.FindIndex(
                    delegate( ContentInformation finfo ) {
                        return System.IO.Path.GetFileName(finfo.DecodedAbsUrl) == upload_filename;
                    });
                if( index >= 0 ) {
                    uploadFileInfo = fileInfoListInUploadFolder[index];
                }
            }

            //ファイル情報更新
            List<FieldInformation> filedInfoList = doLibInfo.FindSelectContentTypeFieldInfoList();
            // Writes the field values of the selected content type to the item that uploadFileInfo
            // identifies.
            fileUploadAndUpdateService.FileUpdate(uploadDocLibName, uploadFilePath, uploadFileInfo, filedInfoList);

            // 対象ファイルの更新を完了しチェックイン。
            SPCheckinType spCheckin = (isOverWrite) ? SPCheckinType.MinorCheckIn : SPCheckinType.OverwriteCheckIn;

            try {
                fileUploadAndUpdateService.CheckInFile(uploadFilePath, fileUploadSetting.CheckinComment, spCheckin);
            } catch( SPAccessLibException ex ) {
                // Only an empty required field is recovered from: the error is shown and false is
                // returned so the caller retries. Other check-in errors propagate to the per-file
                // catch.
                if( ex.ErrorCode == SPAccessLibException.SPACCESS_ERROR_REQUIREDFIELD_EMPTY ) {
                    //エラー表示
                    ErrorMessageForm errorMessageForm = new ErrorMessageForm(ex);

                    BringToFrontAndActivate.SetPluginClientWindowForeground();
                    errorMessageForm.ShowDialog();

                    return false;
                }
                throw ex;
            }
            
            SPWriteLog.Instance.Debug("End");
            return true;
        }

        /// <summary>
        /// Reads the static flag, so it reports false while any instance is inside
        /// ExecuteFileUpload.
        /// </summary>
        public bool IsExecutable() {
            SPWriteLog.Instance.Debug("Call");
            return !IsFileUploading;
        }

        public void ExecuteFileUpload() {
            SPWriteLog.Instance.Debug("Start");
            // Set before the try, so the finally clears it on every exit, including when reading
            // the settings or the list file throws.
            IsFileUploading = true;
            try {

                //クリックされたボタンに対応するアップロードデータをアプリケーション設定から取得する。
                FileUploadSetting fileUploadSetting = ControlApplicationSetting.GetFileUploadSetting(this.Guid);

                //アップロードファイルリストファイルの内容をアップロードファイルリストに追加する。
                List<string> uploadFilePathList = this.GetUploadFilePathList(this.UploadFileListFullPath);
                bool isSucceedGetContentInfo = false;
                //アカウントを保存するかどうか
                bool isAccountSave = true;

                //プログレスバー起動
                ProgressDialog pd = new ProgressDialog();
                pd.Maximum = uploadFilePathList.Count;//プログレスバー最大値を選択ファイル数にする
                pd.Message = Localizer.Instance.Loc("Connecting to site...");
                pd.Show();

                try {
                    //ログインできるまでログインする
                    do {
                        //送り先のサイトに接続しとドキュメントライブラリのファイル一覧を取得する。
                        isSucceedGetContentInfo = this.LoadContentInfoListInSendFolder(fileUploadSetting);
                        if( isSucceedGetContentInfo == false ) {
                            LoginForm loginForm = new LoginForm(fileUploadSetting.AccountInfo, isAccountSave);

                            BringToFrontAndActivate.SetPluginClientWindowForeground();
                            DialogResult result = loginForm.ShowDialog();
                            isAccountSave = loginForm.IsAccountSave;
                            if( DialogResult.OK != result ) {
                                break;
                            }

                            fileUploadSetting.AccountInfo = loginForm.AccountInfo;
                        }
                    } while( isSucceedGetContentInfo == false );

                    if( isSucceedGetContentInfo ) {
                        //ログインに成功した場合、アカウント情報を設定に保存する。
                        if( isAccountSave ) {
                            ControlApplicationSetting.SetAccountInfoSetting(fileUploadSetting.GUID, fileUploadSetting.AccountInfo);
                        }
                    } else {
                        //ログインがキャンセルされた場合は、アップロードを中止する。
                        throw new PluginException.SPControlException(PluginException.SPControlException.ToErrorMessage(PluginException.SPControlException.SPCTRL_ERROR_FILESEND_CANCEL), PluginException.SPControlException.SPCTRL_ERROR_FILESEND_CANCEL);
                    }

                    DocLibInformation doclibInfo = this.GetDocLibInfoFromSendSetting(fileUploadSetting);

                    //ファイルアップロード
                    pd.Style = ProgressBarStyle.Continuous;
                    pd.Message = "0/100%";
                    List<UploadResultInformation> uploadResultInfoList = this.ExecuteFileUploadFromFileUploadSetting(pd, fileUploadSetting, uploadFilePathList, doclibInfo);

                    //プログレスバー消去
                    pd.Close();

                    //結果表示画面
                    if( uploadFilePathList.Count > 0 ) {
                        UploadResultForm uploadResultForm = new UploadResultForm(uploadResultInfoList);

                        BringToFrontAndActivate.SetPluginClientWindowForeground();
                        uploadResultForm.ShowDialog();
                    }

                    //控えファイルを削除する。(アップロードに成功したファイルのみ)
                    if( IsFileDelete ) {
                        foreach( UploadResultInformation uploadResultInfo in uploadResultInfoList ) {
                            if( uploadResultInfo.ErrorCode == PluginException.SPControlException.SPCTRL_ERROR_SUCCESS_SENDFILE && File.Exists(uploadResultInfo.UploadFileFullPath) ) {
                                File.Delete(uploadResultInfo.UploadFileFullPath);
                            }
                        }
                    }

                } catch( Exception ex ) {
                    SPWriteLog.Instance.Error(ex);
                    pd.Close();

                    throw ex;
                }
            } finally {
                IsFileUploading = false;
            }

            SPWriteLog.Instance.Debug("End");

            return;
        }
    }
}
