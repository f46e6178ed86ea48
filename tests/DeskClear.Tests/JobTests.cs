/*
 * Drives FormMain end to end through its controls, job by job: start-up defaults, picking a
 * folder, editing the exclusion list, input checks, running and stopping a clear, exiting, and
 * keeping settings. Each test builds throwaway desktops with Desktops and runs its body on the
 * shared UI thread through Ui.Run. Inside that body, Ui.OpenMain first resets the settings and
 * then opens the form. Dialogs and message boxes that block a click are answered by a Modal
 * created before the click. Its Messages list is then compared with the resource strings the
 * program should show. Files are checked after Ui.Run returns, once the form is gone.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Web.WebView2.WinForms;
using Xunit;
using R = DeskClear.Properties.Resources;

namespace DeskClear.Tests
{
    /// <summary>
    /// shared/jobs.md の各ジョブを画面から操作する
    /// </summary>
    public class JobTests
    {
        [Fact]
        public void Start_ShowsDefaultBackupFolderAndAd()
        {
            using (var d = new Desktops())
            {
                Ui.Run(() =>
                {
                    using (var f = Ui.OpenMain())
                    {
                        // OpenMain resets BackupFolder to empty, so the text box shows the default
                        // folder name joined to the user desktop; the backup folder thus lies on
                        // the desktop being cleared.
                        Assert.Equal(Path.Combine(d.User, R.DEFALT_DSTFOLDER), Ui.Get<TextBox>(f, "txtBackupDIr").Text);
                        Assert.False(Ui.Get<CheckBox>(f, "checkPublic").Checked);
                        // The stub WebView2 only keeps the assigned address, so the address is all
                        // that can be compared.
                        Assert.Equal("https://www.valnetra.example/diffcp/index.html", Ui.Get<WebView2>(f, "webView").Source.ToString());
                    }
                });
            }
        }

        [Fact]
        public void Ref_PicksFolderIntoTextBox()
        {
            using (var d = new Desktops())
            {
                Directory.CreateDirectory(d.Backup);
                Ui.Run(() =>
                {
                    using (var f = Ui.OpenMain())
                    using (new Modal(dlg =>
                    {
                        //ホームフォルダーを選んで OK
                        var oTree = dlg.Controls.OfType<TreeView>().Single();
                        // Takes the child named Personal under the first root node; Single fails
                        // if the tree shows none or several, and the chosen path must equal the
                        // Personal special folder.
                        oTree.SelectedNode = oTree.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "Personal");
                        dlg.Controls.OfType<Button>().Single(b => b.Text == "OK").PerformClick();
                    }))
                    {
                        var txt = Ui.Get<TextBox>(f, "txtBackupDIr");
                        txt.Text = d.Backup;
                        // PerformClick returns only after the folder dialog closes, and the Modal
                        // timer answers it meanwhile; the chosen path then replaces the d.Backup
                        // text.
                        Ui.Get<Button>(f, "btnRef").PerformClick();
                        Assert.Equal(Environment.GetFolderPath(Environment.SpecialFolder.Personal), txt.Text);
                    }
                });
            }
        }

        [Fact]
        public void ExclusionFile_ListsBothDesktopsAndWritesTickedNamesBack()
        {
            using (var d = new Desktops())
            {
                Directory.CreateDirectory(d.Backup);
                Directory.CreateDirectory(Path.Combine(d.User, "dirA"));
                d.File(d.User, "a.txt");
                // desktop.ini and the backup folder bk both sit on the desktop, yet the oShown
                // check below expects neither in the dialog.
                d.File(d.User, "desktop.ini");
                // The dialog shows this shortcut without its extension as "sc", but it comes back
                // into the list as "sc.lnk".
                d.Shortcut(d.User, "sc.lnk", "/opt/x.exe");
                d.File(d.Public, "p.txt");
                Ui.Run(() =>
                {
                    using (var f = Ui.OpenMain())
                    {
                        var list = Ui.Get<ListBox>(f, "listExFiles");
                        Ui.Get<TextBox>(f, "txtBackupDIr").Text = d.Backup;
                        // Seeding a.txt checks that names already in the list come up ticked in
                        // the dialog.
                        list.Items.Add("a.txt");
                        string[] oShown = null;
                        bool bTickedBefore = false;
                        using (new Modal(dlg =>
                        {
                            var lv = Ui.Get<ListView>(dlg, "listView");
                            oShown = lv.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
                            bTickedBefore = lv.Items.Cast<ListViewItem>().Single(i => i.Text == "a.txt").Checked;
                            //列クリックで降順
                            typeof(ListView).GetMethod("OnColumnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                                .Invoke(lv, new object[] { new ColumnClickEventArgs(0) });
                            // OnColumnClick is protected, so it is invoked by reflection to raise
                            // ColumnClick as a header click would; the items then run sc, p.txt,
                            // dirA, a.txt.
                            Assert.Equal(SortOrder.Descending, lv.Sorting);
                            Assert.Equal(new[] { "sc", "p.txt", "dirA", "a.txt" }, lv.Items.Cast<ListViewItem>().Select(i => i.Text));
                            lv.Items.Cast<ListViewItem>().Single(i => i.Text == "sc").Checked = true;
                            Ui.Get<Button>(dlg, "btnOK").PerformClick();
                        }))
                        {
                            Ui.Get<Button>(f, "btnExclusionFile").PerformClick();
                        }
                        // oShown was captured before the column click, and it is sorted here so
                        // the dialog's first order doesn't matter; it mixes user and public
                        // desktop items.
                        Assert.Equal(new[] { "a.txt", "dirA", "p.txt", "sc" }, oShown.OrderBy(s => s, StringComparer.Ordinal));
                        Assert.True(bTickedBefore);
                        // After OK the list holds exactly the ticked names: the pre-ticked a.txt
                        // plus the newly ticked sc.lnk.
                        Assert.Equal(new[] { "a.txt", "sc.lnk" }, list.Items.Cast<string>().OrderBy(s => s, StringComparer.Ordinal));

                        //キャンセルはリストを変えない
                        using (new Modal(dlg =>
                        {
                            var lv = Ui.Get<ListView>(dlg, "listView");
                            lv.Items.Cast<ListViewItem>().Single(i => i.Text == "p.txt").Checked = true;
                            Ui.Get<Button>(dlg, "btnCancel").PerformClick();
                        }))
                        {
                            Ui.Get<Button>(f, "btnExclusionFile").PerformClick();
                        }
                        Assert.Equal(2, list.Items.Count);
                    }
                });
            }
        }

        [Fact]
        public void Run_ChecksStopBadInput()
        {
            using (var d = new Desktops())
            {
                string sFile = d.File(d.User, "a.txt");
                Ui.Run(() =>
                {
                    using (var f = Ui.OpenMain())
                    using (var m = new Modal())
                    {
                        var txt = Ui.Get<TextBox>(f, "txtBackupDIr");
                        var run = Ui.Get<Button>(f, "btnRun");
                        // A single space counts as no folder: the label turns red and
                        // MSG_ENTER_BACKUP_DESTINATION is shown.
                        txt.Text = " ";
                        run.PerformClick();
                        Assert.Equal(System.Drawing.Color.Red, Ui.Get<Label>(f, "lbBackupDir").ForeColor);

                        // The user desktop itself is refused as the destination even with a
                        // trailing backslash.
                        txt.Text = d.User + "\\";
                        run.PerformClick();

                        txt.Text = d.Backup;
                        // Ticking all six exclusion boxes leaves nothing to clear. The run is then
                        // refused with the exclusion label in red, while the backup label, now
                        // valid, is black again.
                        foreach (string sName in new[] { "checkAppShort", "checkFile", "checkFolder", "checkFolderShort", "checkShortcut", "checkPublic" })
                        {
                            Ui.Get<CheckBox>(f, sName).Checked = true;
                        }
                        run.PerformClick();
                        Assert.Equal(System.Drawing.Color.Black, Ui.Get<Label>(f, "lbBackupDir").ForeColor);
                        Assert.Equal(System.Drawing.Color.Red, Ui.Get<Label>(f, "lbExclusionClass").ForeColor);

                        // Exactly these three messages, in this order, mean each bad input stopped
                        // at its own check.
                        Assert.Equal(new[] { R.MSG_ENTER_BACKUP_DESTINATION, R.MSG_DESKTOP_CANNOT_BACKUP_DESTINATION, R.MSG_EXCLUDE_ALL_CLEAR_EMPTY }, m.Messages);
                        Assert.True(run.Visible);
                    }
                });
                // With a.txt still on the desktop and no backup folder made, none of the refused
                // clicks moved anything.
                Assert.True(File.Exists(sFile));
                Assert.False(Directory.Exists(d.Backup));
            }
        }

        [Fact]
        public void Run_SortsEveryKindIntoTheDefaultBackupFolder()
        {
            using (var d = new Desktops())
            {
                Directory.CreateDirectory(Path.Combine(d.User, "dir"));
                d.File(d.User, "app.exe");
                d.File(d.User, "doc.docx");
                d.File(d.User, "memo.txt");
                d.Shortcut(d.User, "tool.lnk", "C:\\Tools\\tool.exe");
                // docs.lnk points at the existing Root folder, while tool.lnk points at a Windows
                // path that doesn't exist here; the list below files them under ショートカット and アプリ.
                d.Shortcut(d.User, "docs.lnk", d.Root);
                d.File(d.Public, "pub.txt");
                Directory.CreateDirectory(Path.Combine(d.Public, "pubdir"));
                // No path is typed, so the run uses the default folder inside the user desktop.
                string sBk = Path.Combine(d.User, R.DEFALT_DSTFOLDER);
                Ui.Run(() =>
                {
                    using (var f = Ui.OpenMain())
                    using (var m = new Modal())
                    {
                        Ui.ClickRun(f, m);
                        Assert.Equal(new[] { R.MSG_OK }, m.Messages);
                        // 8 is six user items plus two public ones; the backup folder on the
                        // desktop is not counted.
                        Assert.Equal(8, Ui.Get<ProgressBar>(f, "progressBar").Maximum);
                        Assert.True(Ui.Get<Button>(f, "btnRun").Visible);
                    }
                });
                // Folders, apps, Office documents and other files each get a type folder. tool.lnk
                // joins the apps because its target ends in .exe. Anything on the public desktop
                // goes to パブリック.
                string[] oExpected = {
                    "フォルダー/dir", "アプリ/app.exe", "Office書類/doc.docx", "データファイル/memo.txt",
                    "アプリ/tool.lnk", "ショートカット/docs.lnk", "パブリック/pub.txt", "パブリック/pubdir" };
                foreach (string s in oExpected)
                {
                    Assert.True(File.Exists(Path.Combine(sBk, s)) || Directory.Exists(Path.Combine(sBk, s)), s);
                }
                // Afterwards the user desktop holds only the backup folder, and the public desktop
                // is empty.
                Assert.Equal(new[] { R.DEFALT_DSTFOLDER }, Directory.GetFileSystemEntries(d.User).Select(Path.GetFileName));
                Assert.Empty(Directory.GetFileSystemEntries(d.Public));
                // Exactly one log_*.log sits in the backup folder's root. Every moved name appears
                // in it followed by a tab, as does the LOG_SUCCESS text.
                string sLog = File.ReadAllText(Directory.GetFiles(sBk, "log_*.log").Single());
                Assert.All(oExpected, s => Assert.Contains(Path.GetFileName(s) + "\t", sLog));
                Assert.Contains(R.LOG_SUCCESS, sLog);
            }
        }

        [Fact]
        public void Run_ReportsEachFailedItemWhileTheRestMove()
        {
            using (var d = new Desktops())
            {
                d.File(d.User, "a.txt");
                d.File(d.User, "b.txt");
                d.File(d.User, "c.docx");
                Directory.CreateDirectory(d.Backup);
                // A plain file named データファイル blocks making the data-file folder. Both .txt items
                // therefore fail, while c.docx still goes to Office書類.
                d.File(d.Backup, "データファイル");
                Ui.Run(() =>
                {
                    using (var f = Ui.OpenMain())
                    using (var m = new Modal())
                    {
                        Ui.Get<TextBox>(f, "txtBackupDIr").Text = d.Backup;
                        Ui.ClickRun(f, m);
                        // The single message has MSG_ERROR on its first line, then one
                        // CRLF-separated line per failed item starting with its name and a colon.
                        // The six-character prefixes are sorted so the test doesn't depend on item
                        // order.
                        string[] oLines = m.Messages.Single().Split(new[] { "\r\n" }, StringSplitOptions.None);
                        Assert.Equal(R.MSG_ERROR, oLines[0]);
                        Assert.Equal(new[] { "a.txt:", "b.txt:" }, oLines.Skip(1).Select(s => s.Substring(0, 6)).OrderBy(s => s));

                        //作れない退避先フォルダーもエラーとして知らせる
                        Ui.Get<TextBox>(f, "txtBackupDIr").Text = Path.Combine(d.Backup, "データファイル", "sub");
                        // ClickRun waits for Messages to be non-empty, so the first run's message
                        // must be cleared before the second click.
                        m.Messages.Clear();
                        Ui.ClickRun(f, m);
                        // The destination lies under a file and can't be created, so this message
                        // too starts with MSG_ERROR and a CRLF.
                        Assert.StartsWith(R.MSG_ERROR + "\r\n", m.Messages.Single());
                    }
                });
                Assert.True(File.Exists(Path.Combine(d.Backup, "Office書類", "c.docx")));
                // a.txt is still on the desktop since neither run could move it.
                Assert.True(File.Exists(Path.Combine(d.User, "a.txt")));
            }
        }

        [Fact]
        public void Stop_CancelsAfterTheCurrentItem()
        {
            using (var d = new Desktops())
            {
                // 200 files give the run enough items for Stop to arrive before it ends.
                for (int i = 0; i < 200; i++)
                {
                    d.File(d.User, "f" + i + ".txt");
                }
                Ui.Run(() =>
                {
                    using (var f = Ui.OpenMain())
                    using (var m = new Modal())
                    {
                        Ui.Get<TextBox>(f, "txtBackupDIr").Text = d.Backup;
                        // btnRun is clicked directly, not through ClickRun, which would wait for
                        // the closing message. PerformClick returns while the run is still going,
                        // so Stop can be clicked.
                        Ui.Get<Button>(f, "btnRun").PerformClick();
                        Ui.Get<Button>(f, "btnStop").PerformClick();
                        Ui.PumpUntil(() => m.Messages.Count > 0);
                        Assert.Equal(new[] { R.MSG_CANCEL }, m.Messages);
                        // After the cancel the form is back in its idle state: Run visible,
                        // exclusion button enabled.
                        Assert.True(Ui.Get<Button>(f, "btnRun").Visible);
                        Assert.True(Ui.Get<Button>(f, "btnExclusionFile").Enabled);
                    }
                });
                int iMoved = Directory.GetFiles(Path.Combine(d.Backup, "データファイル")).Length;
                // At least one file is moved before Stop takes effect, never all 200. Every file
                // ends up either moved or still on the desktop.
                Assert.InRange(iMoved, 1, 199);
                Assert.Equal(200 - iMoved, Directory.GetFiles(d.User).Length);
            }
        }

        [Fact]
        public void Exit_ClosesTheProgram()
        {
            using (new Desktops())
            {
                Ui.Run(() =>
                {
                    // No using here: btnExit is expected to close the form, and Ui.Run disposes
                    // any form that remains.
                    var f = Ui.OpenMain();
                    Ui.Get<Button>(f, "btnExit").PerformClick();
                    // One DoEvents lets the close be processed before checking that no form is
                    // left open.
                    Application.DoEvents();
                    Assert.False(f.Visible);
                    Assert.Empty(Application.OpenForms.Cast<Form>());
                });
            }
        }

        [Fact]
        public void Settings_SavedByRunAreShownAtNextStart()
        {
            using (var d = new Desktops())
            {
                Ui.Run(() =>
                {
                    using (var f = Ui.OpenMain())
                    using (var m = new Modal())
                    {
                        Ui.Get<TextBox>(f, "txtBackupDIr").Text = d.Backup;
                        Ui.Get<CheckBox>(f, "checkCDate").Checked = true;
                        Ui.Get<CheckBox>(f, "checkFolderShort").Checked = true;
                        Ui.Get<ListBox>(f, "listExFiles").Items.Add("keep.txt");
                        // Running saves the form's values; ClickRun returns once the closing
                        // message has been answered.
                        Ui.ClickRun(f, m);
                    }
                    // Reload drops the in-memory values and rereads the saved ones, so the next
                    // form shows what the run persisted.
                    Properties.Settings.Default.Reload();
                    // A plain new FormMain is used because OpenMain would reset the settings
                    // first.
                    using (var f = new FormMain())
                    {
                        f.Show();
                        Assert.Equal(d.Backup, Ui.Get<TextBox>(f, "txtBackupDIr").Text);
                        Assert.True(Ui.Get<CheckBox>(f, "checkCDate").Checked);
                        Assert.True(Ui.Get<CheckBox>(f, "checkFolderShort").Checked);
                        // checkFile was never ticked, so it must come back unticked.
                        Assert.False(Ui.Get<CheckBox>(f, "checkFile").Checked);
                        Assert.Equal(new[] { "keep.txt" }, Ui.Get<ListBox>(f, "listExFiles").Items.Cast<string>());
                    }
                });
            }
        }

        [Fact]
        public void Settings_SubfolderNameRenamesTheTypeFolder()
        {
            using (var d = new Desktops())
            {
                d.File(d.User, "app.exe");
                // Set before the form opens, this name makes app files go to Apps instead of アプリ.
                Properties.Settings.Default["SUBFOLDER_APP"] = "Apps";
                try
                {
                    Ui.Run(() =>
                    {
                        using (var f = Ui.OpenMain())
                        using (var m = new Modal())
                        {
                            Ui.Get<TextBox>(f, "txtBackupDIr").Text = d.Backup;
                            Ui.ClickRun(f, m);
                        }
                    });
                    Assert.True(File.Exists(Path.Combine(d.Backup, "Apps", "app.exe")));
                }
                finally
                {
                    // The static DstSubFolder.SUBFOLDER_APP is set back too, because other tests
                    // expect アプリ. The finally restores both even if the assertion fails.
                    Properties.Settings.Default["SUBFOLDER_APP"] = "";
                    DeskClear.DstSubFolder.SUBFOLDER_APP = "アプリ";
                }
            }
        }
    }
}
