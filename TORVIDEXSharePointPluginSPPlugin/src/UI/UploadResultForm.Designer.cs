namespace TORVIDEX.SharePointPlugin.SPPlugin.UI {
  partial class UploadResultForm {
    /// <summary>
    /// 必要なデザイナ変数です。
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// 使用中のリソースをすべてクリーンアップします。
    /// </summary>
    /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows フォーム デザイナで生成されたコード

    /// <summary>
    /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
    /// コード エディタで変更しないでください。
    /// </summary>
    private void InitializeComponent() {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UploadResultForm));
      this.button_OK = new System.Windows.Forms.Button();
      this.pictureBox1 = new System.Windows.Forms.PictureBox();
      this.checkBox_FileSave = new System.Windows.Forms.CheckBox();
      this.listView_FileList = new System.Windows.Forms.ListView();
      this.columnHeader_Name = new System.Windows.Forms.ColumnHeader();
      this.columnHeader_Result = new System.Windows.Forms.ColumnHeader();
      this.label_UploadFailed = new System.Windows.Forms.Label();
      this.label_UploadSuccess = new System.Windows.Forms.Label();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
      this.SuspendLayout();
      // 
      // button_OK
      // 
      this.button_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.button_OK.AutoSize = true;
      this.button_OK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.button_OK.Location = new System.Drawing.Point(329, 290);
      this.button_OK.MinimumSize = new System.Drawing.Size(75, 23);
      this.button_OK.Name = "button_OK";
      this.button_OK.Size = new System.Drawing.Size(75, 23);
      this.button_OK.TabIndex = 4;
      this.button_OK.Text = "OK";
      this.button_OK.UseVisualStyleBackColor = true;
      this.button_OK.Click += new System.EventHandler(this.Event_ButtonOK_Click);
      // 
      // pictureBox1
      // 
      this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.pictureBox1.BackColor = System.Drawing.SystemColors.InactiveBorder;
      this.pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.pictureBox1.Location = new System.Drawing.Point(12, 283);
      this.pictureBox1.Name = "pictureBox1";
      this.pictureBox1.Size = new System.Drawing.Size(392, 1);
      this.pictureBox1.TabIndex = 19;
      this.pictureBox1.TabStop = false;
      // 
      // checkBox_FileSave
      // 
      this.checkBox_FileSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.checkBox_FileSave.AutoSize = true;
      this.checkBox_FileSave.Enabled = false;
      this.checkBox_FileSave.Location = new System.Drawing.Point(12, 268);
      this.checkBox_FileSave.Name = "checkBox_FileSave";
      this.checkBox_FileSave.Size = new System.Drawing.Size(229, 16);
      this.checkBox_FileSave.TabIndex = 3;
      this.checkBox_FileSave.Text = "アップロードに失敗したファイルを保存する(&S)";
      this.checkBox_FileSave.UseVisualStyleBackColor = true;
      // 
      // listView_FileList
      // 
      this.listView_FileList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.listView_FileList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader_Name,
            this.columnHeader_Result});
      this.listView_FileList.GridLines = true;
      this.listView_FileList.Location = new System.Drawing.Point(12, 41);
      this.listView_FileList.Name = "listView_FileList";
      this.listView_FileList.Size = new System.Drawing.Size(392, 221);
      this.listView_FileList.TabIndex = 2;
      this.listView_FileList.UseCompatibleStateImageBehavior = false;
      this.listView_FileList.View = System.Windows.Forms.View.Details;
      // 
      // columnHeader_Name
      // 
      this.columnHeader_Name.Text = "送信元のファイル名";
      this.columnHeader_Name.Width = 147;
      // 
      // columnHeader_Result
      // 
      this.columnHeader_Result.Text = "送信結果";
      this.columnHeader_Result.Width = 326;
      // 
      // label_UploadFailed
      // 
      this.label_UploadFailed.Location = new System.Drawing.Point(10, 9);
      this.label_UploadFailed.Name = "label_UploadFailed";
      this.label_UploadFailed.Size = new System.Drawing.Size(394, 29);
      this.label_UploadFailed.TabIndex = 1;
      this.label_UploadFailed.Text = "アップロードに失敗したファイルがあります。";
      // 
      // label_UploadSuccess
      // 
      this.label_UploadSuccess.AutoSize = true;
      this.label_UploadSuccess.Location = new System.Drawing.Point(10, 9);
      this.label_UploadSuccess.Name = "label_UploadSuccess";
      this.label_UploadSuccess.Size = new System.Drawing.Size(136, 12);
      this.label_UploadSuccess.TabIndex = 0;
      this.label_UploadSuccess.Text = "アップロードが完了しました。";
      // 
      // UploadResultForm
      // 
      this.AcceptButton = this.button_OK;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(416, 325);
      this.Controls.Add(this.label_UploadSuccess);
      this.Controls.Add(this.label_UploadFailed);
      this.Controls.Add(this.listView_FileList);
      this.Controls.Add(this.button_OK);
      this.Controls.Add(this.pictureBox1);
      this.Controls.Add(this.checkBox_FileSave);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.Name = "UploadResultForm";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "送信結果";
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    private System.Windows.Forms.Button button_OK;
    private System.Windows.Forms.PictureBox pictureBox1;
    private System.Windows.Forms.CheckBox checkBox_FileSave;
    private System.Windows.Forms.ListView listView_FileList;
    private System.Windows.Forms.ColumnHeader columnHeader_Name;
    private System.Windows.Forms.ColumnHeader columnHeader_Result;
    private System.Windows.Forms.Label label_UploadFailed;
    private System.Windows.Forms.Label label_UploadSuccess;
  }
}
