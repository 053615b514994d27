/*
 * Coordinates two modules that load in the background, the database connection and the product and
 * license information, and then launches the executable at a given path. Callers start both loads
 * with LoadOrStartModuls, then poll ModulesLoading, ModulesLoaded or GetCurrentLoadingModule until
 * loading ends. Start must come after the database module has loaded, because the version check
 * reads through that module's loader. When the check fails, Start throws before any process is
 * created.
 */
namespace quarorio
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using quarorio.Modules;
    using global::BasicTools.Logging;
    using QUARORIO;
    using QUARORIO.CP.Tools;
    using QUARORIO.Db;
    using QUARORIO.Localized.Resources;
    using quarorio.Properties;

    using QUARORIO.CPTypes;

    using BasicTools.Version;

    internal class BraraNexProofApplication
    {
        //Adding command line options
        public const string APP_NAME = "colorProof.exe";
        private const string COLORPROOF_APP_STARTUP_PARAM = "[42]";
        private const string COLORPROOF_APP_ProductID_PARAM = "[P]";

        private GMGDBConnect _GMGDBConnect;

        private readonly QUARORIOProductInfo _QUARORIOInflib = new QUARORIOProductInfo();

        /// <summary>
        /// Holds both modules in a fixed order, database first, which decides the module
        /// GetCurrentLoadingModule reports while both are still loading.
        /// </summary>
        private readonly List<IGMGModule> _moduleList = new List<IGMGModule>();

        #region Public Properties

        internal GMGDBConnect GMGDBConnect => _GMGDBConnect;

        internal QUARORIOProductInfo QUARORIOInflib => _QUARORIOInflib;

        public bool ModulesLoaded => _GMGDBConnect.IsLoaded && _QUARORIOInflib.IsLoaded;

        public bool ModulesLoading => _GMGDBConnect.IsLoading || _QUARORIOInflib.IsLoading;

        #endregion

        public BraraNexProofApplication()
        {
            _GMGDBConnect = new GMGDBConnect();
            _moduleList.Add(_GMGDBConnect);
            _moduleList.Add(_QUARORIOInflib);
        }

        #region Public Methods

        /// <summary>
        /// Returns the first module in list order whose load is still running. Returns null once
        /// neither is loading, or before LoadOrStartModuls was ever called.
        /// </summary>
        public IGMGModule GetCurrentLoadingModule()
        {
            foreach (var module in _moduleList)
            {
                if (module.IsLoading) return module;
            }

            return null;
        }

        /// <summary>
        /// Starts both loads without waiting for them; they run concurrently, and their completion
        /// is seen only through the status properties.
        /// </summary>
        public void LoadOrStartModuls()
        {
            _GMGDBConnect.LoadAsync();
            _QUARORIOInflib.LoadAsync();
        }

        //adding command line options

        /// <summary>
        /// start the application
        /// </summary>
        /// <param name="applicationPath">the path where the application is installed</param>
        /// <param name="productId">the product id of the license</param>
        /// <exception cref="Exception">thrown when the database version is not compatible</exception>
        public void Start(string applicationPath, int productId)
        {
            CheckDatabaseVersion(applicationPath);

            ProcessStartInfo startinf = new ProcessStartInfo(applicationPath);

            startinf.UseShellExecute = false; //to start the app in same WorkingDir
            // Joins the two marker constants with a space and appends the product id directly to
            // the second; for productId 5 this gives "[42] [P]5".
            startinf.Arguments = COLORPROOF_APP_STARTUP_PARAM + " " + COLORPROOF_APP_ProductID_PARAM + productId.ToString();

            var process = new Process();
            process.StartInfo = startinf;
            process.Start();
        }

        #endregion

        #region Private medthods

        #region Version handling

        /// <summary>
        /// Throws the localized not-compatible exception whenever compatibility is not confirmed.
        /// An incompatible version ends in that throw, and so does any failure while reading the
        /// version, such as a loader that is still null because the database module has not loaded.
        /// Such failures are logged first, and the flag stays false.
        /// </summary>
        private void CheckDatabaseVersion(string applicationPath)
        {
            bool isComaptible = false;

            try
            {
                System.Version fileVersion = this.GMGDBConnect.IDBConnectLoader.ReadCpVersion();
                isComaptible = new VersionReader().IsDatabaseValid(fileVersion);

                if (!isComaptible)
                {
                    Logging.LogMessage(Resources.ColorProofStartup_DatabaseVersionNotCompatible + " colorProofVersion is '" + fileVersion.ToString() + "' and database version is '" + fileVersion.ToString() + "'.");
                }
            }
            catch (Exception exc)
            {
                Logging.Log(exc);
            }

            if (!isComaptible)
            {
                throw new Exception(Resources.ColorProofStartup_DatabaseVersionNotCompatible);
            }
        }

        #endregion

        #endregion
    }
}
