using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Paint.Logging;

namespace DRAVEVIO.Robotics.Paint.TPU.Controls
{
	/// <summary>
	/// Shows a Value that the user edits in place: a typed character replaces the one at the caret,
	/// and Enter takes the text when every validation entry accepts it.
	/// </summary>
	public class TpuSelector : TpuControl
	{
		private string _value = string.Empty;
		private char[] _edit = new char[0];
		private int _caret;
		private char[] _characters = new char[0];
		private readonly List<ValidationRegularExpression> _validationEntries = new List<ValidationRegularExpression>();

		/// <summary>
		/// Raised with the new Value when it is set, by Enter or in code.
		/// </summary>
		public event EventHandler<TpuSelector, string> ValueChanged;

		/// <summary>
		/// Characters that can be typed; the others in Value stay and are skipped.
		/// </summary>
		public char[] Characters
		{
			get { return _characters; }
			set { _characters = value; }
		}

		/// <summary>
		/// Entries that must all accept the text before Enter takes it.
		/// </summary>
		public List<ValidationRegularExpression> ValidationEntries
		{
			get { return _validationEntries; }
		}

		/// <summary>
		/// Value shown and edited.
		/// </summary>
		public string Value
		{
			get { return _value; }
			set
			{
				_value = value;
				ResetEdit();
				if (ValueChanged != null)
				{
					ValueChanged(this, value);
				}
			}
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
			if (_caret < _edit.Length && Array.IndexOf(_characters, e.KeyChar) >= 0)
			{
				_edit[_caret] = e.KeyChar;
				_caret = NextEditable(_caret + 1);
				Invalidate();
			}
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			try
			{
				base.OnKeyDown(e);
				if (e.KeyCode != Keys.Enter)
				{
					return;
				}
				string text = new string(_edit);
				foreach (ValidationRegularExpression entry in _validationEntries)
				{
					if (!entry.Accepts(text))
					{
						ResetEdit();
						return;
					}
				}
				Value = text;
			}
			catch (Exception x)
			{
				Log.Exception(x);
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.DrawRectangle(Pens.Gray, 0, 0, Width - 1, Height - 1);
			TextFormatFlags flags = TextFormatFlags.NoPadding | TextFormatFlags.VerticalCenter;
			int x = 4;
			for (int i = 0; i < _edit.Length; i++)
			{
				string character = _edit[i].ToString();
				Size size = TextRenderer.MeasureText(e.Graphics, character, Font, Size.Empty, flags);
				Rectangle cell = new Rectangle(x, 0, size.Width, Height);
				if (i == _caret && Focused)
				{
					e.Graphics.FillRectangle(SystemBrushes.Highlight, x, 4, size.Width, Height - 8);
					TextRenderer.DrawText(e.Graphics, character, Font, cell, SystemColors.HighlightText, flags);
				}
				else
				{
					TextRenderer.DrawText(e.Graphics, character, Font, cell, TextColor, flags);
				}
				x += size.Width;
			}
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			Invalidate();
		}

		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
			ResetEdit();
		}

		/// <summary>
		/// Shows Value again with the caret on its first editable character.
		/// </summary>
		private void ResetEdit()
		{
			_edit = (_value ?? string.Empty).ToCharArray();
			_caret = NextEditable(0);
			Invalidate();
		}

		private int NextEditable(int position)
		{
			while (position < _edit.Length && Array.IndexOf(_characters, _edit[position]) < 0)
			{
				position++;
			}
			return position;
		}
	}
}
