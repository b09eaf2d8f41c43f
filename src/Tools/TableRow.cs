/*
 * One tab-separated row of a text table together with its row number; Init splits the line into
 * cells and GetTextByCell reads one column.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Tools
{
	/// <summary>
	/// 表格中的行信息
	/// </summary>
	public struct TableRow
	{
		public int RowIndex;
		public System.Collections.Generic.List<string> TableInner;

		public void Init(string InputTextRow, int Index)
		{
			if (TableInner == null)
			{
				TableInner = new List<string>();
			}
			if (!string.IsNullOrEmpty(InputTextRow))
			{
				// StringSplitOptions.None keeps empty cells, so "a\t\tb" yields three columns and
				// column positions stay fixed.
				string[] SplitStr = InputTextRow.Split(new string[] { "\t" }, StringSplitOptions.None);
				if (SplitStr != null && SplitStr.Length > 0)
				{
					TableInner = new List<string>();
					TableInner.AddRange(SplitStr);
				}
			}
			RowIndex = Index;
		}

		public string GetTextByCell(int index)
		{
			// Returns empty when Init never ran and "undefined" past the last column; a negative
			// index throws from the list indexer.
			if (TableInner == null)
			{
				return string.Empty;
			}
			else
			{
				if (index >= TableInner.Count)
				{
					return "undefined";
				}
				else
				{
					return TableInner[index];
				}
			}
		}
	}
}
