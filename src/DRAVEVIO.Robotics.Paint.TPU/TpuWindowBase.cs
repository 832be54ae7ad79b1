using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.Paint.TPU
{
	/// <summary>
	/// Base of the TPU windows and popups: their life cycle, popups, messages and strings.
	/// </summary>
	public class TpuWindowBase : UserControl
	{
		private static Dictionary<string, string> _strings;
		private TpuWindowBase _owner;
		private Control _ownerFocus;

		/// <summary>
		/// The shortcut whose items are the window's commands.
		/// </summary>
		public TpuShortcutBar.TpuShortcut Menu { get; set; }

		/// <summary>
		/// Folder of the resource files, beside the program.
		/// </summary>
		public string ResourceFolder
		{
			get { return Path.Combine(Path.GetDirectoryName(new Uri(typeof(TpuWindowBase).Assembly.CodeBase).LocalPath), "Resources"); }
		}

		/// <summary>
		/// Text of a key in the strings file, or the key itself when the file lacks it.
		/// </summary>
		public string GetString(string key)
		{
			if (_strings == null)
			{
				Dictionary<string, string> strings = new Dictionary<string, string>();
				foreach (string line in File.ReadAllLines(Path.Combine(ResourceFolder, "Strings.txt")))
				{
					string[] fields = line.Split(new char[] { '\t' }, 2);
					if (fields.Length == 2)
					{
						strings[fields[0]] = fields[1];
					}
				}
				_strings = strings;
			}
			string text;
			return _strings.TryGetValue(key, out text) ? text : key;
		}

		/// <summary>
		/// Runs a command of the window's Menu.
		/// </summary>
		public virtual void OnTpuCommand(TpuShortcutBar.TpuShortcut sender)
		{
		}

		/// <summary>
		/// Starts a window that its host has shown.
		/// </summary>
		internal void TpuStart(object data)
		{
			TpuInitializeDataFinished(data);
			TpuActivate();
		}

		protected virtual void TpuInitializeDataFinished(object data)
		{
		}

		protected virtual void TpuActivate()
		{
		}

		protected virtual void TpuDeactivate()
		{
		}

		/// <summary>
		/// Runs when a popup that this window showed has finished.
		/// </summary>
		protected virtual void TpuPopupFinished(TpuPopupBase tpuPopup)
		{
		}

		/// <summary>
		/// Deactivates and closes the window; a popup goes back to the window that showed it.
		/// </summary>
		protected void TpuFinishWindow()
		{
			TpuDeactivate();
			TpuWindowBase owner = _owner;
			if (owner == null)
			{
				FindForm().Close();
				return;
			}
			_owner = null;
			owner.Controls.Remove(this);
			if (_ownerFocus != null)
			{
				_ownerFocus.Focus();
			}
			owner.TpuPopupFinished((TpuPopupBase)this);
		}

		/// <summary>
		/// Focuses the first control in tab order.
		/// </summary>
		protected void TpuFocusFirst()
		{
			SelectNextControl(null, true, true, true, false);
		}

		/// <summary>
		/// Shows a popup in front of the window, with the focus, and activates it.
		/// </summary>
		protected void TpuShowPopup(TpuPopupBase popup)
		{
			popup._owner = this;
			popup._ownerFocus = ActiveControl;
			popup.Location = new System.Drawing.Point((Width - popup.Width) / 2, (Height - popup.Height) / 2);
			Controls.Add(popup);
			popup.BringToFront();
			popup.TpuActivate();
			popup.TpuFocusFirst();
		}

		/// <summary>
		/// Shows the text of a waiting message on the message line.
		/// </summary>
		protected void TpuShowWaitingMessage(enumIndicatorText text)
		{
			ShowMessage(GetString(text.ToString()), false);
		}

		/// <summary>
		/// Shows a text on the message line, marked as the given type.
		/// </summary>
		protected void TpuShowMessage(string text, enumIndicatorType type)
		{
			ShowMessage(text, type == enumIndicatorType.WARNING);
		}

		/// <summary>
		/// Clears the message line.
		/// </summary>
		protected void TpuHideMessage()
		{
			ShowMessage(string.Empty, false);
		}

		private void ShowMessage(string text, bool warning)
		{
			TpuHostForm host = FindForm() as TpuHostForm;
			if (host != null)
			{
				host.ShowMessage(text, warning);
			}
		}
	}
}
