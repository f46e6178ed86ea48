/*
 * Main window that collects a backup folder and exclusion options, validates them when a run
 * starts, saves them to user settings, and passes a DeskClearArgs bundle to a BackgroundWorker
 * that runs DeskClear off the UI thread. Progress reports from the worker drive the progress bar,
 * and on completion a result message is shown before DispWorking re-enables the inputs. The
 * exclusion list lives in the list box and is copied into _oExcludeFile before the exclusion
 * dialog opens and again before each run. A WebView2 control is given its own data folder first
 * and only then loads a fixed page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Web.WebView2.Core;

namespace DeskClear
{
	public partial class FormMain : Form
	{
		/// <summary>
		/// 除外ファイル一覧
		/// </summary>
		private List<string> _oExcludeFile = new List<string>();

		#region イベントハンドラ

		// コンストラクタ
		public FormMain() 
		{
			// Only builds the controls; saved settings are applied later, in FormMain_Load.
			InitializeComponent();
		}

		// WebView2初期化
		private async System.Threading.Tasks.Task InitializeAsync()
		{
			//キャッシュの保存先ディレクトリを明示
			var sTempPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), nameof(DeskClear));
			// A null first argument lets WebView2 use the installed runtime, and the second puts
			// the browser's user data under LocalApplicationData\DeskClear, since nameof yields
			// just that name.
			CoreWebView2Environment environment = await CoreWebView2Environment.CreateAsync(null,sTempPath);
			// Once this completes the control uses the custom data folder; if Source were set
			// first, WebView2 would start with a default environment instead.
			await webView.EnsureCoreWebView2Async(environment);
		}

		// 参照ボタンクリック
		private void btnRef_Click(object sender, EventArgs e) 
		{
			FolderBrowserDialog oFolder = new FolderBrowserDialog();
			oFolder.ShowNewFolderButton = true;
			oFolder.Description = Properties.Resources.DISC_FOLDER_REF;
			oFolder.RootFolder = Environment.SpecialFolder.MyComputer;
			// The dialog opens at the current text, so an existing folder is preselected; on
			// cancel the text box is left unchanged.
			oFolder.SelectedPath = txtBackupDIr.Text;
			if (oFolder.ShowDialog() == DialogResult.OK) {
				txtBackupDIr.Text = oFolder.SelectedPath;
			}
		}

		// 除外ファイル指定ボタン
		private void btnExclusionFile_Click(object sender, EventArgs e) 
		{
			// Rebuilds the list from the list box, so the dialog starts from what is displayed
			// rather than from an earlier copy.
			_oExcludeFile.Clear();
			for(int iCnt = 0; iCnt < listExFiles.Items.Count; iCnt ++) {
				_oExcludeFile.Add(listExFiles.Items[iCnt].ToString());
			}
			// The dialog gets this same List instance, and on OK the list box is refilled from it,
			// so changes the dialog makes to that list become the new display.
			FormExcludeFile oForm = new FormExcludeFile(txtBackupDIr.Text, _oExcludeFile);
			if (oForm.ShowDialog() == DialogResult.OK) {
				listExFiles.Items.Clear();
				for (int iCnt = 0; iCnt < _oExcludeFile.Count; iCnt++) {
					listExFiles.Items.Add(_oExcludeFile[iCnt]);
				}
			}
			// Disposed explicitly because a form shown with ShowDialog is not disposed when it
			// closes.
			oForm.Dispose();
		}

		// 開始ボタン
		private void btnRun_Click(object sender, EventArgs e)
		{
			// チェック
			if (!ValidationAll()) {
				// Validation has already coloured the offending label and shown a message, so
				// nothing is saved or started.
				return;
			}

			// 画面を覚えておく
			ControlToSettingAll();

			// 除外ファイル
			_oExcludeFile.Clear();
			// Rebuilt here because a cancelled exclusion dialog can leave _oExcludeFile out of
			// step with the list box.
			for(int iCnt = 0; iCnt < listExFiles.Items.Count; iCnt ++) {
				_oExcludeFile.Add(listExFiles.Items[iCnt].ToString());
			}
			// Disabling the inputs before RunWorkerAsync keeps btnRun from starting a second run
			// while the worker is busy, and keeps the exclusion list from being edited while the
			// worker holds it.
			DispWorking(true);

			DeskClear.DeskClearArgs oArgs = new DeskClear.DeskClearArgs {
				sBackupDir = txtBackupDIr.Text,
				bCDate = checkCDate.Checked,
				eExcludeFlag = CheckToFlg(),
				oExcludeFile = _oExcludeFile,
			};

			// The args object, including the same _oExcludeFile instance, reaches DoWork on a
			// worker thread.
			backgroundWorker1.RunWorkerAsync(oArgs);
		}

		// 中止ボタン
		private void btnStop_Click(object sender, EventArgs e)
		{
			// Only requests cancellation; the run ends when the work checks for it, and the
			// outcome still arrives through RunWorkerCompleted, which restores the controls.
			backgroundWorker1.CancelAsync();
		}

		// 終了ボタンクリック
		private void btnExit_Click(object sender, EventArgs e) {
			// DispWorking disables this button during a run, so exiting here happens only while
			// idle.
			Application.Exit();
		}

		// フォームロード
		private async void FormMain_Load(object sender, EventArgs e) {

			// Web初期化
			System.Threading.Tasks.Task oWebInit = InitializeAsync();

			// 画面をセッティングから読みこみ
			SettingToControlAll();

			// 広告表示（初期化で指定した環境を使うため、その完了を待つ）
			await oWebInit;
			webView.Source = new System.Uri("https://www.valnetra.example/diffcp/index.html", System.UriKind.Absolute);
		}

		// 除外ファイル一覧　DrawItem
		private void listExFiles_DrawItem(object sender, DrawItemEventArgs e) {
			// The background is drawn first, so even with no item (Index -1) the row is cleared
			// before returning.
			e.DrawBackground();
			if (e.Index == -1) {
				return;
			}

			// 文字描画
			Brush oBrush = null;
			// Unselected rows use black text; selected rows use the state's ForeColor so the text
			// stays readable on the highlight.
			if ((e.State & DrawItemState.Selected) != DrawItemState.Selected) {
				oBrush = new SolidBrush(Color.Black);
			} else {
				oBrush = new SolidBrush(e.ForeColor);
			}

			// .lnkを表示をしない
			string sStr = ((ListBox)sender).Items[e.Index].ToString();
			// Display only: a trailing shortcut extension is removed, but the stored item keeps it.
			if (System.IO.Path.GetExtension(sStr) == DeskClear.SHORTCUT_EXT) {
				// This also drops the directory: an item ending in \Docs\Memo plus the shortcut
				// extension shows only as Memo. The extension comparison is case-sensitive.
				sStr = System.IO.Path.GetFileNameWithoutExtension(sStr);
			}

			// デフォルトの文字位置
			Rectangle oRec = new Rectangle(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height);
			// Shifts the text 3 pixels right and down; with ItemHeight 20 the text gets a
			// 17-pixel-high box.
			oRec.Y += 3;
			oRec.X += 3;
			oRec.Height -= 3;
			e.Graphics.DrawString(sStr, e.Font, oBrush, oRec);
			// Each call creates a new brush, so it is disposed right after drawing.
			oBrush.Dispose();

			// Drawn last so the focus outline sits over the text.
			e.DrawFocusRectangle();
		}

		#endregion

		#region バックグラウンド

		// 非同期バックグラウンドのスレッド
		private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
		{
			// Runs on the worker thread, so no controls are touched here; DeskClear receives the
			// worker itself.
			DeskClear oDeskClear = new DeskClear((BackgroundWorker)sender);
			DeskClear.DeskClearArgs oArgs = (DeskClear.DeskClearArgs)e.Argument;
			// Whatever Start returns becomes e.Result, which RunWorkerCompleted casts to
			// ResultInfo.
			e.Result = oDeskClear.Start(oArgs);
		}

		// 非同期バックグラウンドの処理中
		private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			// Runs on the UI thread; UserState is expected to be a DeskClear.Report.
			DeskClear.Report oReport = (DeskClear.Report)e.UserState;
			if (oReport.Status == DeskClear.ReportStatus.START) {
				progressBar.Minimum = 0;
				// A START report sets the scale: with Count 40, later reports move the bar through
				// Cur values from 0 to 40.
				progressBar.Maximum = oReport.Count;
				progressBar.Value = 0;
				progressBar.Enabled = true;
			} else {
				// Cur must stay between 0 and the Count from the START report, because ProgressBar
				// rejects values outside Minimum..Maximum.
				progressBar.Value = oReport.Cur;
			}
		}

		// 非同期バックグラウンドの終了
		// メッセージ表示のみなので独立する
		private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			DeskClear.ResultInfo oResult = (DeskClear.ResultInfo)e.Result;
			string sMsg = "";
			string sCaption = Properties.Resources.CAPTION_INFO;
			MessageBoxIcon iIcon = MessageBoxIcon.Asterisk;

			if (oResult.Result == DeskClear.ResultStatus.OK) {
				sMsg = Properties.Resources.MSG_OK;
			} else if (oResult.Result == DeskClear.ResultStatus.Cancel) {
				sMsg = Properties.Resources.MSG_CANCEL;
			} else {
				// Any outcome other than OK or Cancel is treated as an error, with ErrorMessage on
				// a second line and an error caption and icon.
				sMsg = Properties.Resources.MSG_ERROR + "\r\n" + oResult.ErrorMessage;
				sCaption = Properties.Resources.CAPTION_ERROR;
				iIcon = MessageBoxIcon.Error;
			}

			// メッセージ表示
			if (MessageBox.Show(sMsg, sCaption, MessageBoxButtons.OK, iIcon) == DialogResult.OK) {
				// With only an OK button the dialog returns OK when closed, so the controls come
				// back once the message is dismissed.
				DispWorking(false);
			}
		
		}

		#endregion

		#region 内部メソッド

		// チェック
		// 指定された文字がオカシイ場合、 エラーメッセージを表示し、赤い文字で警告する
		private bool ValidationAll() {

			// Both labels are reset first so a warning from an earlier attempt does not linger
			// after the input is fixed.
			lbBackupDir.ForeColor = Color.Black;
			lbExclusionClass.ForeColor = Color.Black;

			// バックアップ先
			string sBackupDir = txtBackupDIr.Text;
			// Whitespace-only text fails too, which guarantees a non-empty string for the
			// last-character check below.
			if (!InputCheck(sBackupDir, lbBackupDir)) {
				MessageBox.Show(Properties.Resources.MSG_ENTER_BACKUP_DESTINATION
					, Properties.Resources.CAPTION_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
			string sDesktopDir = DeskClear.GetDesktopFolder();
			// One trailing backslash is removed so D:\Desk\ and D:\Desk compare equal; ToLower
			// makes the comparison case-insensitive.
			if (sBackupDir[sBackupDir.Length-1] == '\\') {
				sBackupDir = sBackupDir.Remove(sBackupDir.Length - 1);
			}
			// The desktop folder itself is refused as the destination; a subfolder of it, like the
			// default, passes.
			if (sBackupDir.ToLower() == sDesktopDir.ToLower()) {
				lbBackupDir.ForeColor = Color.Red;
				MessageBox.Show(Properties.Resources.MSG_DESKTOP_CANNOT_BACKUP_DESTINATION
					, Properties.Resources.CAPTION_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
			// すべて除外
			if (checkAppShort.Checked && checkFile.Checked && checkFolder.Checked
				&& checkFolderShort.Checked && checkShortcut.Checked && checkPublic.Checked) {
				// Rejected only when all six exclusion boxes are ticked; any five still pass.
				lbExclusionClass.ForeColor = Color.Red;
				MessageBox.Show(Properties.Resources.MSG_EXCLUDE_ALL_CLEAR_EMPTY
					, Properties.Resources.CAPTION_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
			return true;
		}
		
		// 入力の是非チェック
		// 指定されている場合は色を元にもどし、
		// 指定されていない場合は文字を赤くする
		private bool InputCheck(string sCheckString, Label label) {
			// Null, empty and blank text all count as missing.
			if (string.IsNullOrWhiteSpace(sCheckString)) {
				label.ForeColor = Color.Red;
				return false;
			} else {
				label.ForeColor = Color.Black;
				return true;
			}
		}

		/// <summary>
		/// 入力の存在チェック
		/// 存在する場合は色を元にもどし、
		/// 存在しない場合は文字を赤くする
		/// </summary>
		/// <param name="sCheckString">チェック対象</param>
		/// <param name="label">文字を赤くする対象</param>
		/// <returns>true:存在, false:存在しない</returns>
		private bool InputExist(string sCheckString, Label label) {
			// Same colouring rule as InputCheck, but the test is whether the directory exists on
			// disk.
			if (!System.IO.Directory.Exists(sCheckString)) {
				label.ForeColor = Color.Red;
				return false;
			} else {
				label.ForeColor = Color.Black;
				return true;
			}
		}

		// セッティングから取得して、コントロールへ
		private void SettingToControlAll() {
			
			if (string.IsNullOrEmpty(Properties.Settings.Default.BackupFolder)) {
				// With no saved folder, the default is a resource-named folder on the current
				// user's desktop, which passes the desktop check in ValidationAll.
				txtBackupDIr.Text = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), Properties.Resources.DEFALT_DSTFOLDER);
			} else {
				txtBackupDIr.Text = Properties.Settings.Default.BackupFolder;
			}
			checkCDate.Checked = Properties.Settings.Default.checkCDate;
			checkAppShort.Checked = Properties.Settings.Default.checkAppShort;
			checkFile.Checked = Properties.Settings.Default.checkFile;
			checkFolder.Checked = Properties.Settings.Default.checkFolder;
			checkFolderShort.Checked = Properties.Settings.Default.checkFolderShort;
			checkShortcut.Checked = Properties.Settings.Default.checkShortcut;
			checkPublic.Checked = Properties.Settings.Default.checkPublic;

			// PCが違う場合は、アプリが違う可能性がある
			if (!string.IsNullOrEmpty(Properties.Settings.Default.SUBFOLDER_FOLDER)) {
				// These are assigned through the type, so saved names replace the defaults for
				// every later run; empty settings keep the names DeskClear already has.
				DeskClear.DstSubFolder.SUBFOLDER_FOLDER = Properties.Settings.Default.SUBFOLDER_FOLDER;
			}
			if (!string.IsNullOrEmpty(Properties.Settings.Default.SUBFOLDER_APP)) {
				DeskClear.DstSubFolder.SUBFOLDER_APP = Properties.Settings.Default.SUBFOLDER_APP;
			}
			if (!string.IsNullOrEmpty(Properties.Settings.Default.SUBFOLDER_OFFICE)) {
				DeskClear.DstSubFolder.SUBFOLDER_OFFICE = Properties.Settings.Default.SUBFOLDER_OFFICE;
			}
			if (!string.IsNullOrEmpty(Properties.Settings.Default.SUBFOLDER_DATA)) {
				DeskClear.DstSubFolder.SUBFOLDER_DATA = Properties.Settings.Default.SUBFOLDER_DATA;
			}
			if (!string.IsNullOrEmpty(Properties.Settings.Default.SUBFOLDER_SHORTCUT)) {
				DeskClear.DstSubFolder.SUBFOLDER_SHORTCUT = Properties.Settings.Default.SUBFOLDER_SHORTCUT;
			}
			if (!string.IsNullOrEmpty(Properties.Settings.Default.SUBFOLDER_PUBLIC)) {
				DeskClear.DstSubFolder.SUBFOLDER_PUBLIC = Properties.Settings.Default.SUBFOLDER_PUBLIC;
			}

			// リスト
			SettingToControl(Properties.Settings.Default.listExFiles, ref listExFiles);
		}

		// コントロールから、セッティングへ
		private void ControlToSettingAll()
		{
			// Called only after validation passes, so only accepted inputs are persisted.
			Properties.Settings.Default.BackupFolder = txtBackupDIr.Text;
			Properties.Settings.Default.checkCDate = checkCDate.Checked;
			Properties.Settings.Default.checkAppShort = checkAppShort.Checked;
			Properties.Settings.Default.checkFile = checkFile.Checked;
			Properties.Settings.Default.checkFolder = checkFolder.Checked;
			Properties.Settings.Default.checkFolderShort = checkFolderShort.Checked;
			Properties.Settings.Default.checkShortcut = checkShortcut.Checked;
			Properties.Settings.Default.checkPublic = checkPublic.Checked;

			Properties.Settings.Default.listExFiles = ControlToSetting(listExFiles);

			// Save writes the values to the user settings so SettingToControlAll reads them at the
			// next start.
			Properties.Settings.Default.Save();
		}

		// Listに格納
		private void SettingToControl(System.Collections.Specialized.StringCollection list, ref System.Windows.Forms.ListBox cmd) {
			// A null collection, as when nothing was ever saved, leaves the list box empty; items
			// are appended, not replacing existing ones.
			if (list != null) {
				for (int iCnt = 0; iCnt < list.Count; iCnt++) {
					cmd.Items.Add(list[iCnt]);
				}
			}
		}

		// リストから格納
		private System.Collections.Specialized.StringCollection ControlToSetting(System.Windows.Forms.ListBox cmd) {
			// A fresh collection is built each time, so items removed from the list box also
			// disappear from the saved settings.
			System.Collections.Specialized.StringCollection oList = new System.Collections.Specialized.StringCollection();
			for (int iCnt = 0; iCnt < cmd.Items.Count; iCnt++) {
				oList.Add(cmd.Items[iCnt].ToString());
			}
			return oList;
		}
		#endregion

		// 除外条件をフラグに変換
		public DeskClear.ExcludeFlag CheckToFlg() {
			// Zero means nothing excluded; each ticked box ORs in its bit, so ticking Shortcut and
			// File gives Shortcut | File.
			DeskClear.ExcludeFlag eFlag = 0;
			if (checkShortcut.Checked) {
				eFlag|=DeskClear.ExcludeFlag.Shortcut;
			}
			if (checkAppShort.Checked) {
				eFlag|=DeskClear.ExcludeFlag.AppShortcut;
			}
			if (checkFolderShort.Checked) {
				eFlag|=DeskClear.ExcludeFlag.FolderShortcut;
			}
			if (checkFolder.Checked) {
				eFlag|=DeskClear.ExcludeFlag.Folder;
			}
			if (checkFile.Checked) {
				eFlag|=DeskClear.ExcludeFlag.File;
			}
			if (checkPublic.Checked) {
				eFlag |= DeskClear.ExcludeFlag.Public;
			}
			return eFlag;
		}

		// 作業中表示切り替え
		private void DispWorking(bool bRun) {

			// 実行中
			if (bRun) {
				UseWaitCursor = true;
				txtBackupDIr.Enabled = false;
				btnRef.Enabled = false;
				btnRun.Enabled = false;
				// btnRun and btnStop share one position, so hiding one and showing the other swaps
				// them in place; btnStop is never disabled here.
				btnRun.Visible = false;
				btnStop.Visible = true;
				checkAppShort.Enabled = false;
				checkCDate.Enabled = false;
				checkFile.Enabled = false;
				checkFolder.Enabled = false;
				checkFolderShort.Enabled = false;
				checkShortcut.Enabled = false;
				checkPublic.Enabled = false;
				btnExclusionFile.Enabled = false;
				btnExit.Enabled = false;
				progressBar.Visible = true;
				progressBar.Value = 0;
			} else {
				progressBar.Visible = false;
				progressBar.Value = 0;
				UseWaitCursor = false;
				txtBackupDIr.Enabled = true;
				btnRef.Enabled = true;
				btnRun.Enabled = true;
				btnRun.Visible = true;
				btnStop.Visible = false;
				checkAppShort.Enabled = true;
				checkCDate.Enabled = true;
				checkFile.Enabled = true;
				checkFolder.Enabled = true;
				checkFolderShort.Enabled = true;
				checkShortcut.Enabled = true;
				checkPublic.Enabled = true;
				btnExclusionFile.Enabled = true;
				btnExit.Enabled = true;
			}
		}
	}
}
