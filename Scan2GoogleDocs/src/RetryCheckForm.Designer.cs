namespace Scan2GoogleDocs
{
    partial class RetryCheckForm
    {
        /// <summary>
        /// 必要なデザイナー変数です。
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

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.label_Description = new System.Windows.Forms.Label();
            this.button_Retry = new System.Windows.Forms.Button();
            this.button_SaveToAnother = new System.Windows.Forms.Button();
            this.button_Finish = new System.Windows.Forms.Button();
            this.label_Retry = new System.Windows.Forms.Label();
            this.label_SaveTo = new System.Windows.Forms.Label();
            this.label_Finish = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label_Description
            // 
            this.label_Description.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.label_Description.AutoSize = true;
            this.label_Description.Location = new System.Drawing.Point(10, 9);
            this.label_Description.Name = "label_Description";
            this.label_Description.Size = new System.Drawing.Size(191, 12);
            this.label_Description.TabIndex = 0;
            this.label_Description.Text = "There are X files to failed uploading.";
            this.label_Description.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // button_Retry
            // 
            this.button_Retry.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.button_Retry.AutoSize = true;
            this.button_Retry.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.button_Retry.Location = new System.Drawing.Point(3, 3);
            this.button_Retry.MinimumSize = new System.Drawing.Size(75, 25);
            this.button_Retry.Name = "button_Retry";
            this.button_Retry.Size = new System.Drawing.Size(75, 25);
            this.button_Retry.TabIndex = 2;
            this.button_Retry.Text = "Retry";
            this.button_Retry.UseVisualStyleBackColor = true;
            this.button_Retry.Click += new System.EventHandler(this.button_Retry_Click);
            // 
            // button_SaveToAnother
            // 
            this.button_SaveToAnother.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.button_SaveToAnother.AutoSize = true;
            this.button_SaveToAnother.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.button_SaveToAnother.Location = new System.Drawing.Point(3, 34);
            this.button_SaveToAnother.MinimumSize = new System.Drawing.Size(75, 25);
            this.button_SaveToAnother.Name = "button_SaveToAnother";
            this.button_SaveToAnother.Size = new System.Drawing.Size(75, 25);
            this.button_SaveToAnother.TabIndex = 4;
            this.button_SaveToAnother.Text = "Save to ...";
            this.button_SaveToAnother.UseVisualStyleBackColor = true;
            this.button_SaveToAnother.Click += new System.EventHandler(this.button_SaveToAnother_Click);
            // 
            // button_Finish
            // 
            this.button_Finish.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.button_Finish.AutoSize = true;
            this.button_Finish.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.button_Finish.Location = new System.Drawing.Point(3, 65);
            this.button_Finish.MinimumSize = new System.Drawing.Size(75, 25);
            this.button_Finish.Name = "button_Finish";
            this.button_Finish.Size = new System.Drawing.Size(75, 25);
            this.button_Finish.TabIndex = 6;
            this.button_Finish.Text = "Finish";
            this.button_Finish.UseVisualStyleBackColor = true;
            this.button_Finish.Click += new System.EventHandler(this.button_Finish_Click);
            // 
            // label_Retry
            // 
            this.label_Retry.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label_Retry.AutoSize = true;
            this.label_Retry.BackColor = System.Drawing.SystemColors.Control;
            this.label_Retry.Location = new System.Drawing.Point(84, 9);
            this.label_Retry.Name = "label_Retry";
            this.label_Retry.Size = new System.Drawing.Size(131, 12);
            this.label_Retry.TabIndex = 3;
            this.label_Retry.Text = "Upload these files again.";
            this.label_Retry.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_SaveTo
            // 
            this.label_SaveTo.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label_SaveTo.AutoSize = true;
            this.label_SaveTo.BackColor = System.Drawing.SystemColors.Control;
            this.label_SaveTo.Location = new System.Drawing.Point(84, 40);
            this.label_SaveTo.Name = "label_SaveTo";
            this.label_SaveTo.Size = new System.Drawing.Size(153, 12);
            this.label_SaveTo.TabIndex = 5;
            this.label_SaveTo.Text = "Save these files at localdisk.";
            this.label_SaveTo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_Finish
            // 
            this.label_Finish.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label_Finish.AutoSize = true;
            this.label_Finish.BackColor = System.Drawing.SystemColors.Control;
            this.label_Finish.Location = new System.Drawing.Point(84, 71);
            this.label_Finish.Name = "label_Finish";
            this.label_Finish.Size = new System.Drawing.Size(78, 12);
            this.label_Finish.TabIndex = 7;
            this.label_Finish.Text = "Trash all files.";
            this.label_Finish.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.BackColor = System.Drawing.SystemColors.Control;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.button_Retry, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.label_Finish, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.button_SaveToAnother, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.label_SaveTo, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.button_Finish, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.label_Retry, 1, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(12, 38);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(240, 93);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // RetryCheckForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(269, 142);
            this.ControlBox = false;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.label_Description);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RetryCheckForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "RetryCheckForm";
            this.Load += new System.EventHandler(this.RetryCheckForm_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label_Description;
        private System.Windows.Forms.Button button_Retry;
        private System.Windows.Forms.Button button_SaveToAnother;
        private System.Windows.Forms.Button button_Finish;
        private System.Windows.Forms.Label label_Retry;
        private System.Windows.Forms.Label label_SaveTo;
        private System.Windows.Forms.Label label_Finish;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    }
}
