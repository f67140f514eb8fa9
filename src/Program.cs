using System;
using System.Windows.Forms;

namespace R3
{
	internal static class Program
	{
		/// <summary>
		/// アプリケーションのメイン エントリ ポイントです。
		/// </summary>
		[MTAThread]
		static void Main()
		{
			// Closing this window saves the channel and read lists before the process ends.
			Application.Run(new FormR3());
		}
	}
}
