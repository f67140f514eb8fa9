/*
 * Shows the title and URL of a Channel that the caller assigns before showing the form; the labels
 * are filled in the Load handler, and the single menu item closes the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using R3.RSS;

namespace R3
{
	public class FormProperty : Form
	{
		public Channel Channel;	// チャンネル情報
		private System.ComponentModel.IContainer components;
		private MainMenu mainMenu1;
		private MenuItem menuItemClose;
		private Label labelTitle;
		private Label labelURL;

		public FormProperty()
		{
			InitializeComponent();
		}

		private void FormProperty_Load( object sender, EventArgs e )
		{
			// ▼ チャンネル情報表示
			this.labelTitle.Text = this.Channel.Title;
			// Both values are read once at load time, so a later change to Channel is not
			// reflected on screen.
			this.labelURL.Text = this.Channel.URL;
		}

		private void menuItemClose_Click( object sender, EventArgs e )
		{
			Close();
		}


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
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItemClose = new System.Windows.Forms.MenuItem();
			this.labelTitle = new System.Windows.Forms.Label();
			this.labelURL = new System.Windows.Forms.Label();
			this.SuspendLayout();

			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add( this.menuItemClose );
			// 
			// menuItemClose
			// 
			this.menuItemClose.Text = "閉じる";
			this.menuItemClose.Click += new System.EventHandler( this.menuItemClose_Click );
			// 
			// labelTitle
			// 
			this.labelTitle.Location = new System.Drawing.Point(3, 3);
			this.labelTitle.Name = "labelTitle";
			this.labelTitle.Size = new System.Drawing.Size(234, 40);
			// 
			// labelURL
			// 
			this.labelURL.Location = new System.Drawing.Point(3, 46);
			this.labelURL.Name = "labelURL";
			this.labelURL.Size = new System.Drawing.Size(234, 60);

			this.AutoScaleDimensions = new System.Drawing.SizeF( 96F, 96F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add( this.labelURL );
			this.Controls.Add( this.labelTitle );
			this.Menu = this.mainMenu1;
			this.Name = "FormProperty";
			this.Text = "プロパティ";
			this.Load += new System.EventHandler( this.FormProperty_Load );
			this.ResumeLayout(false);
		}
		#endregion
	}
}
