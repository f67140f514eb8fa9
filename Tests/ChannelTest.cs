/*
 * Checks that Channel reads the RSS 1.0 and RSS 2.0 files written by Feeds into a title and items
 * with dates, links, descriptions, content and enclosures, and that a second Read of the same URL
 * is answered from the cache until CacheManager.DeleteChannel removes it. Each test gets its own
 * temporary directory, and the cache is placed inside it so that TearDown removes the cache files
 * along with the feeds.
 */
using System;
using System.IO;
using NUnit.Framework;
using R3.Cache;
using R3.RSS;

namespace R3.Tests
{
	[TestFixture]
	public class ChannelTest
	{
		string dir;

		[SetUp]
		public void SetUp()
		{
			// The "N" format gives 32 hex digits without hyphens, so every run gets a fresh
			// directory name.
			dir = Path.Combine( Path.GetTempPath(), "r3-" + Guid.NewGuid().ToString( "N" ) );
			Directory.CreateDirectory( dir );
			// CacheDirectory is static and must be set before any Read, or the cache files would
			// land outside dir and leak into later tests.
			CacheManager.CacheDirectory = Path.Combine( dir, "cache" );
		}

		[TearDown]
		public void TearDown()
		{
			Directory.Delete( dir, true );
		}

		[Test]
		public void ReadsRss10AndRss20()
		{
			string media = Path.Combine( dir, "media.bin" );
			// The enclosure's expected length 1234 comes from this file's size, which Rss20 reads
			// with FileInfo.
			File.WriteAllBytes( media, new byte[1234] );
			Channel ten = new Channel();
			ten.Read( Feeds.Rss10( Path.Combine( dir, "ten.rdf" ), "Ten", "a1", 1, "a2", 72 ) );
			Channel twenty = new Channel();
			twenty.Read( Feeds.Rss20( Path.Combine( dir, "twenty.xml" ), "Twenty", media, "b1", 2, "b2", 120 ) );

			Assert.AreEqual( "Ten", ten.Title );
			Assert.AreEqual( 2, ten.Items.Count );
			Item a2 = ten.Items[1];
			Assert.AreEqual( "a2", a2.Title );
			// Feeds.Ago drops sub-second ticks, so a date written to the XML with whole seconds
			// and parsed back compares equal.
			Assert.AreEqual( Feeds.Ago( 72 ), a2.Date );
			Assert.AreEqual( "d-a2", a2.Description );
			Assert.AreEqual( "http://localhost/a2", a2.Link );
			Assert.AreSame( ten, a2.Parent );
			Assert.IsTrue( a2.Unread );

			Assert.AreEqual( "Twenty", twenty.Title );
			Assert.AreEqual( 2, twenty.Items.Count );
			Item b1 = twenty.Items[0];
			Assert.AreEqual( Feeds.Ago( 2 ), b1.Date );
			Assert.AreEqual( "d-b1", b1.Description );
			Assert.AreEqual( "c-b1", b1.ContentEncoded );
			Assert.AreEqual( "http://localhost/b1", b1.Link );
			Assert.AreEqual( new Uri( media ).AbsoluteUri, b1.Enclosure.URL );
			Assert.AreEqual( 1234, b1.Enclosure.Length );
			Assert.AreEqual( "audio/mpeg", b1.Enclosure.Type );
			Assert.AreSame( twenty, b1.Parent );
			// Rss20 gives content:encoded and an enclosure only to the first item, so the second
			// has neither.
			Assert.IsNull( twenty.Items[1].ContentEncoded );
			Assert.IsNull( twenty.Items[1].Enclosure );
		}

		[Test]
		public void SecondReadComesFromCacheUntilDeleted()
		{
			// Rss10 returns the file path, which also serves as the channel URL and cache key.
			string url = Feeds.Rss10( Path.Combine( dir, "ten.rdf" ), "Ten", "a1", 1 );
			Channel ch = new Channel();
			ch.Read( url );
			Assert.AreEqual( 1, Directory.GetFiles( CacheManager.CacheDirectory, "*.dat" ).Length );

			// The file now has a new title and two items, but the reread still shows "Ten" and one
			// item, proving it came from the single .dat file.
			Feeds.Rss10( url, "Changed", "a1", 1, "a2", 2 );
			ch.Read( url );
			Assert.AreEqual( "Ten", ch.Title );
			Assert.AreEqual( 1, ch.Items.Count );

			CacheManager.DeleteChannel( url );
			// After deletion the cache directory is empty, so the next Read has to parse the
			// changed file.
			Assert.AreEqual( 0, Directory.GetFiles( CacheManager.CacheDirectory ).Length );
			ch.Read( url );
			Assert.AreEqual( "Changed", ch.Title );
			Assert.AreEqual( 2, ch.Items.Count );
		}
	}
}
