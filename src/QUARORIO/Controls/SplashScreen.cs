using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace QUARORIO.Controls
{
    /// <summary>
    /// Start screen of the program: the product picture with the copyright line, shown on a thread
    /// of its own while the program starts, and closed by <see cref="CloseForm"/>.
    /// </summary>
    public class SplashScreen : Form
    {
        #region Static members

        private static readonly object s_lock = new object();
        private static SplashScreen s_form;
        private static Thread s_thread;
        private static bool s_closeRequested;
        private static Image s_bitmap;
        private static string s_copyright = string.Empty;

        #endregion

        #region Static methods

        /// <summary>
        /// Sets the picture shown; call before <see cref="ShowSplashScreen"/>.
        /// </summary>
        public static void SetBitmap(Image bitmap)
        {
            s_bitmap = bitmap;
        }

        /// <summary>
        /// Sets the copyright line shown; call before <see cref="ShowSplashScreen"/>.
        /// </summary>
        public static void SetCopyrightString(string copyright)
        {
            s_copyright = copyright ?? string.Empty;
        }

        /// <summary>
        /// Shows the start screen on a thread of its own; does nothing while it is shown already.
        /// </summary>
        public static void ShowSplashScreen()
        {
            lock (s_lock)
            {
                if (s_thread != null)
                    return;

                s_closeRequested = false;
                s_thread = new Thread(RunForm);
                s_thread.Name = "SplashScreen";
                s_thread.IsBackground = true;
                s_thread.SetApartmentState(ApartmentState.STA);
                s_thread.Start();
            }
        }

        /// <summary>
        /// Closes the start screen; may be called from any thread and more than once.
        /// </summary>
        public static void CloseForm()
        {
            SplashScreen form;
            lock (s_lock)
            {
                s_closeRequested = true;
                form = s_form;
                s_form = null;
                s_thread = null;
            }

            if (form != null && form.IsHandleCreated && !form.IsDisposed)
            {
                try
                {
                    form.BeginInvoke(new MethodInvoker(form.Close));
                }
                catch (InvalidOperationException)
                {
                    // The window was destroyed meanwhile; it is closed already.
                }
            }
        }

        private static void RunForm()
        {
            SplashScreen form = new SplashScreen();
            lock (s_lock)
            {
                if (s_closeRequested)
                {
                    form.Dispose();
                    return;
                }
                s_form = form;
            }
            Application.Run(form);
        }

        #endregion

        #region Instance

        /// <summary>
        /// Initializes a new instance of the <see cref="SplashScreen"/> class.
        /// </summary>
        private SplashScreen()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            TopMost = true;
            BackColor = Color.White;
            DoubleBuffered = true;
            ClientSize = s_bitmap != null ? s_bitmap.Size : new Size(480, 300);
        }

        /// <summary>
        /// A close requested while the window was being created is carried out once it is shown.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            bool close;
            lock (s_lock)
                close = s_closeRequested;
            if (close)
                Close();
        }

        /// <summary>
        /// Draws the picture and the copyright line.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (s_bitmap != null)
                e.Graphics.DrawImage(s_bitmap, new Rectangle(Point.Empty, ClientSize));

            if (!string.IsNullOrEmpty(s_copyright))
            {
                Rectangle textBounds = new Rectangle(10, ClientSize.Height - 24, ClientSize.Width - 20, 20);
                TextRenderer.DrawText(e.Graphics, s_copyright, Font, textBounds, Color.Gray,
                    TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
            }
        }

        #endregion
    }
}
