/*
 * Form base class whose DlgResult reports m_DlgResult, which is No unless a derived dialog sets
 * it.
 */
using System.Windows.Forms;

namespace MeasureBase
{
	public class DialogBase : Form
	{
		protected DialogResult m_DlgResult = DialogResult.No;

		public DialogBase()
		{
		}
		public DialogResult DlgResult
		{
			get
			{
				return m_DlgResult;
			}
		}
	}
}
