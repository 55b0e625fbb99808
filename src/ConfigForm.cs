/*
 * Shows and edits the program's settings, which live in static fields on MainForm. When the form
 * loads, those fields are copied into the controls. They are written back only when OK is pressed
 * and both number boxes parse as integers. On/off flags are stored as ints: 0 means off, and any
 * other value shows as checked. The startup and file buttons act at once, whether the form is
 * later confirmed or cancelled.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace TCPChecker
{
	public class ConfigForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtTimer;
		private System.Windows.Forms.Label 秒;
		private System.Windows.Forms.CheckBox chkDisp;
		private System.Windows.Forms.Button cmdOK;
		private System.Windows.Forms.Button cmdCancel;
		private System.Windows.Forms.CheckBox chkMinimize;
		private System.Windows.Forms.Button cmdSet;
		private System.Windows.Forms.Button cmdReset;
		private System.Windows.Forms.CheckBox chkConnection;
		private System.Windows.Forms.CheckBox chkLogMode;
		private System.Windows.Forms.CheckBox chkSound;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtSynSentMax;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.CheckBox chkLogAllMode;
		private System.Windows.Forms.CheckBox chkDelete;
		private System.Windows.Forms.Button cmdService;
        private System.Windows.Forms.Button cmdBlackList;

		public ConfigForm()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
		}

		/// <summary>
		/// Runs once, after the designer code has created the controls. A stored flag of 2 shows as
		/// checked and is saved back as 1 after OK.
		/// </summary>
		private void ConfigForm_Load(object sender, System.EventArgs e)
		{
			txtTimer.Text= MainForm.iTimer.ToString();
			txtSynSentMax.Text= MainForm.iSynSentMax.ToString();
			if (MainForm.iDisp==0) { chkDisp.Checked= false; } else { chkDisp.Checked= true; }
			if (MainForm.iMinimize==0) { chkMinimize.Checked= false; } else { chkMinimize.Checked= true; }
			if (MainForm.iLogMode==0) { chkLogMode.Checked= false; } else { chkLogMode.Checked= true; }
			if (MainForm.iSound==0) { chkSound.Checked= false; } else { chkSound.Checked= true; }
			if (MainForm.iDelete==0) { chkDelete.Checked= false; } else { chkDelete.Checked= true; }
			if (MainForm.iLogAllMode==0) { chkLogAllMode.Checked= false; } else { chkLogAllMode.Checked= true; }
			if (MainForm.iConnection==0) { chkConnection.Checked= false; } else { chkConnection.Checked= true; }
		}

		private void cmdOK_Click(object sender, System.EventArgs e)
		{
			// Empty or non-numeric text in either box stores nothing, and the form stays open.
			int iTimer, iSynSentMax;
			// Both boxes are checked before anything is stored, so a bad second box leaves iTimer
			// unchanged as well. Zero and negative numbers are accepted as they are.
			if (!int.TryParse(txtTimer.Text, out iTimer) || !int.TryParse(txtSynSentMax.Text, out iSynSentMax)) { return; }
			MainForm.iTimer= iTimer;
			MainForm.iSynSentMax= iSynSentMax;
			if (chkDisp.Checked==true) { MainForm.iDisp=1; } else { MainForm.iDisp= 0; }
			if (chkMinimize.Checked==true) { MainForm.iMinimize=1; } else { MainForm.iMinimize= 0; }
			if (chkLogMode.Checked==true) { MainForm.iLogMode=1; } else { MainForm.iLogMode= 0; }
			if (chkSound.Checked==true) { MainForm.iSound=1; } else { MainForm.iSound= 0; }
			if (chkConnection.Checked==true) { MainForm.iConnection=1; } else { MainForm.iConnection= 0; }
			if (chkDelete.Checked==true) { MainForm.iDelete=1; } else { MainForm.iDelete= 0; }
			if (chkLogAllMode.Checked==true) { MainForm.iLogAllMode=1; } else { MainForm.iLogAllMode= 0; }
			this.Close();
		}

		private void cmdCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void cmdSet_Click(object sender, System.EventArgs e)
		{
			//CurrentUSERのRUNに登録
			try
			{
				// If the Run subkey is missing, OpenSubKey returns null and SetValue throws. The
				// empty catch takes that and any registry error without telling the user.
				RegistryKey rkey= Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run", true);
				// The value name is fixed, so clicking again overwrites the one entry with the
				// current executable path instead of adding another.
				rkey.SetValue("JalroTia_TCPChecker", Application.ExecutablePath);
				rkey.Close();
			}
			catch
			{
			}
		}

		private void cmdReset_Click(object sender, System.EventArgs e)
		{
			//CurrentUSERのRUNから削除
			try
			{
				RegistryKey rkey= Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run", true);
				// DeleteValue throws if the value is absent. The catch absorbs it, so clicking
				// before any set changes nothing.
				rkey.DeleteValue("JalroTia_TCPChecker");
				rkey.Close();
			}
			catch
			{
			}
		}

		private void cmdService_Click(object sender, System.EventArgs e)
		{
			//サービス偽装チェック一覧
			try
			{
				string exepath= MainForm.curdir + "\\data\\service.dat";
				System.Diagnostics.Process.Start("notepad.exe", exepath);
				// Process.Start returns once Notepad is launched, so the flag is set before any
				// edit is saved. If the start throws, this line is skipped and the flag keeps its
				// old value.
				MainForm.iServiceChange= 1;
			}
			catch
			{
			}
		}

        private void cmdBlackList_Click(object sender, System.EventArgs e)
        {
            //ブラックリスト一覧
            try
            {
                string exepath = MainForm.curdir + "\\data\\blacklist.dat";
                System.Diagnostics.Process.Start("notepad.exe", exepath);
                // Same order as the service file: the flag is set after launch and left untouched
                // if launching fails.
                MainForm.iBlackListChange = 1;
            }
            catch
            {
            }
        }

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are released only on an explicit Dispose, not from a finalizer.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigForm));
            this.label1 = new System.Windows.Forms.Label();
            this.txtTimer = new System.Windows.Forms.TextBox();
            this.秒 = new System.Windows.Forms.Label();
            this.chkDisp = new System.Windows.Forms.CheckBox();
            this.cmdOK = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.chkMinimize = new System.Windows.Forms.CheckBox();
            this.cmdSet = new System.Windows.Forms.Button();
            this.cmdReset = new System.Windows.Forms.Button();
            this.chkConnection = new System.Windows.Forms.CheckBox();
            this.chkLogMode = new System.Windows.Forms.CheckBox();
            this.chkSound = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtSynSentMax = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.chkLogAllMode = new System.Windows.Forms.CheckBox();
            this.chkDelete = new System.Windows.Forms.CheckBox();
            this.cmdService = new System.Windows.Forms.Button();
            this.cmdBlackList = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(140, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "ネットワークをチェックする間隔";
            // 
            // txtTimer
            // 
            this.txtTimer.Location = new System.Drawing.Point(156, 12);
            this.txtTimer.Name = "txtTimer";
            this.txtTimer.Size = new System.Drawing.Size(76, 19);
            this.txtTimer.TabIndex = 2;
            // 
            // 秒
            // 
            this.秒.AutoSize = true;
            this.秒.Location = new System.Drawing.Point(240, 16);
            this.秒.Name = "秒";
            this.秒.Size = new System.Drawing.Size(17, 12);
            this.秒.TabIndex = 2;
            this.秒.Text = "秒";
            // 
            // chkDisp
            // 
            this.chkDisp.AutoSize = true;
            this.chkDisp.Location = new System.Drawing.Point(12, 40);
            this.chkDisp.Name = "chkDisp";
            this.chkDisp.Size = new System.Drawing.Size(232, 16);
            this.chkDisp.TabIndex = 3;
            this.chkDisp.Text = "不明な通信の検出時にウィンドウを表示する";
            this.chkDisp.UseVisualStyleBackColor = true;
            // 
            // cmdOK
            // 
            this.cmdOK.Location = new System.Drawing.Point(184, 392);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(75, 23);
            this.cmdOK.TabIndex = 0;
            this.cmdOK.Text = "OK";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.Location = new System.Drawing.Point(268, 392);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(75, 23);
            this.cmdCancel.TabIndex = 1;
            this.cmdCancel.Text = "キャンセル";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // chkMinimize
            // 
            this.chkMinimize.AutoSize = true;
            this.chkMinimize.Location = new System.Drawing.Point(12, 176);
            this.chkMinimize.Name = "chkMinimize";
            this.chkMinimize.Size = new System.Drawing.Size(124, 16);
            this.chkMinimize.TabIndex = 4;
            this.chkMinimize.Text = "起動時に最小化する";
            this.chkMinimize.UseVisualStyleBackColor = true;
            // 
            // cmdSet
            // 
            this.cmdSet.Location = new System.Drawing.Point(12, 224);
            this.cmdSet.Name = "cmdSet";
            this.cmdSet.Size = new System.Drawing.Size(248, 23);
            this.cmdSet.TabIndex = 5;
            this.cmdSet.Text = "Windowsの起動時に自動実行する";
            this.cmdSet.UseVisualStyleBackColor = true;
            this.cmdSet.Click += new System.EventHandler(this.cmdSet_Click);
            // 
            // cmdReset
            // 
            this.cmdReset.Location = new System.Drawing.Point(12, 252);
            this.cmdReset.Name = "cmdReset";
            this.cmdReset.Size = new System.Drawing.Size(248, 23);
            this.cmdReset.TabIndex = 6;
            this.cmdReset.Text = "Windowsの起動時に自動実行しない";
            this.cmdReset.UseVisualStyleBackColor = true;
            this.cmdReset.Click += new System.EventHandler(this.cmdReset_Click);
            // 
            // chkConnection
            // 
            this.chkConnection.AutoSize = true;
            this.chkConnection.Location = new System.Drawing.Point(12, 200);
            this.chkConnection.Name = "chkConnection";
            this.chkConnection.Size = new System.Drawing.Size(291, 16);
            this.chkConnection.TabIndex = 7;
            this.chkConnection.Text = "起動時に通信する（常駐の際は外した方がいいかもです）";
            this.chkConnection.UseVisualStyleBackColor = true;
            // 
            // chkLogMode
            // 
            this.chkLogMode.AutoSize = true;
            this.chkLogMode.Location = new System.Drawing.Point(12, 88);
            this.chkLogMode.Name = "chkLogMode";
            this.chkLogMode.Size = new System.Drawing.Size(185, 16);
            this.chkLogMode.TabIndex = 8;
            this.chkLogMode.Text = "検出結果をログファイルに出力する";
            this.chkLogMode.UseVisualStyleBackColor = true;
            // 
            // chkSound
            // 
            this.chkSound.AutoSize = true;
            this.chkSound.Location = new System.Drawing.Point(12, 64);
            this.chkSound.Name = "chkSound";
            this.chkSound.Size = new System.Drawing.Size(188, 16);
            this.chkSound.TabIndex = 9;
            this.chkSound.Text = "不明な通信の検出時に音を鳴らす";
            this.chkSound.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(256, 288);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(17, 12);
            this.label2.TabIndex = 11;
            this.label2.Text = "回";
            // 
            // txtSynSentMax
            // 
            this.txtSynSentMax.Location = new System.Drawing.Point(172, 284);
            this.txtSynSentMax.Name = "txtSynSentMax";
            this.txtSynSentMax.Size = new System.Drawing.Size(76, 19);
            this.txtSynSentMax.TabIndex = 7;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 288);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(152, 12);
            this.label3.TabIndex = 10;
            this.label3.Text = "SYN_SENTの異常回数の閾値";
            // 
            // chkLogAllMode
            // 
            this.chkLogAllMode.AutoSize = true;
            this.chkLogAllMode.Location = new System.Drawing.Point(12, 112);
            this.chkLogAllMode.Name = "chkLogAllMode";
            this.chkLogAllMode.Size = new System.Drawing.Size(321, 16);
            this.chkLogAllMode.TabIndex = 12;
            this.chkLogAllMode.Text = "全ての外部通信ログをログファイルに出力する（ログ解析に必要）";
            this.chkLogAllMode.UseVisualStyleBackColor = true;
            // 
            // chkDelete
            // 
            this.chkDelete.AutoSize = true;
            this.chkDelete.Location = new System.Drawing.Point(12, 136);
            this.chkDelete.Name = "chkDelete";
            this.chkDelete.Size = new System.Drawing.Size(242, 16);
            this.chkDelete.TabIndex = 13;
            this.chkDelete.Text = "7日前より前のログファイルを起動時に削除する";
            this.chkDelete.UseVisualStyleBackColor = true;
            // 
            // cmdService
            // 
            this.cmdService.Location = new System.Drawing.Point(12, 316);
            this.cmdService.Name = "cmdService";
            this.cmdService.Size = new System.Drawing.Size(248, 23);
            this.cmdService.TabIndex = 14;
            this.cmdService.Text = "サービス偽装チェック一覧を編集する";
            this.cmdService.UseVisualStyleBackColor = true;
            this.cmdService.Click += new System.EventHandler(this.cmdService_Click);
            // 
            // cmdBlackList
            // 
            this.cmdBlackList.Location = new System.Drawing.Point(12, 344);
            this.cmdBlackList.Name = "cmdBlackList";
            this.cmdBlackList.Size = new System.Drawing.Size(248, 23);
            this.cmdBlackList.TabIndex = 15;
            this.cmdBlackList.Text = "ブラックリストIPアドレス一覧を編集する";
            this.cmdBlackList.UseVisualStyleBackColor = true;
            this.cmdBlackList.Click += new System.EventHandler(this.cmdBlackList_Click);
            // 
            // ConfigForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(352, 428);
            this.Controls.Add(this.cmdBlackList);
            this.Controls.Add(this.cmdService);
            this.Controls.Add(this.chkDelete);
            this.Controls.Add(this.chkLogAllMode);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtSynSentMax);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.chkSound);
            this.Controls.Add(this.chkLogMode);
            this.Controls.Add(this.chkConnection);
            this.Controls.Add(this.cmdReset);
            this.Controls.Add(this.cmdSet);
            this.Controls.Add(this.chkMinimize);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.chkDisp);
            this.Controls.Add(this.秒);
            this.Controls.Add(this.txtTimer);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "ConfigForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "設定";
            this.Load += new System.EventHandler(this.ConfigForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion
	}
}
