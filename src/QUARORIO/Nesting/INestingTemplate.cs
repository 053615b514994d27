/*
 * A nesting template is a workflow element that holds an INestingStrategy, together with
 * visibility, hold and job definition flags. Its progress, status, completion and
 * layout-requirement members have the same signatures as the strategy's.
 */
using QUARORIO.Types;
using QUARORIO.CP.Proxy;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Caching.Interfaces;

namespace QUARORIO.Nesting
{
	/// <summary>
	/// Takes no arguments, so a handler learns only that the template changed, not what changed.
	/// </summary>
	public delegate void NestingTemplateChangedCallback();

	/// <summary>
	/// Marks the interface as the NestingTemplate base for validation. Strategy additionally
	/// carries the Layout use case.
	/// </summary>
	[ValidationBase(Base = UpdateBase.NestingTemplate)]
	public interface INestingTemplate : IWorkflowElement
	{
		[ValidationUseCase(UseCase = UpdateUseCase.Layout)]
		INestingStrategy Strategy { get; set; }

		bool IsVisibleToClients { get; set; }
		bool HoldFinishedJob { get; set; }


		short GetProgress(INestingStrategyEnv env);
		string GetStatusMessage(INestingStrategyEnv env);
		bool IsComplete(INestingStrategyEnv env);
		IQuarorioResult GetLayoutRequirements(out string transformationXML);
		/// <summary>
		/// Unlike INestingStrategy.GetCopy, this takes no source argument.
		/// </summary>
		INestingTemplate GetCopy();

        bool IsJobLabelDefinitionUsed { get; set; }
        bool IsJobControlStripDefinitionUsed { get; set; }
        bool IsMeasurableAreaUsedForNestingInternalStrips { get; set; }
	}
}
