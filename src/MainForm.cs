using System;
using System.Windows.Forms;

namespace TCPChecker
{
	/// <summary>
	/// メイン画面です。設定画面とログ解析画面を開きます。
	/// </summary>
	public class MainForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Button cmdConfig;
		private System.Windows.Forms.Button cmdAnalyze;

		// 設定画面で編集される設定値です。フラグは 0 か 1 です。
		public static int iTimer;
		public static int iSynSentMax;
		public static int iDisp;
		public static int iMinimize;
		public static int iLogMode;
		public static int iSound;
		public static int iDelete;
		public static int iLogAllMode;
		public static int iConnection;
		public static int iServiceChange;
		public static int iBlackListChange;

		// プログラムのフォルダです。ログは curdir\log\ に、一覧は curdir\data\ にあります。
		public static string curdir;

		public MainForm()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
		}

		/// <summary>
		/// アプリケーションのメイン エントリ ポイントです。
		/// </summary>
		[STAThread]
		static void Main()
		{
			curdir = Application.StartupPath;
			Application.Run(new MainForm());
		}

		/// <summary>
		/// 既定のブラウザで URL を開きます。
		/// </summary>
		public static void DispWeb(string strUrl)
		{
			try
			{
				System.Diagnostics.Process.Start(strUrl);
			}
			catch
			{
			}
		}

		private void cmdConfig_Click(object sender, System.EventArgs e)
		{
			using (ConfigForm frm = new ConfigForm())
			{
				frm.ShowDialog(this);
			}
		}

		private void cmdAnalyze_Click(object sender, System.EventArgs e)
		{
			using (AnalyzeForm frm = new AnalyzeForm())
			{
				// Under Mono, a form whose handle is made while it is shown raises Load before it
				// knows its UI thread, and the loading thread's Invoke then runs on that thread.
				IntPtr hWnd = frm.Handle;
				frm.ShowDialog(this);
			}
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
		private void InitializeComponent()
		{
			this.cmdConfig = new System.Windows.Forms.Button();
			this.cmdAnalyze = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// cmdConfig
			// 
			this.cmdConfig.Location = new System.Drawing.Point(12, 12);
			this.cmdConfig.Name = "cmdConfig";
			this.cmdConfig.Size = new System.Drawing.Size(100, 23);
			this.cmdConfig.TabIndex = 0;
			this.cmdConfig.Text = "設定";
			this.cmdConfig.UseVisualStyleBackColor = true;
			this.cmdConfig.Click += new System.EventHandler(this.cmdConfig_Click);
			// 
			// cmdAnalyze
			// 
			this.cmdAnalyze.Location = new System.Drawing.Point(120, 12);
			this.cmdAnalyze.Name = "cmdAnalyze";
			this.cmdAnalyze.Size = new System.Drawing.Size(100, 23);
			this.cmdAnalyze.TabIndex = 1;
			this.cmdAnalyze.Text = "ログ解析";
			this.cmdAnalyze.UseVisualStyleBackColor = true;
			this.cmdAnalyze.Click += new System.EventHandler(this.cmdAnalyze_Click);
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(232, 47);
			this.Controls.Add(this.cmdAnalyze);
			this.Controls.Add(this.cmdConfig);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "MainForm";
			this.Text = "TCPChecker";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
