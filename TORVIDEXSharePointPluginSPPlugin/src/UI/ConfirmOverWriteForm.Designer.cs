namespace TORVIDEX.SharePointPlugin.SPPlugin.UI
{
    partial class ConfirmOverWriteForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfirmOverWriteForm));
            this.label_OverWriteComment2 = new System.Windows.Forms.Label();
            this.label_FileName = new System.Windows.Forms.Label();
            this.label_OverWriteComment = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.button_Yes = new System.Windows.Forms.Button();
            this.button_Rename = new System.Windows.Forms.Button();
            this.button_No = new System.Windows.Forms.Button();
            this.button_Cancel = new System.Windows.Forms.Button();
            this.label_ButtonYes = new System.Windows.Forms.Label();
            this.label_ButtonRename = new System.Windows.Forms.Label();
            this.label_ButtonNo = new System.Windows.Forms.Label();
            this.label_ButtonCancel = new System.Windows.Forms.Label();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.checkBox_AllSameProcess = new System.Windows.Forms.CheckBox();
            this.label_CheckBoxAllSameProcess = new System.Windows.Forms.Label();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // label_OverWriteComment2
            // 
            this.label_OverWriteComment2.AutoSize = true;
            this.label_OverWriteComment2.Location = new System.Drawing.Point(12, 51);
            this.label_OverWriteComment2.Name = "label_OverWriteComment2";
            this.label_OverWriteComment2.Size = new System.Drawing.Size(239, 12);
            this.label_OverWriteComment2.TabIndex = 2;
            this.label_OverWriteComment2.Text = "現在のファイルに新しいファイルを上書きしますか？";
            // 
            // label_FileName
            // 
            this.label_FileName.AutoEllipsis = true;
            this.label_FileName.Location = new System.Drawing.Point(12, 9);
            this.label_FileName.Name = "label_FileName";
            this.label_FileName.Size = new System.Drawing.Size(472, 12);
            this.label_FileName.TabIndex = 0;
            this.label_FileName.Text = "ファイル名:";
            // 
            // label_OverWriteComment
            // 
            this.label_OverWriteComment.AutoSize = true;
            this.label_OverWriteComment.Location = new System.Drawing.Point(12, 30);
            this.label_OverWriteComment.Name = "label_OverWriteComment";
            this.label_OverWriteComment.Size = new System.Drawing.Size(170, 12);
            this.label_OverWriteComment.TabIndex = 1;
            this.label_OverWriteComment.Text = "はアップロード先に既に存在します。";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.button_Yes, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.button_Rename, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.button_No, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.button_Cancel, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.label_ButtonYes, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.label_ButtonRename, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.label_ButtonNo, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.label_ButtonCancel, 1, 3);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(14, 74);
            this.tableLayoutPanel1.MinimumSize = new System.Drawing.Size(468, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 4;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(470, 144);
            this.tableLayoutPanel1.TabIndex = 3;
            // 
            // button_Yes
            // 
            this.button_Yes.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.button_Yes.AutoSize = true;
            this.button_Yes.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.button_Yes.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.button_Yes.Location = new System.Drawing.Point(3, 6);
            this.button_Yes.MinimumSize = new System.Drawing.Size(75, 23);
            this.button_Yes.Name = "button_Yes";
            this.button_Yes.Size = new System.Drawing.Size(75, 23);
            this.button_Yes.TabIndex = 0;
            this.button_Yes.Text = "はい(&Y)";
            this.button_Yes.UseVisualStyleBackColor = true;
            // 
            // button_Rename
            // 
            this.button_Rename.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.button_Rename.AutoSize = true;
            this.button_Rename.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.button_Rename.Location = new System.Drawing.Point(3, 42);
            this.button_Rename.MinimumSize = new System.Drawing.Size(75, 23);
            this.button_Rename.Name = "button_Rename";
            this.button_Rename.Size = new System.Drawing.Size(94, 23);
            this.button_Rename.TabIndex = 2;
            this.button_Rename.Text = "名前を変更(&C)...";
            this.button_Rename.UseVisualStyleBackColor = true;
            // 
            // button_No
            // 
            this.button_No.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.button_No.AutoSize = true;
            this.button_No.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.button_No.DialogResult = System.Windows.Forms.DialogResult.No;
            this.button_No.Location = new System.Drawing.Point(3, 78);
            this.button_No.MinimumSize = new System.Drawing.Size(75, 23);
            this.button_No.Name = "button_No";
            this.button_No.Size = new System.Drawing.Size(75, 23);
            this.button_No.TabIndex = 4;
            this.button_No.Text = "いいえ(&N)";
            this.button_No.UseVisualStyleBackColor = true;
            // 
            // button_Cancel
            // 
            this.button_Cancel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.button_Cancel.AutoSize = true;
            this.button_Cancel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_Cancel.Location = new System.Drawing.Point(3, 114);
            this.button_Cancel.MinimumSize = new System.Drawing.Size(75, 23);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Size = new System.Drawing.Size(75, 23);
            this.button_Cancel.TabIndex = 6;
            this.button_Cancel.Text = "キャンセル";
            this.button_Cancel.UseVisualStyleBackColor = true;
            // 
            // label_ButtonYes
            // 
            this.label_ButtonYes.Location = new System.Drawing.Point(106, 6);
            this.label_ButtonYes.Margin = new System.Windows.Forms.Padding(6);
            this.label_ButtonYes.Name = "label_ButtonYes";
            this.label_ButtonYes.Size = new System.Drawing.Size(358, 24);
            this.label_ButtonYes.TabIndex = 1;
            this.label_ButtonYes.Text = "上書きしてアップロード先に登録します。";
            this.label_ButtonYes.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_ButtonRename
            // 
            this.label_ButtonRename.Location = new System.Drawing.Point(106, 42);
            this.label_ButtonRename.Margin = new System.Windows.Forms.Padding(6);
            this.label_ButtonRename.Name = "label_ButtonRename";
            this.label_ButtonRename.Size = new System.Drawing.Size(358, 24);
            this.label_ButtonRename.TabIndex = 3;
            this.label_ButtonRename.Text = "名前を変更してアップロード先に登録します。";
            this.label_ButtonRename.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_ButtonNo
            // 
            this.label_ButtonNo.Location = new System.Drawing.Point(106, 78);
            this.label_ButtonNo.Margin = new System.Windows.Forms.Padding(6);
            this.label_ButtonNo.Name = "label_ButtonNo";
            this.label_ButtonNo.Size = new System.Drawing.Size(358, 24);
            this.label_ButtonNo.TabIndex = 5;
            this.label_ButtonNo.Text = "ファイルのアップロードは行わず、次のファイルのアップロードへスキップします。";
            this.label_ButtonNo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_ButtonCancel
            // 
            this.label_ButtonCancel.Location = new System.Drawing.Point(106, 114);
            this.label_ButtonCancel.Margin = new System.Windows.Forms.Padding(6);
            this.label_ButtonCancel.Name = "label_ButtonCancel";
            this.label_ButtonCancel.Size = new System.Drawing.Size(358, 24);
            this.label_ButtonCancel.TabIndex = 7;
            this.label_ButtonCancel.Text = "アップロードを中断します。以降のファイルのアップロードは行われません。";
            this.label_ButtonCancel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel2.AutoSize = true;
            this.tableLayoutPanel2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel2.ColumnCount = 2;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Controls.Add(this.checkBox_AllSameProcess, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.label_CheckBoxAllSameProcess, 1, 0);
            this.tableLayoutPanel2.Location = new System.Drawing.Point(14, 224);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(468, 51);
            this.tableLayoutPanel2.TabIndex = 4;
            // 
            // checkBox_AllSameProcess
            // 
            this.checkBox_AllSameProcess.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.checkBox_AllSameProcess.AutoSize = true;
            this.checkBox_AllSameProcess.Location = new System.Drawing.Point(6, 17);
            this.checkBox_AllSameProcess.Margin = new System.Windows.Forms.Padding(6);
            this.checkBox_AllSameProcess.Name = "checkBox_AllSameProcess";
            this.checkBox_AllSameProcess.Size = new System.Drawing.Size(148, 16);
            this.checkBox_AllSameProcess.TabIndex = 0;
            this.checkBox_AllSameProcess.Text = "同じ処理で次から実行(&E)";
            this.checkBox_AllSameProcess.UseVisualStyleBackColor = true;
            // 
            // label_CheckBoxAllSameProcess
            // 
            this.label_CheckBoxAllSameProcess.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label_CheckBoxAllSameProcess.Location = new System.Drawing.Point(166, 6);
            this.label_CheckBoxAllSameProcess.Margin = new System.Windows.Forms.Padding(6);
            this.label_CheckBoxAllSameProcess.Name = "label_CheckBoxAllSameProcess";
            this.label_CheckBoxAllSameProcess.Size = new System.Drawing.Size(296, 39);
            this.label_CheckBoxAllSameProcess.TabIndex = 1;
            this.label_CheckBoxAllSameProcess.Text = "ONにすることで以降のすべての上書き確認を選択した処理と同じ処理で実行します。あああああああああああああああああああああああああああ";
            this.label_CheckBoxAllSameProcess.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ConfirmOverWriteForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.button_Cancel;
            this.ClientSize = new System.Drawing.Size(494, 288);
            this.Controls.Add(this.tableLayoutPanel2);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.label_FileName);
            this.Controls.Add(this.label_OverWriteComment);
            this.Controls.Add(this.label_OverWriteComment2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "ConfirmOverWriteForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ファイルの上書きの確認";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label_OverWriteComment2;
        private System.Windows.Forms.Label label_FileName;
        private System.Windows.Forms.Label label_OverWriteComment;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Button button_Yes;
        private System.Windows.Forms.Button button_Rename;
        private System.Windows.Forms.Button button_No;
        private System.Windows.Forms.Button button_Cancel;
        private System.Windows.Forms.Label label_ButtonYes;
        private System.Windows.Forms.Label label_ButtonRename;
        private System.Windows.Forms.Label label_ButtonNo;
        private System.Windows.Forms.Label label_ButtonCancel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.CheckBox checkBox_AllSameProcess;
        private System.Windows.Forms.Label label_CheckBoxAllSameProcess;
    }
}
