namespace TORVIDEX.UI.Util
{
	using System.Drawing;
	using System.Windows.Forms;

	internal class Utility
	{
		/// <summary>
		/// このメソッドではLCIDが右から左へ記述する場合と
		/// 判定できるかどうかを判定しています。
		/// </summary>
		/// <param name="lcid">PrimaryLanguageIDへ変換する前のLCID</param>
		/// <returns>右から左へ記述する場合はtrue、そうでない場合はfalseを返す</returns>
		public static bool isLayoutRightToLeftEnv(int lcid)
		{
			//PrimaryLanguageIDの取得と判定
			int lcidprilang = lcid & 0x3FF;
			// The low 10 bits of an LCID are the primary language, so an Arabic LCID such as
			// 0x0401 gives 0x01. Add further primary language IDs to this array to mirror more
			// locales.
			int[] isRightToLeftPriLang = { 0x01 /* LANG_ARABIC */ };
			foreach (int priLang in isRightToLeftPriLang) {
				if (lcidprilang == priLang) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// このメソッドではControl内にある次のコントロールがRTLになっているかどうかを
		/// 判定して、RTLになっていないものに対しては
		/// 指定されたコントロールも含めて行パリティ変更を行います。
		/// コンテナコントロールは含めて再帰再呼び出しします。
		/// </summary>
		/// <param name="ctrl">ロケールの行パリティを解決したいコントロールのインスタンス</param>
		/// <param name="resetAnchor">Anchor を左右反転する場合はtrue</param>
		public static void SetR2LChildContainers(Control ctrl, bool resetAnchor)
		{
			// The ctrl argument must not be null. Its RightToLeft is set to Yes even when the
			// value is Inherit.
			if (ctrl.RightToLeft != RightToLeft.Yes) {
				ctrl.RightToLeft = RightToLeft.Yes;
			}

			//サブコントロールにも同じプロパティをセットする。
			// ListView TreeView DateTimePicker はRightToLeftLayoutも設定する。
			if (ctrl is System.Windows.Forms.ListView) {
				System.Windows.Forms.ListView subctrl = (System.Windows.Forms.ListView)ctrl;
				if (subctrl.RightToLeftLayout != true) {
					subctrl.RightToLeftLayout = true;
				}
			}
			else if (ctrl is System.Windows.Forms.TreeView) {
				System.Windows.Forms.TreeView subctrl = (System.Windows.Forms.TreeView)ctrl;
				if (subctrl.RightToLeftLayout != true) {
					subctrl.RightToLeftLayout = true;
				}
			}
			else if (ctrl is System.Windows.Forms.DateTimePicker) {
				System.Windows.Forms.DateTimePicker subctrl = (System.Windows.Forms.DateTimePicker)ctrl;
				if (subctrl.RightToLeftLayout != true) {
					subctrl.RightToLeftLayout = true;
				}
			}

			// Anchors are swapped so the mirrored control stays attached to the same visual edge
			// when its container is resized.
			if (resetAnchor == true) {
				ResetAnchorReversal(ctrl);
			}

			Control ancestor = null;
			// The X position is mirrored only below a Panel or GroupBox. SplitterPanel is left
			// alone because the SplitContainer places it. Calling this method twice on the same
			// tree mirrors the positions back.
			if (IsContainerDescendant(ctrl, out ancestor) &&
				!(ctrl is SplitterPanel)) {

					// The position is relative to the direct parent, so it is mirrored within the
					// parent, which may lie inside that Panel or GroupBox.
					ctrl.Location = CalculateRTL(ctrl.Location, ctrl.Parent.ClientSize, ctrl.Size);
			}

			// The tree is walked depth-first, so each child is mirrored after its parent has
			// already been changed.
			foreach (Control subctrl in ctrl.Controls) {
				SetR2LChildContainers(subctrl, resetAnchor);
			}

		}

		/// <summary>
		/// 親コントロールに対して、RTLでトップ位置が左側に来てしまったコントロールについて、
		/// RTLで正しく表示されるように調整する。
		/// </summary>
		/// <param name="currentPoint">カレントコントロールの配置情報</param>
		/// <param name="parentSize">コンテナクライアントサイズ</param>
		/// <param name="currentSize">カレントコントロールのサイズ</param>
		/// <returns>修正後の配置情報</returns>
		public static Point CalculateRTL(Point currentPoint, Size parentSize, Size currentSize)
		{
			// RTLではコンテナのRighttBaseで考えるので、計算しなおしてX情報だけ変更する。
			return new Point((parentSize.Width - currentSize.Width - currentPoint.X), currentPoint.Y);
		}

		/// <summary>
		/// そのコントロールの Anchor にマッチするようにする。
		/// 左 Anchor は 右 Anchor としてリセットする。
		/// 右 Anchor は 左 Anchor としてリセットする。
		/// </summary>
		public static void ResetAnchorReversal(Control ctrl)
		{
			// Left anchor
			if (ctrl.Anchor.HasFlag(AnchorStyles.Left) && !ctrl.Anchor.HasFlag(AnchorStyles.Right)) {
				// Only one-sided anchors are swapped. Left plus Right, or neither, already behaves
				// the same under mirroring.
				ctrl.Anchor = (ctrl.Anchor & ~AnchorStyles.Left) | AnchorStyles.Right;
			}
			// Right anchor
			else if (ctrl.Anchor.HasFlag(AnchorStyles.Right) && !ctrl.Anchor.HasFlag(AnchorStyles.Left)) {
				ctrl.Anchor = (ctrl.Anchor & ~AnchorStyles.Right) | AnchorStyles.Left;
			}
		}

		/// <summary>
		/// ControlオブジェクトがPanelあるいはGroupBoxコントロールの下に配置されているかどうかをチェックする。
		/// </summary>
		/// <param name="ctrl">コントロールのインスタンス</param>
		/// <param name="ancestor">ControlインスタンスがPanelやGreoupBox下に配置されている場合、
		/// 自分が所属しているPanelやGroupBoxのインスタンス</param>
		/// <returns>含まれていた場合はtrue、そうでない場合はfalseを返す</returns>
		private static bool IsContainerDescendant(Control ctrl, out Control ancestor)
		{
			// The search starts at the parent, so the control itself never counts as its own
			// container. The nearest qualifying ancestor wins.
			for (Control ctrlParent = ctrl.Parent; ctrlParent != null; ctrlParent = ctrlParent.Parent) {

				if (ctrlParent is Panel || ctrlParent is GroupBox) {
					ancestor = ctrlParent;
					return true;
				}
			}

			ancestor = null;
			return false;
		}
	}
}
