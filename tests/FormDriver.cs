using System;
using System.Windows.Forms;
using NUnit.Framework;

namespace TCPChecker.Tests
{
	/// <summary>
	/// Reaches the forms' controls by name and drives them as a user would.
	/// </summary>
	static class FormDriver
	{
		public static T Find<T>(Control parent, string name) where T : Control
		{
			return (T)parent.Controls.Find(name, true)[0];
		}

		public static void Click(Control parent, string name)
		{
			Find<Button>(parent, name).PerformClick();
		}

		/// <summary>
		/// Runs click, which is to open a modal T. A timer hands the open T to read once ready
		/// says it may close, then closes it. Returns whether a T was found.
		/// </summary>
		public static bool ClickAndClose<T>(Action click, Func<T, bool> ready, Action<T> read) where T : Form
		{
			bool found = false;
			Timer timer = new Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms)
				{
					T dialog = form as T;
					if (dialog != null && dialog.Visible && ready(dialog))
					{
						timer.Stop();
						found = true;
						read(dialog);
						dialog.Close();
						return;
					}
				}
			};
			timer.Start();
			click();
			timer.Dispose();
			return found;
		}

		/// <summary>
		/// True once the loading thread that replaced the sorter before has given the buttons back.
		/// </summary>
		public static bool Loaded(AnalyzeForm form, object before)
		{
			ListView list = Find<ListView>(form, "lvList");
			return list.ListViewItemSorter != null && list.ListViewItemSorter != before && Find<Button>(form, "cmdOK").Enabled;
		}

		public static void WaitLoaded(AnalyzeForm form, object before)
		{
			DateTime end = DateTime.Now.AddSeconds(20);
			while (!Loaded(form, before))
			{
				Assert.That(DateTime.Now, Is.LessThan(end), "the log was not loaded in time");
				Application.DoEvents();
				System.Threading.Thread.Sleep(10);
			}
		}
	}
}
