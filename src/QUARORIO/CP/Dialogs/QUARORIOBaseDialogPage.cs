using System.ComponentModel;
using System.Windows.Forms;
using QUARORIO.Controls;
using QUARORIO.CP.GUIElements;
using QUARORIO.BasicTypes.Definitions;

namespace QUARORIO.CP.Dialogs
{
	/// <summary>
	/// Base class for dialog pages
	/// </summary>
	public class QUARORIOBaseDialogPage : QUARORIOTabPage
	{
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Null when the page was built with the default constructor.
		/// </summary>
		private QUARORIOBaseDialog _parent;

		/// <summary>
		/// Gets the controling of the parent dialog
		/// </summary>
		public GUIControling Controling
		{
			get
			{
				// Pages made without a parent dialog have no controling, so callers must accept
				// null here.
				if(_parent == null)
					return null;
				else
					return ((QUARORIOBaseDialog)_parent).Controling;
			}
		}

		/// <summary>
		/// Gets the parent dialog
		/// </summary>
		public QUARORIOBaseDialog ParentDialog
		{
			get { return _parent; }
		}

		/// <summary>
		/// Default constructor
		/// </summary>
		public QUARORIOBaseDialogPage()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="parent">Parent dialog</param>
		public QUARORIOBaseDialogPage(QUARORIOBaseDialog parent)
		{
			// The parent is stored before the designer code runs, so it is already set for
			// anything done during initialisation.
			_parent				=	parent;
			InitializeComponent();
		}

		/// <summary>
		/// Free all used objects
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QUARORIOBaseDialogPage));
			this.SuspendLayout();
			//
			// QUARORIOBaseDialogPage
			//
			resources.ApplyResources(this, "$this");
			this.Name = "QUARORIOBaseDialogPage";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Updates all objects from the database
		/// </summary>
		public virtual void DbUpdate()
		{
		}

		/// <summary>
		/// Cleans up loaded objects e.g. set pointers to null
		/// </summary>
		public virtual void CleanUp()
		{
		}

		/// <summary>
		/// Initializes the form with the right data
		/// </summary>
		public virtual void RefreshFormData()
		{
		}

		/// <summary>
		/// Updates the internal data with the values in the form
		/// </summary>
		public virtual void UpdateData()
		{
		}

		/// <summary>
		/// Changes the parameters of the dialog. In most cases this means
		/// that the dialog must be reinitialized with new internal data
		/// from this new paraemters.
		/// </summary>
		/// <param name="newParams">The new dialog params</param>
		public virtual void ChangeParams(ParamsBase newParams)
		{
		}

		/// <summary>
		/// Use this function to check the tag and enable/disable the button status if necessary.
		/// </summary>
		public virtual void CheckTag()
		{
		}

		/// <summary>
		/// Locking disables the page, and Windows Forms then disables every child control with it.
		/// Unlocking enables them all again. Overrides that skip the base call must handle this
		/// themselves.
		/// </summary>
		public virtual void SetLock(bool pageLock)
		{
			this.Enabled = !pageLock;
		}
	}
}
