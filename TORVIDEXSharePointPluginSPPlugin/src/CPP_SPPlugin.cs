/*
 * Exposes the plugin's operations through COM, and each operation follows the same pattern. It
 * logs Start, sends a command and a RequestParam through ControlCommandProcess.Execute, then reads
 * the outcome from ControlCommandProcess.ResultParam. When Execute returns false, a GUID-not-found
 * error code becomes COT_GuidNotFoundException, and any other failure becomes the method's own
 * exception. A Win32Exception is rethrown as COT_Win32Exception. On success the methods return 0.
 * Most of them report failures only by throwing, but SetAccountInfo catches its exceptions and
 * returns their Result instead.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Windows.Forms;
using TORVIDEX.SharePointPlugin.SPPlugin.Command;
using TORVIDEX.SharePointPlugin.SPPlugin.PluginException;
using TORVIDEX.SharePointPlugin.SPAccessLib;
using TORVIDEX.SharePointPlugin.SPAccessLib.SPObject;
using TORVIDEX.SharePointPlugin.SPStandardLib;
using TORVIDEX.SharePointPlugin.SPPlugin.ChangeWizardDisplay;


namespace TORVIDEX.SharePointPlugin.SPPlugin
{
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("SPPlugin.CPP_SPPlugin")]
    [Guid("7E3AA2CD-1FB1-4094-9BBB-001EC2802317")]
    [ComVisible(true)]
    public class CPP_SPPlugin : ICPPPlugin
    {
        /// <summary>
        /// Does nothing for a null result. It throws only when the error code equals
        /// SPCTRL_ERROR_GUID_NOTFOUND. Otherwise it returns, and the caller throws its own
        /// exception, so a missing GUID takes precedence over the generic failure.
        /// </summary>
        private void CheckGuidNotFoundErrorCode(ResultParam resultParam)
        {
            if (resultParam != null)
            {
                int errorCode = resultParam.ErrorCode;
                SPWriteLog.Instance.Trace("error_code:" + errorCode);

                // GUIDが見つからない場合
                if (errorCode == SPControlException.SPCTRL_ERROR_GUID_NOTFOUND)
                {
                    throw new COT_GuidNotFoundException();
                }

            }

        }

        /// <summary>
        /// ShowFolderSelectDialogメソッド
        /// </summary>
        /// <param name="id"></param>
        /// <param name="hWindow"></param>
        /// <param name="selectedFolderPath"></param>
        /// <returns></returns>
        public int ShowFolderSelectDialog(Guid id, IntPtr hWindow, ref string selectedFolderPath)
        {
            int result = 0;
            bool retVal = false;
            SPWriteLog.Instance.Info("Start");

            try
            {
                // The StartSetting command with WizardType.Upload selects the upload wizard.
                // ShowFilePropetyDialog sends the same command with WizardType.Checkin.
                retVal = ControlCommandProcess.Execute(CommandType.StartSetting, new RequestParam(id, WizardType.Upload, hWindow));

                if (!retVal)
                {
                    CheckGuidNotFoundErrorCode(ControlCommandProcess.ResultParam);
                    throw new CPP_ShowFolderSelectException();
                }

                // A null ResultParam or an empty path leaves selectedFolderPath as the caller
                // passed it, and the method still returns 0.
                if (ControlCommandProcess.ResultParam != null && !String.IsNullOrEmpty(ControlCommandProcess.ResultParam.SelectFolderPath))
                {
                    selectedFolderPath = ControlCommandProcess.ResultParam.SelectFolderPath;
                    SPWriteLog.Instance.Trace("full path of selected folder:" + selectedFolderPath);
                }
            }
            catch (Win32Exception)
            {
                // Only Win32Exception is converted. The CPP exceptions and any other exception
                // propagate to the caller unchanged.
                throw new COT_Win32Exception();
            }
            finally
            {
                // Runs on success and on failure, so the trace shows "return false" whenever
                // Execute failed or threw before assigning retVal.
                SPWriteLog.Instance.Trace(retVal ? "return true" : "return false");
                SPWriteLog.Instance.Info("End");
            }
            // result is never changed here, so a normal return is always 0 and failures arrive
            // only as exceptions.
            return result;
        }

        /// <summary>
        /// ShowFilePropetyDialogメソッド
        /// </summary>
        /// <param name="id"></param>
        /// <param name="hWindow"></param>
        /// <returns></returns>
        public int ShowFilePropetyDialog(Guid id, IntPtr hWindow)
        {
            int result = 0;
            bool retVal = false;
            SPWriteLog.Instance.Info("Start");

            try
            {
                // WizardType.Checkin selects the check-in properties dialog rather than the upload
                // folder dialog.
                retVal = ControlCommandProcess.Execute(CommandType.StartSetting, new RequestParam(id, WizardType.Checkin, hWindow));

                if (!retVal)
                {
                    CheckGuidNotFoundErrorCode(ControlCommandProcess.ResultParam);
                    throw new CPP_ShowFilePropetyException();
                }
            }
            catch (Win32Exception)
            {
                throw new COT_Win32Exception();
            }
            finally
            {
                SPWriteLog.Instance.Trace(retVal ? "return true" : "return false");
                SPWriteLog.Instance.Info("End");
            }
            return result;
        }

        /// <summary>
        /// GetAccountInfoメソッド
        /// </summary>
        /// <param name="id"></param>
        /// <param name="url"></param>
        /// <param name="user"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        public int GetAccountInfo(Guid id, ref string url, ref string user, ref string password, ref string domain)
        {
            int result = 0;
            bool retVal = false;
            SPWriteLog.Instance.Info("Start");

            try
            {
                retVal = ControlCommandProcess.Execute(CommandType.GetAccountInfo, new RequestParam(id));

                if (!retVal)
                {
                    CheckGuidNotFoundErrorCode(ControlCommandProcess.ResultParam);
                    throw new CPP_GetAccountInfoException();
                }

                // If Execute succeeds but ResultParam is null, all four ref parameters keep their
                // incoming values and 0 is returned without an exception.
                if (ControlCommandProcess.ResultParam != null)
                {
                    LoginAccountInformation accountInfo = ControlCommandProcess.ResultParam.AccountInfo;

                    if (accountInfo != null)
                    {
                        url = accountInfo.SiteUrl;
                        user = accountInfo.UserName;
                        password = accountInfo.Password;
                        domain = accountInfo.Domain;
                        SPWriteLog.Instance.Trace("accountInfo:" + accountInfo.ToString());
                    }
                    else
                    {
                        // A ResultParam that has no AccountInfo counts as a failure, even though
                        // Execute returned true.
                        throw new CPP_GetAccountInfoException();
                    }
                }
            }
            catch (Win32Exception)
            {
                throw new COT_Win32Exception();
            }
            finally
            {
                SPWriteLog.Instance.Trace(retVal ? "return true" : "return false");
                SPWriteLog.Instance.Info("End");
            }
            return result;
        }

        /// <summary>
        /// SetAccountInfoメソッド
        /// </summary>
        /// <param name="id"></param>
        /// <param name="url"></param>
        /// <param name="user"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        public int SetAccountInfo(Guid id, string url, string user, string password, string domain)
        {
            int result = 0;
            bool retVal = false;
            SPWriteLog.Instance.Info("Start");

            try
            {
                // The inner try converts Win32Exception first. The COT_Win32Exception it throws
                // then leaves the inner block and is caught by the outer catch, which turns it
                // into a return code.
                try
                {
                    // The authentication method is always NTLM, whatever values are passed in.
                    var loginAccountInformation = new LoginAccountInformation(url, user, password, domain, LoginAccountInformation.AuthenticationMethod.NTLM);
                    retVal = ControlCommandProcess.Execute(CommandType.SetAccountInfo, new RequestParam(id, loginAccountInformation));

                    if (!retVal)
                    {
                        CheckGuidNotFoundErrorCode(ControlCommandProcess.ResultParam);
                        throw new CPP_SetAccountInfoException();
                    }
                }
                catch (Win32Exception)
                {
                    throw new COT_Win32Exception();
                }
            }
            catch (COT_Win32Exception e)
            {
                // The error is returned as the method's int result rather than thrown. Exceptions
                // other than these three types still propagate to the caller.
                result = e.Result;
            }
            catch (CPP_SetAccountInfoException e)
            {
                result = e.Result;
            }
            catch (COT_GuidNotFoundException e)
            {
                result = e.Result;
            }
            finally
            {
                SPWriteLog.Instance.Trace(retVal ? "return true" : "return false");
                SPWriteLog.Instance.Info("End");
            }
            // This is 0 when Execute succeeded, or the Result of whichever of the three caught
            // exceptions occurred.
            return result;
        }

        /// <summary>
        /// GetSendFolderFullPathメソッド
        /// </summary>
        /// <param name="id"></param>
        /// <param name="selectedFolderPath"></param>
        public int GetSendFolderFullPath(Guid id, ref string selectedFolderPath)
        {
            int result = 0;
            bool retVal = false;
            SPWriteLog.Instance.Info("Start");

            try
            {
                retVal = ControlCommandProcess.Execute(CommandType.GetSendFolderPath, new RequestParam(id));

                if (!retVal)
                {
                    CheckGuidNotFoundErrorCode(ControlCommandProcess.ResultParam);
                    throw new CPP_GetSendFolderFullPathException();
                }

                // Here a null path is an error, while an empty string is accepted and returned.
                // This differs from ShowFolderSelectDialog, which ignores both null and empty.
                if (ControlCommandProcess.ResultParam != null && ControlCommandProcess.ResultParam.SelectFolderPath != null)
                {
                    selectedFolderPath = ControlCommandProcess.ResultParam.SelectFolderPath;
                    SPWriteLog.Instance.Trace("full path of selected folder:" + selectedFolderPath);
                }
                else
                {
                    // This also covers a null ResultParam after a successful Execute, so the
                    // method never returns 0 without setting selectedFolderPath.
                    throw new CPP_GetSendFolderFullPathException();
                }
            }
            catch (Win32Exception)
            {
                throw new COT_Win32Exception();
            }
            finally
            {
                SPWriteLog.Instance.Trace(retVal ? "return true" : "return false");
                SPWriteLog.Instance.Info("End");
            }
            // This returns 0 only after selectedFolderPath has been assigned.
            return result;
        }
    }
}
