using System;
using System.Windows.Forms;

namespace R3
{
	/// <summary>
	/// Dialog that fetches a channel from a typed address; the caller reads Channel only when
	/// ShowDialog returns OK.
	/// </summary>
	public class FormAdd : Form
	{
        /// <summary>
        /// Stays null until a read succeeds, so a failed attempt leaves the dialog open for another
        /// try.
        /// </summary>
        public R3.RSS.Channel Channel;

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.TextBox textBoxURL;
		private System.Windows.Forms.Button buttonAdd;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItemCancel;
		private System.Windows.Forms.ListBox listBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ContextMenu contextMenu;
		private System.Windows.Forms.MenuItem menuItemPaste;
		private System.Windows.Forms.MenuItem menuItemCopy;
		private System.Windows.Forms.MenuItem menuItemCut;
		private System.Windows.Forms.MenuItem menuItemClear;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem menuItemAll;

		public FormAdd()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
		}

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            String URL = textBoxURL.Text;
            // An empty address does nothing: no status line is logged and the dialog stays open.
            if (URL.Length == 0)
            {
                return;
            }

            String time = String.Format("[{0}]", DateTime.Now.ToLongTimeString());
            listBox1.Items.Add(time + " 情報取得中");
            // Lets the "fetching" line paint before Read blocks the UI thread.
            Application.DoEvents();

            try
            {
                R3.RSS.Channel ch = new R3.RSS.Channel();
                ch.Read(URL);

                time = String.Format("[{0}]", DateTime.Now.ToLongTimeString());
                listBox1.Items.Add(time + " 取得完了");
                // Assigned only after Read returns without throwing, then the dialog closes with
                // OK.
                Channel = ch;
                this.DialogResult = DialogResult.OK;
                Close();
            }
            catch
            {
                time = String.Format("[{0}]", DateTime.Now.ToLongTimeString());
                listBox1.Items.Add(time + " 取得失敗");
            }
        }

		private void menuItemCancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void menuItemCut_Click(object sender, System.EventArgs e)
		{
			// With nothing selected, cut and copy leave the clipboard as it was.
			if (textBoxURL.SelectedText.Length != 0)
			{
				Clipboard.SetDataObject(textBoxURL.SelectedText);
				textBoxURL.SelectedText = String.Empty;
			}
		}

		private void menuItemCopy_Click(object sender, System.EventArgs e)
		{
			if (textBoxURL.SelectedText.Length != 0)
			{
				Clipboard.SetDataObject(textBoxURL.SelectedText);
			}		
		}

		private void menuItemPaste_Click(object sender, System.EventArgs e)
		{
			IDataObject data = Clipboard.GetDataObject();
			if (data.GetDataPresent(DataFormats.Text) == true)
			{
				// The clipboard text goes in at SelectionStart; any selected text stays in place
				// rather than being replaced.
				int start = textBoxURL.SelectionStart;
				String text = textBoxURL.Text;
				textBoxURL.Text = text.Substring(0, start) + (String)data.GetData(DataFormats.Text) + text.Substring(start);
			}
		}

		private void menuItemClear_Click(object sender, System.EventArgs e)
		{
			textBoxURL.Text = String.Empty;
		}

		private void menuItemAll_Click(object sender, System.EventArgs e)
		{
			textBoxURL.SelectAll();		
		}

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows フォーム デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
            this.textBoxURL = new System.Windows.Forms.TextBox();
            this.contextMenu = new System.Windows.Forms.ContextMenu();
            this.menuItemCut = new System.Windows.Forms.MenuItem();
            this.menuItemCopy = new System.Windows.Forms.MenuItem();
            this.menuItemPaste = new System.Windows.Forms.MenuItem();
            this.menuItemClear = new System.Windows.Forms.MenuItem();
            this.menuItem6 = new System.Windows.Forms.MenuItem();
            this.menuItemAll = new System.Windows.Forms.MenuItem();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItemCancel = new System.Windows.Forms.MenuItem();
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // textBoxURL
            // 
            this.textBoxURL.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxURL.ContextMenu = this.contextMenu;
            this.textBoxURL.Location = new System.Drawing.Point(3, 3);
            this.textBoxURL.Name = "textBoxURL";
            this.textBoxURL.Size = new System.Drawing.Size(180, 21);
            this.textBoxURL.TabIndex = 0;
            // 
            // contextMenu
            // 
            this.contextMenu.MenuItems.Add(this.menuItemCut);
            this.contextMenu.MenuItems.Add(this.menuItemCopy);
            this.contextMenu.MenuItems.Add(this.menuItemPaste);
            this.contextMenu.MenuItems.Add(this.menuItemClear);
            this.contextMenu.MenuItems.Add(this.menuItem6);
            this.contextMenu.MenuItems.Add(this.menuItemAll);
            // 
            // menuItemCut
            // 
            this.menuItemCut.Text = "切り取り";
            this.menuItemCut.Click += new System.EventHandler(this.menuItemCut_Click);
            // 
            // menuItemCopy
            // 
            this.menuItemCopy.Text = "コピー";
            this.menuItemCopy.Click += new System.EventHandler(this.menuItemCopy_Click);
            // 
            // menuItemPaste
            // 
            this.menuItemPaste.Text = "貼り付け";
            this.menuItemPaste.Click += new System.EventHandler(this.menuItemPaste_Click);
            // 
            // menuItemClear
            // 
            this.menuItemClear.Text = "クリア";
            this.menuItemClear.Click += new System.EventHandler(this.menuItemClear_Click);
            // 
            // menuItem6
            // 
            this.menuItem6.Text = "-";
            // 
            // menuItemAll
            // 
            this.menuItemAll.Text = "全て選択";
            this.menuItemAll.Click += new System.EventHandler(this.menuItemAll_Click);
            // 
            // buttonAdd
            // 
            this.buttonAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonAdd.Location = new System.Drawing.Point(189, 3);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Size = new System.Drawing.Size(48, 20);
            this.buttonAdd.TabIndex = 1;
            this.buttonAdd.Text = "追加";
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.menuItemCancel);
            // 
            // menuItemCancel
            // 
            this.menuItemCancel.Text = "キャンセル";
            this.menuItemCancel.Click += new System.EventHandler(this.menuItemCancel_Click);
            // 
            // listBox1
            // 
            this.listBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.listBox1.Location = new System.Drawing.Point(3, 60);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(234, 198);
            this.listBox1.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(3, 37);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 20);
            this.label1.Text = "状況";
            // 
            // FormAdd
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.listBox1);
            this.Controls.Add(this.buttonAdd);
            this.Controls.Add(this.textBoxURL);
            this.Menu = this.mainMenu1;
            this.Name = "FormAdd";
            this.Text = "追加";
            this.ResumeLayout(false);
        }
		#endregion
	}
}
