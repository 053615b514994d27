namespace QUARORIO.Controls.WorkflowView.Enums
{
	/// <summary>
	/// Determines how a cells text is to be drawn
	/// </summary>
	public enum CellDrawStringStyle
	{
		/// <summary>
		/// Draws the text alligned left with two pixels of padding left and right and one pixel 
		/// of padding top and bottom
		/// </summary>
		FirstColumn,
		/// <summary>
		/// Draws the text centred
		/// </summary>
		StandardColumn,
		/// <summary>
		/// Draws the text in standard column width but ignore selection and show all underlined
		/// </summary>
		ProofStandardLinkCell,
		/// <summary>
		/// This is the standard behaviour
		/// </summary>
		Default
	}
}
