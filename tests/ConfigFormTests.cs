using System;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using NUnit.Framework;

namespace TCPChecker.Tests
{
	[TestFixture]
	public class ConfigFormTests
	{
		const string RunKey = @"Software\Microsoft\Windows\CurrentVersion\Run";
		const string RunValue = "JalroTia_TCPChecker";

		ConfigForm form;

		[SetUp]
		public void SetUp()
		{
			MainForm.curdir = "/tmp/tcpchecker";
			MainForm.iTimer = 30;
			MainForm.iSynSentMax = 5;
			MainForm.iDisp = 1;
			MainForm.iMinimize = 0;
			MainForm.iLogMode = 2;
			MainForm.iSound = 0;
			MainForm.iDelete = 1;
			MainForm.iLogAllMode = 0;
			MainForm.iConnection = 1;
			MainForm.iServiceChange = 0;
			MainForm.iBlackListChange = 0;
			form = new ConfigForm();
			form.Show();
		}

		[TearDown]
		public void TearDown()
		{
			form.Dispose();
		}

		TextBox Box(string name)
		{
			return FormDriver.Find<TextBox>(form, name);
		}

		CheckBox Check(string name)
		{
			return FormDriver.Find<CheckBox>(form, name);
		}

		// Changes both boxes and the two first check boxes.
		void Edit(string synSentMax)
		{
			Box("txtTimer").Text = "60";
			Box("txtSynSentMax").Text = synSentMax;
			Check("chkDisp").Checked = false;
			Check("chkMinimize").Checked = true;
		}

		static int[] Flags()
		{
			return new[] { MainForm.iDisp, MainForm.iMinimize, MainForm.iLogMode, MainForm.iSound,
				MainForm.iDelete, MainForm.iLogAllMode, MainForm.iConnection };
		}

		[Test]
		public void ShowsTheSettings()
		{
			Assert.That(Box("txtTimer").Text, Is.EqualTo("30"));
			Assert.That(Box("txtSynSentMax").Text, Is.EqualTo("5"));
			Assert.That(new[] { "chkDisp", "chkMinimize", "chkLogMode", "chkSound", "chkDelete", "chkLogAllMode", "chkConnection" }
				.Select(name => Check(name).Checked), Is.EqualTo(new[] { true, false, true, false, true, false, true }));
		}

		[Test]
		public void OkSavesTheSettingsAndCloses()
		{
			Edit("8");
			FormDriver.Click(form, "cmdOK");
			Assert.That(MainForm.iTimer, Is.EqualTo(60));
			Assert.That(MainForm.iSynSentMax, Is.EqualTo(8));
			Assert.That(Flags(), Is.EqualTo(new[] { 0, 1, 1, 0, 1, 0, 1 }));
			Assert.That(form.IsDisposed, Is.True);
		}

		[Test]
		public void OkWithAnEmptyBoxWritesNothingAndKeepsTheFormOpen()
		{
			Edit("");
			FormDriver.Click(form, "cmdOK");
			Assert.That(new[] { MainForm.iTimer, MainForm.iSynSentMax }, Is.EqualTo(new[] { 30, 5 }));
			Assert.That(Flags(), Is.EqualTo(new[] { 1, 0, 2, 0, 1, 0, 1 }));
			Assert.That(form.Visible, Is.True);
		}

		[Test]
		public void CancelClosesAndWritesNothing()
		{
			Edit("8");
			FormDriver.Click(form, "cmdCancel");
			Assert.That(new[] { MainForm.iTimer, MainForm.iSynSentMax }, Is.EqualTo(new[] { 30, 5 }));
			Assert.That(Flags(), Is.EqualTo(new[] { 1, 0, 2, 0, 1, 0, 1 }));
			Assert.That(form.IsDisposed, Is.True);
		}

		[Test]
		public void StartWithWindowsSetsAndDeletesTheRunValue()
		{
			// Mono's own registry may lack the Run key that Windows always has: make it, and remove what was made.
			string made = null;
			string path = "";
			foreach (string part in RunKey.Split('\\'))
			{
				path = path.Length == 0 ? part : path + "\\" + part;
				if (made == null && Registry.CurrentUser.OpenSubKey(path) == null)
				{
					made = path;
				}
			}
			Registry.CurrentUser.CreateSubKey(RunKey).Close();
			try
			{
				FormDriver.Click(form, "cmdSet");
				Assert.That(Registry.CurrentUser.OpenSubKey(RunKey).GetValue(RunValue), Is.EqualTo(Application.ExecutablePath));
				FormDriver.Click(form, "cmdReset");
				Assert.That(Registry.CurrentUser.OpenSubKey(RunKey).GetValue(RunValue), Is.Null);
			}
			finally
			{
				if (made != null)
				{
					Registry.CurrentUser.DeleteSubKeyTree(made);
				}
			}
		}

		[Test]
		public void EditingTheListsOpensNotepadAndMarksThemChanged()
		{
			FormDriver.Click(form, "cmdService");
			Assert.That(MainForm.iServiceChange, Is.EqualTo(1));
			Assert.That(MainForm.iBlackListChange, Is.EqualTo(0));
			FormDriver.Click(form, "cmdBlackList");
			Assert.That(MainForm.iBlackListChange, Is.EqualTo(1));
		}
	}
}
