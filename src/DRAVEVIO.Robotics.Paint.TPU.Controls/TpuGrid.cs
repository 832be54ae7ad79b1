using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Paint.Logging;

namespace DRAVEVIO.Robotics.Paint.TPU.Controls
{
	/// <summary>Grid of text cells with header rows.</summary>
	public class TpuGrid : TpuControl
	{
		/// <summary>Handler of OnEnter.</summary>
		public delegate void TpuGrid_OnEnter();

		/// <summary>Handler of OnCursorChanged.</summary>
		public delegate void TpuGrid_OnCursorChanged(Point cursor);

		/// <summary>A cell: its Text and a Tag.</summary>
		public class TpuGridItem
		{
			public string Text { get; set; }
			public object Tag { get; set; }
		}

		/// <summary>A column: its Width in pixels.</summary>
		public class TpuGridColumnInfo
		{
			public int Width { get; set; }
		}

		/// <summary>The cells, by column and row.</summary>
		public class TpuGridItems
		{
			private List<TpuGridItem[]> _rows = new List<TpuGridItem[]>();
			private List<TpuGridColumnInfo> _columns = new List<TpuGridColumnInfo>();

			/// <summary>Numbers of columns and of rows.</summary>
			public int Columns { get { return _columns.Count; } }
			public int Rows { get { return _rows.Count; } }

			/// <summary>The cell at column, row.</summary>
			public TpuGridItem this[int column, int row] { get { return _rows[row][column]; } }

			/// <summary>Removes all rows and columns.</summary>
			public void Clear()
			{
				_rows.Clear();
				_columns.Clear();
			}

			/// <summary>Appends a row; returns the row count.</summary>
			public int AddRow()
			{
				TpuGridItem[] row = new TpuGridItem[Columns];
				for (int i = 0; i < row.Length; i++)
					row[i] = new TpuGridItem();
				_rows.Add(row);
				return Rows;
			}

			/// <summary>The settings of a column.</summary>
			public TpuGridColumnInfo GetColumnInfo(int column)
			{
				return _columns[column];
			}

			internal void SetSize(int columns, int rows, int width)
			{
				Clear();
				for (int i = 0; i < columns; i++)
					_columns.Add(new TpuGridColumnInfo { Width = width / columns });
				for (int i = 0; i < rows; i++)
					AddRow();
			}
		}

		private int _column, _row, _top;

		/// <summary>Raised by Enter or a double click.</summary>
		public new event TpuGrid_OnEnter OnEnter;

		/// <summary>Raised when Row or Column changes.</summary>
		public new event TpuGrid_OnCursorChanged OnCursorChanged;

		/// <summary>The cells.</summary>
		public TpuGridItems Items { get; } = new TpuGridItems();

		/// <summary>Header rows (not selectable).</summary>
		public int RowsHeader { get; set; }

		/// <summary>Header columns.</summary>
		public int ColumnsHeader { get; set; }

		/// <summary>Color that fills the grid.</summary>
		public Color Background { get; set; } = Color.White;

		/// <summary>Skips filling the background.</summary>
		public bool Transparent { get; set; }

		/// <summary>Highlights the whole cursor row.</summary>
		public bool WholeLineSelection { get; set; }

		/// <summary>Cursor column; a change raises OnCursorChanged.</summary>
		public int Column
		{
			get { return _column; }
			set
			{
				if (value == _column)
					return;
				_column = value;
				Moved();
			}
		}

		/// <summary>Cursor row; a change scrolls to it and raises OnCursorChanged.</summary>
		public int Row
		{
			get { return _row; }
			set
			{
				if (value == _row)
					return;
				_row = value;
				int body = _row - RowsHeader, visible = Math.Max(1, (Height - 2) / RowHeight - RowsHeader);
				_top = Math.Max(0, Math.Min(_top, body));
				if (body >= _top + visible)
					_top = body - visible + 1;
				Moved();
			}
		}

		private int RowHeight
		{
			get { return Font.Height + 6; }
		}

		private void Moved()
		{
			OnCursorChanged?.Invoke(new Point(_column, _row));
			Invalidate();
		}

		/// <summary>Resets the cells to empty items.</summary>
		public void SetSize(int columns, int rows)
		{
			Items.SetSize(columns, rows, Width);
			_top = 0;
		}

		/// <summary>Redraws after the content changed.</summary>
		public void TpuInvalidate()
		{
			Invalidate();
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			try
			{
				base.OnKeyDown(e);
				if (e.KeyCode == Keys.Enter)
				{
					OnEnter?.Invoke();
				}
				else if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
				{
					int next = _row + (e.KeyCode == Keys.Up ? -1 : 1);
					if (next >= RowsHeader && next < Items.Rows)
						Row = next;
				}
			}
			catch (Exception x)
			{
				Log.Exception(x);
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			try
			{
				base.OnMouseDown(e);
				int row = (e.Y - 1) / RowHeight;
				if (row >= RowsHeader && row + _top < Items.Rows)
					Row = row + _top;
			}
			catch (Exception x)
			{
				Log.Exception(x);
			}
		}

		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			try
			{
				base.OnMouseDoubleClick(e);
				OnEnter?.Invoke();
			}
			catch (Exception x)
			{
				Log.Exception(x);
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			if (!Transparent)
			{
				using (SolidBrush brush = new SolidBrush(Background))
					g.FillRectangle(brush, ClientRectangle);
			}
			int h = RowHeight;
			for (int i = 0, y = 1; y < Height; i++, y += h)
			{
				int r = i < RowsHeader ? i : i + _top;
				if (r >= Items.Rows)
					break;
				for (int c = 0, x = 1; c < Items.Columns; x += Items.GetColumnInfo(c++).Width)
				{
					Rectangle cell = new Rectangle(x, y, Items.GetColumnInfo(c).Width, h);
					bool header = r < RowsHeader || c < ColumnsHeader;
					Color fore = TextColor;
					if (header)
						g.FillRectangle(Brushes.LightGray, cell);
					else if (r == _row && (WholeLineSelection || c == _column))
					{
						g.FillRectangle(SystemBrushes.Highlight, cell);
						fore = SystemColors.HighlightText;
					}
					cell.Inflate(-3, 0);
					TextRenderer.DrawText(g, Items[c, r].Text, Font, cell, fore, TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix);
				}
			}
			g.DrawRectangle(Pens.Gray, 0, 0, Width - 1, Height - 1);
		}
	}
}
