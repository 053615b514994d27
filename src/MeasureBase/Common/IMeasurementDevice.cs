/*
 * Declares what a measurement device offers its caller: chart, template and filter settings,
 * connecting, measuring and cancelling, and events for status changes, progress and questions.
 */
using WinFormsEx;

namespace MeasureBase.Common
{
	/// <summary>
	/// Summary description for ImeasurementDevice.
	/// </summary>
	public interface IMeasurementDevice
	{
		bool		IsIdle();
		bool		IsCancelPossible();
		MultiChart	Chart { get; }
		string		DlgCaption { get; }
		string		TemplateFileName { get; }
		
		InstrumentFilter InstrumentFilter { get; }

		bool		UVCutFilterInUse { get; }
		bool		SetTemplate(string templateFileName);
		bool		MeasureChart();
		bool		IsChartOK();
		bool		Disconnect();
		bool		Connect();
		void		Cancel();
		event		ChangedStatusEventHandler StatusEventEvent;
		event		ProcessEventHandler ProcessEventEvent;
		event		ShowQuestionBox ShowQuestionBoxDelegateEvent;
	}

	/// <summary>
	/// Subscribers return a bool as their answer to the given message.
	/// </summary>
	public delegate bool ShowQuestionBox(string msg);
}
