/*
 * Moves everything on the user's desktop, and the common desktop unless excluded, into a backup
 * folder, sorted into one subfolder per category, while running under a BackgroundWorker. Start
 * prepares the target folder (optionally a timestamped child) and opens a log there.
 * GetDesktopFiles and GetFiles then scan both desktops, apply the exclusion flags and name list,
 * and classify each entry into a SrcInfo with a MoveClass. MoveFiles walks that list, maps each
 * class to a subfolder through GetDestFolder, and hands each item to MoveFile or MoveFolder, which
 * rename on name clashes or recycle exact duplicates. Progress and cancellation go through the
 * shared worker, and every step appends to the log path that Start sets, so Start must run first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;

using System.Windows.Forms;
using IWshRuntimeLibrary;
using Microsoft.VisualBasic.FileIO;
using File = System.IO.File;

namespace DeskClear
{
    /// <summary>
    /// One instance carries state across calls: the progress counter and the log path are instance
    /// fields. The counter is never reset, so a second Start on the same instance continues Cur
    /// from the previous total.
    /// </summary>
    public class DeskClear
    {
        /// <summary>
        /// Must be the worker that runs Start: MoveFiles polls its CancellationPending, and both
        /// Start and MoveFiles call its ReportProgress.
        /// </summary>
        public BackgroundWorker worker;
        /// <summary>
        /// 除外フラグ
        /// </summary>
        [Flags]
        public enum ExcludeFlag
        {
            /// <summary>
            /// The flags combine bitwise and GetFiles tests each with &amp;. Shortcut drops every
            /// .lnk file, and it is tested before AppShortcut and FolderShortcut, so with it set
            /// those two never resolve a link.
            /// </summary>
            Shortcut = 1,       //ショートカットは対象外
            /// <summary>
            /// When set, GetFiles skips shortcuts whose target has an app extension, so those
            /// shortcuts stay on the desktop.
            /// </summary>
            AppShortcut = 2,    //アプリのショートカットをアプリ分けしない
            /// <summary>
            /// When set, GetFiles skips shortcuts whose target is an existing folder, so those
            /// shortcuts stay on the desktop.
            /// </summary>
            FolderShortcut = 4, //フォルダーのショートカットをフォルダー分けしない
            /// <summary>
            /// When set, only shortcuts are taken from the desktop's files and all other files
            /// stay. Subfolders are governed separately by Folder.
            /// </summary>
            File = 8,           //中に入ってるファイルを対象外とする
            /// <summary>
            /// When set, GetFiles does not enumerate subfolders at all, on either desktop.
            /// </summary>
            Folder = 16,        //フォルダーを対象外にする
            /// <summary>
            /// When set, GetDesktopFiles does not scan the common desktop.
            /// </summary>
            Public = 32         //パブリック上のファイルを対象外にする
        }

        /// <summary>
        /// 出力先サブフォルダ名
        /// </summary>
        public static class DstSubFolder
        {
            /// <summary>
            /// GetDestFolder appends one of these names to the backup folder for each MoveClass.
            /// They are mutable statics, so changing one at runtime changes where later moves land.
            /// </summary>
            public static string SUBFOLDER_FOLDER = "フォルダー";
            public static string SUBFOLDER_APP = "アプリ";
            public static string SUBFOLDER_OFFICE = "Office書類";
            public static string SUBFOLDER_DATA = "データファイル";
            public static string SUBFOLDER_SHORTCUT = "ショートカット";
            public static string SUBFOLDER_PUBLIC = "パブリック";
        }

        /// <summary>
        /// デスクトップ除外ファイル名
        /// </summary>
        public static string DESKTOP_INI = "desktop.ini";

        /// <summary>
        /// ショートカットファイル拡張子
        /// </summary>
        public static string SHORTCUT_EXT = ".lnk";

        /// <summary>
        /// 移動ファイル情報
        /// </summary>
        private class SrcInfo
        {
            public bool IsShortcut { get; set; }    //ショートカットならTrue
            public bool IsFolder { get; set; }      //フォルダーならTrue
            public bool IsPublic { get; set; }      //パブリックならTrue
            public MoveClass MClass { get; set; }   //種別
            /// <summary>
            /// Full path as returned by Directory.GetFiles or Directory.GetDirectories. MoveFile
            /// and MoveFolder reuse its last segment as the destination name.
            /// </summary>
            public string Path { get; set; }        //移動元パス（フォルダー、ファイルだけの場合もある）
            /// <summary>
            /// Shortcut target when it was resolved during the scan. It is null for folders and
            /// plain files, and for public shortcuts that no flag check resolved; in that case
            /// MoveFile reads the target again on a name clash.
            /// </summary>
            public string LinkPath { get; set; }    //リンク情報
        }

        /// <summary>
        /// 退避作成引数
        /// </summary>
        public class DeskClearArgs
        {
            /// <summary>
            /// Root of the backup; when bCDate is set, Start creates a timestamped child under it.
            /// GetFiles compares desktop subfolders against this exact value so that the backup
            /// folder itself is not moved.
            /// </summary>
            public string sBackupDir;                       //バックアップ先フォルダー
            public bool bCDate;                             //日付フォルダーを作る
            public ExcludeFlag eExcludeFlag;                //除外フラグ
            /// <summary>
            /// Bare file or folder names without a directory, compared exactly and case-sensitively
            /// with each entry's name. Must not be null, because IsExclude calls Exists on it.
            /// </summary>
            public List<string> oExcludeFile;               //除外ファイル
        }

        /// <summary>
        /// 移動先分類
        /// </summary>
        private enum MoveClass
        {
            /// <summary>
            /// GetDestFolder maps each member to one DstSubFolder name. Public overrides the
            /// type-based class for everything found on the common desktop.
            /// </summary>
            OfficeFile = 0,     //Office書類
            DataFile,           //データファイル
            Application,        //アプリ
            Shortcut,           //ショートカット
            Folder,             //フォルダー
            Public              //パブリックはかたまりでパブリックとする
        }

        /// <summary>
        /// 処理結果
        /// </summary>
        public enum ResultStatus
        {
            /// <summary>
            /// MoveFiles returns Error if any item failed, but Cancel replaces Error once
            /// cancellation is seen.
            /// </summary>
            OK = 0,         //正常終了
            Cancel,         //キャンセル終了
            Error,          //エラー終了
        }

        /// <summary>
        /// 処理結果情報
        /// </summary>
        public class ResultInfo
        {
            public ResultStatus Result { get; set; }
            /// <summary>
            /// Per-item failures are joined with CRLF, each written as name:message.
            /// </summary>
            public string ErrorMessage { get; set; }
        }

        /// <summary>
        /// 進捗ステータス
        /// </summary>
        public enum ReportStatus
        {
            START = 0,      //処理開始
            PROGRESS        //処理進行中
        }

        /// <summary>
        /// 進捗通知
        /// </summary>
        public class Report
        {
            /// <summary>
            /// Only the START report fills Count. PROGRESS reports carry only Cur and Status.
            /// </summary>
            public ReportStatus Status { get; set; }    //ステータス
            public int Count { get; set; }              //対象件数
            /// <summary>
            /// Running number of processed items, incremented once per finished item in MoveFiles.
            /// </summary>
            public int Cur { get; set; }                //カレント件数

        }

        /// <summary>
        /// レポート
        /// </summary>
        Report report = new Report();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_worker">バックグラウンドワーカー</param>
        public DeskClear(BackgroundWorker i_worker)
        {
            worker = i_worker;
        }

        /// <summary>
        /// ログファイル名
        /// </summary>
        private string _logPath = "";

        /// <summary>
        /// 処理開始
        /// </summary>
        /// <param name="i_args">退避作成引数</param>
        /// <returns>処理結果</returns>
        public ResultInfo Start(DeskClearArgs i_args)
        {
            // Exceptions not caught deeper, such as a failed directory creation or desktop scan,
            // land in the catch below and become an Error result instead of propagating to the
            // worker.
            try
            {
                // One timestamp serves both the dated folder name and the log file name, so the
                // two stay consistent.
                DateTime start = DateTime.Now;

                string backupDir = i_args.sBackupDir;

                //退避先フォルダー作成
                if (i_args.bCDate)
                {
                    // The folder name has minute resolution, so two runs in the same minute share
                    // one dated folder. The log file name adds seconds, so each run still gets its
                    // own log.
                    string pDate = start.ToString("yyyyMMdd_HHmm");                   //日付フォルダー
                    backupDir = backupDir + "\\" + pDate;
                }
                // CreateDirectory also creates missing parent folders, so a dated path under a
                // root that does not exist yet still works.
                if (!Directory.Exists(backupDir))
                {
                    Directory.CreateDirectory(backupDir);
                }

                //ログファイル作成
                _logPath = backupDir + "\\" + $"log_{start.ToString("yyyyMMdd_HHmmss")}.log";

                //ログ出力
                LogLF($"{start.ToString("yyyy/MM/dd HH:mm:ss")} {Properties.Resources.LOG_START}");

                //除外フラグ反映してデスクトップファイル一覧取得
                List<SrcInfo> files = GetDesktopFiles(i_args.eExcludeFlag, i_args.oExcludeFile, i_args.sBackupDir);

                //処理開始通知
                Report startReport = new Report();
                // Count is the number of items about to be moved. Receivers of the progress events
                // can pair it with the Cur values of later reports.
                startReport.Count = files.Count;
                startReport.Status = ReportStatus.START;
                startReport.Cur = 0;
                // The progress argument here (0), and Cur in later reports, are item counts rather
                // than percentages.
                worker.ReportProgress(0, startReport);

                //デスクトップファイル移動処理
                ResultInfo ret = MoveFiles(files, backupDir);

                //処理結果
                if(ret.Result == ResultStatus.OK)
                {
                    //完了時は終了ログ。エラーがあっても成功終了。
                    LogLF(DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + " " + Properties.Resources.LOG_SUCCESS);
                }
                else if (ret.Result == ResultStatus.Cancel)
                {
                    //キャンセル終了
                    LogLF(DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + " " + Properties.Resources.LOG_CANCEL);
                }
                else if (ret.Result == ResultStatus.Error)
                {
                    //エラー終了
                    LogLF(DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + " " + Properties.Resources.LOG_ERROR);
                }

                // Reached for OK, Cancel and per-item Error results alike. Only thrown exceptions
                // take the path below.
                return ret;
            }
            catch (Exception ex)
            {
                ResultInfo ret = new ResultInfo();

                ret.Result = ResultStatus.Error;
                ret.ErrorMessage = ex.Message;
                //ログファイルが作れなかった場合は記録せずに返す
                if (!File.Exists(_logPath))
                {
                    // When the failure came before the first LogLF, _logPath is still empty or
                    // names a file not yet written. Logging is skipped then, so no second
                    // exception is raised inside the catch.
                    return ret;
                }
                LogLF($"エラー:{ret.ErrorMessage}");

                //エラー終了
                LogLF(DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + " " + Properties.Resources.LOG_ERROR);

                return ret;
            }
        }

        /// <summary>
        /// 除外フラグとリストに反映して、ファイルかどうかを判定
        /// </summary>
        /// <param name="i_oExcludeFile">除外ファイルリスト</param>
        /// <param name="i_sPath">対象ファイルパス</param>
        /// <returns>除外するならTrue</returns>
        private bool IsExclude(List<string> i_oExcludeFile, string i_sPath)
        {
            // Exact, case-sensitive comparison of the bare name against each list entry. An empty
            // list excludes nothing.
            if (i_oExcludeFile.Exists(item => item == i_sPath))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// ショートカットファイル判定
        /// </summary>
        /// <param name="i_sPath">対象ファイルパス</param>
        /// <returns>ショートカットならTrue</returns>
        private bool IsShortcut(string i_sPath)
        {
            // Lowercasing makes the check case-insensitive, so "a.LNK" and "a.lnk" both match.
            // GetExtension takes only the last dot segment, so "x.lnk.txt" is not a shortcut.
            if (Path.GetExtension(i_sPath).ToLower() == SHORTCUT_EXT)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// フォルダー判定
        /// </summary>
        /// <param name="i_sPath">対象ファイルパス</param>
        /// <returns>フォルダーならTrue</returns>
        private bool IsFolder(string i_sPath)
        {
            // 存在しないパス（リンク先のないショートカットなど）はフォルダーではない
            return Directory.Exists(i_sPath);
        }

        /// <summary>
        /// アプリの種類か？
        /// </summary>
        /// <param name="i_sPath">対象ファイルパス</param>
        /// <returns>アプリならTrue</returns>
        private bool IsApp(string i_sPath)
        {
            string extension = Path.GetExtension(i_sPath);
            extension = extension.ToLower();
            // .exe, .appref-ms and .rdp count as apps, compared after lowercasing, so "Tool.EXE"
            // qualifies. An empty target path gives an empty extension and is not an app.
            if (extension == ".exe" || extension == ".appref-ms" || extension == ".rdp")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Office種別かどうか
        /// </summary>
        /// <param name="i_sPath">対象ファイルパス</param>
        /// <returns>Office種別ならTrue</returns>
        private bool IsOffice(string i_sPath)
        {
            string extension = Path.GetExtension(i_sPath);
            extension = extension.ToLower();
            // PDF and OpenDocument types are included alongside Microsoft Office ones. A file with
            // no extension matches none of them and falls through to DataFile in GetMoveClass.
            string[] exts = { ".pdf", ".xlsx", ".xls", ".doc", ".docx", ".ppt", ".pptx", ".odt", ".ods", ".odp", ".odg", ".odc", ".odf", ".odi" };
            for (int i=0; i < exts.Length; i++)
            {
                if(extension == exts[i])
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// ショートカット対象を取得
        /// </summary>
        /// <param name="i_sShortcutPath">ショートカットファイルパス</param>
        /// <returns>リンク情報</returns>
        private string GetLinkTarget(string i_sShortcutPath)
        {
            // CreateShortcut on an existing .lnk path loads that file rather than making a new
            // one, so TargetPath reads its stored target. Nothing is saved because Save is never
            // called.
            WshShell shell = new WshShell();

            return ((IWshShortcut)shell.CreateShortcut(i_sShortcutPath)).TargetPath;
        }

        /// <summary>
        /// リンク先移動分類取得
        /// </summary>
        /// <param name="i_sPath">対象ファイルパス</param>
        /// <returns>移動分類</returns>
        private MoveClass GetLinkMoveClass(string i_sPath)
        {
            // Shortcuts are split only into Application or Shortcut, so a shortcut to a folder or
            // a document lands in the shortcut subfolder.
            if(IsApp(i_sPath))
            {
                return MoveClass.Application;
            }

            return MoveClass.Shortcut;
        }

        /// <summary>
        /// 移動分類取得
        /// </summary>
        /// <param name="i_sPath">対象ファイルパス</param>
        /// <returns>移動分類</returns>
        private MoveClass GetMoveClass(string i_sPath)
        {
            // The app check runs first, then the Office check. Everything else, including files
            // with no extension, is DataFile; for example, notes.txt becomes DataFile and
            // report.DOCX becomes OfficeFile.
            if (IsApp(i_sPath))
            {
                return MoveClass.Application;
            }
            if (IsOffice(i_sPath))
            {
                return MoveClass.OfficeFile;
            }

            return MoveClass.DataFile;
        }

        /// <summary>
        /// デスクトップファイルを取得する
        /// </summary>
        /// <param name="i_eFlag">除外設定</param>
        /// <param name="i_oExcludeFile">除外ファイルリスト</param>
        /// <param name="i_sBackupDir">バックアップフォルダー（除外対象）</param>
        /// <returns>デスクトップファイルリスト</returns>
        private List<SrcInfo> GetDesktopFiles(ExcludeFlag i_eFlag, List<string> i_oExcludeFile, string i_sBackupDir)
        {
            // Public items are appended after the user's, so MoveFiles handles the whole user
            // desktop first.
            List<SrcInfo> pList = new List<SrcInfo>();

            //ログインユーザーのデスクトップから取得
            GetFiles(GetDesktopFolder(), i_eFlag, i_oExcludeFile, i_sBackupDir, false, ref pList);

            //共通デスクトップから取得
            if((i_eFlag & ExcludeFlag.Public) == 0)
            {
                // Everything found here gets MoveClass.Public, so its items share one subfolder
                // regardless of type.
                GetFiles(GetCommonDesktopFolder(), i_eFlag, i_oExcludeFile, i_sBackupDir, true, ref pList);
            }

            return pList;
        }

        /// <summary>
        /// デスクトップファイル取得
        /// </summary>
        /// <param name="i_sDir">対象フォルダ</param>
        /// <param name="i_eFlag">除外設定</param>
        /// <param name="i_oExcludeFile">除外ファイルリスト</param>
        /// <param name="i_sBackupDir">バックアップフォルダー（除外対象）</param>
        /// <param name="i_isPublic">パブリックなら指定</param>
        /// <param name="oList">格納リスト</param>
        private void GetFiles(string i_sDir, ExcludeFlag i_eFlag, List<string> i_oExcludeFile, string i_sBackupDir, bool i_isPublic, ref List<SrcInfo> oList)
        {
            //ファイル一覧
            string[] files = Directory.GetFiles(i_sDir);
            // Files are handled before subfolders, and within each group the order is whatever
            // Directory.GetFiles returns.
            for (int i = 0; i < files.Length; i++)
            {
                string target = files[i];    //対象ファイルパス

                //デスクトップの通常対象外ファイル（desktop.ini）
                string fname = Path.GetFileName(target);
                // desktop.ini is skipped on both desktops regardless of the flags, and the
                // exclusion dialog does not offer it either.
                if (fname.ToLower() == DESKTOP_INI)
                {
                    continue;
                }

                //退避対象外ファイルはスキップ
                if (IsExclude(i_oExcludeFile, fname))
                {
                    // The exclusion list is checked before any flag, so a listed shortcut is never
                    // resolved.
                    continue;
                }

                string linkPath = null;

                // Decided by extension only; the .lnk file is opened only when a flag or the
                // classification below needs its target.
                bool isShortcut = IsShortcut(target);

                //退避対象外判定
                if ((i_eFlag & ExcludeFlag.File) > 0 && !isShortcut)
                {
                    //ファイルは現在対象。（ショートカットは除外するが）
                    continue;
                }

                // Tested before the link-based flags, so with Shortcut set no target is ever
                // resolved.
                if ((i_eFlag & ExcludeFlag.Shortcut) > 0 && isShortcut)
                {
                    //ショートカットは除外
                    continue;
                }

                // When AppShortcut and FolderShortcut are both set, the target is resolved twice,
                // and linkPath keeps the second, identical result.
                if ((i_eFlag & ExcludeFlag.AppShortcut) > 0 && isShortcut)
                {
                    //アプリのショートカットをアプリに分けない
                    linkPath = GetLinkTarget(target);
                    // Example: a shortcut whose target ends in .exe is skipped here and stays on
                    // the desktop.
                    if (IsApp(linkPath))
                    {
                        continue;
                    }
                }

                if ((i_eFlag & ExcludeFlag.FolderShortcut) > 0 && isShortcut)
                {
                    //フォルダーのショートカットをフォルダーに分けない
                    linkPath = GetLinkTarget(target);
                    // IsFolder is Directory.Exists, so a shortcut to a missing or unreachable
                    // folder is not skipped here. On the user desktop it is then classed as
                    // Shortcut.
                    if (IsFolder(linkPath))
                    {
                        continue;
                    }
                }

                //移動対象にする
                MoveClass eMove;
                // Public entries skip classification, so their linkPath stays null unless a flag
                // check above resolved it.
                if (i_isPublic)
                {
                    //全ファイルPublic
                    eMove = MoveClass.Public;
                }
                else
                {
                    if (isShortcut)
                    {
                        //ショートカットのリンク分類から分類する
                        if(linkPath == null)
                        {
                            // The target is resolved at most once: one already found by the flag
                            // checks is reused. It reaches MoveFile through LinkPath, where it
                            // saves a second lookup on a name clash.
                            linkPath = GetLinkTarget(target);
                        }
                        eMove = GetLinkMoveClass(linkPath);
                    }
                    else
                    {
                        //ファイルの分類から分類する
                        eMove = GetMoveClass(target);
                    }
                }
                SrcInfo obj = new SrcInfo();
                obj.IsShortcut = isShortcut;
                obj.IsFolder = false;
                obj.IsPublic = i_isPublic;
                obj.MClass = eMove;
                obj.Path = target;
                obj.LinkPath = linkPath;
                oList.Add(obj);
            }

            // Only the Folder flag controls subfolder handling; the File flag never affects
            // folders.
            if ((i_eFlag & ExcludeFlag.Folder) == 0)
            {
                //フォルダー一覧
                string[] folders = Directory.GetDirectories(i_sDir);
                for (int i = 0; i < folders.Length; i++)
                {
                    // target is a full path, so the skip below matches only when the backup root
                    // given in the arguments is a direct child of this desktop. The comparison is
                    // case-insensitive.
                    string target = folders[i];    //対象フォルダーパス

                    //退避先フォルダーは退避対象外
                    if (i_sBackupDir.ToLower() == target.ToLower())
                    {
                        continue;
                    }

                    //退避対象外ファイルはスキップ
                    string fname = Path.GetFileName(target);
                    // Same bare-name check as for files, so one excluded name matches an item of
                    // that name on either desktop.
                    if (IsExclude(i_oExcludeFile, fname))
                    {
                        continue;
                    }

                    //移動対象にする
                    MoveClass eMove;
                    if (i_isPublic)
                    {
                        //全フォルダーPublic
                        eMove = MoveClass.Public;
                    }
                    else
                    {
                        // Folder contents are not inspected: every user-desktop folder lands in
                        // the folder subfolder as a whole.
                        eMove = MoveClass.Folder;
                    }
                    SrcInfo obj = new SrcInfo();
                    obj.IsShortcut = false;
                    obj.IsFolder = true;
                    obj.IsPublic = i_isPublic;
                    obj.MClass = eMove;
                    obj.Path = target;
                    obj.LinkPath = null;
                    oList.Add(obj);
                }
            }
        }

        /// <summary>
        /// 移動分類からディレクトリを取得
        /// </summary>
        /// <param name="i_sBasePath">バックアップフォルダー（日付フォルダーになった場合）</param>
        /// <param name="i_eClass">移動分類</param>
        /// <returns>移動先ディレクトリ</returns>
        private string GetDestFolder(string i_sBasePath, MoveClass i_eClass)
        {
            // Example: base D:\B with class Shortcut returns D:\B\ followed by SUBFOLDER_SHORTCUT.
            // The default branch only applies to values outside the enum.
            switch(i_eClass)
            {
                case MoveClass.Folder:
                    return i_sBasePath + "\\" + DeskClear.DstSubFolder.SUBFOLDER_FOLDER;
                case MoveClass.Application:
                    return i_sBasePath + "\\" + DeskClear.DstSubFolder.SUBFOLDER_APP;
                case MoveClass.DataFile:
                    return i_sBasePath + "\\" + DeskClear.DstSubFolder.SUBFOLDER_DATA;
                case MoveClass.OfficeFile:
                    return i_sBasePath + "\\" + DeskClear.DstSubFolder.SUBFOLDER_OFFICE;
                case MoveClass.Shortcut:
                    return i_sBasePath + "\\" + DeskClear.DstSubFolder.SUBFOLDER_SHORTCUT;
                case MoveClass.Public:
                    return i_sBasePath + "\\" + DeskClear.DstSubFolder.SUBFOLDER_PUBLIC;
                default:
                    return i_sBasePath;
            }
        }

        /// <summary>
        /// デスクトップファイルを移動する処理
        /// </summary>
        /// <param name="i_oListFiles">デスクトップファイルリスト</param>
        /// <param name="i_sDstFolder">退避先フォルダー</param>
        /// <returns>処理結果</returns>
        private ResultInfo MoveFiles(List<SrcInfo> i_oListFiles, string i_sDstFolder)
        {
            // Holds the current item's error; a null return from MoveFile or MoveFolder means
            // success.
            string errMsg = null;

            //処理結果
            ResultInfo ret = new ResultInfo();
            ret.Result = ResultStatus.OK;
            ret.ErrorMessage = "";


            //退避先目的フォルダー作成
            if (!Directory.Exists(i_sDstFolder))
            {
                try
                {
                    Directory.CreateDirectory(i_sDstFolder);
                }
                catch (Exception ex)
                {
                    ret.Result = ResultStatus.Error;
                    ret.ErrorMessage = ex.Message;
                    // A failure here returns Error before any item is touched, and nothing is
                    // logged.
                    return ret;
                }
            }

            //進捗ステータス変更
            report.Status = ReportStatus.PROGRESS;

            //退避処理
            foreach (var item in i_oListFiles)
            {
                //退避先（分類毎フォルダー）
                string dstDir = GetDestFolder(i_sDstFolder, item.MClass);
                // Folders and files take separate movers because their clash handling differs:
                // folders are always renamed, while files are compared first.
                if (item.IsFolder)
                {
                    //フォルダー移動
                    errMsg = MoveFolder(item, dstDir);
                }
                else
                {
                    //ファイル移動
                    errMsg = MoveFile(item, dstDir);
                }

                // A failed item does not stop the loop; later items are still attempted.
                if(errMsg != null)
                {
                    //エラー発生
                    ret.Result = ResultStatus.Error;
                    // Messages are CRLF-joined. Two failures give "a.txt:msg1" and "b:msg2" on
                    // separate lines.
                    if (!string.IsNullOrEmpty(ret.ErrorMessage))
                    {
                        ret.ErrorMessage += "\r\n";
                    }
                    ret.ErrorMessage += errMsg;
                }

                //キャンセル判定
                if (worker.CancellationPending)
                {
                    // Checked only after the current item has finished, so cancellation never
                    // interrupts a move midway. Cancel overwrites an earlier Error, but
                    // ErrorMessage keeps the text already collected.
                    ret.Result = ResultStatus.Cancel;
                    break;
                }

                //進捗通知
                report.Cur++;
                // The item processed just before cancellation gets no progress report, because the
                // break comes first. Each report is a new object, so a receiver on another thread
                // does not see later changes to the shared field.
                worker.ReportProgress(report.Cur, new Report { Status = report.Status, Cur = report.Cur });
            }

            return ret;
        }

        /// <summary>
        /// ファイル比較
        /// </summary>
        /// <param name="sSrc">比較元ファイルパス</param>
        /// <param name="sDst">比較先ファイルパス</param>
        /// <returns>差異ありの場合true</returns>
        private bool Diff(string sSrc, string sDst)
        {
            //同じファイルならファイル内容比較はしない。
            if(sSrc == sDst)
            {
                // Identical paths are treated as equal without opening either file.
                return false;
            }

            // FileShare.ReadWrite lets the comparison open files that another process holds open
            // for writing.
            using (var fs1 = new FileStream(sSrc, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var fs2 = new FileStream(sDst, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                //サイズが異なっていたら差がある       
                if (fs1.Length != fs2.Length)
                {
                    // Sizes are compared first, so byte-by-byte reads happen only on files of the
                    // same length.
                    return true;
                }

                int b1, b2;
                // Example: contents 01 02 and 01 03 stop on the second read with b1=2 and b2=3,
                // giving true. Identical contents stop when both reads return -1, giving false.
                do
                {
                    // ReadByte returns -1 at end of stream. Since the lengths are equal, both
                    // streams reach -1 on the same read.
                    b1 = fs1.ReadByte();
                    b2 = fs2.ReadByte();
                } while (b1 == b2 && b1 != -1);

                //差があったら(b1==-1)かつ(b2==-1)になる事はない
                return b1 - b2 != 0;
            }
        }

        /// <summary>
        /// ログ出力枠組
        /// </summary>
        /// <param name="s"></param>
        private void Log(string s)
        {
            // Appends without a newline so that one log line can be built in parts: MoveFile
            // writes the name and a tab here, and LogLF ends the line. AppendAllText creates the
            // file on first use.
            File.AppendAllText(_logPath, s);
        }

        /// <summary>
        /// ログ出力枠組（改行付）
        /// </summary>
        /// <param name="s"></param>
        private void LogLF(string s)
        {
            // Each call opens, writes and closes the file, so lines written so far are on disk
            // even if the run fails later.
            File.AppendAllText(_logPath, s + "\r\n");
        }

        /// <summary>
        /// 新ファイル名作成
        /// </summary>
        /// <param name="i_sPath">重複ファイルパス</param>
        /// <returns></returns>
        private string MakeNewFilename(string i_sPath)
        {
            string sDir = Path.GetDirectoryName(i_sPath);               //ディレクトリ名
            string sExt = Path.GetExtension(i_sPath);                   //拡張子
            string nameOnly = Path.GetFileNameWithoutExtension(i_sPath);//ファイル名
            string newName = "";
            // Tries name(1) up to name(998). For example, C:\B\a.txt becomes C:\B\a(1).txt, or
            // a(2).txt if that name exists. If all 998 exist, the loop ends with the a(998) name,
            // which already exists, so the following File.Move throws and the item becomes an
            // error.
            for (int i = 1; i < 999; i++)
            {
                newName = string.Format("{0}\\{1}({2}){3}", sDir, nameOnly, i, sExt);
                if (!File.Exists(newName))
                {
                    break;
                }
            }
            return newName;
        }

        /// <summary>
        /// 新フォルダー名作成
        /// </summary>
        /// <param name="i_sPath">重複パス</param>
        /// <returns></returns>
        private string MakeNewFoldername(string i_sPath)
        {
            string newName = "";
            // Appends (n) to the whole path, so C:\B\Docs becomes C:\B\Docs(1). It has the same
            // 998-try limit as MakeNewFilename.
            for (int i = 1; i < 999; i++)
            {
                newName = string.Format("{0}({1})", i_sPath, i);
                if (!Directory.Exists(newName))
                {
                    break;
                }
            }
            return newName;
        }

        /// <summary>
        /// ファイルを移動する
        /// </summary>
        /// <param name="i_oSrcInfo">移動ファイル情報</param>
        /// <param name="sDst">移動先フォルダ</param>
        private string MoveFile(SrcInfo i_oSrcInfo, string sDst)
        {
            string fileMove = i_oSrcInfo.Path;

            //コピー先ファイルパス
            string fname = Path.GetFileName(fileMove);
            // The destination keeps the source's bare name inside the class subfolder.
            string fileCopy = sDst + "\\" + fname;

            try
            {
                // Starts the log line; every exit path below ends it with LogLF, including the
                // catch.
                Log($"{fname}\t");

                //退避先フォルダー確認
                if (!System.IO.Directory.Exists(sDst))
                {
                    // Subfolders are created on demand, so only classes that actually receive
                    // items get a folder.
                    System.IO.Directory.CreateDirectory(sDst);
                }

                //重複したら名前を変えて保存する
                if (File.Exists(fileCopy))
                {
                    // Shortcuts are compared by target, not by bytes, because two .lnk files with
                    // the same target can differ in content.
                    if (i_oSrcInfo.IsShortcut)
                    {
                        //ショートカットに関してしては、移動先同名ならば
                        //リンクを確認して、異なるリンクを持っているならば退避する。
                        string linkSrc = i_oSrcInfo.LinkPath ?? GetLinkTarget(fileMove);
                        // Read from the shortcut already in the backup.
                        string linkDst = GetLinkTarget(fileCopy);
                        if(linkSrc != linkDst)
                        {
                            // Different targets: both are kept by renaming the incoming shortcut,
                            // for example App.lnk to App(1).lnk.
                            fileCopy = MakeNewFilename(fileCopy);
                            Log(Properties.Resources.LOG_DESTSHORTCUT_EXISTS_DIFF);
                        }
                        else
                        {
                            //リンクが同じならば退避せずに終了
                            LogLF(Properties.Resources.LOG_DESTSHORTCUT_EXISTS_SAME);
                            // Same target: the desktop copy goes to the Recycle Bin instead of
                            // being moved. OnlyErrorDialogs means a failure here can show a dialog
                            // before the exception reaches the catch.
                            FileSystem.DeleteFile(fileMove, UIOption.OnlyErrorDialogs, RecycleOption.SendToRecycleBin);
                            // Returns null as success to MoveFiles, although nothing was moved.
                            return null;
                        }
                    }
                    else if (Diff(fileMove, fileCopy))
                    {
                        //ファイルにくんしてはファイル比較
                        fileCopy = MakeNewFilename(fileCopy);
                        Log(Properties.Resources.LOG_DESTFILE_EXISTS_DIFF);
                    }
                    else
                    {
                        //完全内容一致ならば、同名で退避せずに終了
                        LogLF(Properties.Resources.LOG_DESTFILE_EXISTS_SAME);
                        // Byte-identical: the desktop file is recycled rather than stored as a
                        // second copy.
                        FileSystem.DeleteFile(fileMove, UIOption.OnlyErrorDialogs, RecycleOption.SendToRecycleBin);
                        return null;
                    }
                }

                //ファイル移動
                File.Move(fileMove, fileCopy);

                // fileCopy may be the renamed path, so the log records where the item actually
                // went.
                LogLF($"{fileCopy}{Properties.Resources.LOG_MOVE_DONE}");
                return null;
            }
            catch(Exception ex)
            {
                LogLF($"{ex.Message}");
                // Returned to MoveFiles as name:message for the result text; the log line already
                // holds the message.
                return fname + ":" + ex.Message;
            }
        }

        /// <summary>
        /// フォルダーを移動する
        /// </summary>
        /// <param name="i_oSrcInfo">移動フォルダー情報</param>
        /// <param name="sDstdir">移動先Dir</param>
        private string MoveFolder(SrcInfo i_oSrcInfo, string sDstdir)
        {
            string folderMove = i_oSrcInfo.Path;

            //コピー先ファイルパス
            string fname = Path.GetFileName(folderMove);
            string folderCopy = sDstdir + "\\" + fname;

            try
            {
                // Directory.Move works only within one volume, so with a backup on another drive
                // each folder ends in the catch as a per-item error.
                Log($"{fname}\t");

                //退避先フォルダー確認
                if (!System.IO.Directory.Exists(sDstdir))
                {
                    System.IO.Directory.CreateDirectory(sDstdir);
                }

                //重複したら名前を変えて保存する
                if (Directory.Exists(folderCopy))
                {
                    // Folders are never compared by content: any clash gets a (n) suffix.
                    folderCopy = MakeNewFoldername(folderCopy);
                    Log(Properties.Resources.LOG_DESTFOLDER_EXISTS);
                }

                //フォルダー移動
                Directory.Move(folderMove, folderCopy);

                LogLF($"{folderCopy}{Properties.Resources.LOG_MOVE_DONE}");

                return null;
            }
            catch (Exception ex)
            {
                LogLF($"{ex.Message}");
                return fname + ":" + ex.Message;
            }
        }

        /// <summary>
        /// デスクトップフォルダーを取得する
        /// </summary>
        /// <returns>ユーザーデスクトップパス</returns>
        public static string GetDesktopFolder()
        {
            // Both the mover and the exclusion dialog use this method, so they read the same
            // folder.
            return Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
        }

        /// <summary>
        /// 共有デスクトップフォルダーを取得する
        /// </summary>
        /// <returns>パブリックデスクトップパス</returns>
        public static string GetCommonDesktopFolder()
        {
            string sDir = Environment.GetFolderPath(Environment.SpecialFolder.CommonDesktopDirectory);
            //共通デスクトップが無い環境では %PUBLIC%\Desktop
            if (string.IsNullOrEmpty(sDir))
            {
                // Used when the special folder is unavailable. Path.Combine throws if PUBLIC is
                // also unset, and the resulting ArgumentNullException reaches the caller.
                sDir = Path.Combine(Environment.GetEnvironmentVariable("PUBLIC"), "Desktop");
            }
            return sDir;
        }

    }

}
