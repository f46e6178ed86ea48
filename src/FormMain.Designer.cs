namespace DeskClear
{
	partial class FormMain
	{
		/// <summary>
		/// 必要なデザイナー変数です。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		/// <param name="disposing">マネージド リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows フォーム デザイナーで生成されたコード

		/// <summary>
		/// デザイナー サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディターで変更しないでください。
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
			this.webView = new Microsoft.Web.WebView2.WinForms.WebView2();
			this.lbBackupDir = new System.Windows.Forms.Label();
			this.txtBackupDIr = new System.Windows.Forms.TextBox();
			this.btnRef = new System.Windows.Forms.Button();
			this.groupExclusion = new System.Windows.Forms.GroupBox();
			this.checkPublic = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.listExFiles = new System.Windows.Forms.ListBox();
			this.btnExclusionFile = new System.Windows.Forms.Button();
			this.lbExclusionClass = new System.Windows.Forms.Label();
			this.checkFolder = new System.Windows.Forms.CheckBox();
			this.checkFile = new System.Windows.Forms.CheckBox();
			this.checkFolderShort = new System.Windows.Forms.CheckBox();
			this.checkAppShort = new System.Windows.Forms.CheckBox();
			this.checkShortcut = new System.Windows.Forms.CheckBox();
			this.checkCDate = new System.Windows.Forms.CheckBox();
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.btnRun = new System.Windows.Forms.Button();
			this.btnExit = new System.Windows.Forms.Button();
			this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
			this.btnStop = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			((System.ComponentModel.ISupportInitialize)(this.webView)).BeginInit();
			this.groupExclusion.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// webView
			// 
			this.webView.AllowExternalDrop = true;
			this.webView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.webView.CreationProperties = null;
			this.webView.DefaultBackgroundColor = System.Drawing.Color.White;
			this.webView.Location = new System.Drawing.Point(14, 23);
			this.webView.Name = "webView";
			this.webView.Size = new System.Drawing.Size(1196, 284);
			this.webView.TabIndex = 10;
			this.webView.TabStop = false;
			this.webView.ZoomFactor = 1D;
			// 
			// lbBackupDir
			// 
			this.lbBackupDir.AutoSize = true;
			this.lbBackupDir.Location = new System.Drawing.Point(12, 25);
			this.lbBackupDir.Name = "lbBackupDir";
			this.lbBackupDir.Size = new System.Drawing.Size(88, 15);
			this.lbBackupDir.TabIndex = 0;
			this.lbBackupDir.Text = "バックアップ先:";
			// 
			// txtBackupDIr
			// 
			this.txtBackupDIr.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.txtBackupDIr.Location = new System.Drawing.Point(121, 22);
			this.txtBackupDIr.Name = "txtBackupDIr";
			this.txtBackupDIr.Size = new System.Drawing.Size(984, 22);
			this.txtBackupDIr.TabIndex = 1;
			// 
			// btnRef
			// 
			this.btnRef.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnRef.Location = new System.Drawing.Point(1111, 15);
			this.btnRef.Name = "btnRef";
			this.btnRef.Size = new System.Drawing.Size(128, 35);
			this.btnRef.TabIndex = 2;
			this.btnRef.Text = "参照...";
			this.btnRef.UseVisualStyleBackColor = true;
			this.btnRef.Click += new System.EventHandler(this.btnRef_Click);
			// 
			// groupExclusion
			// 
			this.groupExclusion.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.groupExclusion.Controls.Add(this.checkPublic);
			this.groupExclusion.Controls.Add(this.label1);
			this.groupExclusion.Controls.Add(this.listExFiles);
			this.groupExclusion.Controls.Add(this.btnExclusionFile);
			this.groupExclusion.Controls.Add(this.lbExclusionClass);
			this.groupExclusion.Controls.Add(this.checkFolder);
			this.groupExclusion.Controls.Add(this.checkFile);
			this.groupExclusion.Controls.Add(this.checkFolderShort);
			this.groupExclusion.Controls.Add(this.checkAppShort);
			this.groupExclusion.Controls.Add(this.checkShortcut);
			this.groupExclusion.Location = new System.Drawing.Point(12, 97);
			this.groupExclusion.Name = "groupExclusion";
			this.groupExclusion.Size = new System.Drawing.Size(1227, 300);
			this.groupExclusion.TabIndex = 4;
			this.groupExclusion.TabStop = false;
			this.groupExclusion.Text = "除外設定（オプション）";
			// 
			// checkPublic
			// 
			this.checkPublic.AutoSize = true;
			this.checkPublic.Location = new System.Drawing.Point(24, 260);
			this.checkPublic.Name = "checkPublic";
			this.checkPublic.Size = new System.Drawing.Size(232, 19);
			this.checkPublic.TabIndex = 9;
			this.checkPublic.Text = "パブリック（全ユーザー共有アイコン）";
			this.checkPublic.UseVisualStyleBackColor = true;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(21, 29);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(326, 15);
			this.label1.TabIndex = 8;
			this.label1.Text = "ここで指定されたファイルは、クリア処理から除外します。";
			// 
			// listExFiles
			// 
			this.listExFiles.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.listExFiles.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.listExFiles.FormattingEnabled = true;
			this.listExFiles.ItemHeight = 20;
			this.listExFiles.Location = new System.Drawing.Point(337, 96);
			this.listExFiles.Name = "listExFiles";
			this.listExFiles.Size = new System.Drawing.Size(865, 184);
			this.listExFiles.TabIndex = 7;
			this.listExFiles.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.listExFiles_DrawItem);
			// 
			// btnExclusionFile
			// 
			this.btnExclusionFile.Location = new System.Drawing.Point(337, 56);
			this.btnExclusionFile.Name = "btnExclusionFile";
			this.btnExclusionFile.Size = new System.Drawing.Size(131, 35);
			this.btnExclusionFile.TabIndex = 6;
			this.btnExclusionFile.Text = "ファイル指定";
			this.btnExclusionFile.UseVisualStyleBackColor = true;
			this.btnExclusionFile.Click += new System.EventHandler(this.btnExclusionFile_Click);
			// 
			// lbExclusionClass
			// 
			this.lbExclusionClass.AutoSize = true;
			this.lbExclusionClass.Location = new System.Drawing.Point(21, 65);
			this.lbExclusionClass.Name = "lbExclusionClass";
			this.lbExclusionClass.Size = new System.Drawing.Size(67, 15);
			this.lbExclusionClass.TabIndex = 5;
			this.lbExclusionClass.Text = "分類指定";
			// 
			// checkFolder
			// 
			this.checkFolder.AutoSize = true;
			this.checkFolder.Location = new System.Drawing.Point(24, 227);
			this.checkFolder.Name = "checkFolder";
			this.checkFolder.Size = new System.Drawing.Size(84, 19);
			this.checkFolder.TabIndex = 4;
			this.checkFolder.Text = "フォルダー";
			this.checkFolder.UseVisualStyleBackColor = true;
			// 
			// checkFile
			// 
			this.checkFile.AutoSize = true;
			this.checkFile.Location = new System.Drawing.Point(24, 194);
			this.checkFile.Name = "checkFile";
			this.checkFile.Size = new System.Drawing.Size(71, 19);
			this.checkFile.TabIndex = 3;
			this.checkFile.Text = "ファイル";
			this.checkFile.UseVisualStyleBackColor = true;
			// 
			// checkFolderShort
			// 
			this.checkFolderShort.AutoSize = true;
			this.checkFolderShort.Location = new System.Drawing.Point(24, 161);
			this.checkFolderShort.Name = "checkFolderShort";
			this.checkFolderShort.Size = new System.Drawing.Size(158, 19);
			this.checkFolderShort.TabIndex = 2;
			this.checkFolderShort.Text = "フォルダーショートカット";
			this.checkFolderShort.UseVisualStyleBackColor = true;
			// 
			// checkAppShort
			// 
			this.checkAppShort.AutoSize = true;
			this.checkAppShort.Location = new System.Drawing.Point(24, 128);
			this.checkAppShort.Name = "checkAppShort";
			this.checkAppShort.Size = new System.Drawing.Size(134, 19);
			this.checkAppShort.TabIndex = 1;
			this.checkAppShort.Text = "アプリショートカット";
			this.checkAppShort.UseVisualStyleBackColor = true;
			// 
			// checkShortcut
			// 
			this.checkShortcut.AutoSize = true;
			this.checkShortcut.Location = new System.Drawing.Point(24, 95);
			this.checkShortcut.Name = "checkShortcut";
			this.checkShortcut.Size = new System.Drawing.Size(103, 19);
			this.checkShortcut.TabIndex = 0;
			this.checkShortcut.Text = "ショートカット";
			this.checkShortcut.UseVisualStyleBackColor = true;
			// 
			// checkCDate
			// 
			this.checkCDate.AutoSize = true;
			this.checkCDate.Location = new System.Drawing.Point(121, 63);
			this.checkCDate.Name = "checkCDate";
			this.checkCDate.Size = new System.Drawing.Size(269, 19);
			this.checkCDate.TabIndex = 3;
			this.checkCDate.Text = "バックアップ先に日付フォルダーを作成する";
			this.checkCDate.UseVisualStyleBackColor = true;
			// 
			// progressBar
			// 
			this.progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.progressBar.Location = new System.Drawing.Point(11, 403);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(1227, 11);
			this.progressBar.TabIndex = 6;
			this.progressBar.Visible = false;
			// 
			// btnRun
			// 
			this.btnRun.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.btnRun.Location = new System.Drawing.Point(551, 420);
			this.btnRun.Name = "btnRun";
			this.btnRun.Size = new System.Drawing.Size(143, 35);
			this.btnRun.TabIndex = 7;
			this.btnRun.Text = "開始";
			this.btnRun.UseVisualStyleBackColor = true;
			this.btnRun.Click += new System.EventHandler(this.btnRun_Click);
			// 
			// btnExit
			// 
			this.btnExit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnExit.Location = new System.Drawing.Point(1111, 423);
			this.btnExit.Name = "btnExit";
			this.btnExit.Size = new System.Drawing.Size(127, 35);
			this.btnExit.TabIndex = 8;
			this.btnExit.Text = "終了";
			this.btnExit.UseVisualStyleBackColor = true;
			this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
			// 
			// backgroundWorker1
			// 
			this.backgroundWorker1.WorkerReportsProgress = true;
			this.backgroundWorker1.WorkerSupportsCancellation = true;
			this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
			this.backgroundWorker1.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker1_ProgressChanged);
			this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
			// 
			// btnStop
			// 
			this.btnStop.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.btnStop.Location = new System.Drawing.Point(551, 420);
			this.btnStop.Name = "btnStop";
			this.btnStop.Size = new System.Drawing.Size(143, 35);
			this.btnStop.TabIndex = 9;
			this.btnStop.Text = "中止";
			this.btnStop.UseVisualStyleBackColor = true;
			this.btnStop.Visible = false;
			this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.Controls.Add(this.webView);
			this.groupBox1.Location = new System.Drawing.Point(15, 459);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(1223, 320);
			this.groupBox1.TabIndex = 11;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "広告";
			// 
			// FormMain
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(1253, 794);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.btnStop);
			this.Controls.Add(this.btnExit);
			this.Controls.Add(this.btnRun);
			this.Controls.Add(this.progressBar);
			this.Controls.Add(this.checkCDate);
			this.Controls.Add(this.groupExclusion);
			this.Controls.Add(this.btnRef);
			this.Controls.Add(this.txtBackupDIr);
			this.Controls.Add(this.lbBackupDir);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "FormMain";
			this.Text = "デスクトップクリアツール";
			this.Load += new System.EventHandler(this.FormMain_Load);
			((System.ComponentModel.ISupportInitialize)(this.webView)).EndInit();
			this.groupExclusion.ResumeLayout(false);
			this.groupExclusion.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Label lbBackupDir;
		private System.Windows.Forms.TextBox txtBackupDIr;
		private System.Windows.Forms.Button btnRef;
		private System.Windows.Forms.GroupBox groupExclusion;
		private System.Windows.Forms.ListBox listExFiles;
		private System.Windows.Forms.Button btnExclusionFile;
		private System.Windows.Forms.Label lbExclusionClass;
		private System.Windows.Forms.CheckBox checkFolder;
		private System.Windows.Forms.CheckBox checkFile;
		private System.Windows.Forms.CheckBox checkFolderShort;
		private System.Windows.Forms.CheckBox checkAppShort;
		private System.Windows.Forms.CheckBox checkShortcut;
		private System.Windows.Forms.CheckBox checkCDate;
		private System.Windows.Forms.ProgressBar progressBar;
		private System.Windows.Forms.Button btnRun;
		private System.Windows.Forms.Button btnExit;
		private System.ComponentModel.BackgroundWorker backgroundWorker1;
		private System.Windows.Forms.Button btnStop;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckBox checkPublic;
		private Microsoft.Web.WebView2.WinForms.WebView2 webView;
		private System.Windows.Forms.GroupBox groupBox1;
	}
}
