/*
 * Lists the items of one Channel and shows the selected item in the embedded browser. The caller
 * sets Channel before the form loads. Selecting a row renders that item as HTML and marks it read.
 * The menu opens the item's link, in a configured external browser or in the embedded one, or
 * downloads the enclosure to a file and passes it to a media player. A non-null Special on the
 * channel switches the second column from the date to the owning channel's title.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text;
using R3.RSS;
using System.Net;
using System.IO;

namespace R3
{
	public class FormChannel : Form
	{
		/// <summary>
		/// Must be assigned before the form loads, because FormChannel_Load reads its Title,
		/// Special and Items directly.
		/// </summary>
		public Channel Channel;	// チャンネル情報
		private System.ComponentModel.IContainer components;
		private MainMenu mainMenu1;
		private ListView listViewChannel;
		private ColumnHeader columnHeaderTitle;
		private ColumnHeader columnHeaderDate;
		private Splitter splitter1;
		private MenuItem menuItemBack;
		private MenuItem menuItemMenu;
		private WebBrowser webBrowser;
		private ImageList imageListQVGA;
		private MenuItem menuItemLink;
		private MenuItem menuItemPlay;
		private ImageList imageListVGA;

		public FormChannel()
		{
			InitializeComponent();
		}

		private void FormChannel_Load( object sender, EventArgs e )
		{
			Channel curChannel = this.Channel;

			// ▼ タイトル表示
			this.Text = curChannel.Title;

			// ▼ 特別指定
			if( curChannel.Special != null )
			{
				// Only the two listed special names are accepted, and any other non-null value
				// throws; the same check is repeated for each row below, so a new special list
				// needs both switches extended.
				switch( curChannel.Special )
				{
				case "未読一覧":
				case "最新一覧":
					this.columnHeaderDate.Text = "チャンネル";
					break;
				default:
					throw new NotSupportedException();
				}
			}

			// ▼ リスト更新
			this.listViewChannel.BeginUpdate();
			this.listViewChannel.Items.Clear();
			foreach( Item info in curChannel.Items )
			{
				// ▼ リストに追加
				ListViewItem item = new ListViewItem();
				item.Text = info.Title;
				if( curChannel.Special == null )
				{
					item.SubItems.Add( info.Date.ToShortDateString() );
				}
				else
				{
					switch( curChannel.Special )
					{
					case "未読一覧":
					case "最新一覧":
						item.SubItems.Add( info.Parent.Title );
						break;
					default:
						throw new NotSupportedException();
					}
				}
				// Image 0 marks an unread item and image 1 a read one; the selection handler sets
				// 1 when a row is viewed.
				item.ImageIndex = ( info.Unread ) ? 0 : 1;
				// The Item is kept in Tag so that every handler can recover it from the selected
				// row.
				item.Tag = info;
				this.listViewChannel.Items.Add( item );
			}
			this.listViewChannel.EndUpdate();
			if( this.listViewChannel.Items.Count > 0 )
			{
				// Selecting the first row raises SelectedIndexChanged, so on load the first item
				// is shown and marked read at once.
				this.listViewChannel.Items[0].Selected = true;
			}
			this.listViewChannel.Focus();
		}

		private void menuItemBack_Click( object sender, EventArgs e )
		{
			Close();
		}

		private void menuItemLink_Click( object sender, EventArgs e )
		{
			// ▼ 選択が無かったら
			if( this.listViewChannel.SelectedIndices.Count == 0 )
			{
				return;
			}

			// ▼ 選択項目を取る
			ListViewItem item = this.listViewChannel.Items[this.listViewChannel.SelectedIndices[0]];
			Item info = (Item)item.Tag;

			// ▼ 指定ブラウザで開く
			if( FormR3.WebLink )
			{
				// The link is wrapped in double quotes so that a URL containing spaces reaches the
				// browser as one argument.
				System.Diagnostics.Process.Start( FormR3.WebLinkPath, "\"" + info.Link + "\"" );
				return;
			}

			// ▼ リンクを読み込み
			this.webBrowser.Stop();
			this.webBrowser.Navigate( info.Link );
			this.listViewChannel.Focus();
		}

		/// <summary>
		/// Builds the page from the item: a grey header holding the date and the HTML-encoded
		/// title, then the body, then a link. Content from content:encoded is preferred over the
		/// description, and either is inserted as HTML as it stands, while the title and link are
		/// encoded.
		/// </summary>
		private void listViewChannel_SelectedIndexChanged( object sender, EventArgs e )
		{
			// ▼ 何も選択されていなかったら
			if( this.listViewChannel.SelectedIndices.Count == 0 )
			{
				return;
			}

			// ▼ 選択項目を取る
			ListViewItem item = this.listViewChannel.Items[this.listViewChannel.SelectedIndices[0]];
			Item info = (Item)item.Tag;

			// ▼ ブラウザ表示
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			this.webBrowser.Stop();
			sb.Append( "<HTML><BODY>" );
			sb.Append( "<TABLE border=\"0\" width=\"100%\" >" );
			sb.Append( "<tr bgcolor=\"gray\"><td>" );
			sb.Append(
				string.Format( "<font color=\"whitesmoke\">{0}<br>{1}</font>",
						info.Date.ToString( "yy/MM/dd HH:mm:ss" ),
						WebUtility.HtmlEncode( info.Title ) ) );
			sb.Append( "</td></tr>" );
			if( info.ContentEncoded != null )
			{
				sb.Append( string.Format( "<tr><td>{0}</td></tr>", info.ContentEncoded ) );
			}
			else
			{
				sb.Append( string.Format( "<tr><td>{0}</td></tr>", info.Description ) );
			}
			sb.Append( "</TABLE>" );
			sb.Append( "<hr>" );
			sb.Append( string.Format( "<A href=\"{0}\">リンク</A>", WebUtility.HtmlEncode( info.Link ) ) );
			sb.Append( "</BODY></HTML>" );
			this.webBrowser.DocumentText = sb.ToString();
			this.listViewChannel.Focus();

			// ▼ 既読処理
			info.Unread = false;
			item.ImageIndex = 1;

			// ▼ 添付があれば再生可
			this.menuItemPlay.Enabled = ( info.Enclosure != null );
		}

		/// <summary>
		/// 再生
		/// </summary>
		private void menuItemPlay_Click( object sender, EventArgs e )
		{
			// ▼ 選択が無かったら
			if( this.listViewChannel.SelectedIndices.Count == 0 )
			{
				return;
			}

			// ▼ 選択項目を取る
			ListViewItem item = this.listViewChannel.Items[this.listViewChannel.SelectedIndices[0]];
			Item info = (Item)item.Tag;

			// ▼ 要素が無かったら
			if( info.Enclosure == null || info.Enclosure.URL == null ||
				info.Enclosure.URL.Length == 0 )
			{
				return;
			}

			// ▼ 確認
			DialogResult dr = MessageBox.Show( "ダウンロードしますか\r\n" + info.Enclosure.Length.ToString( "#,##0" ) + " byte",
				"確認",
				MessageBoxButtons.OKCancel,
				MessageBoxIcon.Question,
				MessageBoxDefaultButton.Button2 );

			// ▼ Cancelは無視
			if( dr != DialogResult.OK )
			{
				return;
			}

			// ▼ 添付の指定URLを生成して
			WebRequest req = WebRequest.Create( info.Enclosure.URL );

			// ▼ データを取得
			WebResponse response = req.GetResponse();
			Stream stream = response.GetResponseStream();

			// ▼ 保存
			byte[] buffer = new byte[10240];
			// Each download overwrites the same temp.mp3 in the folder held by
			// FormR3.StartPosition.
			string fn = FormR3.StartPosition + Path.DirectorySeparatorChar + "temp.mp3";
			FileStream fout = new FileStream( fn, FileMode.Create, FileAccess.Write );

			ProgressBar pbar = new ProgressBar();
			pbar.Dock = DockStyle.Bottom;
			this.Controls.Add( pbar );
			// The bar's range is the advertised enclosure length, not the size of the response.
			pbar.Maximum = (int)info.Enclosure.Length;

			SetProgressValueDelegate setProgressValue = new SetProgressValueDelegate( SetProgressValue );
			int readlen;
			// Reads 10 KB blocks until Read returns 0; that last pass writes nothing but still
			// refreshes the bar.
			do
			{
				readlen = stream.Read( buffer, 0, buffer.Length );
				fout.Write( buffer, 0, readlen );

				// ▼ プログレスバー更新
				pbar.Invoke( setProgressValue, pbar, (int)( fout.Length ) );
			}
			while( readlen != 0 );

			// ▼ プログレスバー削除
			this.Controls.Remove( pbar );
			pbar.Dispose();

			// ▼ ストリーム閉じる
			fout.Close();
			stream.Close();

			// ▼ プレーヤー起動
			System.Diagnostics.Process.Start( "wmplayer.exe", "\"" + fn + "\"" );
		}

		delegate void SetProgressValueDelegate( ProgressBar bar, int num );
		/// <summary>
		/// The value is clamped to Maximum because setting ProgressBar.Value above Maximum throws;
		/// a download longer than advertised simply stops at a full bar.
		/// </summary>
		static void SetProgressValue( ProgressBar bar, int len ) { bar.Value = Math.Min( len, bar.Maximum ); }


		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && ( components != null ) ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows フォーム デザイナ で生成されたコード

		/// <summary>
		/// デザイナ サポートに必要なメソッドです。コード エディタでこのメソッドの内容を
		/// 変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( FormChannel ) );
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItemBack = new System.Windows.Forms.MenuItem();
			this.menuItemMenu = new System.Windows.Forms.MenuItem();
			this.menuItemLink = new System.Windows.Forms.MenuItem();
			this.menuItemPlay = new System.Windows.Forms.MenuItem();
			this.listViewChannel = new System.Windows.Forms.ListView();
			this.columnHeaderTitle = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderDate = new System.Windows.Forms.ColumnHeader();
			this.imageListQVGA = new System.Windows.Forms.ImageList();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.webBrowser = new System.Windows.Forms.WebBrowser();
			this.imageListVGA = new System.Windows.Forms.ImageList();
			this.SuspendLayout();

			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add( this.menuItemBack );
			this.mainMenu1.MenuItems.Add( this.menuItemMenu );
			// 
			// menuItemBack
			// 
			this.menuItemBack.Text = "戻る";
			this.menuItemBack.Click += new System.EventHandler( this.menuItemBack_Click );
			// 
			// menuItemMenu
			// 
			this.menuItemMenu.MenuItems.Add( this.menuItemLink );
			this.menuItemMenu.MenuItems.Add( this.menuItemPlay );
			this.menuItemMenu.Text = "操作";
			// 
			// menuItemLink
			// 
			this.menuItemLink.Text = "リンク";
			this.menuItemLink.Click += new System.EventHandler( this.menuItemLink_Click );
			// 
			// menuItemPlay
			// 
			this.menuItemPlay.Enabled = false;
			this.menuItemPlay.Text = "再生";
			this.menuItemPlay.Click += new System.EventHandler( this.menuItemPlay_Click );
			// 
			// listViewChannel
			// 
			this.listViewChannel.Columns.Add( this.columnHeaderTitle );
			this.listViewChannel.Columns.Add( this.columnHeaderDate );
			this.listViewChannel.Dock = System.Windows.Forms.DockStyle.Top;
			this.listViewChannel.FullRowSelect = true;
			this.listViewChannel.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.listViewChannel.Location = new System.Drawing.Point(0, 0);
			this.listViewChannel.Name = "listViewChannel";
			this.listViewChannel.Size = new System.Drawing.Size(240, 98);
			this.listViewChannel.SmallImageList = this.imageListQVGA;
			this.listViewChannel.TabIndex = 1;
			this.listViewChannel.View = System.Windows.Forms.View.Details;
			this.listViewChannel.SelectedIndexChanged += new System.EventHandler( this.listViewChannel_SelectedIndexChanged );
			// 
			// columnHeaderTitle
			// 
			this.columnHeaderTitle.Text = "タイトル";
			this.columnHeaderTitle.Width = 156;
			// 
			// columnHeaderDate
			// 
			this.columnHeaderDate.Text = "日付";
			this.columnHeaderDate.Width = 66;
			// 
			// imageListQVGA
			// 
			this.imageListQVGA.ImageSize = new System.Drawing.Size(10, 10);
			this.imageListQVGA.Images.Clear();
			this.imageListQVGA.Images.Add( ( (System.Drawing.Icon)( resources.GetObject( "resource" ) ) ) );
			this.imageListQVGA.Images.Add( ( (System.Drawing.Icon)( resources.GetObject( "resource1" ) ) ) );
			// 
			// splitter1
			// 
			this.splitter1.Dock = System.Windows.Forms.DockStyle.Top;
			this.splitter1.Location = new System.Drawing.Point(0, 98);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(240, 3);
			// 
			// webBrowser
			// 
			this.webBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
			this.webBrowser.Location = new System.Drawing.Point(0, 101);
			this.webBrowser.Name = "webBrowser";
			this.webBrowser.Size = new System.Drawing.Size(240, 167);
			// 
			// imageListVGA
			// 
			this.imageListVGA.ImageSize = new System.Drawing.Size(20, 20);
			this.imageListVGA.Images.Clear();
			this.imageListVGA.Images.Add( ( (System.Drawing.Icon)( resources.GetObject( "resource2" ) ) ) );
			this.imageListVGA.Images.Add( ( (System.Drawing.Icon)( resources.GetObject( "resource3" ) ) ) );

			// 
			// FormChannel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF( 96F, 96F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add( this.webBrowser );
			this.Controls.Add( this.splitter1 );
			this.Controls.Add( this.listViewChannel );
			this.Menu = this.mainMenu1;
			this.Name = "FormChannel";
			this.Text = "チャンネル";
			this.Load += new System.EventHandler( this.FormChannel_Load );
			this.ResumeLayout(false);

		}
		#endregion
	}
}
