using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Net;
using System.IO;
using System.Reflection;

namespace R3
{
	/// <summary>
	/// Main window; its tree holds two summary nodes tagged with strings and a "チャンネル" node whose
	/// children carry their Channel in Tag.
	/// </summary>
	public class FormR3 : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItemMenu;
		private System.Windows.Forms.MenuItem menuItemUpdate;

        private String m_setting = String.Empty;
        private String m_read = String.Empty;
        private String m_option = String.Empty;
        private List<R3.RSS.Channel> m_channels = new List<R3.RSS.Channel>();
		private System.Windows.Forms.MenuItem menuItemExit;
		private System.Windows.Forms.StatusBar statusBar;
		private System.Windows.Forms.ImageList imageListQVGA;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItemAdd;
		private System.Windows.Forms.MenuItem menuItemDel;
		private System.Windows.Forms.MenuItem menuItemProperty;
		private System.Windows.Forms.MenuItem menuItemOption;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuItemAbout;
		private System.Windows.Forms.TreeView treeViewChannel;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItem5;
        private System.Windows.Forms.ImageList imageListVGA;
        /// <summary>
        /// Set by the static constructor before any instance exists, so the list paths built in the
        /// constructor can rely on it.
        /// </summary>
        public static string StartPosition = String.Empty;
        /// <summary>
        /// Chosen in FormOption and kept in option.lst: open links in the program at WebLinkPath.
        /// </summary>
        public static bool WebLink = false;
        public static string WebLinkPath = String.Empty;

		public FormR3()
		{
			InitializeComponent();

            m_setting = StartPosition + Path.DirectorySeparatorChar + "channel.lst";
            m_read = StartPosition + Path.DirectorySeparatorChar + "read.lst";
            m_option = StartPosition + Path.DirectorySeparatorChar + "option.lst";
			
			treeViewChannel.Indent = 16;
		}

        static FormR3()
        {
            string location = Assembly.GetExecutingAssembly().Location;
            // Both list files live in the directory that holds the assembly.
            StartPosition = Path.GetDirectoryName(location);
        }

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormR3));
            System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("未読一覧");
            System.Windows.Forms.TreeNode treeNode2 = new System.Windows.Forms.TreeNode("最新一覧");
            System.Windows.Forms.TreeNode treeNode3 = new System.Windows.Forms.TreeNode("チャンネル");
            System.Windows.Forms.TreeNode treeNode4 = new System.Windows.Forms.TreeNode("ノード0");
            System.Windows.Forms.TreeNode treeNode5 = new System.Windows.Forms.TreeNode("ノード1");
            System.Windows.Forms.TreeNode treeNode6 = new System.Windows.Forms.TreeNode("ノード2");
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItemMenu = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItemAdd = new System.Windows.Forms.MenuItem();
            this.menuItemDel = new System.Windows.Forms.MenuItem();
            this.menuItemProperty = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.menuItemOption = new System.Windows.Forms.MenuItem();
            this.menuItem4 = new System.Windows.Forms.MenuItem();
            this.menuItemAbout = new System.Windows.Forms.MenuItem();
            this.menuItem5 = new System.Windows.Forms.MenuItem();
            this.menuItemExit = new System.Windows.Forms.MenuItem();
            this.menuItemUpdate = new System.Windows.Forms.MenuItem();
            this.imageListQVGA = new System.Windows.Forms.ImageList();
            this.statusBar = new System.Windows.Forms.StatusBar();
            this.treeViewChannel = new System.Windows.Forms.TreeView();
            this.imageListVGA = new System.Windows.Forms.ImageList();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.menuItemMenu);
            this.mainMenu1.MenuItems.Add(this.menuItemUpdate);
            // 
            // menuItemMenu
            // 
            this.menuItemMenu.MenuItems.Add(this.menuItem1);
            this.menuItemMenu.MenuItems.Add(this.menuItem3);
            this.menuItemMenu.MenuItems.Add(this.menuItemOption);
            this.menuItemMenu.MenuItems.Add(this.menuItem4);
            this.menuItemMenu.MenuItems.Add(this.menuItem5);
            this.menuItemMenu.MenuItems.Add(this.menuItemExit);
            this.menuItemMenu.Text = "メニュー";
            // 
            // menuItem1
            // 
            this.menuItem1.MenuItems.Add(this.menuItemAdd);
            this.menuItem1.MenuItems.Add(this.menuItemDel);
            this.menuItem1.MenuItems.Add(this.menuItemProperty);
            this.menuItem1.Text = "チャンネル";
            // 
            // menuItemAdd
            // 
            this.menuItemAdd.Text = "追加";
            this.menuItemAdd.Click += new System.EventHandler(this.menuItemAdd_Click);
            // 
            // menuItemDel
            // 
            this.menuItemDel.Text = "削除";
            this.menuItemDel.Click += new System.EventHandler(this.menuItemDel_Click);
            // 
            // menuItemProperty
            // 
            this.menuItemProperty.Text = "プロパティ";
            this.menuItemProperty.Click += new System.EventHandler(this.menuItemProperty_Click);
            // 
            // menuItem3
            // 
            this.menuItem3.Text = "-";
            // 
            // menuItemOption
            // 
            this.menuItemOption.Text = "オプション";
            this.menuItemOption.Click += new System.EventHandler(this.menuItemOption_Click);
            // 
            // menuItem4
            // 
            this.menuItem4.MenuItems.Add(this.menuItemAbout);
            this.menuItem4.Text = "ヘルプ";
            // 
            // menuItemAbout
            // 
            this.menuItemAbout.Text = "バージョン情報";
            this.menuItemAbout.Click += new System.EventHandler(this.menuItemAbout_Click);
            // 
            // menuItem5
            // 
            this.menuItem5.Text = "-";
            // 
            // menuItemExit
            // 
            this.menuItemExit.Text = "終了";
            this.menuItemExit.Click += new System.EventHandler(this.menuItemExit_Click);
            // 
            // menuItemUpdate
            // 
            this.menuItemUpdate.Text = "更新";
            this.menuItemUpdate.Click += new System.EventHandler(this.menuItemUpdate_Click);
            // 
            // imageListQVGA
            // 
            this.imageListQVGA.Images.Clear();
            this.imageListQVGA.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource"))));
            this.imageListQVGA.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource1"))));
            this.imageListQVGA.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource2"))));
            this.imageListQVGA.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource3"))));
            this.imageListQVGA.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource4"))));
            this.imageListQVGA.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource5"))));
            // 
            // statusBar
            // 
            this.statusBar.Location = new System.Drawing.Point(0, 246);
            this.statusBar.Name = "statusBar";
            this.statusBar.Size = new System.Drawing.Size(240, 22);
            // 
            // treeViewChannel
            // 
            this.treeViewChannel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeViewChannel.ImageIndex = 0;
            this.treeViewChannel.ImageList = this.imageListQVGA;
            this.treeViewChannel.Location = new System.Drawing.Point(0, 0);
            this.treeViewChannel.Name = "treeViewChannel";
            treeNode1.ImageIndex = 4;
            treeNode1.SelectedImageIndex = 4;
            treeNode1.Tag = "未読一覧";
            treeNode1.Text = "未読一覧";
            treeNode2.ImageIndex = 3;
            treeNode2.SelectedImageIndex = 3;
            treeNode2.Tag = "最新一覧";
            treeNode2.Text = "最新一覧";
            treeNode3.ImageIndex = 5;
            treeNode4.Text = "ノード0";
            treeNode5.Text = "ノード1";
            treeNode6.Text = "ノード2";
            treeNode3.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode4,
            treeNode5,
            treeNode6});
            treeNode3.SelectedImageIndex = 5;
            treeNode3.Text = "チャンネル";
            this.treeViewChannel.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode1,
            treeNode2,
            treeNode3});
            this.treeViewChannel.SelectedImageIndex = 0;
            this.treeViewChannel.ShowRootLines = false;
            this.treeViewChannel.Size = new System.Drawing.Size(240, 246);
            this.treeViewChannel.TabIndex = 2;
            this.treeViewChannel.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewChannel_AfterSelect);
            this.treeViewChannel.KeyDown += new System.Windows.Forms.KeyEventHandler(this.treeViewChannel_KeyDown);
            // 
            // imageListVGA
            // 
            this.imageListVGA.ImageSize = new System.Drawing.Size(32, 32);
            this.imageListVGA.Images.Clear();
            this.imageListVGA.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource6"))));
            this.imageListVGA.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource7"))));
            this.imageListVGA.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource8"))));
            this.imageListVGA.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource9"))));
            this.imageListVGA.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource10"))));
            this.imageListVGA.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource11"))));
            // 
            // FormR3
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.treeViewChannel);
            this.Controls.Add(this.statusBar);
            this.Menu = this.mainMenu1;
            this.Name = "FormR3";
            this.Text = "R3";
            this.Closed += new System.EventHandler(this.FormR3_Closed);
            this.Load += new System.EventHandler(this.FormR3_Load);
            this.ResumeLayout(false);
        }
		#endregion

        /// <summary>
        /// Order matters: the tree must hold the channel nodes before UpdateChannel walks them, and
        /// read markers can only match items once the channels have been read.
        /// </summary>
        private void FormR3_Load(object sender, System.EventArgs e)
        {
            LoadChannelList();
            LoadOptionList();
            UpdateList();
            UpdateChannel(true);

            LoadReadList();
        }

        private void FormR3_Closed(object sender, System.EventArgs e)
        {
            SaveChannelList();
            SaveReadList();
            SaveOptionList();
        }

        private void menuItemExit_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        private void menuItemAdd_Click(object sender, System.EventArgs e)
        {
            FormAdd f = new FormAdd();
            DialogResult dr = f.ShowDialog();
            // Checking Channel as well as OK means a dialog that closed without a successful read
            // adds nothing.
            if (dr == DialogResult.OK && f.Channel != null)
            {
                m_channels.Add(f.Channel);
                UpdateList();
            }
            f.Dispose();
        }

        private void menuItemDel_Click(object sender, System.EventArgs e)
        {
            R3.RSS.Channel ch = GetSelectChannel();
            if (ch == null)
            {
                return;
            }

            // Cancel is the default button, so a stray Enter does not delete.
            DialogResult dr = MessageBox.Show("削除しますか？", "確認", MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
            if (dr == DialogResult.OK)
            {
                m_channels.Remove(ch);
                UpdateList();
            }
        }

        private void menuItemProperty_Click(object sender, System.EventArgs e)
        {
            R3.RSS.Channel ch = GetSelectChannel();
            if (ch == null)
            {
                return;
            }

            FormProperty f = new FormProperty();
            f.Channel = ch;
            f.ShowDialog();
            f.Dispose();
        }

        private void menuItemOption_Click(object sender, System.EventArgs e)
        {
            FormOption f = new FormOption();
            f.ShowDialog();
            f.Dispose();
        }

        private void menuItemUpdate_Click(object sender, System.EventArgs e)
        {
            // Markers are saved before the re-read and applied again after it, so items already
            // read keep that state across a refresh.
            SaveReadList();
            UpdateChannel(false);
            LoadReadList();
        }

        private void treeViewChannel_AfterSelect(object sender, TreeViewEventArgs e)
        {
            R3.RSS.Channel ch = GetSelectChannel();
            if (ch == null)
            {
                statusBar.Text = String.Empty;
                return;
            }
            statusBar.Text = ch.URL;
        }

        private void treeViewChannel_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return)
            {
                return;
            }

            R3.RSS.Channel ch = GetSelectChannel();
            if (ch == null)
            {
                TreeNode tn = treeViewChannel.SelectedNode;
                if (tn == null)
                {
                    return;
                }

                // Summary nodes are matched by Tag, not Text, because UpdateList appends a count
                // to their Text.
                if ("最新一覧".Equals(tn.Tag) == true)
                {
                    List<R3.RSS.Item> list = GetLatestList();
                    if (list.Count == 0)
                    {
                        MessageBox.Show("最新はありません");
                        return;
                    }

                    ch = new R3.RSS.Channel();
                    ch.Special = "最新一覧";
                    ch.Title = tn.Text;
                    // The list holds the same Item objects as the source channels, so marking them
                    // read in the dialog changes the real channels.
                    ch.Items = list;
                }
                else if ("未読一覧".Equals(tn.Tag) == true)
                {
                    List<R3.RSS.Item> list = new List<R3.RSS.Item>();

                    foreach (R3.RSS.Channel c in m_channels)
                    {
                        if (c.Items == null)
                        {
                            continue;
                        }

                        foreach (R3.RSS.Item i in c.Items)
                        {
                            if (i.Unread)
                            {
                                list.Add(i);
                            }
                        }
                    }
                    Application.DoEvents();

                    if (list.Count == 0)
                    {
                        MessageBox.Show("未読はありません");
                        return;
                    }

                    ch = new R3.RSS.Channel();
                    ch.Special = "未読一覧";
                    ch.Title = tn.Text;
                    ch.Items = list;
                }
                else
                {
                    return;
                }
            }

            if (ch.Items == null || ch.Items.Count == 0)
            {
                MessageBox.Show("記事がありません");
                return;
            }
            // Newest first; for a real channel this reorders its own Items list.
            ch.Items.Sort(delegate(R3.RSS.Item a, R3.RSS.Item b) { return b.Date.CompareTo(a.Date); });

            FormChannel f = new FormChannel();
            f.Channel = ch;
            f.ShowDialog();
            f.Close();
            f.Dispose();

            // Recounts after the dialog because items may have been marked read there.
            UpdateList();
        }

        /// <summary>
        /// Rebuilds the channel children from m_channels and refreshes the counts shown on all
        /// three top nodes.
        /// </summary>
        private void UpdateList()
        {
            #region チャンネルノードを探す
            TreeNode root = null;
            foreach (TreeNode tn in treeViewChannel.Nodes)
            {
                // The channel root is found by Text because its Text is never given a count;
                // without it the tree cannot be built, so this throws.
                if (tn.Text.Equals("チャンネル") == true)
                {
                    root = tn;
                    break;
                }
            }
            if (root == null)
            {
                throw new Exception();
            }
            #endregion

            // Treeを更新	
            treeViewChannel.BeginUpdate();

            // リストを更新
            int total = 0;
            // Also drops the placeholder children that InitializeComponent creates.
            root.Nodes.Clear();
            foreach (R3.RSS.Channel c in m_channels)
            {
                TreeNode tn = new TreeNode();
                // Icon 0 marks a channel with unread items, 2 one with none or no items, and 1 a
                // channel being updated.
                tn.ImageIndex = tn.SelectedImageIndex = 0;

                if (c.Items != null && c.Items.Count != 0)
                {
                    int count = GetUnreadCount(c);
                    tn.Text = String.Format("{0}({1})", c.Title, count);
                    if (count == 0)
                    {
                        tn.ImageIndex = tn.SelectedImageIndex = 2;
                    }
                    total += count;
                }
                else
                {
                    // A channel with no items has no count; it shows its title, or its URL when
                    // the title is empty.
                    if (c.Title == null || c.Title.Length == 0)
                    {
                        tn.Text = c.URL;
                    }
                    else
                    {
                        tn.Text = c.Title;
                    }
                    tn.ImageIndex = tn.SelectedImageIndex = 2;
                }
                tn.Tag = c;
                root.Nodes.Add(tn);
            }

            root.Expand();

            root = null;
            foreach (TreeNode tn in treeViewChannel.Nodes)
            {
                if ("未読一覧".Equals(tn.Tag) == true)
                {
                    root = tn;
                    break;
                }
            }
            if (root != null)
            {
                root.Text = String.Format("{0}({1})", root.Tag, total);
            }

            root = null;
            foreach (TreeNode tn in treeViewChannel.Nodes)
            {
                if ("最新一覧".Equals(tn.Tag) == true)
                {
                    root = tn;
                    break;
                }
            }

            if (root != null)
            {
                List<R3.RSS.Item> list = GetLatestList();
                root.Text = String.Format("{0}({1})", root.Tag, list.Count);
                list.Clear();
            }

            treeViewChannel.EndUpdate();

        }

        /// <summary>
        /// The network is checked only for a forced update; the cached path at startup runs without
        /// it.
        /// </summary>
        private void UpdateChannel(bool useCache)
        {
            // 強制的に更新を掛ける場合
            if (useCache == false && CheckNetwork() == false)
            {
                MessageBox.Show("接続されていません");
                return;
            }

            #region チャンネルノードを探す
            TreeNode root = null;
            foreach (TreeNode tn in treeViewChannel.Nodes)
            {
                if (tn.Text.Equals("チャンネル") == true)
                {
                    root = tn;
                    break;
                }
            }
            if (root == null)
            {
                throw new Exception();
            }
            #endregion

            // Walks the tree nodes rather than m_channels, so UpdateList must have built them
            // first.
            foreach (TreeNode tn in root.Nodes)
            {
                R3.RSS.Channel ch = (R3.RSS.Channel)tn.Tag; 

                statusBar.Text = "更新中:" + ch.Title;
                tn.ImageIndex = tn.SelectedImageIndex = 1;

                // Lets the status text and the updating icon paint before Read blocks.
                Application.DoEvents();

                if (useCache == false)
                {
                    R3.Cache.CacheManager.DeleteChannel(ch.URL);
                }

                try
                {
                    ch.Read(ch.URL);
                }
                catch
                {
                    // ネットワークが無い場合
                    if (CheckNetwork() == false)
                    {
                        statusBar.Text = "接続されていません";
                        return;
                    }
                }
            }
            UpdateList();
            statusBar.Text = "更新完了";
        }

        /// <summary>
        /// Items whose age is under one whole day: 23h59m old gives Days 0 and is kept, 24h gives
        /// Days 1 and is dropped; future dates are kept too.
        /// </summary>
        private List<R3.RSS.Item> GetLatestList()
        {
            List<R3.RSS.Item> list = new List<R3.RSS.Item>();
            TimeSpan span;
            foreach (R3.RSS.Channel c in m_channels)
            {
                if (c.Items == null)
                {
                    continue;
                }

                foreach (R3.RSS.Item i in c.Items)
                {
                    span = DateTime.Now.Subtract(i.Date);
                    if (span.Days < 1)
                    {
                        list.Add(i);
                    }
                }
            }
            list.Sort(delegate(R3.RSS.Item a, R3.RSS.Item b) { return b.Date.CompareTo(a.Date); });
            return list;
        }

        /// <summary>
        /// 未読数を得る
        /// </summary>
        /// <param name="ch">未読数を知りたいチャンネル。</param>
        /// <returns>チャンネル中の未読数。</returns>
        private int GetUnreadCount(R3.RSS.Channel ch)
        {
            int count = 0;
            foreach (R3.RSS.Item i in ch.Items)
            {
                if (i.Unread)
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Returns null for the summary and channel root nodes, whose Tags are strings or not
        /// Channel objects.
        /// </summary>
        private R3.RSS.Channel GetSelectChannel()
        {
            TreeNode tn = treeViewChannel.SelectedNode;
            if (tn == null)
            {
                return null;
            }
            return tn.Tag as R3.RSS.Channel;
        }

        /// <summary>
        /// Read-marker key: the hex hash codes of channel URL, item title and link joined by
        /// underscores, with "0" in place of a null title or link.
        /// </summary>
        private string CreateHash(R3.RSS.Channel ch, R3.RSS.Item item)
        {
            return String.Format("{0}_{1}_{2}", ch.URL.GetHashCode().ToString("x"), item.Title != null ? item.Title.GetHashCode().ToString("x") : "0", item.Link != null ? item.Link.GetHashCode().ToString("x") : "0");
        }

        /// <summary>
        /// One line per channel: URL, title, date and content length separated by tabs; a line
        /// without a tab holds only the URL, and empty fields are left unset.
        /// </summary>
        private void LoadChannelList()
        {
            if (File.Exists(m_setting) == true)
            {
                StreamReader sr = new StreamReader(m_setting);
                String input = String.Empty;

                do
                {
                    input = sr.ReadLine();
                    if (input == null)
                    {
                        // At end of file, continue jumps to the loop condition, which ends the
                        // loop, so no blank channel is added.
                        continue;
                    }

                    R3.RSS.Channel ch = new R3.RSS.Channel();
                    if (input.IndexOf('\t') == -1)
                    {
                        ch.URL = input;
                    }
                    else
                    {
                        String[] buf = input.Split(new char[] { '\t' });
                        ch.URL = buf[0];
                        if (buf.Length > 1)
                        {
                            ch.Title = buf[1];
                        }
                        if (buf.Length > 2 && buf[2].Length != 0)
                        {
                            // Parsed with the current culture, the same one Write used to format
                            // it, so the file round-trips only under that culture.
                            ch.Date = DateTime.Parse(buf[2]);
                        }
                        if (buf.Length > 3 && buf[3].Length != 0)
                        {
                            ch.ContentLength = int.Parse(buf[3]);
                        }
                    }

                    m_channels.Add(ch);
                } while (input != null);

                sr.Close();
            }
        }

        private void SaveChannelList()
        {
            StreamWriter sw = new StreamWriter(m_setting);
            foreach (R3.RSS.Channel c in m_channels)
            {
                sw.Write(c.URL);
                sw.Write("\t");
                if (c.Title != null)
                {
                    sw.Write(c.Title);
                }
                sw.Write("\t");
                if (c.Date != null)
                {
                    sw.Write(c.Date);
                }
                sw.Write("\t");

                if (c.ContentLength != null)
                {
                    sw.Write(c.ContentLength);
                }
                sw.WriteLine();
            }
            sw.Flush();
            sw.Close();
        }

        /// <summary>
        /// Only read items are written; any item whose key is absent is left unread.
        /// </summary>
        private void SaveReadList()
        {
            StreamWriter sw = new StreamWriter(m_read);

            foreach (R3.RSS.Channel c in m_channels)
            {
                if (c.Items == null)
                {
                    continue;
                }

                foreach (R3.RSS.Item i in c.Items)
                {
                    if (i.Unread == true)
                    {
                        continue;
                    }
                    String hash = CreateHash(c, i);
                    sw.WriteLine(hash);
                }
            }
            sw.Close();
        }

        /// <summary>
        /// Two lines: whether links open in the chosen program, and that program's path.
        /// </summary>
        private void LoadOptionList()
        {
            if (File.Exists(m_option) == true)
            {
                StreamReader sr = new StreamReader(m_option);
                WebLink = Boolean.Parse(sr.ReadLine());
                WebLinkPath = sr.ReadLine();
                sr.Close();
            }
        }

        private void SaveOptionList()
        {
            StreamWriter sw = new StreamWriter(m_option);
            sw.WriteLine(WebLink);
            sw.WriteLine(WebLinkPath);
            sw.Close();
        }

        private void LoadReadList()
        {
            if (File.Exists(m_read) == true)
            {
                StreamReader sr = new StreamReader(m_read);
                List<String> list = new List<String>();
                String input = String.Empty;
                while (input != null)
                {
                    input = sr.ReadLine();
                    if (input != null)
                    {
                        list.Add(input);
                    }
                }
                list.Sort();
                sr.Close();

                foreach (R3.RSS.Channel c in m_channels)
                {
                    if (c.Items == null)
                    {
                        continue;
                    }
                    foreach (R3.RSS.Item i in c.Items)
                    {
                        String hash = CreateHash(c, i);
                        // Keys found in the file mark items read; nothing here sets an item back
                        // to unread.
                        if (list.IndexOf(hash) != -1)
                        {
                            i.Unread = false;
                        }
                    }
                }
                list.Clear();
            }

            // Runs even when no read list exists, so the counts still appear.
            UpdateList();
        }

        /// <summary>
        /// ネットワークが接続されているか確認する
        /// </summary>
        /// <returns>ネットワークが接続されていたらTrue</returns>
        private bool CheckNetwork()
        {
            bool b = false;
            try
            {
                String hostName = Dns.GetHostName();
                System.Net.IPHostEntry pHost = System.Net.Dns.GetHostByName(hostName);
                System.Net.IPAddress myIpAddr = pHost.AddressList[0];
                b = !System.Net.IPAddress.IsLoopback(myIpAddr);
            }
            catch
            {
            }
            return b;
        }

        private void menuItemAbout_Click(object sender, System.EventArgs e)
        {
            FormAbout f = new FormAbout();
            f.ShowDialog();
            f.Dispose();
        }

	}
}
