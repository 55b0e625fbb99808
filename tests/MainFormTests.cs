using System;
using System.IO;
using NUnit.Framework;

namespace TCPChecker.Tests
{
	[TestFixture]
	public class MainFormTests
	{
		[Test]
		public void MainWindowOpensSettingsAndLogAnalysis()
		{
			MainForm.curdir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			using (MainForm main = new MainForm())
			{
				main.Show();
				Assert.That(FormDriver.ClickAndClose<ConfigForm>(() => FormDriver.Click(main, "cmdConfig"),
					dialog => true, dialog => Assert.That(dialog.Owner, Is.SameAs(main))), "設定");
				Assert.That(FormDriver.ClickAndClose<AnalyzeForm>(() => FormDriver.Click(main, "cmdAnalyze"),
					dialog => FormDriver.Loaded(dialog, null), dialog => Assert.That(dialog.Owner, Is.SameAs(main))), "ログ解析");
			}
		}
	}
}
