using System.Windows.Forms;

namespace TORVIDEX.SharePointPlugin.SPPlugin.EditField
{
	/// <summary>
	/// コントロールのプロパティを初期化するInterface
	/// </summary>
	internal interface InterfaceInitializeControlProperty
	{
		/// <summary>
		/// プロパティ初期化
		/// </summary>
		Control ControlPropertyInitialize(Control ctrl);
	}
}
