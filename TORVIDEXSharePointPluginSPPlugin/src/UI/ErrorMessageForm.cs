/*
 * Shows an exception in a dialog with a short localized message and a read-only detail box that
 * the Details button reveals or hides by growing or shrinking the window. The constructor fills
 * the texts according to the exception's exact type. It then measures the detail row's height and
 * shrinks the form by that amount, so the dialog opens collapsed. The click handler adds or
 * subtracts the same height and flips IsOpenedDetailPanel, so the window size and the flag stay in
 * step only while nothing else resizes the form.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using TORVIDEX.SharePointPlugin.SPAccessLib;
using TORVIDEX.SharePointPlugin.SPPlugin.PluginException;
using TORVIDEX.SharePointPlugin.SPStandardLib;
using TORVIDEX.UI;

namespace TORVIDEX.SharePointPlugin.SPPlugin.UI
{
  /// <summary>
  /// エラーを表示するフォーム
  /// </summary>
  public partial class ErrorMessageForm : TorvidexBaseForm
  {
    /// <summary>
    /// 詳細パネルの高さ
    /// </summary>
    private int DetailPanelHeight { get; set; }
    /// <summary>
    /// 詳細パネルが表示されているか
    /// </summary>
    private bool IsOpenedDetailPanel { get; set; }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="e">発生した例外</param>
    public ErrorMessageForm(Exception e)
    {
      SPWriteLog.Instance.Debug("Start");

      Application.EnableVisualStyles();
      // The designer must create the controls before InitializeControlsText writes their texts.
      InitializeComponent();
      InitializeControlsText(e);

      // The row's height is the text box plus its top and bottom margins plus the outer panel's
      // bottom padding. At the designer sizes, with the default 3-pixel margins, this is 179 + 6 +
      // 0 = 185 pixels.
      DetailPanelHeight = textBox_ErrorDetail.Height
          + textBox_ErrorDetail.Margin.Vertical
          + tableLayoutPanel_ErrorMessageForm.Padding.Bottom;
      Size size = Size;
      Size = new Size(size.Width, size.Height - DetailPanelHeight);
      IsOpenedDetailPanel = false;

      // 
      // イベントハンドラ始
      //
      Image errImage = new Bitmap(32, 32);
      // Draws the system error icon onto a bitmap sized to the 32x32 picture box. The Graphics is
      // disposed after drawing, and the bitmap stays with the picture box.
      Graphics imgGraphics = Graphics.FromImage(errImage);
      imgGraphics.DrawIcon(SystemIcons.Error, 0, 0);
      imgGraphics.Dispose();
      pictureBox_Icon.Image = errImage;

      this.Load += new EventHandler(this.Event_ErrorMessageForm_Load);
      this.button_Detail.Click += new EventHandler(this.Event_ButtonDetail_Click);
      // 
      // イベントハンドラ終
      //
      
      // 左右の表示を言語によって反対にする
      this.SetR2LOrL2R(Localizer.localeID);

      SPWriteLog.Instance.Debug("End");
    }

    /// <summary>
    /// 表示するテキストを初期化する
    /// </summary>
    /// <param name="e">発生した例外</param>
    private void InitializeControlsText(Exception e)
    {
      SPWriteLog.Instance.Debug("Start");

      button_OK.Text = Localizer.Instance.Loc("OK");
      button_Detail.Text = Localizer.Instance.Loc("&Details") + " >>";
      this.Text = Localizer.Instance.Loc("Error occurred.");

      // Types are compared exactly, so a subclass of either exception falls through to the
      // unknown-error branch.
      if (typeof(SPControlException) == e.GetType())
      {
        // プラグインが出す例外
        SPControlException spControlException = (SPControlException)e;
        this.label_ErrorMessage.Text = Localizer.Instance.Loc(spControlException.SimpleError);
        // Only a simple message is shown here, so the Details button is hidden and the detail text
        // stays empty.
        button_Detail.Visible = false;
      }
      else if (typeof(SPAccessLibException) == e.GetType())
      {
        // AccessLibが出す例外
        SPAccessLibException spAccessLibException = (SPAccessLibException)e;
        this.label_ErrorMessage.Text = Localizer.Instance.Loc(spAccessLibException.SimpleError);
        // The error code is written as at least four hex digits, so 255 becomes "0x00FF".
        this.textBox_ErrorDetail.Text = Localizer.Instance.Loc("Error code:") + "\r\n0x" + spAccessLibException.ErrorCode.ToString("X4") + "\r\n\r\n"
            + Localizer.Instance.Loc("Error message:") + "\r\n" + Localizer.Instance.Loc(spAccessLibException.Message) + "\r\n\r\n"
            + Localizer.Instance.Loc("Error details:") + "\r\n" + Localizer.Instance.LocMultiline(spAccessLibException.DetailError);
      }
      else
      {
        // システムが出す例外とか
        this.label_ErrorMessage.Text = Localizer.Instance.Loc("An unknown error has occurred.");
        // The unknown-error code is appended as it is, without hex formatting, and the details
        // section is left empty.
        this.textBox_ErrorDetail.Text = Localizer.Instance.Loc("Error code:") + "\r\n" + SPAccessLibException.SPACCESS_ERROR_UNKNOWN + "\r\n\r\n"
            + Localizer.Instance.Loc("Error message:") + "\r\n" + e.Message + "\r\n\r\n"
            + Localizer.Instance.Loc("Error details:") + "\r\n" + String.Empty;
      }

      Font = new Font(Localizer.FontStyle, Localizer.FontSize);

      SPWriteLog.Instance.Debug("End");
    }

    /// <summary>
    /// プラグインの画面を最前面かつ前面に持ってくる
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Event_ErrorMessageForm_Load(object sender, EventArgs e)
    {
      SPWriteLog.Instance.Debug("Start");

      BringToFrontAndActivate.Execute(this);

      SPWriteLog.Instance.Debug("End");
    }

    /// <summary>
    /// 「詳細」ボタンをクリックしたときのイベントハンドラ
    /// </summary>
    /// <param name="sender">イベントを発生させたオブジェクト</param>
    /// <param name="e">イベントデータ</param>
    private void Event_ButtonDetail_Click(object sender, EventArgs e)
    {
      SPWriteLog.Instance.Debug("Start");

      Size size = Size;
      // When the panel is open, the form shrinks by DetailPanelHeight and the label points right
      // again; otherwise the form grows and the arrow points back.
      if (IsOpenedDetailPanel)
      {
        button_Detail.Text = Localizer.Instance.Loc("&Details") + " >>";
        Size = new Size(size.Width, size.Height - DetailPanelHeight);
      }
      else
      {
        button_Detail.Text = "<< " + Localizer.Instance.Loc("&Details");
        Size = new Size(size.Width, size.Height + DetailPanelHeight);
      }
      IsOpenedDetailPanel = !IsOpenedDetailPanel;

      SPWriteLog.Instance.Debug("End");
    }
  }
}
