/*
 * Adds no control for a calculated field; AddInputControls only reports a height of zero to the
 * base class.
 */
using System.Windows.Forms;
using TORVIDEX.SharePointPlugin.SPAccessLib;
using TORVIDEX.SharePointPlugin.SPAccessLib.SPObject.SPField;


namespace TORVIDEX.SharePointPlugin.SPPlugin.EditField {
    /// <summary>
    /// 計算済み入力フォーム作成クラス
    /// </summary>
    internal class CreateTypeCalculatedInputForm : AbstractCreateFieldInputForm {

        /// <summary>
        /// 計算済み入力フォーム作成クラス
        /// </summary>
        /// <param name="fieldInfo">フィールド情報</param>
        public CreateTypeCalculatedInputForm(FieldInformation fieldInfo) : base(fieldInfo) {

            SPWriteLog.Instance.Debug("Call");
            return;
        }


        /// <summary>
        /// 入力フォームにコントロールを追加する
        /// </summary>
        /// <param name="maxWidth">コントロールの最大幅</param>
        /// <param name="inputcontrol_panel">コントロールを描画するパネル</param>
        /// <returns>入力フォームを配置したパネルの縦幅</returns>
        protected override int AddInputControls(int maxWidth, Panel inputcontrol_panel) {
            SPWriteLog.Instance.Debug("Start");

            //値は書き換えておらず、この情報は使わない

            //最後の値を返却
            int ret = 0;

            // With 0, the base class shrinks the inner panel to zero height. Its returned bottom
            // then equals the panel's top, so the next field starts at the same y as this one.
            SPWriteLog.Instance.Trace("ret:" + ret);
            SPWriteLog.Instance.Debug("End");

            return ret;
        }
    }
}
