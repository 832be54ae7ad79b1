using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Paint.Logging;

namespace DRAVEVIO.Robotics.Paint.TPU.Controls
{
	/// <summary>
	/// One-line box that shows one item of a list; Up/Down move through the items.
	/// </summary>
	public class TpuListBox : TpuControl
	{
		/// <summary>
		/// Raised with the new cursor when the cursor moves to an item.
		/// </summary>
		public delegate void TpuListBox_OnCursorChanged(int cursor);

		/// <summary>
		/// An entry of the list.
		/// </summary>
		public class TpuListBoxItem
		{
			/// <summary>Creates an item with a text.</summary>
			public TpuListBoxItem(string text) : this(text, null)
			{
			}

			/// <summary>Creates an item with a text and a value.</summary>
			public TpuListBoxItem(string text, object value)
			{
				Text = text;
				Value = value;
			}

			/// <summary>Text shown for the item.</summary>
			public string Text { get; set; }

			/// <summary>Value kept with the item.</summary>
			public object Value { get; set; }

			/// <summary>Returns Text.</summary>
			public override string ToString()
			{
				return Text;
			}
		}

		private int _cursor;

		/// <summary>Raised when the cursor moves to an item.</summary>
		public new event TpuListBox_OnCursorChanged OnCursorChanged;

		/// <summary>Raised by Enter or a click, with the cursor.</summary>
		public new event EventHandler<TpuListBox, int> OnEnter;

		/// <summary>The items of the list.</summary>
		public Collection<TpuListBoxItem> Items { get; } = new Collection<TpuListBoxItem>();

		/// <summary>
		/// Index of the selected item. Setting it shows the item's text and raises OnCursorChanged.
		/// </summary>
		public new int Cursor
		{
			get { return _cursor; }
			set
			{
				_cursor = value;
				TpuListBoxItem item = SelectedItem;
				if (item != null)
				{
					Text = item.Text;
					OnCursorChanged?.Invoke(value);
				}
				Invalidate();
			}
		}

		/// <summary>The item at the cursor, or null.</summary>
		public TpuListBoxItem SelectedItem
		{
			get { return _cursor >= 0 && _cursor < Items.Count ? Items[_cursor] : null; }
		}

		/// <summary>
		/// Text of the selected item; setting it selects the first item with that text.
		/// </summary>
		public string SelectedText
		{
			get { return SelectedItem?.Text; }
			set
			{
				for (int i = 0; value != null && i < Items.Count; i++)
				{
					if (Items[i].Text == value)
					{
						Cursor = i;
						return;
					}
				}
			}
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			try
			{
				base.OnKeyDown(e);
				if (e.KeyCode == Keys.Enter)
				{
					OnEnter?.Invoke(this, _cursor);
				}
				else if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
				{
					int next = _cursor + (e.KeyCode == Keys.Up ? -1 : 1);
					if (next >= 0 && next < Items.Count)
						Cursor = next;
				}
			}
			catch (Exception x)
			{
				Log.Exception(x);
			}
		}

		protected override void OnClick(EventArgs e)
		{
			try
			{
				base.OnClick(e);
				OnEnter?.Invoke(this, _cursor);
			}
			catch (Exception x)
			{
				Log.Exception(x);
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			TextRenderer.DrawText(e.Graphics, Text, Font, new Rectangle(3, 0, Width - 6, Height), TextColor,
				TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
			e.Graphics.DrawRectangle(Pens.Gray, 0, 0, Width - 1, Height - 1);
		}
	}
}
