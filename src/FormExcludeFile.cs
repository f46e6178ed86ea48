/*
 * Dialog that lists the items on the user and common desktops with check boxes and writes the
 * checked names back into the exclusion list it was given. The list instance is shared with the
 * caller. The load handler reads it to pre-check items, and the OK handler clears and refills that
 * same object, so the caller sees the new selection without a return value. Items are tagged with
 * their bare name, the same form DeskClear compares when it skips excluded entries.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace DeskClear
{
    public partial class FormExcludeFile : Form
    {
        /// <summary>
        /// 除外ファイルパスリスト
        /// </summary>
        private List<string> _oExcludeFile;

        /// <summary>
        /// 退避フォルダーパス
        /// </summary>
        private string _sBackupDir;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_sBackupDir">退避フォルダーパス</param>
        /// <param name="oExcludeFile">除外ファイルパスリスト</param>
        public FormExcludeFile(string i_sBackupDir, List<string> oExcludeFile)
        {
            _sBackupDir = i_sBackupDir;
            // Keeps a reference, not a copy. Cancel leaves the list untouched, because only
            // btnOK_Click modifies it.
            _oExcludeFile = oExcludeFile;
            InitializeComponent();
        }

        /// <summary>
        /// ロード時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormExcludeFile_Load(object sender, EventArgs e)
        {
            this.UseWaitCursor = true;

            //リスト色付けが綺麗に反映しない問題対応
            components = new System.ComponentModel.Container();
            // A 1-pixel-wide image list with height 20 makes the rows taller. Creating it in
            // components means it is disposed along with the form.
            listView.SmallImageList = new ImageList(components);
            listView.SmallImageList.ImageSize = new Size(1, 20);

            listView.ListViewItemSorter = null; //ソート指定初期化

            //リスト列設定
            listView.Columns.Add(new ColumnHeader() { Text = "ファイル名", Width = 300 });

            //ユーザーデスクトップフォルター
            string deskFolder = DeskClear.GetDesktopFolder();

            //除外リスト表示ファイルをリスト設定する
            SetuppListView(deskFolder); //ユーザーデスクトップ
            // Both desktops feed one list. A name present on both appears twice but maps to a
            // single exclusion entry.
            SetuppListView(DeskClear.GetCommonDesktopFolder()); //パブリックデスクトップ

            this.UseWaitCursor = false;
        }

        private void SetuppListView(string sDir)
        {
            ListView.ListViewItemCollection items = listView.Items;

            //フォルダー一覧
            string[] folders = System.IO.Directory.GetDirectories(sDir);
            // Folders are added before files, but ascending Sorting reorders all items by their
            // text anyway.
            for (int i = 0; i < folders.Length; i++)
            {
                //退避先フォルダーは除外表示対象外
                if (_sBackupDir.ToLower() == folders[i].ToLower())
                {
                    // Full paths are compared case-insensitively, the same way GetFiles skips the
                    // backup folder.
                    continue;
                }

                ListViewItem item = new ListViewItem();
                string sName = System.IO.Path.GetFileName(folders[i]);
                string sExt = System.IO.Path.GetExtension(folders[i]);

                //どこのディレクトリにあったファイルか知る為のタグ
                item.Tag = sName;

                // Only the displayed text is shortened; the Tag keeps the full name, so Mail.lnk
                // shows as Mail but is stored as Mail.lnk.
                if (sExt == DeskClear.SHORTCUT_EXT)
                {
                    //ショートカットファイルは拡張子削る
                    item.Text = System.IO.Path.GetFileNameWithoutExtension(sName);
                }
                else
                {
                    item.Text = sName;
                }

                // Pre-checks entries from an earlier selection by exact name.
                if (_oExcludeFile.Exists(t => t == sName))
                {
                    item.Checked = true;
                }

                items.Add(item);
            }

            //ファイル一覧
            string[] files = System.IO.Directory.GetFiles(sDir);
            for (int i = 0; i < files.Length; i++)
            {
                ListViewItem item = new ListViewItem();
                string sName = System.IO.Path.GetFileName(files[i]);

                //デスクトップの通常対象外ファイルは除外表示対象外。（desktop.ini）
                if (sName.ToLower() == DeskClear.DESKTOP_INI)
                {
                    // Hidden because GetFiles always skips desktop.ini, so excluding it would have
                    // no effect.
                    continue;
                }

                string sExt = System.IO.Path.GetExtension(files[i]);

                //どこのディレクトリにあったファイルか知る為のタグ
                item.Tag = sName;

                if (sExt == DeskClear.SHORTCUT_EXT)
                {
                    //ショートカットファイルは拡張子削る
                    item.Text = System.IO.Path.GetFileNameWithoutExtension(sName);
                }
                else
                {
                    item.Text = sName;
                }

                if (_oExcludeFile.Exists(t => t == sName))
                {
                    item.Checked = true;
                }

                items.Add(item);
            }
        }

        /// <summary>
        /// クリック動作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOK_Click(object sender, EventArgs e)
        {
            //除外リストクリア
            _oExcludeFile.Clear();

            // When one name appears on both desktops and both rows are checked, the rebuilt list
            // holds that name twice; IsExclude only tests for presence, so this has no effect.
            ListView.ListViewItemCollection items = listView.Items;
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i].Checked)
                {
                    //除外リストに追加
                    _oExcludeFile.Add((string)items[i].Tag);
                }
            }

            //モーダル終了でダイアログ側に戻す
        }

        /// <summary>
        /// Toggling Sorting re-sorts the items by their text. The clicked column is ignored because
        /// there is only one column.
        /// </summary>
        private void listView_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            //ソートの向きを切り替える
            if (listView.Sorting == SortOrder.Ascending)
                listView.Sorting = SortOrder.Descending;
            else
                listView.Sorting = SortOrder.Ascending;
        }
    }
}
