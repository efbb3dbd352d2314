namespace Scan2GoogleDocs
{
    partial class ShowErrorForm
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ShowErrorForm));
            this.label_Description = new System.Windows.Forms.Label();
            this.button_OK = new System.Windows.Forms.Button();
            this.ErrorMessage_listView = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.RightRed_imageList = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // label_Description
            // 
            this.label_Description.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.label_Description.AutoSize = true;
            this.label_Description.Location = new System.Drawing.Point(10, 9);
            this.label_Description.Name = "label_Description";
            this.label_Description.Size = new System.Drawing.Size(114, 12);
            this.label_Description.TabIndex = 0;
            this.label_Description.Text = "Failed uploading files";
            this.label_Description.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // button_OK
            // 
            this.button_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button_OK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.button_OK.Location = new System.Drawing.Point(327, 242);
            this.button_OK.MinimumSize = new System.Drawing.Size(75, 25);
            this.button_OK.Name = "button_OK";
            this.button_OK.Size = new System.Drawing.Size(75, 25);
            this.button_OK.TabIndex = 3;
            this.button_OK.Text = "OK";
            this.button_OK.UseVisualStyleBackColor = true;
            this.button_OK.Click += new System.EventHandler(this.button_OK_Click);
            // 
            // ErrorMessage_listView
            // 
            this.ErrorMessage_listView.Alignment = System.Windows.Forms.ListViewAlignment.Default;
            this.ErrorMessage_listView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ErrorMessage_listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.ErrorMessage_listView.FullRowSelect = true;
            this.ErrorMessage_listView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.ErrorMessage_listView.Location = new System.Drawing.Point(12, 24);
            this.ErrorMessage_listView.MultiSelect = false;
            this.ErrorMessage_listView.Name = "ErrorMessage_listView";
            this.ErrorMessage_listView.Size = new System.Drawing.Size(387, 212);
            this.ErrorMessage_listView.SmallImageList = this.RightRed_imageList;
            this.ErrorMessage_listView.TabIndex = 2;
            this.ErrorMessage_listView.UseCompatibleStateImageBehavior = false;
            this.ErrorMessage_listView.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Width = 25;
            // 
            // RightRed_imageList
            // 
            this.RightRed_imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("RightRed_imageList.ImageStream")));
            this.RightRed_imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.RightRed_imageList.Images.SetKeyName(0, "right_red");
            // 
            // ShowErrorForm
            // 
            this.AcceptButton = this.button_OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(422, 283);
            this.Controls.Add(this.ErrorMessage_listView);
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.label_Description);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(430, 310);
            this.Name = "ShowErrorForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ShowErrorForm";
            this.Load += new System.EventHandler(this.ShowErrorForm_Load);
            this.ResizeEnd += new System.EventHandler(this.ShowErrorForm_ResizeEnd);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        protected System.Collections.Generic.List<string> ErrorStringList = new System.Collections.Generic.List<string>();
        #endregion

        private System.Windows.Forms.Label label_Description;
        private System.Windows.Forms.Button button_OK;
        private System.Windows.Forms.ListView ErrorMessage_listView;
        private System.Windows.Forms.ImageList RightRed_imageList;
        private System.Windows.Forms.ColumnHeader columnHeader1;
    }
}
