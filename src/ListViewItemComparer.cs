using System;
using System.Collections;
using System.Windows.Forms;

namespace TCPChecker
{
	/// <summary>
	/// ListView の項目を指定した列で昇順に並べ替えます。
	/// </summary>
	public class ListViewItemComparer : IComparer
	{
		/// <summary>
		/// 列の比較方法です。
		/// </summary>
		public enum ComparerMode
		{
			String,
			Integer
		};

		/// <summary>
		/// 列ごとの比較方法です。ここにない列は文字列として比較します。
		/// </summary>
		public ComparerMode[] ColumnModes { get; set; }

		/// <summary>
		/// 並べ替えに使う列です。
		/// </summary>
		public int Column { get; set; }

		public int Compare(object x, object y)
		{
			string strX = ((ListViewItem)x).SubItems[Column].Text;
			string strY = ((ListViewItem)y).SubItems[Column].Text;

			if (ColumnModes != null && Column < ColumnModes.Length && ColumnModes[Column] == ComparerMode.Integer)
			{
				return int.Parse(strX).CompareTo(int.Parse(strY));
			}
			return string.Compare(strX, strY);
		}
	}
}
