/*
 * Drives FormR3 and the forms it opens end to end: each test writes feeds and a channel list into
 * a temporary directory, shows the main form, then clicks menu items or presses Enter on tree
 * nodes. Modal dialogs block the test thread inside ShowDialog or MessageBox.Show, so WithDialog
 * starts a WinForms timer whose ticks still run in the dialog's message loop; it finds the newly
 * opened window and applies an answer action to it. Private controls are reached by reflection
 * through Get, and assertions compare space-joined texts of tree nodes and list rows. Static
 * settings are reset in SetUp because they outlive each form.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using NUnit.Framework;
using R3.Cache;

namespace R3.Tests
{
	/// <summary>
	/// The jobs through the real forms as FormR3 joins them. A dialog is answered from a timer
	/// while ShowDialog or MessageBox.Show blocks the test.
	/// </summary>
	[TestFixture]
	public class FormTest
	{
		string dir, ten, twenty, media;
		/// <summary>
		/// Every form Start shows is kept here so TearDown can close any a test left open.
		/// </summary>
		List<FormR3> started = new List<FormR3>();

		/// <summary>
		/// Setting DialogResult on a modal form ends its ShowDialog loop with that result.
		/// </summary>
		static readonly Action<Form> Ok = d => d.DialogResult = DialogResult.OK;
		static readonly Action<Form> Cancel = d => d.DialogResult = DialogResult.Cancel;
		static readonly Action<Form> Back = d => Item( d, "戻る" ).PerformClick();

		[SetUp]
		public void SetUp()
		{
			dir = Path.Combine( Path.GetTempPath(), "r3-" + Guid.NewGuid().ToString( "N" ) );
			Directory.CreateDirectory( dir );
			// The tests expect channel.lst and read.lst to be read from and written to this
			// directory.
			FormR3.StartPosition = dir;
			CacheManager.CacheDirectory = Path.Combine( dir, "cache" );
			FormR3.WebLink = false;
			FormR3.WebLinkPath = String.Empty;
			media = Path.Combine( dir, "media.bin" );
			// A seeded Random fills the same 30000 non-zero bytes on every run, so the download
			// comparison checks real content.
			byte[] bytes = new byte[30000];
			new Random( 1 ).NextBytes( bytes );
			File.WriteAllBytes( media, bytes );
			// Oldest first, so that the lists show the sort.
			ten = Feeds.Rss10( Path.Combine( dir, "ten.rdf" ), "Ten", "a2", 72, "a1", 1 );
			// Twenty's first item b1 is 2 hours old and carries the enclosure; b2 is 120 hours old
			// and has none.
			twenty = Feeds.Rss20( Path.Combine( dir, "twenty.xml" ), "Twenty", media, "b1", 2, "b2", 120 );
		}

		[TearDown]
		public void TearDown()
		{
			foreach( FormR3 f in started )
			{
				// Forms already closed by a test are disposed and are skipped.
				if( !f.IsDisposed )
				{
					f.Close();
				}
			}
			Directory.Delete( dir, true );
		}

		FormR3 Start( params string[] lines )
		{
			// With no lines the existing channel.lst, written when an earlier FormR3 exited, is
			// reused; that is how restart tests check what was saved.
			if( lines.Length != 0 )
			{
				File.WriteAllLines( Path.Combine( dir, "channel.lst" ), lines );
			}
			FormR3 f = new FormR3();
			started.Add( f );
			f.Show();
			return f;
		}

		static object Get( object o, string field )
		{
			// Reads a private instance field by name; a misspelt name makes GetField return null
			// and the call throws.
			return o.GetType().GetField( field, BindingFlags.NonPublic | BindingFlags.Instance ).GetValue( o );
		}

		/// <summary>
		/// Walks the menu one text per level; if two items share a text the last one wins, and a
		/// missing level fails the test with that text as the message.
		/// </summary>
		static MenuItem Item( Form f, params string[] path )
		{
			Menu m = f.Menu;
			foreach( string text in path )
			{
				Menu found = null;
				foreach( MenuItem i in m.MenuItems )
				{
					if( i.Text == text )
					{
						found = i;
					}
				}
				Assert.IsNotNull( found, text );
				m = found;
			}
			return (MenuItem)m;
		}

		static List<Form> OpenForms()
		{
			// A copy is taken so that later comparisons see a snapshot rather than the live
			// collection.
			List<Form> l = new List<Form>();
			foreach( Form f in Application.OpenForms )
			{
				l.Add( f );
			}
			return l;
		}

		/// <summary>
		/// Runs act and hands the first window that it opens to answer; returns that window, or null
		/// when none opened. One that stays open two seconds after its answer is closed and fails.
		/// </summary>
		static Form WithDialog( Action act, Action<Form> answer )
		{
			List<Form> before = OpenForms();
			Form seen = null;
			Exception error = null;
			int ticks = 0;
			// A WinForms timer ticks on the UI thread, including inside the nested message loop
			// that ShowDialog or MessageBox runs, which is what lets the answer reach a blocking
			// dialog.
			System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();
			t.Interval = 100;
			t.Tick += delegate
			{
				List<Form> open = OpenForms();
				if( seen == null )
				{
					// The dialog is the first form absent from the snapshot taken before act
					// started.
					seen = open.Find( f => !before.Contains( f ) );
					if( seen == null )
					{
						return;
					}
					// The timer is stopped while answer runs because an answer may itself block in
					// a nested WithDialog, as the play test does, and further ticks must not
					// reenter this handler.
					t.Stop();
					try
					{
						answer( seen );
					}
					catch( Exception e )
					{
						// An exception thrown inside a Tick handler would go to the message loop
						// rather than the test, so it is stored and rethrown once act returns.
						error = e;
					}
					t.Start();
				}
				else if( open.Contains( seen ) && ++ticks > 20 )
				{
					// An earlier failure from answer is kept in preference to the stayed-open one.
					error = error ?? new AssertionException( seen.GetType().Name + " stayed open" );
					// Closing the dialog ends its modal loop so act can return and the failure can
					// be thrown.
					seen.Close();
				}
			};
			t.Start();
			try
			{
				act();
			}
			finally
			{
				// Disposing in finally stops the timer, so it cannot fire during a later test even
				// when act throws.
				t.Dispose();
			}
			if( error != null )
			{
				throw error;
			}
			// Null means act opened no window, which some tests assert, for example when no
			// channel is selected for the properties menu item.
			return seen;
		}

		static Form Click( Form f, Action<Form> answer, params string[] path )
		{
			return WithDialog( Item( f, path ).PerformClick, answer );
		}

		static TreeView Tree( FormR3 f )
		{
			return (TreeView)Get( f, "treeViewChannel" );
		}

		/// <summary>
		/// The tree's texts, the top nodes each followed by its children.
		/// </summary>
		static string Texts( FormR3 f )
		{
			List<string> l = new List<string>();
			foreach( TreeNode top in Tree( f ).Nodes )
			{
				l.Add( top.Text );
				foreach( TreeNode n in top.Nodes )
				{
					l.Add( n.Text );
				}
			}
			return String.Join( " ", l.ToArray() );
		}

		static void Select( FormR3 f, string prefix )
		{
			// Children are checked before their top node and the last match wins, so a matching
			// top node overrides a child matched under it.
			foreach( TreeNode top in Tree( f ).Nodes )
			{
				foreach( TreeNode n in top.Nodes )
				{
					if( n.Text.StartsWith( prefix ) )
					{
						Tree( f ).SelectedNode = n;
					}
				}
				if( top.Text.StartsWith( prefix ) )
				{
					Tree( f ).SelectedNode = top;
				}
			}
		}

		/// <summary>
		/// Selects the node whose text starts with prefix and presses Enter on the tree.
		/// </summary>
		static Form Enter( FormR3 f, string prefix, Action<Form> answer )
		{
			Select( f, prefix );
			// The private key handler is invoked directly, so no keyboard focus or real key event
			// is needed.
			MethodInfo keyDown = typeof( FormR3 ).GetMethod( "treeViewChannel_KeyDown", BindingFlags.NonPublic | BindingFlags.Instance );
			return WithDialog( () => keyDown.Invoke( f, new object[] { Tree( f ), new KeyEventArgs( Keys.Return ) } ), answer );
		}

		/// <summary>
		/// FormChannel's rows as title/second column.
		/// </summary>
		static string Rows( Form c )
		{
			List<string> l = new List<string>();
			foreach( ListViewItem i in ( (ListView)Get( c, "listViewChannel" ) ).Items )
			{
				l.Add( i.Text + "/" + i.SubItems[1].Text );
			}
			return String.Join( " ", l.ToArray() );
		}

		static void Pick( Form c, int index )
		{
			ListView list = (ListView)Get( c, "listViewChannel" );
			// Clearing first leaves exactly one row selected.
			list.SelectedItems.Clear();
			list.Items[index].Selected = true;
		}

		static string Text( Form f, string field )
		{
			return ( (Control)Get( f, field ) ).Text;
		}

		[Test]
		public void StartShowsCountsAndExitSavesLists()
		{
			// Counts start with all four items unread; only a1 and b1, at 1 and 2 hours, are in
			// the latest count, while items 48 hours old or more are not.
			FormR3 f = Start( ten + "\tTen\t\t", twenty );
			Assert.AreEqual( "未読一覧(4) 最新一覧(2) チャンネル Ten(2) Twenty(2)", Texts( f ) );
			Enter( f, "Ten", Back );
			Item( f, "メニュー", "終了" ).PerformClick();
			// On exit both lines are written back in the tab-separated form with each channel's
			// title filled in.
			CollectionAssert.AreEqual( new string[] { ten + "\tTen\t\t", twenty + "\tTwenty\t\t" }, File.ReadAllLines( Path.Combine( dir, "channel.lst" ) ) );
			// Opening Ten and going back left one item read, which the restart below shows as
			// Ten(1).
			Assert.AreEqual( 1, File.ReadAllLines( Path.Combine( dir, "read.lst" ) ).Length );

			f = Start();
			Assert.AreEqual( "未読一覧(3) 最新一覧(2) チャンネル Ten(1) Twenty(2)", Texts( f ) );
		}

		[Test]
		public void StartReadsItemsWithoutTitleOrEnclosureLengthAndKeepsTheirReadMarks()
		{
			string odd = Path.Combine( dir, "odd.xml" );
			// The first item has no title and its enclosure no length; the second's length is
			// empty; neither has a date, so the latest count is 0.
			File.WriteAllText( odd, "<?xml version=\"1.0\"?><rss version=\"2.0\"><channel><title>Odd</title>" +
				"<item><description>d</description><enclosure url=\"http://localhost/m.mp3\"/></item>" +
				"<item><title>e</title><enclosure url=\"http://localhost/e.mp3\" length=\"\" type=\"audio/mpeg\"/></item></channel></rss>" );
			FormR3 f = Start( odd );
			Assert.AreEqual( "未読一覧(2) 最新一覧(0) チャンネル Odd(2)", Texts( f ) );
			Enter( f, "Odd", c => {
				Pick( c, 0 );
				Pick( c, 1 );
				Back( c );
			} );
			Item( f, "メニュー", "終了" ).PerformClick();

			f = Start();
			Assert.AreEqual( "未読一覧(0) 最新一覧(0) チャンネル Odd(0)", Texts( f ) );
		}

		[Test]
		public void AddChannelOnlyWhenItReads()
		{
			FormR3 f = Start();
			Form add = Click( f, a => {
				ListBox log = (ListBox)Get( a, "listBox1" );
				Button button = (Button)Get( a, "buttonAdd" );
				button.PerformClick();
				Assert.AreEqual( 0, log.Items.Count );
				( (TextBox)Get( a, "textBoxURL" ) ).Text = Path.Combine( dir, "missing.xml" );
				button.PerformClick();
				// An empty URL logs nothing; a missing file logs two lines, the second a failure,
				// and the form stays open.
				Assert.AreEqual( 2, log.Items.Count );
				StringAssert.EndsWith( " 取得失敗", (string)log.Items[1] );
				Assert.IsTrue( a.Visible );
				( (TextBox)Get( a, "textBoxURL" ) ).Text = twenty;
				// A readable URL must close the form, or WithDialog fails it after two seconds.
				button.PerformClick();
			}, "メニュー", "チャンネル", "追加" );
			Assert.IsInstanceOf<FormAdd>( add );
			Assert.AreEqual( "未読一覧(2) 最新一覧(1) チャンネル Twenty(2)", Texts( f ) );
		}

		[Test]
		public void DeleteChannelOnlyOnOk()
		{
			FormR3 f = Start( ten, twenty );
			Select( f, "Ten" );
			// The delete dialog removes the channel only on OK.
			Click( f, Cancel, "メニュー", "チャンネル", "削除" );
			StringAssert.Contains( "Ten(2)", Texts( f ) );
			Click( f, Ok, "メニュー", "チャンネル", "削除" );
			Assert.AreEqual( "未読一覧(2) 最新一覧(1) チャンネル Twenty(2)", Texts( f ) );
		}

		[Test]
		public void UpdateRereadsPastCacheAndKeepsReadMarks()
		{
			FormR3 f = Start( ten );
			Enter( f, "Ten", Back );
			// a3 is new and unread, while the read mark set on a1 before the update survives,
			// giving two unread and two latest items.
			Feeds.Rss10( ten, "Ten", "a3", 0, "a1", 1, "a2", 72 );
			// Updating opens no dialog; its result shows only in the status bar.
			Assert.IsNull( Click( f, Ok, "更新" ) );
			Assert.AreEqual( "未読一覧(2) 最新一覧(2) チャンネル Ten(2)", Texts( f ) );
			Assert.AreEqual( "更新完了", Text( f, "statusBar" ) );
		}

		[Test]
		public void OpenChannelListsNewestFirstAndMarksRead()
		{
			FormR3 f = Start( ten );
			Form list = Enter( f, "Ten", c => {
				// Rows run newest first although the file lists a2 before a1.
				Assert.AreEqual( "a1/" + Feeds.Ago( 1 ).ToShortDateString() + " a2/" + Feeds.Ago( 72 ).ToShortDateString(), Rows( c ) );
				Pick( c, 1 );
				Back( c );
			} );
			Assert.IsInstanceOf<FormChannel>( list );
			Assert.AreEqual( "未読一覧(0) 最新一覧(1) チャンネル Ten(0)", Texts( f ) );
		}

		[Test]
		public void SummariesListUnreadAndLatestOfAllChannels()
		{
			FormR3 f = Start( ten, twenty );
			Enter( f, "最新一覧", c => {
				// Opening each summary list marks one row read: a1 here, then b1 from the unread
				// list, giving the final counts.
				Assert.AreEqual( "a1/Ten b1/Twenty", Rows( c ) );
				Back( c );
			} );
			Enter( f, "未読一覧", c => {
				// Unread rows from both channels are merged newest first: 2, 72 and 120 hours old.
				Assert.AreEqual( "b1/Twenty a2/Ten b2/Twenty", Rows( c ) );
				Back( c );
			} );
			Assert.AreEqual( "未読一覧(2) 最新一覧(2) チャンネル Ten(1) Twenty(1)", Texts( f ) );
		}

		[Test]
		public void SummariesSayWhenEmpty()
		{
			FormR3 f = Start( Feeds.Rss10( Path.Combine( dir, "old.rdf" ), "Old", "o1", 48 ) );
			// The message box window is a Form whose private msgbox_text holds the text shown when
			// no item is new enough.
			Assert.AreEqual( "最新はありません", Get( Enter( f, "最新一覧", Ok ), "msgbox_text" ) );
			Enter( f, "Old", Back );
			Assert.AreEqual( "未読はありません", Get( Enter( f, "未読一覧", Ok ), "msgbox_text" ) );
		}

		[Test]
		public void PlayDownloadsEnclosureOnOk()
		{
			FormR3 f = Start( twenty );
			// The downloaded enclosure is expected at this path.
			string temp = Path.Combine( dir, "temp.mp3" );
			Enter( f, "Twenty", c => {
				MenuItem play = Item( c, "操作", "再生" );
				Assert.IsTrue( play.Enabled );
				WithDialog( play.PerformClick, Cancel );
				Assert.IsFalse( File.Exists( temp ) );
				WithDialog( play.PerformClick, Ok );
				CollectionAssert.AreEqual( File.ReadAllBytes( media ), File.ReadAllBytes( temp ) );
				Pick( c, 1 );
				// b2 has no enclosure, so selecting it disables play.
				Assert.IsFalse( play.Enabled );
				Back( c );
			} );
		}

		[Test]
		public void OptionIsKeptAndLinkStartsChosenProgram()
		{
			string browser = Path.Combine( dir, "browser.sh" ), got = Path.Combine( dir, "got.txt" );
			// The script appends its first argument to got.txt and is made executable so it can be
			// started as the browser.
			File.WriteAllText( browser, "#!/bin/sh\necho \"$1\" >> '" + got + "'\n" );
			Process.Start( "chmod", "+x " + browser ).WaitForExit();
			FormR3 f = Start( ten );
			Click( f, o => {
				Assert.IsFalse( ( (Control)Get( o, "buttonWebLink" ) ).Enabled );
				( (CheckBox)Get( o, "checkBoxWebLink" ) ).CheckState = CheckState.Checked;
				Assert.IsTrue( ( (Control)Get( o, "buttonWebLink" ) ).Enabled );
				( (TextBox)Get( o, "textBoxWebLink" ) ).Text = browser;
				Item( o, "OK" ).PerformClick();
			}, "メニュー", "オプション" );
			Click( f, o => {
				Assert.AreEqual( browser, Text( o, "textBoxWebLink" ) );
				( (CheckBox)Get( o, "checkBoxWebLink" ) ).CheckState = CheckState.Unchecked;
				// Cancel discards the unchecking, so WebLink stays set.
				Item( o, "キャンセル" ).PerformClick();
			}, "メニュー", "オプション" );
			Assert.IsTrue( FormR3.WebLink );
			f.Close();

			// The statics are cleared so the next Start can only get them back from what the OK
			// saved.
			FormR3.WebLink = false;
			FormR3.WebLinkPath = String.Empty;
			f = Start();
			Assert.IsTrue( FormR3.WebLink );
			Assert.AreEqual( browser, FormR3.WebLinkPath );
			// Opening 操作 on a2 starts nothing; リンク on a1 does.
			Enter( f, "Ten", c => {
				Pick( c, 1 );
				Item( c, "操作" ).PerformClick();
				Pick( c, 0 );
				Item( c, "操作", "リンク" ).PerformClick();
				Back( c );
			} );
			// The browser runs as a separate process, so the test polls up to five seconds for
			// a1's link to appear.
			for( int i = 0; i < 50 && ( !File.Exists( got ) || !File.ReadAllText( got ).Contains( "a1" ) ); i++ )
			{
				Thread.Sleep( 100 );
			}
			// Exactly one line proves that opening the menu on a2 started nothing.
			Assert.AreEqual( "http://localhost/a1\n", File.ReadAllText( got ) );
		}

		[Test]
		public void PropertyShowsSelectedChannel()
		{
			FormR3 f = Start( ten );
			Select( f, "Ten" );
			Form property = Click( f, p => {
				Assert.AreEqual( "Ten", Text( p, "labelTitle" ) );
				Assert.AreEqual( ten, Text( p, "labelURL" ) );
				Item( p, "閉じる" ).PerformClick();
			}, "メニュー", "チャンネル", "プロパティ" );
			Assert.IsInstanceOf<FormProperty>( property );
			Select( f, "未読一覧" );
			// With a summary node selected, the properties item opens no window.
			Assert.IsNull( Click( f, p => p.Close(), "メニュー", "チャンネル", "プロパティ" ) );
		}

		[Test]
		public void AboutOpensAndCloses()
		{
			FormR3 f = Start();
			Assert.IsInstanceOf<FormAbout>( Click( f, a => Item( a, "閉じる" ).PerformClick(), "メニュー", "ヘルプ", "バージョン情報" ) );
		}
	}
}
