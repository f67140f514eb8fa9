using System;
using System.Windows.Forms;

namespace R3
{
	public class FormAbout : Form
	{
		private System.ComponentModel.IContainer components;
		private LinkLabel linkLabel1;
		private PictureBox pictureBox1;
		private Label labelProduct;
		private Label labelVersion;
		private Label labelCopyright;
		private LinkLabel linkLabel2;
		private MainMenu mainMenu1;
		private MenuItem menuItemClose;

		public FormAbout()
		{
			InitializeComponent();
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
			// The component container is released only on explicit disposal, before the base form
			// frees its own resources.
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( FormAbout ) );
			this.linkLabel1 = new System.Windows.Forms.LinkLabel();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.labelProduct = new System.Windows.Forms.Label();
			this.labelVersion = new System.Windows.Forms.Label();
			this.labelCopyright = new System.Windows.Forms.Label();
			this.linkLabel2 = new System.Windows.Forms.LinkLabel();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItemClose = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();

			// 
			// linkLabel1
			// 
			this.linkLabel1.Location = new System.Drawing.Point(3, 98);
			this.linkLabel1.Name = "linkLabel1";
			this.linkLabel1.Size = new System.Drawing.Size(234, 20);
			this.linkLabel1.TabIndex = 0;
			this.linkLabel1.Text = "http://taro-home.example/wiki/";
			this.linkLabel1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ( (System.Drawing.Image)( resources.GetObject( "pictureBox1.Image" ) ) );
			this.pictureBox1.Location = new System.Drawing.Point(3, 3);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(71, 61);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			// 
			// labelProduct
			// 
			this.labelProduct.Location = new System.Drawing.Point(80, 18);
			this.labelProduct.Name = "labelProduct";
			this.labelProduct.Size = new System.Drawing.Size(157, 20);
			this.labelProduct.Text = "R3";
			// 
			// labelVersion
			// 
			this.labelVersion.Location = new System.Drawing.Point(80, 32);
			this.labelVersion.Name = "labelVersion";
			this.labelVersion.Size = new System.Drawing.Size(157, 20);
			this.labelVersion.Text = "Version 0.51β";
			// 
			// labelCopyright
			// 
			this.labelCopyright.Location = new System.Drawing.Point(3, 78);
			this.labelCopyright.Name = "labelCopyright";
			this.labelCopyright.Size = new System.Drawing.Size(234, 20);
			this.labelCopyright.Text = "Copyright (C) 2007 Taro";
			this.labelCopyright.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// linkLabel2
			// 
			this.linkLabel2.Location = new System.Drawing.Point(3, 118);
			this.linkLabel2.Name = "linkLabel2";
			this.linkLabel2.Size = new System.Drawing.Size(234, 20);
			this.linkLabel2.TabIndex = 1;
			this.linkLabel2.Text = "mailto://taro@mail.example";
			this.linkLabel2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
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
			// FormAbout
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF( 96F, 96F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add( this.labelCopyright );
			this.Controls.Add( this.labelVersion );
			this.Controls.Add( this.labelProduct );
			this.Controls.Add( this.pictureBox1 );
			this.Controls.Add( this.linkLabel2 );
			this.Controls.Add( this.linkLabel1 );
			this.Menu = this.mainMenu1;
			this.Name = "FormAbout";
			this.Text = "バージョン情報";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
