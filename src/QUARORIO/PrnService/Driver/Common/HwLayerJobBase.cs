using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;

namespace QUARORIO.PrnService.Driver.Common
{
	/// <summary>
	/// Base class for any Hw job related to printing layers
	/// It should accumulate common base methods that
	/// control state of the job.
	/// </summary>
	internal abstract class HwLayerJobBase : HwPrintJobBase, IHwLayerJob
	{
		protected IcpLayerJob _layerJob;
		private bool _lastLayer;

		public virtual void InitLayer( IcpLayerJob layerJob )
		{
			_layerJob = layerJob;
			_lastLayer = layerJob != null && layerJob.LastLayer;
		}

		public override void StartJob( IcpPrintJob job )
		{
			base.StartJob( job );
		}

		public bool LastLayer {
			get { return _lastLayer; }
		}

		/// <summary>
		/// Copies the layer's print mode and resolution into the first page only; without an
		/// initialized layer the job is left unchanged.
		/// </summary>
		public override void UpdateHwSettingsInJob( IcpPrintJob job )
		{
			if ( _layerJob == null ) {
				return;
			}
			var settingsOfLayer = _layerJob.HwCalisetSettings;
			job.HwSettings.HwPageSettings[0].HwCalisetSettings.Printmode = settingsOfLayer.Printmode;
			job.HwSettings.HwPageSettings[0].HwCalisetSettings.ProcessResolution = settingsOfLayer.ProcessResolution;
		}
	}
}
