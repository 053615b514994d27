/*
 * Base for migration processors. Subclasses implement DoProcess and DoPostProcess. SetStatus
 * traces each status and forwards it to the progress consumer only when one is set, so a missing
 * consumer is allowed.
 */
using DbSetup.Migration.Data;

namespace DbSetup.Migration.Processor
{
	public abstract class ProcessorBase<DataType> : EntityMigrationBase<DataType> where DataType : IConversionData
	{
		private IProgressConsumer _progressConsumer;

		public abstract bool DoProcess();
		public abstract bool DoPostProcess();

		#region Properties
		#region ProgressConsumer
		public IProgressConsumer ProgressConsumer
		{
			get { return _progressConsumer; }
			set { _progressConsumer = value; }
		}
		#endregion
		#endregion

		protected void SetStatus(string status)
		{
			Trace(status);
			if (_progressConsumer != null)
			{
				_progressConsumer.SetStatus(status);
			}
		}
	}
}
