using BasicTools.Logging;
using System;

namespace QUARORIO.CPTypes.Common
{
    /// <summary>
    /// Template method for installer implementation
    /// </summary>
    public abstract class InstallerBaseTemplate
    {
        #region Private Methods
        /// <summary>
        /// Install steps
        /// </summary>
        protected abstract void Install();
        /// <summary>
        /// Commit steps
        /// </summary>
        protected abstract void Commit();
        /// <summary>
        /// In case anything goes wrong during install, rollback steps
        /// </summary>
        protected abstract void Rollback();
        /// <summary>
        /// Uninstalling from the system steps
        /// </summary>
        protected abstract void Uninstall();

        #endregion

        #region Public Methods
        /// <summary>
        /// Runs Install then Commit as one unit. An exception from either is logged, Rollback is
        /// attempted and false is returned. Rollback must therefore cope with Install having
        /// stopped part way, or with Commit never having run.
        /// </summary>
        public virtual bool RunInstall()
        {
            try
            {
                //basically, call the entire installation process here
                this.Install();
                this.Commit();
            }
            catch (global::System.Exception ex)
            {
                //Something went wrong, log it now
                Logging.LogException(ex);
                //airbags deployed
                try
                {
                    // A failure inside Rollback is logged and swallowed; the caller still only
                    // sees false.
                    Rollback();
                }
                catch (global::System.Exception exRB)
                {
                    Logging.LogException(exRB);
                    //that could be serious, but nothing we can do here
                }
                return false;
            }
            return true;
        }
        /// <summary>
        /// Uninstall has no rollback step; an exception is logged and reported as false.
        /// </summary>
        public virtual bool RunUninstall()
        {
            try
            {
                //basically, call the entire uninstallation process here
                this.Uninstall();
            }
            catch (global::System.Exception ex)
            {
                //Something went wrong, log it now
                Logging.LogException(ex);
                return false;
            }
            return true;
        }

        #endregion
    }
}
