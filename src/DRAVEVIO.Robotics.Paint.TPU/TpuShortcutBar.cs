using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Paint.Logging;

namespace DRAVEVIO.Robotics.Paint.TPU
{
	/// <summary>
	/// Bar with a button for each item of a window's Menu; a click passes the item to the window.
	/// </summary>
	public class TpuShortcutBar : FlowLayoutPanel
	{
		private TpuWindowBase _window;

		/// <summary>
		/// The window whose commands the bar shows.
		/// </summary>
		public TpuWindowBase Window
		{
			get { return _window; }
			set
			{
				_window = value;
				Controls.Clear();
				foreach (TpuShortcut item in value.Menu.Items)
				{
					Button button = new Button();
					button.Name = item.ID;
					button.Text = value.GetString(item.ID);
					button.Size = new Size(74, 28);
					button.Enabled = item.Enabled;
					button.Tag = item;
					button.Click += new EventHandler(Button_Click);
					item.Button = button;
					Controls.Add(button);
				}
			}
		}

		private void Button_Click(object sender, EventArgs e)
		{
			try
			{
				// A window that its accessibility handlers disabled gets no command.
				if (_window.Enabled)
				{
					_window.OnTpuCommand((TpuShortcut)((Button)sender).Tag);
				}
			}
			catch (Exception x)
			{
				Log.Exception(x);
			}
		}

		/// <summary>
		/// A command, or a menu whose items are commands.
		/// </summary>
		public class TpuShortcut
		{
			private readonly List<TpuShortcut> _items;
			private bool _enabled = true;

			/// <summary>
			/// The button that shows this item, once a bar shows it.
			/// </summary>
			internal Button Button;

			public TpuShortcut(string id, params TpuShortcut[] items)
			{
				ID = id;
				_items = new List<TpuShortcut>(items);
			}

			/// <summary>
			/// Identifier of the command, also the key of its caption.
			/// </summary>
			public string ID { get; private set; }

			/// <summary>
			/// The items of a menu.
			/// </summary>
			public List<TpuShortcut> Items
			{
				get { return _items; }
			}

			/// <summary>
			/// Whether the command can be used; its button follows.
			/// </summary>
			public bool Enabled
			{
				get { return _enabled; }
				set
				{
					_enabled = value;
					if (Button != null)
					{
						Button.Enabled = value;
					}
				}
			}

			/// <summary>
			/// The item with that ID, or null.
			/// </summary>
			public TpuShortcut GetItem(string id)
			{
				return _items.Find(delegate(TpuShortcut item) { return item.ID == id; });
			}
		}
	}
}
