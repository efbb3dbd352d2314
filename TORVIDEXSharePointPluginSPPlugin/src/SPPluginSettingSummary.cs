using TORVIDEX.SharePointPlugin.SPStandardLib;
using TORVIDEX.SharePointPlugin.SPAccessLib;
using TORVIDEX.SharePointPlugin.SPPlugin.FileUpload;


namespace TORVIDEX.SharePointPlugin.SPPlugin
{
    public class SPPluginSettingSummary
    {
        /// <summary>
        /// Returns one line when no user name is set, otherwise two lines separated by CRLF with
        /// user name and upload destination. Labels go through Localizer for localization.
        /// </summary>
        public string Get(FileUploadSetting fileUploadSetting)
        {
            string setting_str = string.Empty;

            if (string.IsNullOrEmpty(fileUploadSetting.AccountInfo.UserName))
            {
                setting_str = string.Format("{0}:{1}", Localizer.Instance.Loc("User name"), Localizer.Instance.Loc("No setting"));
            }
            else
            {
                // The destination falls back to the localized "No setting" text when the selected
                // node has no name.
                setting_str =
                    string.Format("{0}:{1}\r\n{2}:{3}",
                        Localizer.Instance.Loc("User name"), fileUploadSetting.AccountInfo.UserName,
                        Localizer.Instance.Loc("Upload destination"), string.IsNullOrEmpty(fileUploadSetting.SelectedFileUploadTreeNodeInfo.Name) ? Localizer.Instance.Loc("No setting") : fileUploadSetting.SelectedFileUploadTreeNodeInfo.Name);
            }

            return setting_str;
        }
    }
}
