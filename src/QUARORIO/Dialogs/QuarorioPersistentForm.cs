using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace QUARORIO.Dialogs
{
	/// <summary>
	/// Base form of the program's dialogs and windows: it keeps its placement (position, size and
	/// window state) for the running session, per form type, and takes it again when shown anew.
	/// </summary>
	public class QuarorioPersistentForm : Form
	{
		private static readonly Dictionary<string, Rectangle> s_bounds = new Dictionary<string, Rectangle>();
		private static readonly Dictionary<string, FormWindowState> s_states = new Dictionary<string, FormWindowState>();

		/// <summary>Placement used the first time the form is shown in a session (0: keep the designer's).</summary>
		public int FormWidth { get; set; }
		public int FormHeight { get; set; }
		public int LeftPos { get; set; }
		public int TopPos { get; set; }

		protected override void OnLoad(EventArgs e)
		{
			string key = GetType().FullName;
			lock (s_bounds)
			{
				Rectangle bounds;
				if (!s_bounds.ContainsKey(key))
				{
					if (FormWidth > 0 && FormHeight > 0)
						Size = new Size(FormWidth, FormHeight);
					if (StartPosition == FormStartPosition.Manual)
						Location = new Point(LeftPos, TopPos);
				}
				else if (s_bounds.TryGetValue(key, out bounds) && Screen.AllScreens.Length > 0)
				{
					foreach (Screen screen in Screen.AllScreens)
					{
						if (screen.WorkingArea.IntersectsWith(bounds))
						{
							StartPosition = FormStartPosition.Manual;
							Bounds = bounds;
							WindowState = s_states[key];
							break;
						}
					}
				}
			}
			base.OnLoad(e);
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			lock (s_bounds)
			{
				string key = GetType().FullName;
				s_bounds[key] = WindowState == FormWindowState.Normal ? Bounds : RestoreBounds;
				s_states[key] = WindowState == FormWindowState.Minimized ? FormWindowState.Normal : WindowState;
			}
			base.OnFormClosed(e);
		}
	}
}
