namespace Scan2GoogleDocs
{
    partial class SelectSendCollectionForm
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectSendCollectionForm));
            this.treeView_Collections = new System.Windows.Forms.TreeView();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.label_Description = new System.Windows.Forms.Label();
            this.button_Cancel = new System.Windows.Forms.Button();
            this.button_Update = new System.Windows.Forms.Button();
            this.button_CreateCollection = new System.Windows.Forms.Button();
            this.button_OK = new System.Windows.Forms.Button();
            this.TreeviewEdit_tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.Button_tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.splitContainer_FolderAndFileView = new System.Windows.Forms.SplitContainer();
            this.listBox_Files = new System.Windows.Forms.ListBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.Button_tableLayoutPanel.SuspendLayout();
            this.splitContainer_FolderAndFileView.Panel1.SuspendLayout();
            this.splitContainer_FolderAndFileView.Panel2.SuspendLayout();
            this.splitContainer_FolderAndFileView.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // treeView_Collections
            // 
            this.treeView_Collections.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView_Collections.HideSelection = false;
            this.treeView_Collections.ImageIndex = 0;
            this.treeView_Collections.ImageList = this.imageList1;
            this.treeView_Collections.Location = new System.Drawing.Point(0, 0);
            this.treeView_Collections.Name = "treeView_Collections";
            this.treeView_Collections.SelectedImageIndex = 0;
            this.treeView_Collections.Size = new System.Drawing.Size(298, 244);
            this.treeView_Collections.TabIndex = 1;
            this.treeView_Collections.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_Collections_AfterSelect);
            this.treeView_Collections.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeView_Collections_NodeMouseDoubleClick);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "right.ico");
            // 
            // label_Description
            // 
            this.label_Description.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label_Description.Location = new System.Drawing.Point(8, 9);
            this.label_Description.Name = "label_Description";
            this.label_Description.Size = new System.Drawing.Size(466, 33);
            this.label_Description.TabIndex = 0;
            this.label_Description.Text = "Select collection you want to add from the tree below.";
            // 
            // button_Cancel
            // 
            this.button_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button_Cancel.AutoSize = true;
            this.button_Cancel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_Cancel.Location = new System.Drawing.Point(84, 3);
            this.button_Cancel.MinimumSize = new System.Drawing.Size(75, 25);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Size = new System.Drawing.Size(75, 25);
            this.button_Cancel.TabIndex = 10;
            this.button_Cancel.Text = "Cancel";
            this.button_Cancel.UseVisualStyleBackColor = true;
            this.button_Cancel.Click += new System.EventHandler(this.button_Cancel_Click);
            // 
            // button_Update
            // 
            this.button_Update.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button_Update.AutoSize = true;
            this.button_Update.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.button_Update.Location = new System.Drawing.Point(119, 3);
            this.button_Update.MinimumSize = new System.Drawing.Size(75, 25);
            this.button_Update.Name = "button_Update";
            this.button_Update.Size = new System.Drawing.Size(75, 25);
            this.button_Update.TabIndex = 7;
            this.button_Update.Text = "update";
            this.button_Update.UseVisualStyleBackColor = true;
            this.button_Update.Click += new System.EventHandler(this.button_Update_Click);
            // 
            // button_CreateCollection
            // 
            this.button_CreateCollection.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button_CreateCollection.AutoSize = true;
            this.button_CreateCollection.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.button_CreateCollection.Location = new System.Drawing.Point(3, 3);
            this.button_CreateCollection.MinimumSize = new System.Drawing.Size(75, 25);
            this.button_CreateCollection.Name = "button_CreateCollection";
            this.button_CreateCollection.Size = new System.Drawing.Size(110, 25);
            this.button_CreateCollection.TabIndex = 6;
            this.button_CreateCollection.Text = "Create Collection...";
            this.button_CreateCollection.UseVisualStyleBackColor = true;
            this.button_CreateCollection.Click += new System.EventHandler(this.button_CreateCollection_Click);
            // 
            // button_OK
            // 
            this.button_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button_OK.AutoSize = true;
            this.button_OK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.button_OK.Location = new System.Drawing.Point(3, 3);
            this.button_OK.MinimumSize = new System.Drawing.Size(75, 25);
            this.button_OK.Name = "button_OK";
            this.button_OK.Size = new System.Drawing.Size(75, 25);
            this.button_OK.TabIndex = 9;
            this.button_OK.Text = "OK";
            this.button_OK.UseVisualStyleBackColor = true;
            this.button_OK.Click += new System.EventHandler(this.button_OK_Click);
            // 
            // TreeviewEdit_tableLayoutPanel
            // 
            this.TreeviewEdit_tableLayoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.TreeviewEdit_tableLayoutPanel.AutoSize = true;
            this.TreeviewEdit_tableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.TreeviewEdit_tableLayoutPanel.ColumnCount = 2;
            this.TreeviewEdit_tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.TreeviewEdit_tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.TreeviewEdit_tableLayoutPanel.Location = new System.Drawing.Point(476, 266);
            this.TreeviewEdit_tableLayoutPanel.Name = "TreeviewEdit_tableLayoutPanel";
            this.TreeviewEdit_tableLayoutPanel.RowCount = 1;
            this.TreeviewEdit_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.TreeviewEdit_tableLayoutPanel.Size = new System.Drawing.Size(0, 0);
            this.TreeviewEdit_tableLayoutPanel.TabIndex = 7;
            // 
            // Button_tableLayoutPanel
            // 
            this.Button_tableLayoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.Button_tableLayoutPanel.AutoSize = true;
            this.Button_tableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Button_tableLayoutPanel.ColumnCount = 2;
            this.Button_tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.Button_tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.Button_tableLayoutPanel.Controls.Add(this.button_OK, 0, 0);
            this.Button_tableLayoutPanel.Controls.Add(this.button_Cancel, 1, 0);
            this.Button_tableLayoutPanel.Location = new System.Drawing.Point(312, 278);
            this.Button_tableLayoutPanel.Name = "Button_tableLayoutPanel";
            this.Button_tableLayoutPanel.RowCount = 1;
            this.Button_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.Button_tableLayoutPanel.Size = new System.Drawing.Size(162, 31);
            this.Button_tableLayoutPanel.TabIndex = 8;
            // 
            // splitContainer_FolderAndFileView
            // 
            this.splitContainer_FolderAndFileView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer_FolderAndFileView.Location = new System.Drawing.Point(10, 28);
            this.splitContainer_FolderAndFileView.Name = "splitContainer_FolderAndFileView";
            // 
            // splitContainer_FolderAndFileView.Panel1
            // 
            this.splitContainer_FolderAndFileView.Panel1.Controls.Add(this.treeView_Collections);
            // 
            // splitContainer_FolderAndFileView.Panel2
            // 
            this.splitContainer_FolderAndFileView.Panel2.Controls.Add(this.listBox_Files);
            this.splitContainer_FolderAndFileView.Size = new System.Drawing.Size(461, 244);
            this.splitContainer_FolderAndFileView.SplitterDistance = 298;
            this.splitContainer_FolderAndFileView.TabIndex = 3;
            this.splitContainer_FolderAndFileView.TabStop = false;
            // 
            // listBox_Files
            // 
            this.listBox_Files.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBox_Files.FormattingEnabled = true;
            this.listBox_Files.HorizontalScrollbar = true;
            this.listBox_Files.IntegralHeight = false;
            this.listBox_Files.ItemHeight = 12;
            this.listBox_Files.Location = new System.Drawing.Point(0, 0);
            this.listBox_Files.Name = "listBox_Files";
            this.listBox_Files.SelectionMode = System.Windows.Forms.SelectionMode.None;
            this.listBox_Files.Size = new System.Drawing.Size(159, 244);
            this.listBox_Files.Sorted = true;
            this.listBox_Files.TabIndex = 2;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.button_Update, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.button_CreateCollection, 0, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(10, 278);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(197, 31);
            this.tableLayoutPanel1.TabIndex = 5;
            // 
            // SelectSendCollectionForm
            // 
            this.AcceptButton = this.button_OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.button_Cancel;
            this.ClientSize = new System.Drawing.Size(492, 323);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.splitContainer_FolderAndFileView);
            this.Controls.Add(this.Button_tableLayoutPanel);
            this.Controls.Add(this.TreeviewEdit_tableLayoutPanel);
            this.Controls.Add(this.label_Description);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(500, 350);
            this.Name = "SelectSendCollectionForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "SelectSendCollectionForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SelectSendCollectionForm_FormClosing);
            this.Load += new System.EventHandler(this.SelectSendCollectionForm_Load);
            this.Button_tableLayoutPanel.ResumeLayout(false);
            this.Button_tableLayoutPanel.PerformLayout();
            this.splitContainer_FolderAndFileView.Panel1.ResumeLayout(false);
            this.splitContainer_FolderAndFileView.Panel2.ResumeLayout(false);
            this.splitContainer_FolderAndFileView.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.TreeView treeView_Collections;
        private System.Windows.Forms.Label label_Description;
        private System.Windows.Forms.Button button_Cancel;
        private System.Windows.Forms.Button button_Update;
        private System.Windows.Forms.Button button_CreateCollection;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Button button_OK;
        private System.Windows.Forms.TableLayoutPanel TreeviewEdit_tableLayoutPanel;
        private System.Windows.Forms.TableLayoutPanel Button_tableLayoutPanel;
        private System.Windows.Forms.SplitContainer splitContainer_FolderAndFileView;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.ListBox listBox_Files;
    }
}
