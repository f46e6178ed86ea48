// スタブ: Windows Script Host の COM ライブラリ（IWshRuntimeLibrary）の代替。
// Mono には COM がないため、ショートカット（.lnk）ファイルを Shell Link バイナリ形式
// から直接読み、記録されているリンク先パスを返す。ファイルには何も書き込まない。
using System;
using System.IO;
using System.Text;

namespace IWshRuntimeLibrary
{
    /// <summary>
    /// ショートカット情報
    /// </summary>
    public interface IWshShortcut
    {
        /// <summary>
        /// Only a read-only target path is offered, without the setter and Save that the Windows
        /// Script Host shortcut has.
        /// </summary>
        string TargetPath { get; }
    }

    /// <summary>
    /// シェル：既存のショートカットを読み込む
    /// </summary>
    public class WshShell
    {
        /// <summary>
        /// Reads the existing .lnk file at once, so a missing path throws here; Windows Script
        /// Host's CreateShortcut instead returns a new, unsaved shortcut for such a path.
        /// </summary>
        public object CreateShortcut(string PathLink)
        {
            return new WshShortcut(File.ReadAllBytes(PathLink));
        }
    }

    /// <summary>
    /// 読み込んだショートカット
    /// </summary>
    internal class WshShortcut : IWshShortcut
    {
        private const int HAS_LINK_TARGET_ID_LIST = 0x1;
        private const int HAS_LINK_INFO = 0x2;
        private const int VOLUME_ID_AND_LOCAL_BASE_PATH = 0x1;

        public string TargetPath { get; private set; }

        public WshShortcut(byte[] i_oData)
        {
            TargetPath = "";

            //ヘッダー（HeaderSize=0x4C）の LinkFlags
            int iPos = BitConverter.ToInt32(i_oData, 0);
            int iFlags = BitConverter.ToInt32(i_oData, 0x14);

            //LinkTargetIDList は読み飛ばす
            if ((iFlags & HAS_LINK_TARGET_ID_LIST) != 0)
            {
                iPos += 2 + (i_oData[iPos] | (i_oData[iPos + 1] << 8));
            }
            if ((iFlags & HAS_LINK_INFO) == 0)
            {
                return;
            }

            //LinkInfo
            int iHeaderSize = BitConverter.ToInt32(i_oData, iPos + 4);
            int iInfoFlags = BitConverter.ToInt32(i_oData, iPos + 8);
            if ((iInfoFlags & VOLUME_ID_AND_LOCAL_BASE_PATH) == 0)
            {
                return;
            }
            if (iHeaderSize >= 0x24)
            {
                //Unicode のパスがある
                TargetPath = ReadUnicode(i_oData, iPos + BitConverter.ToInt32(i_oData, iPos + 28))
                    + ReadUnicode(i_oData, iPos + BitConverter.ToInt32(i_oData, iPos + 32));
            }
            else
            {
                TargetPath = ReadAnsi(i_oData, iPos + BitConverter.ToInt32(i_oData, iPos + 16))
                    + ReadAnsi(i_oData, iPos + BitConverter.ToInt32(i_oData, iPos + 24));
            }
        }

        /// <summary>
        /// NUL 終端の ANSI 文字列
        /// </summary>
        private static string ReadAnsi(byte[] i_oData, int i_iPos)
        {
            int iEnd = Array.IndexOf(i_oData, (byte)0, i_iPos);
            return Encoding.Default.GetString(i_oData, i_iPos, iEnd - i_iPos);
        }

        /// <summary>
        /// NUL 終端の UTF-16 文字列
        /// </summary>
        private static string ReadUnicode(byte[] i_oData, int i_iPos)
        {
            int iEnd = i_iPos;
            while (i_oData[iEnd] != 0 || i_oData[iEnd + 1] != 0)
            {
                iEnd += 2;
            }
            return Encoding.Unicode.GetString(i_oData, i_iPos, iEnd - i_iPos);
        }
    }
}
