using System;
using System.IO;
using System.Text;

namespace R3.Tests
{
	/// <summary>
	/// Writes the feed files the tests read. Items are (title, hours ago) pairs; each gets the link
	/// http://localhost/title and the description d-title.
	/// </summary>
	static class Feeds
	{
		static readonly DateTime Now = new DateTime( DateTime.Now.Ticks / TimeSpan.TicksPerSecond * TimeSpan.TicksPerSecond, DateTimeKind.Local );

		public static DateTime Ago( int hours )
		{
			return Now.AddHours( -hours );
		}

		public static string Rss10( string path, string title, params object[] items )
		{
			StringBuilder sb = new StringBuilder( "<?xml version=\"1.0\"?><rdf:RDF xmlns:rdf=\"http://www.w3.org/1999/02/22-rdf-syntax-ns#\" xmlns=\"http://purl.org/rss/1.0/\" xmlns:dc=\"http://purl.org/dc/elements/1.1/\">" );
			sb.AppendFormat( "<channel rdf:about=\"c\"><title>{0}</title></channel>", title );
			for( int i = 0; i < items.Length; i += 2 )
			{
				sb.AppendFormat( "<item rdf:about=\"{0}\"><title>{0}</title><link>http://localhost/{0}</link><description>d-{0}</description><dc:date>{1:yyyy-MM-ddTHH:mm:sszzz}</dc:date></item>",
					items[i], Ago( (int)items[i + 1] ) );
			}
			File.WriteAllText( path, sb.Append( "</rdf:RDF>" ).ToString() );
			return path;
		}

		/// <summary>
		/// The first item also gets content:encoded c-title and, when a file is given, that file as
		/// its enclosure.
		/// </summary>
		public static string Rss20( string path, string title, string enclosure, params object[] items )
		{
			StringBuilder sb = new StringBuilder( "<?xml version=\"1.0\"?><rss version=\"2.0\" xmlns:content=\"http://purl.org/rss/1.0/modules/content/\"><channel>" );
			sb.AppendFormat( "<title>{0}</title>", title );
			for( int i = 0; i < items.Length; i += 2 )
			{
				sb.AppendFormat( "<item><title>{0}</title><link>http://localhost/{0}</link><description>d-{0}</description><pubDate>{1:r}</pubDate>",
					items[i], Ago( (int)items[i + 1] ).ToUniversalTime() );
				if( i == 0 )
				{
					sb.AppendFormat( "<content:encoded>c-{0}</content:encoded>", items[i] );
					if( enclosure != null )
					{
						sb.AppendFormat( "<enclosure url=\"{0}\" length=\"{1}\" type=\"audio/mpeg\"/>", new Uri( enclosure ).AbsoluteUri, new FileInfo( enclosure ).Length );
					}
				}
				sb.Append( "</item>" );
			}
			File.WriteAllText( path, sb.Append( "</channel></rss>" ).ToString() );
			return path;
		}
	}
}
