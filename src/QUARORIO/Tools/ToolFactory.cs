/*
 * Builds color-processing helpers from a database handle. The constructor creates one color
 * conversion policy up front, and the ColorConversionPolicy property returns that same instance.
 * CreateColorConversionPolicy makes a new policy on every call, from whatever database is passed.
 * Each screen info calculator is built fresh from the given system, image ID, image, job and tree
 * XML.
 */
using System;
using System.Windows;
using System.Security.Permissions;

using QUARORIO.CP.Asynchronous;



using QUARORIO.Controller;

using QUARORIO.CPTypes.ColorProcessing;



using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Db;

namespace QUARORIO.Tools
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class ToolFactory : IColorProcessingFactory
    {
        private ICPDatabase _system;
        private IColorConversionPolicy _colorConversionPolicy;

        public ToolFactory(ICPDatabase system)
        {
            _system = system;
            _colorConversionPolicy = CreateColorConversionPolicy(system);
        }

        #region public properties
        public IColorConversionPolicy ColorConversionPolicy
        {
            get { return _colorConversionPolicy; }
        }
        #endregion

        #region IFactory Members
        public IScreenInfoCalculator CreateScreenInfoCalculatorInstance(ICPSystem cpSystem, Guid imageID, IImage image, IJob job, string imageTreeXml)
        {
            return new ScreenInfoCalculator(cpSystem, imageID, image, job, imageTreeXml);
        }

        public IColorConversionPolicy CreateColorConversionPolicy(ICPDatabase db)
        {
            return new ColorConversionPolicy(db);
        }
        #endregion
    }
}
