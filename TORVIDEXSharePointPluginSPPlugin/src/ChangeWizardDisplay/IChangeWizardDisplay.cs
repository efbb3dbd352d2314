using System;
using TORVIDEX.SharePointPlugin.SPPlugin.UI;
using TORVIDEX.SharePointPlugin.SPPlugin.FileUpload;

namespace TORVIDEX.SharePointPlugin.SPPlugin.ChangeWizardDisplay
{
	/// <summary>
	/// ウィザードの表示切替操作するクラスのインターフェース。
	/// </summary>
	internal interface IChangeWizardDisplay
	{
		/// <summary>
		/// ウィザードコンポーネントを初期化する。
		/// </summary>
		/// <param name="form">画面</param>
		/// <param name="fileUploadSetting">ファイルのアップロード設定を保持するクラス</param>
		void InitializeWizardComponent(SettingWizardForm form, FileUploadSetting fileUploadSetting);

		/// <summary>
		/// ウィザードコンポーネントからアップロード設定に設定する。
		/// </summary>
		/// <param name="form">画面</param>
		/// <param name="fileUploadSetting">ファイルのアップロード設定を保持するクラス</param>
		void SetFileUploadSettingFromWizardComponent(SettingWizardForm form, FileUploadSetting fileUploadSetting);

		/// <summary>
		/// 指定したウィザードの種別に応じてウィザードの表示を切り替える。
		/// </summary>
		/// <param name="wizType">ウィザードの種別</param>
		/// <exception cref="ApplicationException">Wizard内で発生した入力チェックエラー等</exception>
		void ChangeDisplayWizard(WizardType wizType);

		/// <summary>
		/// 戻るボタン処理の前に必要な入力チェックなどの前処理を実行する。
		/// </summary>
		/// <param name="wizType">ウィザードの種別</param>
		/// <returns>PreConditionに適合する場合True、不適合の場合False</returns>
		bool CheckPreConditionButtonBackClick(WizardType wizType);

		/// <summary>
		/// 次へボタン処理の前に必要な入力チェックなどの前処理を実行する。
		/// </summary>
		/// <param name="wizType">ウィザードの種別</param>
		/// <returns>PreConditionに適合する場合True、不適合の場合False</returns>
		bool CheckPreConditionButtonNextClick(WizardType wizType);

		/// <summary>
		/// 完了ボタン処理の前に必要な入力チェックなどの前処理を実行する。
		/// </summary>
		/// <param name="wizType">ウィザードの種別</param>
		/// <returns>PreConditionに適合する場合True、不適合の場合False</returns>
		bool CheckPreConditionButtonFinishClick(WizardType wizType);

		/// <summary>
		/// キャンセルボタン処理の前に必要な入力チェックなどの前処理を実行する。
		/// </summary>
		/// <param name="wizType">ウィザードの種別</param>
		/// <returns>PreConditionに適合する場合True、不適合の場合False</returns>
		bool CheckPreConditionButtonCancelClick(WizardType wizType);
	}
}
