/*
 * Holds the plugin's settings: a list of file upload settings identified by GUID, plus log write
 * and log rotation settings. The constructor fills all three properties with empty or default
 * objects, so they are non-null right after construction. Entries in the upload list are found and
 * replaced by matching their GUID.
 */
using System;
using System.Collections.Generic;
using TORVIDEX.SharePointPlugin.SPPlugin.FileUpload;
using TORVIDEX.SharePointPlugin.SPAccessLib;
using TORVIDEX.SharePointPlugin.SPStandardLib;
using System.Windows.Forms;

namespace TORVIDEX.SharePointPlugin.SPPlugin.ApplicationSetting
{
    public class ApplicationSetting
    {
        #region プロパティ
        public List<FileUploadSetting> FileUploadSettngList { get; set; }
        public LogWriteSetting LogWriteSetting { get; set; }
        public LogRotateSetting LogLoteteSetting { get; set; }
        #endregion

        #region コンストラクタ
        public ApplicationSetting()
        {
            FileUploadSettngList = new List<FileUploadSetting>();
            LogWriteSetting = new LogWriteSetting();
            LogLoteteSetting = new LogRotateSetting();
        }

        #endregion

        #region メソッド
        /// <summary>
        /// Returns the first entry whose GUID equals the argument, or null when none matches. If
        /// the search throws, the error is logged and null is returned as well.
        /// </summary>
        public FileUploadSetting FindFileUploadSettng(Guid guid)
        {
            SPWriteLog.Instance.Info("Start");
            FileUploadSetting result = null;
            try
            {
                result = FileUploadSettngList.Find((fileUploadSetting) => fileUploadSetting.GUID == guid);
            }
            catch (Exception e)
            {
                // 発生しないはず
                result = null;
                SPWriteLog.Instance.Error(e);
            }
            SPWriteLog.Instance.Info("End");
            return result;
        }

        /// <summary>
        /// Every entry with a matching GUID is replaced in place by the given object. When nothing
        /// matches, including on an empty list, the list is left unchanged and nothing is added.
        /// </summary>
        public void UpdateFileUploadSetting(FileUploadSetting fileUploadSetting)
        {
            for(int i = 0; i < FileUploadSettngList.Count; i++)
            {
                if (FileUploadSettngList[i].GUID == fileUploadSetting.GUID)
                {
                    FileUploadSettngList[i] = fileUploadSetting;
                }
            }
        }
        #endregion
    }
}
