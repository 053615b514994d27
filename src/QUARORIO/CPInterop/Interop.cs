// The program's access to its native engines (COM): the hotfolder engine, the label and strip
// frame sizer, the spot colour databases, the screen sets, the ICC processing and the CPU
// capabilities. Only the CPU capabilities are read for real; the other native engines are not
// present here and are plain stand-ins that report nothing found (the spot colour databases
// list their sets, the spot colour transfer copies the template only; see HFTools for the
// hotfolder engine). They live here rather than in stubs/ because they implement the
// program's own interop interfaces.
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Xml;
using QUARORIO.BasicTypes.Definitions;
using QUARORIO.CP.SpotColors;
using QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.CPInterop
{
    public class Interop : IInterop
    {
        private readonly IInteropLabelAndStrip _frameSizer = new FrameSizerEngine();
        private readonly IInteropSpotColor _spotColorDB = new SpotColorEngine();
        private readonly IInteropHFTools _hfTools = new HFTools();
        private readonly IInteropScreenSet _screenSet = new ScreenSetEngine();
        private readonly IGMGIccProcessingWrapper _iccProcessingWrapper = new IccProcessingEngine();
        private readonly IInteropCpuCapabilities _cpuCapabilities = new quarorio.CpuCapabilities();

        public IInteropLabelAndStrip FrameSizer
        {
            get { return _frameSizer; }
        }

        public IInteropSpotColor SpotColorDB
        {
            get { return _spotColorDB; }
        }

        public IInteropHFTools HFTools
        {
            get { return _hfTools; }
        }

        public IInteropScreenSet ScreenSet
        {
            get { return _screenSet; }
        }

        public IGMGIccProcessingWrapper QUARORIOIccProcessingWrapper
        {
            get { return _iccProcessingWrapper; }
        }

        public IInteropCpuCapabilities CpuCapabilities
        {
            get { return _cpuCapabilities; }
        }

        /// <summary>
        /// Stand-in for the native label and strip frame sizer: no sizes are computed.
        /// </summary>
        private class FrameSizerEngine : IInteropLabelAndStrip
        {
            public void GetParams(XmlDocument inXml, out string outXml)
            {
                outXml = string.Empty;
            }

            public Guid GetCOMCLSID()
            {
                return typeof(FrameSizerEngine).GUID;
            }
        }

        /// <summary>
        /// Stand-in for the native spot colour database engine: no sets or colours are found.
        /// </summary>
        private class SpotColorEngine : IInteropSpotColor
        {
            public string SearchColors(SpotAccessDescriptor context, string spotSetName)
            {
                return string.Empty;
            }

            public string GetSpotColor(SpotAccessDescriptor context, string spotSetName, string optionalGamutOrEvaluationConstraintsXml, string spotColorName)
            {
                return string.Empty;
            }

            /// <summary>
            /// The sets of a spot colour database (the spot colour editor's SQLite file): one a
            /// table, by name; SQLite's own tables (sqlite_*) are none.
            /// </summary>
            public void GetSpotSets(string pathDB, out List<string> spotColorSets)
            {
                spotColorSets = new List<string>();
                if (!File.Exists(pathDB))
                    return;
                using (var connection = new SQLiteConnection(new SQLiteConnectionStringBuilder { DataSource = pathDB }.ConnectionString))
                using (var command = new SQLiteCommand("SELECT name FROM sqlite_master WHERE type = 'table' AND name NOT GLOB 'sqlite_*' ORDER BY name", connection))
                {
                    connection.Open();
                    using (SQLiteDataReader reader = command.ExecuteReader())
                        while (reader.Read())
                            spotColorSets.Add(reader.GetString(0));
                }
            }

            public List<string> GetSpotSets(SpotAccessDescriptor context)
            {
                return new List<string>();
            }

            public List<ISpotSetItem> GetSpotSetsWithType(SpotAccessDescriptor context)
            {
                return new List<ISpotSetItem>();
            }

            public bool SetGradation(SpotAccessDescriptor context, string spotSetName, string spotColorName, string gradationFile)
            {
                return false;
            }

            public IInteropMeasureSpotColor GetSpotMeasure(string dbPath, string gamutfile, CMYK paperTint, bool ignorePaperTone)
            {
                return null;
            }

            public IInteropSpotColorTransfer CreateTransferInterop()
            {
                return new SpotColorTransferEngine();
            }
        }

        /// <summary>
        /// Stand-in for the native spot colour transfer: the destination database starts as a
        /// copy of the template; no spot colour can be copied into it without the engine.
        /// </summary>
        private class SpotColorTransferEngine : IInteropSpotColorTransfer
        {
            public IQuarorioResult Init(string templateSpotColorDB, string destinationSpotColorDB, string destinationSpotColorSet)
            {
                try
                {
                    File.Copy(templateSpotColorDB, destinationSpotColorDB, true);
                }
                catch (Exception e)
                {
                    return QuarorioResultFactory.GetCustomError(e.Message);
                }
                return QuarorioResultFactory.GetSuccess();
            }

            public IQuarorioResult Transfer(string sourceSpotColorDB, string sourceSpotColorSet, string sourceSpotColor, out string finalNameForTransferedSpotColor)
            {
                finalNameForTransferedSpotColor = string.Empty;
                return QuarorioResultFactory.GetError(QuarorioResultType.NotSupported);
            }

            public IQuarorioResult Cleanup()
            {
                return QuarorioResultFactory.GetSuccess();
            }

            public void Dispose()
            {
            }
        }

        /// <summary>
        /// Stand-in for the native screen set engine: the list of screen sets is empty.
        /// </summary>
        private class ScreenSetEngine : IInteropScreenSet
        {
            public void GetScreenSetList(string path, out string xmlList)
            {
                xmlList = string.Empty;
            }
        }

        /// <summary>
        /// Stand-in for the native ICC processing: keeps the profile, the properties and the
        /// rendering intent use it is given and hands them back.
        /// </summary>
        private class IccProcessingEngine : IGMGIccProcessingWrapper
        {
            private string _iccProfileFile = string.Empty;
            private string _iccPropertiesXml = string.Empty;
            private int _renderingIntentUse;

            public void Set(string iccProfileFile)
            {
                _iccProfileFile = iccProfileFile ?? string.Empty;
            }

            public void SetXml(string iccPropertiesXml)
            {
                _iccPropertiesXml = iccPropertiesXml ?? string.Empty;
            }

            public void GetXml(out string iccPropertiesXml)
            {
                iccPropertiesXml = _iccPropertiesXml;
            }

            public void SetRenderingIntentUse(int renderingIntentUse)
            {
                _renderingIntentUse = renderingIntentUse;
            }

            public void GetRenderingIntentUse(out int renderingIntentUse)
            {
                renderingIntentUse = _renderingIntentUse;
            }
        }
    }
}
