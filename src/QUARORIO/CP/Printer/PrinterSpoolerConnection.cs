/*
 * Holds the settings of a printer connection that goes through an installed system print queue:
 * the queue name, a default ICC profile and an optional custom ICC profile path. Setting Spooler
 * looks up the profiles associated with that queue and takes the first one as DefaultICC. Setting
 * DefaultICC to anything other than the custom marker empties CustomICC, so one assignment can
 * cascade through all three properties, and each raises ConnectionChanged when its value really
 * changes. GetSpoolers and GetProfiles build the choice lists named by the SourceName of the queue
 * and profile properties, and Validate only checks that a queue name is set. Setting
 * SpoolerPropertiesEdit raises SpoolerDocumentPropertiesEditInvoked instead of storing a value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using QUARORIO.Tools.XML;
using QUARORIO.Tools.Attributes;
using System.Drawing.Printing;
using System.Reflection;
using System.IO;
using System.Diagnostics;

namespace QUARORIO.CP.Printer
{
    [QUARORIOXmlSerializable("Spooler")]
    public class PrinterSpoolerConnection : IPrinterSpoolerConnection
    {
        #region members

        /// <summary>
        /// Used both as the display label of Spooler and as the result of ToString, so the label
        /// and the string form always match.
        /// </summary>
        private const string SPOOLER_STR = "Spooler";

        #endregion

        #region IPrinterConnection Members

        /// <summary>
        /// Raised by the Spooler, DefaultICC and CustomICC setters after a real change to a
        /// non-null value. Clearing any of them with null changes the field but raises nothing.
        /// </summary>
        public event EventHandler<EventArgs> ConnectionChanged;

        /// <summary>
        /// Property to get the connection type.
        /// </summary>
        /// <returns>Specifies the type of connection we support
        /// with defference printers.</returns>
        public ConnectionType ConnectType
        {
            get
            {
                return ConnectionType.Spooler;
            }
        }

        /// <summary>
        /// Never null, because null assignments are stored as an empty string, which Validate
        /// treats as unset.
        /// </summary>
        private String _spooler = "";
        /// <summary>
        /// Replaced by a new collection on every GetSpoolers call; the previous list is dropped.
        /// </summary>
        private QUARORIOPropertyItemCollection _spoolers;

        /// <summary>
        /// SourceName matches GetSpoolers below, which supplies the installed queue names as the
        /// choices for this property.
        /// </summary>
        [QUARORIODisplayAttribute(SPOOLER_STR, "Connection", "Name of the printer spooler.",
              SourceName = "GetSpoolers",
              ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources), 
              DisplayNameSearchValue = "Spooler", 
              CategoryNameSearchValue = "Connection", 
              DisplayDescriptionSearchValue = "NameOfSpooler", 
              Priority = 9)]
        [QUARORIOEnumGroupAttribute("Connection")]
        [QUARORIOXmlSerializeProperty(NodeName = "Device")]
        public string Spooler 
        {
            get { return _spooler; }
            set
            {
                // Assigning the current value again does nothing: there is no profile lookup and
                // no event.
                if (_spooler != value)
                {
                    if (value != null)
                    {
                        _spooler = value;

                        // This goes through the DefaultICC setter, which may in turn empty
                        // CustomICC, so one Spooler change can raise ConnectionChanged up to three
                        // times: from CustomICC, from DefaultICC, and finally from Spooler below.
                        List<string> profiles = Win32Gdi.GetProfilesForPrinter(_spooler);

                        // Example: a queue whose profiles are [a.icc, b.icc] gets a.icc as
                        // default, and a queue with no profiles gets the custom marker from the
                        // resources.
                        if (profiles.Count > 0)
                        {
                            DefaultICC = profiles[0];
                        }
                        else
                        {
                            // Choosing the custom marker leaves any existing CustomICC path in
                            // place.
                            DefaultICC = CPTypes.Properties.Resources.QuarorioResultType_Custom;
                        }
                        if(ConnectionChanged != null)
                        {
                            ConnectionChanged(this, new EventArgs());
                        }
                    }
                    else
                    {
                        // Null resets the name to empty without a profile lookup or an event, and
                        // DefaultICC keeps its previous value.
                        _spooler = "";
                    }
                }
            }
        }

        /// <summary>
        /// Holds either one of the full profile paths offered by GetProfiles or the custom marker
        /// string from the resources.
        /// </summary>
        private string _defaultICC = "";
        [QUARORIODisplayAttribute("Default ICC", "Connection", "Path of the default ICC profile.", 
            SourceName = "GetProfiles", Priority = 1, 
            ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources), 
            DisplayNameSearchValue="DefaultICC", 
            CategoryNameSearchValue="Connection", 
            DisplayDescriptionSearchValue="DefaultICCDesc")]
        [QUARORIOEnumGroup("Connection_ImpositionProofer")]
        [QUARORIOXmlSerializeProperty(NodeName = "DefaultICC")]
        public string DefaultICC
        {
            get { return _defaultICC; }
            set 
            {
                if (_defaultICC != value)
                {
                    if (value != null)
                    {
                        _defaultICC = value;

                        // Only the custom marker keeps CustomICC. Any real profile empties it, and
                        // if it held a path that raises ConnectionChanged through the CustomICC
                        // setter before the event below.
                        if(_defaultICC!= CPTypes.Properties.Resources.QuarorioResultType_Custom)
                        {
                            CustomICC = String.Empty;    
                        }
                        if (ConnectionChanged != null)
                        {
                            ConnectionChanged(this, new EventArgs());
                        }
                    }
                    else
                    {
                        // Null becomes empty without touching CustomICC or raising
                        // ConnectionChanged.
                        _defaultICC = "";
                    } 
                }
            }
        }

        /// <summary>
        /// Path picked through a file dialog filtered to .icc and .icm files. It is emptied
        /// whenever DefaultICC is set to anything other than the custom marker.
        /// </summary>
        private string _customICC = "";
        [Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
        [QUARORIODisplayAttribute("Custom ICC", "Connection", "Path of the custom ICC profile.", Priority=0,
          ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources),
          DisplayNameSearchValue = "CustomICC",
          CategoryNameSearchValue = "Connection",
          DisplayDescriptionSearchValue = "CustomICCDesc", 
          FileFilter = "ICC profile|*.icc;*.icm")]
        [QUARORIOEnumGroup("Connection_ImpositionProofer_CustomICC")]
        [QUARORIOXmlSerializeProperty(NodeName = "CustomICC")]
        public string CustomICC
        {
            get { return _customICC; }
            set 
            {
                if (_customICC != value)
                {
                    if (value != null)
                    {
                        _customICC = value;

                        if (ConnectionChanged != null)
                        {
                            ConnectionChanged(this, new EventArgs());
                        }
                    }
                    else
                    {
                        // Null becomes empty without raising ConnectionChanged.
                        _customICC = "";
                    } 
                }
            }
        }

        [QUARORIODisplayAttribute("Properties", "Connection", "Click the \"Edit\" button to manage spooler Properties.",
           ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources),
           DisplayNameSearchValue = "Properties",
           CategoryNameSearchValue = "Connection",
           DisplayDescriptionSearchValue = "PrinterSpoolerConnection_SpoolerProperties",
           Priority = 8)]
        [QUARORIOViewAttribute("QuarorioCustomButtonViewControl", true, 150, "Name=SpoolerPropertiesEdit, IndentFromLeft=10, Text=Edit",
        typeof(QUARORIO.CPTypes.Properties.Resources), "PrinterSpoolerConnection_EditBtn_Text", "PrinterSpoolerConnection_EditBtn_Text")]
        [QUARORIOEnumGroupAttribute("Connection_ImpositionProofer")]
        public string SpoolerPropertiesEdit
        {
            //Quick Hack to enable Edit button since GMGUIBuilder do not invoke setter for button type Edits. 
            get
            {
                // Nothing is stored, so this getter always reports an empty value.
                return string.Empty; 
            }
            set
            {
                // Any assigned value, null included, only triggers the event; the value itself is
                // discarded.
                OnSpoolerDocumentPropertiesEditInvoked(new EventArgs());
            }
           
        }

        #endregion

        #region functions

        #region IPrinterSpoolerConnection Members

        /// <summary>
        /// Lists each installed printer name as both display text and value. If enumerating the
        /// printers throws, the error is traced and the method returns whatever was added before
        /// the failure, which may be nothing, so callers get a list rather than an exception.
        /// </summary>
        public QUARORIOPropertyItemCollection GetSpoolers(object target, PropertyInfo property)
        {
            _spoolers = new QUARORIOPropertyItemCollection();
              
            try
            {
                foreach (string item in PrinterSettings.InstalledPrinters)
                {
                    _spoolers.Add(item, item);
                }
            }
            catch(Exception ex)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", GetType().ToString(), "GetSpoolers", "Spooler list can't be loaded (e.g. service is not started). " + "Inner message: " +ex.Message));
            }

            return _spoolers;
        }

        private QUARORIOPropertyItemCollection _profiles;

        /// <summary>
        /// Lists the profiles of the currently stored queue, showing each by file name with the
        /// full path as its value. Example: a path ending in x.icc is shown as x.icc. The custom
        /// marker entry is appended last only when the lookup succeeds; if the lookup throws, the
        /// error is traced and the partial list is returned without it.
        /// </summary>
        public QUARORIOPropertyItemCollection GetProfiles(object target, PropertyInfo property)
        {
            _profiles = new QUARORIOPropertyItemCollection();
            try
            {
                foreach (string strProf in Win32Gdi.GetProfilesForPrinter(_spooler))
                {
                    _profiles.Add(Path.GetFileName(strProf), strProf);
                }
                _profiles.Add(CPTypes.Properties.Resources.QuarorioResultType_Custom, CPTypes.Properties.Resources.QuarorioResultType_Custom);
            }
            catch (Exception ex)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", GetType().ToString(), "GetProfiles", "Profiles list can't be loaded. " + "Inner message: " + ex.Message));
            }
            return _profiles;
        }

        public bool Validate()
        {
            // Null assignments are stored as empty, so this check catches both a queue never set
            // and one cleared with null. The profile fields are not checked.
            if (Spooler == "")
            {
                return false;
            }
            return true;
        }

        #endregion

        #region IBase Members

        /// <summary>
        /// Returns the fixed label, not the queue name; GetDescription adds the name.
        /// </summary>
        public override string ToString()
        {
            return SPOOLER_STR;
        }

        public string GetDescription()
        {
            // Joins the fixed label and the current queue name through a format string taken from
            // the resources.
            return (string.Format(CPTypes.Properties.Resources.ItemValueFormat, ToString(), _spooler));
        }

        #endregion

        #region Events

        
        /// <summary>
        /// Raised only by the SpoolerPropertiesEdit setter.
        /// </summary>
        public event EventHandler<EventArgs> SpoolerDocumentPropertiesEditInvoked;
        private void OnSpoolerDocumentPropertiesEditInvoked(EventArgs eventArgs)
        {
            if (SpoolerDocumentPropertiesEditInvoked != null)
            {
                // Invoke the event
                SpoolerDocumentPropertiesEditInvoked(this, eventArgs);
            }
        }
        #endregion

        #endregion
    }
}
