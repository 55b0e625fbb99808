using System;
using System.IO;
using System.Windows.Forms;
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
				Form configOwner = null;
				Form analyzeOwner = null;
				Assert.That(FormDriver.ClickAndClose<ConfigForm>(() => FormDriver.Click(main, "cmdConfig"),
					dialog => true, dialog => configOwner = dialog.Owner), "設定");
				Assert.That(FormDriver.ClickAndClose<AnalyzeForm>(() => FormDriver.Click(main, "cmdAnalyze"),
					dialog => FormDriver.Loaded(dialog, null), dialog => analyzeOwner = dialog.Owner), "ログ解析");
				Assert.That(new[] { configOwner, analyzeOwner }, Is.EqualTo(new[] { main, main }));
			}
		}
	}
}
