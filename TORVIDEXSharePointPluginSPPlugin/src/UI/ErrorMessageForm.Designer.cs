namespace TORVIDEX.SharePointPlugin.SPPlugin.UI
{
  partial class ErrorMessageForm
  {
    /// <summary>
    /// 必要なデザイナ変数です。
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// 使用中のリソースをすべてクリーンアップします。
    /// </summary>
    /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows フォーム デザイナで生成されたコード

    /// <summary>
    /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
    /// コード エディタで変更しないでください。
    /// </summary>
    private void InitializeComponent()
    {
          System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ErrorMessageForm));
          this.tableLayoutPanel_ErrorMessageForm = new System.Windows.Forms.TableLayoutPanel();
          this.panel1 = new System.Windows.Forms.Panel();
          this.tableLayoutPanel_Buttons = new System.Windows.Forms.TableLayoutPanel();
          this.button_Detail = new System.Windows.Forms.Button();
          this.button_OK = new System.Windows.Forms.Button();
          this.pictureBox_Icon = new System.Windows.Forms.PictureBox();
          this.label_ErrorMessage = new System.Windows.Forms.Label();
          this.textBox_ErrorDetail = new System.Windows.Forms.TextBox();
          this.tableLayoutPanel_ErrorMessageForm.SuspendLayout();
          this.panel1.SuspendLayout();
          this.tableLayoutPanel_Buttons.SuspendLayout();
          ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Icon)).BeginInit();
          this.SuspendLayout();
          // 
          // tableLayoutPanel_ErrorMessageForm
          // 
          this.tableLayoutPanel_ErrorMessageForm.ColumnCount = 1;
          this.tableLayoutPanel_ErrorMessageForm.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
          this.tableLayoutPanel_ErrorMessageForm.Controls.Add(this.panel1, 0, 0);
          this.tableLayoutPanel_ErrorMessageForm.Controls.Add(this.textBox_ErrorDetail, 0, 1);
          this.tableLayoutPanel_ErrorMessageForm.Dock = System.Windows.Forms.DockStyle.Fill;
          this.tableLayoutPanel_ErrorMessageForm.Location = new System.Drawing.Point(3, 3);
          this.tableLayoutPanel_ErrorMessageForm.Name = "tableLayoutPanel_ErrorMessageForm";
          this.tableLayoutPanel_ErrorMessageForm.RowCount = 2;
          this.tableLayoutPanel_ErrorMessageForm.RowStyles.Add(new System.Windows.Forms.RowStyle());
          this.tableLayoutPanel_ErrorMessageForm.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
          this.tableLayoutPanel_ErrorMessageForm.Size = new System.Drawing.Size(338, 276);
          this.tableLayoutPanel_ErrorMessageForm.TabIndex = 0;
          // 
          // panel1
          // 
          this.panel1.Controls.Add(this.tableLayoutPanel_Buttons);
          this.panel1.Controls.Add(this.pictureBox_Icon);
          this.panel1.Controls.Add(this.label_ErrorMessage);
          this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
          this.panel1.Location = new System.Drawing.Point(3, 3);
          this.panel1.Name = "panel1";
          this.panel1.Size = new System.Drawing.Size(332, 85);
          this.panel1.TabIndex = 0;
          // 
          // tableLayoutPanel_Buttons
          // 
          this.tableLayoutPanel_Buttons.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
          this.tableLayoutPanel_Buttons.AutoSize = true;
          this.tableLayoutPanel_Buttons.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
          this.tableLayoutPanel_Buttons.ColumnCount = 2;
          this.tableLayoutPanel_Buttons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
          this.tableLayoutPanel_Buttons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
          this.tableLayoutPanel_Buttons.Controls.Add(this.button_Detail, 1, 0);
          this.tableLayoutPanel_Buttons.Controls.Add(this.button_OK, 0, 0);
          this.tableLayoutPanel_Buttons.Location = new System.Drawing.Point(167, 53);
          this.tableLayoutPanel_Buttons.Name = "tableLayoutPanel_Buttons";
          this.tableLayoutPanel_Buttons.RowCount = 1;
          this.tableLayoutPanel_Buttons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
          this.tableLayoutPanel_Buttons.Size = new System.Drawing.Size(162, 29);
          this.tableLayoutPanel_Buttons.TabIndex = 1;
          // 
          // button_Detail
          // 
          this.button_Detail.AutoSize = true;
          this.button_Detail.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
          this.button_Detail.Location = new System.Drawing.Point(84, 3);
          this.button_Detail.MinimumSize = new System.Drawing.Size(75, 23);
          this.button_Detail.Name = "button_Detail";
          this.button_Detail.Size = new System.Drawing.Size(75, 23);
          this.button_Detail.TabIndex = 1;
          this.button_Detail.Text = "詳細(&D) >>";
          this.button_Detail.UseVisualStyleBackColor = true;
          // 
          // button_OK
          // 
          this.button_OK.AutoSize = true;
          this.button_OK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
          this.button_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
          this.button_OK.Location = new System.Drawing.Point(3, 3);
          this.button_OK.MinimumSize = new System.Drawing.Size(75, 23);
          this.button_OK.Name = "button_OK";
          this.button_OK.Size = new System.Drawing.Size(75, 23);
          this.button_OK.TabIndex = 0;
          this.button_OK.Text = "OK";
          this.button_OK.UseVisualStyleBackColor = false;
          // 
          // pictureBox_Icon
          // 
          this.pictureBox_Icon.Location = new System.Drawing.Point(3, 10);
          this.pictureBox_Icon.Name = "pictureBox_Icon";
          this.pictureBox_Icon.Size = new System.Drawing.Size(32, 32);
          this.pictureBox_Icon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
          this.pictureBox_Icon.TabIndex = 15;
          this.pictureBox_Icon.TabStop = false;
          // 
          // label_ErrorMessage
          // 
          this.label_ErrorMessage.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
          this.label_ErrorMessage.Location = new System.Drawing.Point(44, 3);
          this.label_ErrorMessage.Name = "label_ErrorMessage";
          this.label_ErrorMessage.Size = new System.Drawing.Size(285, 47);
          this.label_ErrorMessage.TabIndex = 0;
          this.label_ErrorMessage.Text = "ここにエラーメッセージが入ります。";
          this.label_ErrorMessage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
          // 
          // textBox_ErrorDetail
          // 
          this.textBox_ErrorDetail.Dock = System.Windows.Forms.DockStyle.Fill;
          this.textBox_ErrorDetail.Location = new System.Drawing.Point(3, 94);
          this.textBox_ErrorDetail.Multiline = true;
          this.textBox_ErrorDetail.Name = "textBox_ErrorDetail";
          this.textBox_ErrorDetail.ReadOnly = true;
          this.textBox_ErrorDetail.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
          this.textBox_ErrorDetail.Size = new System.Drawing.Size(332, 179);
          this.textBox_ErrorDetail.TabIndex = 1;
          // 
          // ErrorMessageForm
          // 
          this.AcceptButton = this.button_OK;
          this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
          this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
          this.ClientSize = new System.Drawing.Size(344, 282);
          this.Controls.Add(this.tableLayoutPanel_ErrorMessageForm);
          this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
          this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
          this.MaximizeBox = false;
          this.MinimizeBox = false;
          this.Name = "ErrorMessageForm";
          this.Padding = new System.Windows.Forms.Padding(3);
          this.ShowIcon = false;
          this.ShowInTaskbar = false;
          this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
          this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
          this.Text = "エラーが発生しました。";
          this.tableLayoutPanel_ErrorMessageForm.ResumeLayout(false);
          this.tableLayoutPanel_ErrorMessageForm.PerformLayout();
          this.panel1.ResumeLayout(false);
          this.panel1.PerformLayout();
          this.tableLayoutPanel_Buttons.ResumeLayout(false);
          this.tableLayoutPanel_Buttons.PerformLayout();
          ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Icon)).EndInit();
          this.ResumeLayout(false);

    }

    #endregion

    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel_ErrorMessageForm;
    private System.Windows.Forms.TextBox textBox_ErrorDetail;
    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel_Buttons;
    private System.Windows.Forms.Button button_OK;
    private System.Windows.Forms.Button button_Detail;
    private System.Windows.Forms.PictureBox pictureBox_Icon;
    private System.Windows.Forms.Label label_ErrorMessage;
  }
}
