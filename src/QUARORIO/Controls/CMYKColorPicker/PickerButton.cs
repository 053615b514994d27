/*
 * Draws a button either as a combo-box drop-down arrow or as a push button marked with three dots,
 * using visual-style renderers when available and classic ControlPaint or the base painting
 * otherwise. Mouse handlers keep pressed and hot flags and invalidate, so OnPaint picks the
 * matching state on the next repaint.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace QUARORIO.Controls.CMYKColorPicker
{
	internal class PickerButton: Button
	{
		/// <summary>
		/// Set only by the left mouse button; read by OnPaint to choose the pressed state.
		/// </summary>
		private bool _buttonPressed;
		private bool _buttonHot;
		private bool _isDropDown;

		public PickerButton()
		{
		}

		public bool DropDown
		{
			get { return _isDropDown; }
			set
			{
				_isDropDown = value;
				Invalidate();
			}
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			// Invalidates the parent together with all of its child controls, not just this
			// button.
			Parent.Invalidate(true);
		}

		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
			Parent.Invalidate(true);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				_buttonPressed = true;
				Invalidate();
			}
			base.OnMouseDown(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (e.Button == MouseButtons.Left)
			{
				_buttonPressed = false;
				Invalidate();
			}
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter(e);
			_buttonHot = true;
			Invalidate();
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			_buttonHot = false;
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			Rectangle rect = ClientRectangle;

			int x;
			int y;

			if (_isDropDown)
			{
				if (VisualStyleRenderer.IsSupported)
				{
					ComboBoxState state = Enabled ?
						(_buttonPressed ? ComboBoxState.Pressed : (_buttonHot ? ComboBoxState.Hot : ComboBoxState.Normal)) :
						ComboBoxState.Disabled;
					ComboBoxRenderer.DrawDropDownButton(g, rect, state);
				}
				else
				{
					// The classic ButtonState has no hot value, so hovering changes nothing in
					// this path.
					ButtonState state = Enabled ? (_buttonPressed ? ButtonState.Pushed : ButtonState.Normal) : ButtonState.Inactive;
					ControlPaint.DrawComboButton(g, rect, state);
				}
			}
			else
			{
				if (VisualStyleRenderer.IsSupported)
				{
					ButtonRenderer.DrawParentBackground(g, rect, this);
					PushButtonState state = Enabled ?
						(_buttonPressed ? PushButtonState.Pressed :
						(_buttonHot ? PushButtonState.Hot : PushButtonState.Normal)) :
						PushButtonState.Disabled;
					ButtonRenderer.DrawButton(g, rect, state);
				}
				else
				{
					base.OnPaint(e);
				}

				// Three 1 by 2 pixel dots 4 pixels apart around the middle; for a 20 pixel wide
				// button they sit at x 6, 10 and 14, on the rows 5 and 4 above the bottom.
				x = rect.Left + rect.Width / 2 - 4;
				y = rect.Bottom - 5;

				using (Brush brush = new SolidBrush(Enabled ? SystemColors.ControlText : SystemColors.GrayText))
				{
					g.FillRectangle(brush, x, y, 1, 2);
					g.FillRectangle(brush, x + 4, y, 1, 2);
					g.FillRectangle(brush, x + 8, y, 1, 2);
				}
			}
		}

		protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
		{
			base.SetBoundsCore(x, y, width, height, specified);
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.ResumeLayout(false);
		}
	}
}
