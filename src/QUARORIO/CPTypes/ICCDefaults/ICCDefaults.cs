/*
 * Loads the ICC engine choice from the stored application setting at construction and exposes it
 * through a display-annotated property.
 */
using System;
using System.Windows.Forms.Design;
using System.Xml.Serialization;
using QUARORIO.CPTypes.Properties;
using QUARORIO.CPTypes.Types;
using QUARORIO.Tools.Attributes;

namespace QUARORIO.CPTypes.ICCDefaults
{
    public class ICCDefaults : IICCDefaults
    {
        #region Private Fields     
        private ICCEngine _iccEngine;

        #endregion

        #region Public Properties
            [QUARORIODisplay("ICC Engine", "ICC Defaults", "The ICC color management engine.",
             ResourceType = typeof(Resources), DisplayNameSearchValue = "IccEngine", CategoryNameSearchValue = "IccDefaults", 
             DisplayDescriptionSearchValue = "IccColorManagementEngine", ContainsDefaultValue = true)]
            [QUARORIOEnumGroup(new[]{ "ICC Defaults" }, Priority = 11)]
            public ICCEngine ICCEngine
            {
                get { return _iccEngine; }
                set
                {
                    // Stores the value without checks, so an integer cast to ICCEngine that names
                    // no member is kept as it is.
                    _iccEngine = value;
                }
            }
        
        #endregion
        
        #region Constructors
        public ICCDefaults()
        {
            // Without this call the property would return the enum's default value instead of the
            // stored setting.
            Init();
        }

        #endregion
        
        #region Private Methods
        private void Init()
        {
            string xxx = Settings.Default.ICCEngine;
            // Case-sensitive match: these two values are replaced by a fixed engine name before
            // parsing.
            if(xxx=="Logo" || xxx=="Windows")
            {
                xxx="GMGICC";
            }
            // The parse ignores case; a null setting or a name with no ICCEngine member throws, so
            // the constructor fails.
            object objICCEngine = Enum.Parse(typeof(ICCEngine),  xxx, true);
            _iccEngine = (ICCEngine)objICCEngine;
        }

        #endregion                    
    }
}
