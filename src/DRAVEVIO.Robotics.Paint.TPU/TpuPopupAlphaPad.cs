using System;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Paint.Logging;

namespace DRAVEVIO.Robotics.Paint.TPU
{
	/// <summary>
	/// Popup to type a text, confirmed with OK or Enter and cancelled with Cancel or Escape.
	/// </summary>
	public class TpuPopupAlphaPad : TpuPopupBase
	{
		private static TpuPopupAlphaPad _instance;

		private readonly Label _title = new Label();
		private readonly TextBox _textBox = new TextBox();

		private TpuPopupAlphaPad()
		{
			Size = new Size(300, 100);
			_title.Bounds = new Rectangle(6, 6, 286, 20);
			_textBox.Name = "tbValue";
			_textBox.Bounds = new Rectangle(6, 30, 286, 24);
			_textBox.KeyPress += new KeyPressEventHandler(TextBox_KeyPress);
			_textBox.KeyDown += new KeyEventHandler(TextBox_KeyDown);
			Controls.Add(_title);
			Controls.Add(_textBox);
			AddButton("OK", 130, DialogResult.OK);
			AddButton("Cancel", 212, DialogResult.Cancel);
		}

		/// <summary>
		/// The one pad of the program.
		/// </summary>
		public static TpuPopupAlphaPad Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new TpuPopupAlphaPad();
				}
				return _instance;
			}
		}

		/// <summary>
		/// The text edited.
		/// </summary>
		public string Value
		{
			get { return _textBox.Text; }
			set { _textBox.Text = value; }
		}

		/// <summary>
		/// While false, only letters, digits and spaces can be typed.
		/// </summary>
		public bool SetSymbolsEnabled { get; set; }

		/// <summary>
		/// OK when confirmed, else Cancel.
		/// </summary>
		public DialogResult DialogResult { get; private set; }

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			_title.Text = Text;
		}

		protected override void TpuActivate()
		{
			base.TpuActivate();
			DialogResult = DialogResult.Cancel;
			_textBox.SelectAll();
		}

		private void AddButton(string name, int left, DialogResult result)
		{
			Button button = new Button();
			button.Name = name;
			button.Text = GetString(name);
			button.Bounds = new Rectangle(left, 62, 80, 28);
			button.Click += delegate { Finish(result); };
			Controls.Add(button);
		}

		private void TextBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			e.Handled = !SetSymbolsEnabled && !char.IsLetterOrDigit(e.KeyChar) && e.KeyChar != ' ' && !char.IsControl(e.KeyChar);
		}

		private void TextBox_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
			{
				Finish(DialogResult.OK);
			}
		}

		private void Finish(DialogResult result)
		{
			try
			{
				DialogResult = result;
				TpuFinishWindow();
			}
			catch (Exception x)
			{
				Log.Exception(x);
			}
		}
	}
}
