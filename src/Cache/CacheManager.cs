/*
 * Keeps a disk copy of each feed document in a "cache" folder beside the running assembly, named
 * by the hexadecimal hash code of the feed URL. ReadChannel fills the caller's XmlDocument from
 * the network only when no cached file exists, and saves it so later reads come from disk.
 * DeleteChannel removes that file so the next read fetches the feed again. Both methods build the
 * file name the same way and must stay in step.
 */
using System.Xml;
using System.IO;
using System.Reflection;

namespace R3.Cache
{
	public static class CacheManager
	{
		public static string CacheDirectory;

		static CacheManager()
		{
			// ▼ EXEのパスをキャッシュパスに指定
			string location = Assembly.GetExecutingAssembly().Location;
			// The folder is fixed once, when the class is first used; an assembly in \App gives
			// \App\cache.
			CacheDirectory = Path.GetDirectoryName( location ) + Path.DirectorySeparatorChar +
								"cache";
		}


		/// <summary>
		/// キャッシュから読み込み
		/// </summary>
		static public void ReadChannel( ref XmlDocument xml, string url )
		{
			// ▼ 外部エンティティを解決しない
			xml.XmlResolver = null;

			// ▼ ハッシュ値を作成
			int hash = url.GetHashCode();

			// ▼ ディレクトリが存在しなかったら
			if ( false == Directory.Exists( CacheDirectory ) )
			{
				Directory.CreateDirectory( CacheDirectory );
			}

			// ▼ ハッシュ値のファイルの有無
			string fn = CacheDirectory + Path.DirectorySeparatorChar +
					hash.ToString( "x" ) +
					".dat";

			// ▼ ファイルが無かったら
			if ( false == File.Exists( fn ) )
			{
				// On a miss the URL is loaded before anything is saved, so a failing load throws
				// without leaving a cache file behind.
				xml.Load( url );
				xml.Save( fn );
				return;
			}

			// ▼ キャッシュから読み込み
			xml.Load( fn );
		}

		/// <summary>
		/// キャッシュを削除
		/// </summary>
		/// <param name="url"></param>
		static public void DeleteChannel( string url )
		{

			// ▼ ハッシュ値を作成
			int hash = url.GetHashCode();

			// ▼ ハッシュ値のファイルの有無
			string fn = CacheDirectory + Path.DirectorySeparatorChar +
					hash.ToString( "x" ) + ".dat";

			// ▼ ファイルがあったら
			if ( true == File.Exists( fn ) )
			{
				File.Delete( fn );
			}
		}
	}
}
