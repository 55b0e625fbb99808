using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using NUnit.Framework;

namespace TCPChecker.Tests
{
	[TestFixture]
	public class AnalyzeFormTests
	{
		const string A = "203.0.113.1,chrome.exe,C:\\app\\chrome.exe";
		const string B = "198.51.100.2,svchost.exe,C:\\Windows\\svchost.exe";
		const string C = "192.0.2.3,mail.exe,C:\\app\\mail.exe";
		const string D = "203.0.113.1,mail.exe,C:\\app\\mail.exe";

		[SetUp]
		public void SetUp()
		{
			MainForm.curdir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(Path.Combine(MainForm.curdir, "log"));
		}

		[TearDown]
		public void TearDown()
		{
			Directory.Delete(MainForm.curdir, true);
		}

		// A log line whose fields 5, 9 and 10 are the address, process and file name of triple.
		static string Line(string triple)
		{
			string[] parts = triple.Split(',');
			return "2026/12/13,12:00:00,TCP,192.168.0.2,50000," + parts[0] + ",443,ESTABLISHED,1000," + parts[1] + "," + parts[2];
		}

		static void WriteLog(int daysBack, params string[] lines)
		{
			string name = DateTime.Now.AddDays(-daysBack).ToString("yyyyMMdd") + "_foreign.csv";
			File.WriteAllLines(Path.Combine(MainForm.curdir, "log", name), lines);
		}

		static string[] Times(int count, string triple)
		{
			return Enumerable.Repeat(Line(triple), count).ToArray();
		}

		static AnalyzeForm Open()
		{
			AnalyzeForm form = new AnalyzeForm();
			// As MainForm.cmdAnalyze_Click does: the handle first, so that Load knows the UI thread.
			IntPtr handle = form.Handle;
			form.Show();
			FormDriver.WaitLoaded(form, null);
			return form;
		}

		static ListView List(AnalyzeForm form)
		{
			return FormDriver.Find<ListView>(form, "lvList");
		}

		// Each row as its triple and its count.
		static string[] Rows(AnalyzeForm form)
		{
			return List(form).Items.Cast<ListViewItem>().Select(item => string.Join(",",
				item.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(sub => sub.Text))).ToArray();
		}

		// Clicks open on form and returns the address, process and file name of the Detail2Form it opened, or null.
		static string Detail(Action open)
		{
			string shown = null;
			FormDriver.ClickAndClose<Detail2Form>(open, dialog => true, dialog => shown = string.Join(",",
				new[] { "txtForeignIP", "txtProcess", "txtFileName" }.Select(name => FormDriver.Find<TextBox>(dialog, name).Text)));
			return shown;
		}

		static void MouseClick(ListView list, MouseButtons button)
		{
			typeof(Control).GetMethod("OnMouseClick", BindingFlags.Instance | BindingFlags.NonPublic)
				.Invoke(list, new object[] { new MouseEventArgs(button, 1, 5, 5, 0) });
		}

		[Test]
		public void TodayCountsEachTripleAndSortsByCount()
		{
			WriteLog(0, Times(10, A).Concat(Times(9, B)).Concat(Times(1, C)).Concat(Times(2, D)).ToArray());
			using (AnalyzeForm form = Open())
			{
				Assert.That(Rows(form), Is.EqualTo(new[] { C + ",1", D + ",2", B + ",9", A + ",10" }));
			}
		}

		[Test]
		public void MissingDayLeavesTheListEmptyAndEachDayButtonReadsItsOwnDay()
		{
			using (AnalyzeForm form = Open())
			{
				Assert.That(Rows(form), Is.Empty);
				WriteLog(0, Line(A));
				WriteLog(2, Line(B), Line(B));
				object before = List(form).ListViewItemSorter;
				FormDriver.Find<ToolStrip>(form, "toolStrip1").Items["cmdDay2"].PerformClick();
				FormDriver.WaitLoaded(form, before);
				Assert.That(Rows(form), Is.EqualTo(new[] { B + ",2" }));
			}
		}

		[Test]
		public void ShortLineEndsTheFileAndTheRowsBeforeItAreSorted()
		{
			WriteLog(0, Line(A), Line(A), Line(B), "2026/12/13,12:00:00,TCP", Line(C));
			using (AnalyzeForm form = Open())
			{
				Assert.That(Rows(form), Is.EqualTo(new[] { B + ",1", A + ",2" }));
			}
		}

		[Test]
		public void DetailShowsTheFocusedRowAndNothingWithoutOne()
		{
			WriteLog(0, Line(A), Line(B), Line(B));
			using (AnalyzeForm form = Open())
			{
				Assert.That(Detail(() => FormDriver.Click(form, "cmdDetail1")), Is.Null);
				List(form).Items[1].Focused = true;
				Assert.That(Detail(() => FormDriver.Click(form, "cmdDetail1")), Is.EqualTo(B));
			}
		}

		[Test]
		public void RightClickOpensTheDetailAndLeftClickDoesNot()
		{
			WriteLog(0, Line(A));
			using (AnalyzeForm form = Open())
			{
				ListView list = List(form);
				list.Items[0].Focused = true;
				Assert.That(Detail(() => MouseClick(list, MouseButtons.Left)), Is.Null);
				Assert.That(Detail(() => MouseClick(list, MouseButtons.Right)), Is.EqualTo(A));
			}
		}

		[Test]
		public void OkClosesTheDialog()
		{
			AnalyzeForm form = Open();
			FormDriver.Click(form, "cmdOK");
			Assert.That(form.IsDisposed, Is.True);
		}
	}
}
