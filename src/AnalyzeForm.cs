/*
 * Counts how often each combination of foreign address, process and file name appears in one day's
 * CSV log, and lists the combinations sorted by that count. Form Load and each of the five day
 * buttons start a worker thread. The thread disables the buttons, clears the list, reads the log
 * for today minus 0 to 4 days, then re-enables the buttons. Every list and button change from the
 * worker goes through Invoke. The fields logitem and additem are scratch arrays that the worker
 * and the UI handlers share. The Detail and Whois actions copy the focused row into logitem and
 * pass its fields to a dialog or to MainForm.DispWeb.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;

namespace TCPChecker
{
	public class AnalyzeForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.ListView lvList;
		private System.Windows.Forms.ColumnHeader Cnt;
		private System.Windows.Forms.ColumnHeader ForeignIP;
		private System.Windows.Forms.ColumnHeader Service;
		private System.Windows.Forms.ColumnHeader Program;
		private System.Windows.Forms.Button cmdOK;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button cmdDetail1;
		private System.Windows.Forms.Button cmdWhois;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripButton cmdDay0;
		private System.Windows.Forms.ToolStripButton cmdDay1;
		private System.Windows.Forms.ToolStripButton cmdDay2;
		private System.Windows.Forms.ToolStripButton cmdDay3;
		private System.Windows.Forms.ToolStripButton cmdDay4;

		/// <summary>
		/// Holds the four column texts of a row: either the row being compared during the search or
		/// the focused row for Detail and Whois. It is created in Load, so it is null before then.
		/// </summary>
		public string[] logitem;
		/// <summary>
		/// Fields parsed from the current log line; a new row is created directly from this array.
		/// </summary>
		public string[] additem;
		/// <summary>
		/// A new comparer is created and attached at the end of each load.
		/// </summary>
		private ListViewItemComparer listViewItemSorter;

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AnalyzeForm));
			this.lvList = new System.Windows.Forms.ListView();
			this.ForeignIP = new System.Windows.Forms.ColumnHeader();
			this.Service = new System.Windows.Forms.ColumnHeader();
			this.Program = new System.Windows.Forms.ColumnHeader();
			this.Cnt = new System.Windows.Forms.ColumnHeader();
			this.cmdOK = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.cmdDetail1 = new System.Windows.Forms.Button();
			this.cmdWhois = new System.Windows.Forms.Button();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.cmdDay0 = new System.Windows.Forms.ToolStripButton();
			this.cmdDay1 = new System.Windows.Forms.ToolStripButton();
			this.cmdDay2 = new System.Windows.Forms.ToolStripButton();
			this.cmdDay3 = new System.Windows.Forms.ToolStripButton();
			this.cmdDay4 = new System.Windows.Forms.ToolStripButton();
			this.toolStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// lvList
			// 
			this.lvList.BackColor = System.Drawing.SystemColors.Window;
			this.lvList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ForeignIP,
            this.Service,
            this.Program,
            this.Cnt});
			this.lvList.FullRowSelect = true;
			this.lvList.Location = new System.Drawing.Point(96, 36);
			this.lvList.MultiSelect = false;
			this.lvList.Name = "lvList";
			this.lvList.Size = new System.Drawing.Size(876, 300);
			this.lvList.TabIndex = 1;
			this.lvList.UseCompatibleStateImageBehavior = false;
			this.lvList.View = System.Windows.Forms.View.Details;
			this.lvList.DoubleClick += new System.EventHandler(this.lvList_DoubleClick);
			this.lvList.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lvList_MouseClick);
			// 
			// ForeignIP
			// 
			this.ForeignIP.Text = "外部アドレス";
			this.ForeignIP.Width = 100;
			// 
			// Service
			// 
			this.Service.Text = "プロセス";
			this.Service.Width = 150;
			// 
			// Program
			// 
			this.Program.Text = "ファイル名（ダブルクリックでWhois、右クリックで詳細）";
			this.Program.Width = 500;
			// 
			// Cnt
			// 
			this.Cnt.Text = "アクセス回数";
			this.Cnt.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.Cnt.Width = 80;
			// 
			// cmdOK
			// 
			this.cmdOK.Location = new System.Drawing.Point(896, 344);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.Size = new System.Drawing.Size(75, 23);
			this.cmdOK.TabIndex = 2;
			this.cmdOK.Text = "OK";
			this.cmdOK.UseVisualStyleBackColor = true;
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(100, 348);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(437, 12);
			this.label1.TabIndex = 3;
			this.label1.Text = "設定画面で「全ての外部通信ログをログファイルに出力する」が選択されている必要があります";
			// 
			// cmdDetail1
			// 
			this.cmdDetail1.Location = new System.Drawing.Point(8, 68);
			this.cmdDetail1.Name = "cmdDetail1";
			this.cmdDetail1.Size = new System.Drawing.Size(75, 23);
			this.cmdDetail1.TabIndex = 24;
			this.cmdDetail1.Text = "詳細";
			this.cmdDetail1.UseVisualStyleBackColor = true;
			this.cmdDetail1.Click += new System.EventHandler(this.cmdDetail1_Click);
			// 
			// cmdWhois
			// 
			this.cmdWhois.Location = new System.Drawing.Point(8, 40);
			this.cmdWhois.Name = "cmdWhois";
			this.cmdWhois.Size = new System.Drawing.Size(75, 23);
			this.cmdWhois.TabIndex = 25;
			this.cmdWhois.Text = "Whois";
			this.cmdWhois.UseVisualStyleBackColor = true;
			this.cmdWhois.Click += new System.EventHandler(this.cmdWhois_Click);
			// 
			// toolStrip1
			// 
			this.toolStrip1.BackColor = System.Drawing.SystemColors.ControlDark;
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmdDay0,
            this.cmdDay1,
            this.cmdDay2,
            this.cmdDay3,
            this.cmdDay4});
			this.toolStrip1.Location = new System.Drawing.Point(0, 0);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.Size = new System.Drawing.Size(985, 25);
			this.toolStrip1.TabIndex = 26;
			this.toolStrip1.Text = "toolStrip1";
			// 
			// cmdDay0
			// 
			this.cmdDay0.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.cmdDay0.ForeColor = System.Drawing.SystemColors.Window;
			this.cmdDay0.Image = ((System.Drawing.Image)(resources.GetObject("cmdDay0.Image")));
			this.cmdDay0.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.cmdDay0.Name = "cmdDay0";
			this.cmdDay0.Size = new System.Drawing.Size(84, 22);
			this.cmdDay0.Text = "本日分の解析";
			this.cmdDay0.Click += new System.EventHandler(this.cmdDay0_Click);
			// 
			// cmdDay1
			// 
			this.cmdDay1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.cmdDay1.ForeColor = System.Drawing.SystemColors.Window;
			this.cmdDay1.Image = ((System.Drawing.Image)(resources.GetObject("cmdDay1.Image")));
			this.cmdDay1.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.cmdDay1.Name = "cmdDay1";
			this.cmdDay1.Size = new System.Drawing.Size(84, 22);
			this.cmdDay1.Text = "昨日分の解析";
			this.cmdDay1.Click += new System.EventHandler(this.cmdDay1_Click);
			// 
			// cmdDay2
			// 
			this.cmdDay2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.cmdDay2.ForeColor = System.Drawing.SystemColors.Window;
			this.cmdDay2.Image = ((System.Drawing.Image)(resources.GetObject("cmdDay2.Image")));
			this.cmdDay2.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.cmdDay2.Name = "cmdDay2";
			this.cmdDay2.Size = new System.Drawing.Size(91, 22);
			this.cmdDay2.Text = "2日前分の解析";
			this.cmdDay2.Click += new System.EventHandler(this.cmdDay2_Click);
			// 
			// cmdDay3
			// 
			this.cmdDay3.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.cmdDay3.ForeColor = System.Drawing.SystemColors.Window;
			this.cmdDay3.Image = ((System.Drawing.Image)(resources.GetObject("cmdDay3.Image")));
			this.cmdDay3.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.cmdDay3.Name = "cmdDay3";
			this.cmdDay3.Size = new System.Drawing.Size(91, 22);
			this.cmdDay3.Text = "3日前分の解析";
			this.cmdDay3.Click += new System.EventHandler(this.cmdDay3_Click);
			// 
			// cmdDay4
			// 
			this.cmdDay4.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.cmdDay4.ForeColor = System.Drawing.SystemColors.Window;
			this.cmdDay4.Image = ((System.Drawing.Image)(resources.GetObject("cmdDay4.Image")));
			this.cmdDay4.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.cmdDay4.Name = "cmdDay4";
			this.cmdDay4.Size = new System.Drawing.Size(91, 22);
			this.cmdDay4.Text = "4日前分の解析";
			this.cmdDay4.Click += new System.EventHandler(this.cmdDay4_Click);
			// 
			// AnalyzeForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(985, 384);
			this.Controls.Add(this.toolStrip1);
			this.Controls.Add(this.cmdWhois);
			this.Controls.Add(this.cmdDetail1);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.cmdOK);
			this.Controls.Add(this.lvList);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "AnalyzeForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "外部アドレスへのアクセス回数";
			this.Load += new System.EventHandler(this.AnalyzeForm_Load);
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		public AnalyzeForm()
		{
			InitializeComponent();
		}

		private void AnalyzeForm_Load(object sender, System.EventArgs e)
		{
			// Both arrays have four slots to match the list's columns: address, process, file name
			// and count.
			logitem = new string[4];
			additem = new string[4];

			// Today's log loads on a separate thread so the form can appear while the file is
			// read.
			Thread thLoadFile = new Thread(new ThreadStart(threadFunc0));
			thLoadFile.Start();
		}

		private void threadFunc0()
		{
			// Disabling first stops another load, Detail or Whois from acting on the list while it
			// is being rebuilt; EnableFunc at the end restores the buttons.
			DisableFunc();
			this.Invoke(new MethodInvoker(delegate(){
			    lvList.Items.Clear();
			}));

			DateTime dt = DateTime.Now;
			loadAll(dt);
			
			EnableFunc();
		}

		private void threadFunc1()
		{
			DisableFunc();
			this.Invoke(new MethodInvoker(delegate(){
			    lvList.Items.Clear();
			}));

			DateTime dt = DateTime.Now;
			// AddDays handles month and year boundaries, so one day before the 1st of a month
			// gives the last day of the previous month and its file name.
			dt = dt.AddDays( -1);
			loadAll(dt);
			
			EnableFunc();
		}
		
		private void threadFunc2()
		{
			DisableFunc();
			this.Invoke(new MethodInvoker(delegate(){
			    lvList.Items.Clear();
			}));
            
			DateTime dt = DateTime.Now;
			dt = dt.AddDays( -2);
			loadAll(dt);

			EnableFunc();
		}
		
		private void threadFunc3()
		{
			DisableFunc();
			this.Invoke(new MethodInvoker(delegate(){
			    lvList.Items.Clear();
			}));
            
			DateTime dt = DateTime.Now;
			dt = dt.AddDays( -3);
			loadAll(dt);

			EnableFunc();
		}
		
		private void threadFunc4()
		{
			DisableFunc();
			this.Invoke(new MethodInvoker(delegate(){
			    lvList.Items.Clear();
			}));
            
			DateTime dt = DateTime.Now;
			dt = dt.AddDays( -4);
			loadAll(dt);

			EnableFunc();
		}

		private void DisableFunc()
		{
				// Invoke blocks the worker until the UI thread has run the delegate, so the
				// buttons are already disabled before the file is opened.
				this.Invoke(new MethodInvoker(delegate(){
					cmdDay0.Enabled = false;
					cmdDay1.Enabled = false;
					cmdDay2.Enabled = false;
					cmdDay3.Enabled = false;
					cmdDay4.Enabled = false;
					cmdDetail1.Enabled = false;
					cmdWhois.Enabled = false;
					cmdOK.Enabled = false;
				}));
			}

		private void EnableFunc()
		{
			this.Invoke(new MethodInvoker(delegate(){
				cmdDay0.Enabled = true;
				cmdDay1.Enabled = true;
				cmdDay2.Enabled = true;
				cmdDay3.Enabled = true;
				cmdDay4.Enabled = true;
				cmdDetail1.Enabled = true;
				cmdWhois.Enabled = true;
				cmdOK.Enabled = true;
			}));
		}

		private void loadAll( DateTime dt)
		{
			string strDate;
			string strMonth;
			string strDay;
			string strHour;
			string strMin;
			string strSec;

			// Month and day are zero-padded to two digits, so month 3 and day 7 give "03" and
			// "07", making the name year + "0307" + "_foreign.csv".
			strDate = dt.Year.ToString();
			strMonth = dt.Month.ToString();
				if (dt.Month < 10)
				{
				strMonth = "0" + strMonth;
				}
			strDay = dt.Day.ToString();
				if (dt.Day < 10)
				{
				strDay = "0" + strDay;
				}
			strHour = dt.Hour.ToString();
				if (dt.Hour < 10)
				{
				strHour = "0" + strHour;
				}
			strMin = dt.Minute.ToString();
				if (dt.Minute < 10)
				{
				strMin = "0" + strMin;
				}
			strSec = dt.Second.ToString();
				if (dt.Second < 10)
				{
				strSec = "0" + strSec;
				}
			
			string strLogFileName = MainForm.curdir + "\\log\\" + strDate + strMonth + strDay + "_foreign.csv";
			
			System.IO.StreamReader cReader = null;
			try {
				cReader = new System.IO.StreamReader(strLogFileName, System.Text.Encoding.GetEncoding("utf-8"));
				string strLine;

				while ((strLine = cReader.ReadLine()) !=null)
				{
					// The line is split on every comma; fields 5, 9 and 10 are the address,
					// process and file name. A line with fewer than 11 fields throws, which ends
					// reading, but the rows already added are kept and still sorted.
					string[] splitItems = strLine.Split(',');
					additem[0] = splitItems[5];
					additem[1] = splitItems[9];
					additem[2] = splitItems[10];
					additem[3] = "";

					// iFound becomes 1 when an existing row matches all three fields; the count
					// column is not part of the match. Each line searches every row one by one.
					int iFound = 0;
					int iMaxCnt = lvList.Items.Count;

					int i = 0;
					
					this.Invoke(new MethodInvoker(delegate()
					{
						for( i = 0; i < iMaxCnt; i++)
					    {
						    logitem[0] = lvList.Items[i].SubItems[0].Text;
						    logitem[1] = lvList.Items[i].SubItems[1].Text;
						    logitem[2] = lvList.Items[i].SubItems[2].Text;
						    logitem[3] = lvList.Items[i].SubItems[3].Text;
						    if (additem[0].Equals(logitem[0]) == true &&
							    additem[1].Equals(logitem[1]) == true &&
							    additem[2].Equals(logitem[2]) == true)
						    {
							    iFound = 1;
							    break;
						    }
					    }
					}));

					if (iFound == 1)
					{
						// Uses the count text copied from the matched row during the search, so
						// "4" becomes "5", which is then written back to that row.
						int iTemp = int.Parse(logitem[3]);
						iTemp++;
						logitem[3] = iTemp.ToString();

						this.Invoke(new MethodInvoker(delegate()
						{
							// Writes to row i, the index left by the search loop.
							lvList.Items[i].SubItems[3].Text = logitem[3];
						}));
					}
					else
					{
						// Adds the values of the current line with a count of "1".
						this.Invoke(new MethodInvoker(delegate()
						{
							additem[3] = "1";
							lvList.Items.Add(new ListViewItem(additem));
						}));
					}
				}
			}
			catch
			{
			}
			finally
			{
				// Also closes the file after a short line or a read error.
				if (cReader != null) cReader.Close();
			}
			
			// This runs even when the file is missing or the read failed, since the exception is
			// swallowed, so an empty or partial list is still sorted.
			this.Invoke(new MethodInvoker(delegate()
			{
				listViewItemSorter = new ListViewItemComparer();
				// One mode per column: the three text columns compare as strings, and the count
				// compares as an integer, so 10 and 9 order numerically.
				listViewItemSorter.ColumnModes = new ListViewItemComparer.ComparerMode[] {ListViewItemComparer.ComparerMode.String, ListViewItemComparer.ComparerMode.String, ListViewItemComparer.ComparerMode.String,
					ListViewItemComparer.ComparerMode.Integer};
				lvList.ListViewItemSorter = listViewItemSorter;
				
				listViewItemSorter.Column = 3;
				
				lvList.Sort();
			}));
		}

		private void cmdOK_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void cmdDetail1_Click(object sender, System.EventArgs e)
		{
			DetailFunc();
		}

		private void lvList_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// A right click opens the detail view for the focused row, just like the Detail
			// button.
			if (e.Button == MouseButtons.Right)
			{
				DetailFunc();
			}
		}

		private void DetailFunc()
		{
			int iTarget;

			// Nothing happens when no row has focus.
			if (lvList.FocusedItem == null)
			{
				return;
			}

			// All four columns are copied, but only address, process and file name are passed to
			// the dialog.
			iTarget = lvList.FocusedItem.Index;
			logitem[0] = lvList.Items[iTarget].SubItems[0].Text;
			logitem[1] = lvList.Items[iTarget].SubItems[1].Text;
			logitem[2] = lvList.Items[iTarget].SubItems[2].Text;
			logitem[3] = lvList.Items[iTarget].SubItems[3].Text;

			Detail2Form frm = new Detail2Form();
			frm.strForeignIP = logitem[0];
			frm.strProcess = logitem[1];
			frm.strFileName = logitem[2];
			frm.ShowDialog();
		}

		private void cmdWhois_Click(object sender, System.EventArgs e)
		{
			WhoisFunc();
		}
		
		private void WhoisFunc()
		{
			int iTarget;

			if (lvList.FocusedItem == null)
			{
				return;
			}

			iTarget = lvList.FocusedItem.Index;
			logitem[0] = lvList.Items[iTarget].SubItems[0].Text;
			logitem[1] = lvList.Items[iTarget].SubItems[1].Text;
			logitem[2] = lvList.Items[iTarget].SubItems[2].Text;
			logitem[3] = lvList.Items[iTarget].SubItems[3].Text;

			// The lookup address is built by appending column 0, the foreign address, as a query
			// value and is shown through MainForm.DispWeb.
			string strUrl = "http://www.test-net.org/ns-whois/whois.cgi?T1=" + logitem[0];

			MainForm.DispWeb( strUrl);
		}

		private void lvList_DoubleClick(object sender, System.EventArgs e)
		{
			WhoisFunc();
		}

		private void cmdDay0_Click(object sender, System.EventArgs e)
		{
			// Each day button repeats the Load path with its own day offset, 0 through 4.
			Thread thLoadFile = new Thread(new ThreadStart(threadFunc0));
			thLoadFile.Start();
		}

		private void cmdDay1_Click(object sender, System.EventArgs e)
		{
			Thread thLoadFile = new Thread(new ThreadStart(threadFunc1));
			thLoadFile.Start();
		}

		private void cmdDay2_Click(object sender, System.EventArgs e)
		{
			Thread thLoadFile = new Thread(new ThreadStart(threadFunc2));
			thLoadFile.Start();
		}

		private void cmdDay3_Click(object sender, System.EventArgs e)
		{
			Thread thLoadFile = new Thread(new ThreadStart(threadFunc3));
			thLoadFile.Start();
		}

		private void cmdDay4_Click(object sender, System.EventArgs e)
		{
			Thread thLoadFile = new Thread(new ThreadStart(threadFunc4));
			thLoadFile.Start();
		}
	}
}
