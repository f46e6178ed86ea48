/*
 * Calls the clearing logic in DeskClear directly, without the form, to check its rules. These
 * cover which items each exclusion flag or name leaves in place and how clashes with items already
 * in the backup folder are resolved. They also cover how the date option nests a run inside a
 * dated folder. Each test builds fresh desktops, whose backup folder bk sits on the user desktop,
 * runs Clear once and then inspects the folders.
 */
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace DeskClear.Tests
{
    /// <summary>
    /// クリア処理の規則（除外、重複、日付フォルダー）
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// Start is called on the test thread and its result returned; the worker itself is never
        /// started. WorkerReportsProgress is set because BackgroundWorker.ReportProgress throws
        /// when it is false. A flag of 0 excludes no class of item.
        /// </summary>
        private static DeskClear.ResultInfo Clear(Desktops d, DeskClear.ExcludeFlag i_eFlag = 0, bool i_bCDate = false, params string[] i_oNames)
        {
            var oWorker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
            return new DeskClear(oWorker).Start(new DeskClear.DeskClearArgs
            {
                sBackupDir = d.Backup,
                bCDate = i_bCDate,
                eExcludeFlag = i_eFlag,
                oExcludeFile = i_oNames.ToList(),
            });
        }

        /// <summary>
        /// Each row gives a flag, the names expected to remain as an ordinal-sorted comma list, and
        /// optional names to exclude. For example, the last row excludes "f.txt" and "D" yet leaves
        /// only f.txt, so "D" doesn't match the folder d.
        /// </summary>
        [Theory]
        [InlineData(DeskClear.ExcludeFlag.Shortcut, "app.lnk,dir.lnk,doc.lnk,gone.lnk")]
        [InlineData(DeskClear.ExcludeFlag.AppShortcut, "app.lnk,gone.lnk")]
        [InlineData(DeskClear.ExcludeFlag.FolderShortcut, "dir.lnk")]
        [InlineData(DeskClear.ExcludeFlag.File, "f.txt,p.txt")]
        [InlineData(DeskClear.ExcludeFlag.Folder, "d")]
        [InlineData(DeskClear.ExcludeFlag.Public, "p.txt")]
        [InlineData((DeskClear.ExcludeFlag)0, "f.txt", "f.txt", "D")]
        public void Exclusions_LeaveTheirItemsInPlace(DeskClear.ExcludeFlag i_eFlag, string i_sLeft, params string[] i_oNames)
        {
            using (var d = new Desktops())
            {
                Directory.CreateDirectory(Path.Combine(d.User, "d"));
                Directory.CreateDirectory(Path.Combine(d.Root, "target"));
                d.File(d.User, "f.txt");
                // app.lnk and gone.lnk both point at .exe paths, the second missing, and the
                // AppShortcut row keeps both, so the target's extension decides, not its
                // existence.
                d.Shortcut(d.User, "app.lnk", d.File(d.Root, "tool.exe"));
                d.Shortcut(d.User, "dir.lnk", Path.Combine(d.Root, "target"));
                d.Shortcut(d.User, "doc.lnk", d.File(d.Root, "note.txt"));
                d.Shortcut(d.User, "gone.lnk", Path.Combine(d.Root, "gone.exe"));
                // The File row keeps p.txt as well as f.txt, so that exclusion also covers the
                // public desktop, and no .lnk counts as a file.
                d.File(d.Public, "p.txt");

                Assert.Equal(DeskClear.ResultStatus.OK, Clear(d, i_eFlag, false, i_oNames).Result);

                // bk is dropped because it is the backup folder itself, not an item left behind.
                var oLeft = Directory.GetFileSystemEntries(d.User).Concat(Directory.GetFileSystemEntries(d.Public))
                    .Select(Path.GetFileName).Where(s => s != "bk").OrderBy(s => s, System.StringComparer.Ordinal);
                Assert.Equal(i_sLeft, string.Join(",", oLeft));
            }
        }

        [Fact]
        public void NameClash_RecyclesSameItemsAndRenamesOthers()
        {
            using (var d = new Desktops())
            {
                string sData = Path.Combine(d.Backup, "データファイル");
                string sLink = Path.Combine(d.Backup, "ショートカット");
                Directory.CreateDirectory(sData);
                Directory.CreateDirectory(sLink);
                Directory.CreateDirectory(Path.Combine(d.Backup, "フォルダー", "dir"));
                // same.txt has equal content on both sides, while diff.txt differs.
                d.File(sData, "same.txt", "A");
                d.File(d.User, "same.txt", "A");
                d.File(sData, "diff.txt", "A");
                d.File(d.User, "diff.txt", "B");
                //同じリンク先でもバイト列は異なる
                File.AppendAllText(d.Shortcut(sLink, "s1.lnk", "/x/a.txt"), "pad");
                d.Shortcut(d.User, "s1.lnk", "/x/a.txt");
                d.Shortcut(sLink, "s2.lnk", "/x/a.txt");
                d.Shortcut(d.User, "s2.lnk", "/x/b.txt");
                Directory.CreateDirectory(Path.Combine(d.User, "dir"));

                Assert.Equal(DeskClear.ResultStatus.OK, Clear(d).Result);

                Assert.Equal(new[] { "bk" }, Directory.GetFileSystemEntries(d.User).Select(Path.GetFileName));
                // The identical same.txt leaves no second copy, while diff.txt with other content
                // is kept as diff(1).txt holding B.
                Assert.Equal(new[] { "diff(1).txt", "diff.txt", "same.txt" }, Directory.GetFiles(sData).Select(Path.GetFileName).OrderBy(s => s));
                Assert.Equal("B", File.ReadAllText(Path.Combine(sData, "diff(1).txt")));
                // s1.lnk adds no file despite its differing bytes, since its target matches.
                // s2.lnk targets another file and becomes s2(1).lnk.
                Assert.Equal(new[] { "s1.lnk", "s2(1).lnk", "s2.lnk" }, Directory.GetFiles(sLink).Select(Path.GetFileName).OrderBy(s => s));
                // The desktop folder dir meets an existing dir and is renamed dir(1), though both
                // are empty.
                Assert.True(Directory.Exists(Path.Combine(d.Backup, "フォルダー", "dir(1)")));
            }
        }

        [Fact]
        public void DateFolder_HoldsTheRunAndItsLog()
        {
            using (var d = new Desktops())
            {
                d.File(d.User, "a.txt");

                Assert.Equal(DeskClear.ResultStatus.OK, Clear(d, 0, true).Result);

                // Single shows that the run made exactly one folder in bk, named with eight
                // digits, an underscore and four digits. The type folder and the log go inside it,
                // not in bk itself.
                string sDated = Directory.GetDirectories(d.Backup).Single();
                Assert.Matches(new Regex(@"^\d{8}_\d{4}$"), Path.GetFileName(sDated));
                Assert.True(File.Exists(Path.Combine(sDated, "データファイル", "a.txt")));
                Assert.Single(Directory.GetFiles(sDated, "log_*.log"));
            }
        }
    }
}
