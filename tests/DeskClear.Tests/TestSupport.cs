/*
 * Provides the scaffolding the UI and rule tests share. It builds throwaway desktop folders with
 * real files and shell-link shortcuts. It runs every test body on one dedicated UI thread and
 * answers modal dialogs with a timer. A test creates Desktops first, so the environment points at
 * its folders, then hands its body to Ui.Run. A Modal must exist before any click that opens a
 * dialog, since the click blocks until the dialog closes. Test parallelization is disabled because
 * the environment variables, Settings.Default and the UI queue are process-wide.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DeskClear.Tests
{
    /// <summary>
    /// テスト用のユーザーデスクトップとパブリックデスクトップ（一時フォルダー）
    /// </summary>
    public class Desktops : IDisposable
    {
        /// <summary>
        /// A fresh GUID-named folder under the temp path keeps each instance apart; Dispose deletes
        /// it recursively.
        /// </summary>
        public string Root { get; } = Path.Combine(Path.GetTempPath(), "deskclear_" + Guid.NewGuid().ToString("N"));
        public string User => Path.Combine(Root, "Desktop");
        public string Public => Path.Combine(Root, "Public", "Desktop");
        /// <summary>
        /// The backup folder lies inside the user desktop, so the program under test has to leave
        /// it out of what it clears.
        /// </summary>
        public string Backup => Path.Combine(User, "bk");

        public Desktops()
        {
            Directory.CreateDirectory(User);
            Directory.CreateDirectory(Public);
            // The program is expected to find the user desktop through XDG_DESKTOP_DIR and the
            // public one as Desktop under PUBLIC.
            Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", User);
            Environment.SetEnvironmentVariable("PUBLIC", Path.Combine(Root, "Public"));
        }

        public string File(string i_sDir, string i_sName, string i_sText = "x")
        {
            string sPath = Path.Combine(i_sDir, i_sName);
            System.IO.File.WriteAllText(sPath, i_sText);
            return sPath;
        }

        /// <summary>
        /// Shell Link 形式のショートカット（LinkTargetIDList と ANSI の LinkInfo）を書く
        /// </summary>
        public string Shortcut(string i_sDir, string i_sName, string i_sTarget)
        {
            string sPath = Path.Combine(i_sDir, i_sName);
            // The target is written NUL-terminated in the default encoding, the same one the
            // IWshRuntimeLibrary stub reads it with.
            byte[] oBase = Encoding.Default.GetBytes(i_sTarget + "\0");
            using (var w = new BinaryWriter(System.IO.File.Create(sPath)))
            {
                // Header: size 0x4C, the link CLSID, then LinkFlags; the 52 zero bytes fill the
                // rest of the 0x4C-byte header (76 - 4 - 16 - 4).
                w.Write(0x4C);
                w.Write(new Guid("00021401-0000-0000-C000-000000000046").ToByteArray());
                w.Write(0x3);                       //HasLinkTargetIDList | HasLinkInfo
                w.Write(new byte[52]);
                w.Write((short)2); w.Write((short)0); //IDList（TerminalID のみ）
                // LinkInfoSize is the 0x1C header, plus the 0x11-byte VolumeID, the target bytes
                // and 1 byte for the empty suffix. For "/opt/x.exe" that is 28 + 17 + 11 + 1 = 57.
                w.Write(0x1C + 0x11 + oBase.Length + 1);
                // The LinkInfo header is 0x1C bytes, below 0x24, so readers take the ANSI fields.
                // It holds flag 1, the offsets to VolumeID, LocalBasePath and the suffix, and 0
                // for a network link.
                w.Write(0x1C); w.Write(1); w.Write(0x1C); w.Write(0x1C + 0x11); w.Write(0); w.Write(0x1C + 0x11 + oBase.Length);
                // VolumeID of 0x11 bytes: drive type 3, serial 0, and a label offset of 0x10
                // pointing at a single NUL, an empty label.
                w.Write(0x11); w.Write(3); w.Write(0); w.Write(0x10); w.Write((byte)0);
                // The base path is the whole target and the suffix is empty, so joining the two
                // gives the target back.
                w.Write(oBase); w.Write((byte)0);
                w.Write(0);
            }
            return sPath;
        }

        public void Dispose()
        {
            Directory.Delete(Root, true);
        }
    }

    /// <summary>
    /// 画面操作の補助：専用の UI スレッド、モーダル画面への応答
    /// </summary>
    public static class Ui
    {
        /// <summary>
        /// Every action queued by Run is executed, in order, by the one thread the static
        /// constructor starts.
        /// </summary>
        private static readonly BlockingCollection<Action> s_oQueue = new BlockingCollection<Action>();

        /// <summary>
        /// Mono の同期コンテキストは最初の UI スレッドに固定されるため、画面はすべて一つのスレッドで動かす
        /// </summary>
        static Ui()
        {
            // A background thread doesn't keep the test process alive; STA is the apartment
            // WinForms dialogs expect.
            var oThread = new Thread(() => { foreach (Action a in s_oQueue.GetConsumingEnumerable()) a(); }) { IsBackground = true };
            oThread.SetApartmentState(ApartmentState.STA);
            oThread.Start();
        }

        public static void Run(Action i_oAction)
        {
            // Failures are caught on the UI thread, which keeps its loop alive for the next test,
            // and rethrown on the calling thread after the wait.
            Exception oError = null;
            var oDone = new ManualResetEventSlim();
            s_oQueue.Add(() =>
            {
                try { i_oAction(); }
                catch (Exception ex) { oError = ex; }
                finally
                {
                    //失敗して残った画面を閉じる
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) f.Dispose();
                    // Signalling only after the cleanup means the next test starts with no forms
                    // open.
                    oDone.Set();
                }
            });
            // Fails the test if the UI action hasn't finished within 60 seconds.
            Assert.True(oDone.Wait(60000), "UI thread timed out");
            if (oError != null)
            {
                throw new Exception("UI thread failed", oError);
            }
        }

        /// <summary>
        /// 保存された値によらず、設定を既定値に戻してから FormMain を開く
        /// </summary>
        public static FormMain OpenMain()
        {
            var s = Properties.Settings.Default;
            // Values are changed in memory only, not saved, so what Reload reads stays as a run
            // last stored it.
            s.BackupFolder = "";
            s.checkCDate = s.checkAppShort = s.checkFile = s.checkFolder = s.checkFolderShort = s.checkShortcut = s.checkPublic = false;
            s.listExFiles = null;
            var oForm = new FormMain();
            oForm.Show();
            // DoEvents lets the form finish loading before the test reads its controls.
            Application.DoEvents();
            return oForm;
        }

        /// <summary>
        /// 開始を押し、結果のメッセージボックスが閉じられるまで待つ
        /// </summary>
        public static void ClickRun(Form i_oForm, Modal i_oModal)
        {
            Get<Button>(i_oForm, "btnRun").PerformClick();
            // This needs a live Modal, whose timer records and answers the message during the
            // pumping; without one PumpUntil times out after 30 seconds.
            PumpUntil(() => i_oModal.Messages.Count > 0);
        }

        public static T Get<T>(Control i_oParent, string i_sName) where T : Control
        {
            // Find searches all nested controls. Single fails unless exactly one control has the
            // name, and the cast fails if its type differs.
            return (T)i_oParent.Controls.Find(i_sName, true).Single();
        }

        /// <summary>
        /// 条件が満たされるまでメッセージを処理する
        /// </summary>
        public static void PumpUntil(Func<bool> i_oDone)
        {
            // The 30-second limit turns a hang into a failed assertion; the 10 ms sleep keeps the
            // loop from spinning.
            DateTime oLimit = DateTime.Now.AddSeconds(30);
            while (!i_oDone())
            {
                Assert.True(DateTime.Now < oLimit, "timed out");
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }
    }

    /// <summary>
    /// 開かれたメッセージボックスに OK で答え、文言を記録する。その他のダイアログは渡された処理で答える。
    /// </summary>
    public class Modal : IDisposable
    {
        public List<string> Messages { get; } = new List<string>();
        /// <summary>
        /// A WinForms timer ticks on the UI thread, also while a modal dialog runs its own message
        /// loop, which lets it answer dialogs that block a click.
        /// </summary>
        private readonly System.Windows.Forms.Timer _oTimer = new System.Windows.Forms.Timer { Interval = 30 };
        /// <summary>
        /// HashSet.Add returns false for a form already seen, so each form is answered only once,
        /// even while it is still closing.
        /// </summary>
        private readonly HashSet<Form> _oSeen = new HashSet<Form>();

        public Modal(Action<Form> i_oDialog = null)
        {
            _oTimer.Tick += (sender, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (f is FormMain || !f.Visible || !_oSeen.Add(f))
                    {
                        continue;
                    }
                    // Message boxes are recognised by the type name MessageBoxForm, and their text
                    // is read from the private field msgbox_text. Setting DialogResult closes the
                    // box as OK would.
                    if (f.GetType().Name == "MessageBoxForm")
                    {
                        Messages.Add((string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f));
                        f.DialogResult = DialogResult.OK;
                    }
                    else
                    {
                        // Any other visible form goes to the handler given to the constructor, so
                        // a Modal made without one suits only steps that open nothing but message
                        // boxes.
                        i_oDialog(f);
                    }
                }
            };
            _oTimer.Start();
        }

        public void Dispose()
        {
            // Disposing the timer stops further answers, while Messages stays readable.
            _oTimer.Dispose();
        }
    }
}
