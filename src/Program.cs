/*
 * Starts the application by running FormMain on an STA thread with visual styles enabled.
 */
using System;
using System.Windows.Forms;

namespace DeskClear
{
	static class Program
	{
		/// <summary>
		/// アプリケーションのメイン エントリ ポイントです。
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new FormMain());
		}
	}
}
