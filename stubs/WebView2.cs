// スタブ: Microsoft.Web.WebView2（広告表示用ブラウザー）の代替。
// WebView2 ランタイムは Windows にしかないため、ここでは何も取得せず、
// 与えられたアドレスを領域内に表示するだけのコントロールとする。
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Web.WebView2.Core;

namespace Microsoft.Web.WebView2.Core
{
    /// <summary>
    /// ブラウザー環境（中身はない）
    /// </summary>
    public class CoreWebView2Environment
    {
        public static Task<CoreWebView2Environment> CreateAsync(string browserExecutableFolder, string userDataFolder)
        {
            return Task.FromResult(new CoreWebView2Environment());
        }
    }
}

namespace Microsoft.Web.WebView2.WinForms
{
    /// <summary>
    /// 作成プロパティ（デザイナーが null を設定するだけ）
    /// </summary>
    public class CoreWebView2CreationProperties
    {
    }

    /// <summary>
    /// ブラウザーコントロールの代替：アドレスを表示する
    /// </summary>
    public class WebView2 : Control, ISupportInitialize
    {
        private Uri _source;

        public bool AllowExternalDrop { get; set; }
        public CoreWebView2CreationProperties CreationProperties { get; set; }
        public double ZoomFactor { get; set; }

        public Color DefaultBackgroundColor
        {
            get { return BackColor; }
            set { BackColor = value; }
        }

        public Uri Source
        {
            get { return _source; }
            // Only shows the address as text, where the real control navigates to it.
            set { _source = value; Text = value == null ? "" : value.ToString(); Invalidate(); }
        }

        /// <summary>
        /// Completes at once without creating a browser, whereas the real call initializes
        /// CoreWebView2.
        /// </summary>
        public Task EnsureCoreWebView2Async(CoreWebView2Environment environment)
        {
            return Task.FromResult(0);
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, Color.Gray, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }
    }
}
