/*
 * Edits the two shared browser settings held in static fields of FormR3. The constructor copies
 * the current values into the check box and text box. Only OK writes them back, and Cancel closes
 * without touching them. The path box and browse button can be used only while the check box is
 * ticked.
 */
using System;
using System.Windows.Forms;

namespace R3
{
	public class FormOption : Form
	{
		private System.ComponentModel.IContainer components;
		private MainMenu mainMenu1;
		private MenuItem menuItemOK;
		private MenuItem menuItemCancel;
		private TabControl tabControl;
		private TabPage tabPage1;
		private Button buttonWebLink;
		private TextBox textBoxWebLink;
		private CheckBox checkBoxWebLink;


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
			this.tabControl = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.menuItemOK = new System.Windows.Forms.MenuItem();
			this.menuItemCancel = new System.Windows.Forms.MenuItem();
			this.checkBoxWebLink = new System.Windows.Forms.CheckBox();
			this.textBoxWebLink = new System.Windows.Forms.TextBox();
			this.buttonWebLink = new System.Windows.Forms.Button();

			this.tabControl.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.SuspendLayout();

			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add( this.menuItemOK );
			this.mainMenu1.MenuItems.Add( this.menuItemCancel );
			// 
			// tabControl
			// 
			this.tabControl.Controls.Add( this.tabPage1 );
			this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl.Location = new System.Drawing.Point(0, 0);
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new System.Drawing.Size(240, 268);
			this.tabControl.TabIndex = 0;
			// 
			// tabPage1
			// 
			this.tabPage1.Controls.Add( this.buttonWebLink );
			this.tabPage1.Controls.Add( this.textBoxWebLink );
			this.tabPage1.Controls.Add( this.checkBoxWebLink );
			this.tabPage1.Location = new System.Drawing.Point(0, 0);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Size = new System.Drawing.Size(240, 245);
			this.tabPage1.Text = "ブラウザ";
			// 
			// menuItemOK
			// 
			this.menuItemOK.Text = "OK";
			this.menuItemOK.Click += new System.EventHandler( this.menuItemOK_Click );
			// 
			// menuItemCancel
			// 
			this.menuItemCancel.Text = "キャンセル";
			this.menuItemCancel.Click += new System.EventHandler( this.menuItemCancel_Click );
			// 
			// checkBoxWebLink
			// 
			this.checkBoxWebLink.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
			            | System.Windows.Forms.AnchorStyles.Right ) ) );
			this.checkBoxWebLink.Location = new System.Drawing.Point(7, 7);
			this.checkBoxWebLink.Name = "checkBoxWebLink";
			this.checkBoxWebLink.Size = new System.Drawing.Size(226, 20);
			this.checkBoxWebLink.TabIndex = 0;
			this.checkBoxWebLink.Text = "リンクを指定ブラウザで開く";
			this.checkBoxWebLink.CheckStateChanged += new System.EventHandler( this.checkBoxWebLink_CheckStateChanged );
			// 
			// textBoxWebLink
			// 
			this.textBoxWebLink.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
			            | System.Windows.Forms.AnchorStyles.Right ) ) );
			this.textBoxWebLink.Location = new System.Drawing.Point(7, 33);
			this.textBoxWebLink.Name = "textBoxWebLink";
			this.textBoxWebLink.Size = new System.Drawing.Size(199, 21);
			this.textBoxWebLink.TabIndex = 1;
			// 
			// buttonWebLink
			// 
			this.buttonWebLink.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
			this.buttonWebLink.Location = new System.Drawing.Point(212, 33);
			this.buttonWebLink.Name = "buttonWebLink";
			this.buttonWebLink.Size = new System.Drawing.Size(21, 21);
			this.buttonWebLink.TabIndex = 2;
			this.buttonWebLink.Text = "...";
			this.buttonWebLink.Click += new System.EventHandler( this.buttonWebLink_Click );

			// 
			// FormOption
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF( 96F, 96F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add( this.tabControl );
			this.Menu = this.mainMenu1;
			this.Name = "FormOption";
			this.Text = "オプション";
			this.tabControl.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		public FormOption()
		{
			InitializeComponent();

			// ▼ 現在の設定を表示
			this.checkBoxWebLink.Checked = FormR3.WebLink;
			this.textBoxWebLink.Text = FormR3.WebLinkPath;
			// Called by hand because setting Checked to false, its default, raises no change
			// event, and the box and button would otherwise stay enabled.
			checkBoxWebLink_CheckStateChanged( this, EventArgs.Empty );
		}

		private void menuItemOK_Click( object sender, EventArgs e )
		{
			// ▼ 設定を保持
			FormR3.WebLink = checkBoxWebLink.Checked;
			FormR3.WebLinkPath = textBoxWebLink.Text;
			DialogResult = DialogResult.OK;
			Close();
		}

		private void menuItemCancel_Click( object sender, EventArgs e )
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		private void checkBoxWebLink_CheckStateChanged( object sender, EventArgs e )
		{
			textBoxWebLink.Enabled = checkBoxWebLink.Checked;
			buttonWebLink.Enabled = checkBoxWebLink.Checked;
		}

		private void buttonWebLink_Click( object sender, EventArgs e )
		{
			// ▼ ブラウザを選択
			OpenFileDialog dlg = new OpenFileDialog();
			if( dlg.ShowDialog() == DialogResult.OK )
			{
				// Only a confirmed choice replaces the path; cancelling the dialog keeps the typed
				// text.
				textBoxWebLink.Text = dlg.FileName;
			}
			dlg.Dispose();
		}
	}
}
