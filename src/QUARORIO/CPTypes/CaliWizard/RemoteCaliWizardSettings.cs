/*
 * Holds the remote calibration wizard switch and port, loading both on construction and writing
 * them to the database through SaveAll or Save. Values move between three stores: the database
 * category RemoteCaliWizardSettings via ReadDbInfo and WriteDbInfo, the in-memory fields exposed
 * as properties, and an XML node tree. SetXmlNode writes the current fields under a
 * RemoteCaliWizardSettings child, and Validate checks such a child. Restore reads from a
 * Diverse/RemoteCaliWizardSettings path and then saves to the database. Property setters only
 * change memory until a save is called.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Xml;

using QUARORIO.Db;
using QUARORIO.Tools.Attributes;

namespace QUARORIO.CPTypes.CaliWizard
{
   /// <summary>
   /// The fixed GUID gives the class a stable COM identity through System.Runtime.InteropServices.
   /// </summary>
   [Guid("961CE104-9B67-4C0F-911E-FD2412CCBCAC")]
   public class RemoteCaliWizardSettings : IRemoteCaliWizardSettings
   {
      /// <summary>
      /// name of the database category
      /// </summary>
      public const string RCWSETTINGSGROUP = "RemoteCaliWizardSettings";
      /// <summary>
      /// Display name of Remote Caliwizard Settings group (UI)
      /// </summary>
      public const string RCWSETTINGSGROUPNAME = "Remote Caliwizard Settings";
      /// <summary>
      /// The database object
      /// </summary>
      IDbCommon _dbCommon;

      /// <summary>
      /// Is remote caliwizard support enabled ?
      /// </summary>
      private bool _enableRemoteCaliwizardSupport;
      /// <summary>
      /// Port for Remote Caliwizard
      /// </summary>
      private int _remoteCaliWizardPort = 8110;

      /// <summary>
      /// Both settings are read here, so the database object must be ready before construction; a
      /// null dbCommon makes each read throw inside the try, so both fall back to their defaults.
      /// </summary>
      public RemoteCaliWizardSettings(IDbCommon dbCommon)
      {
         _dbCommon = dbCommon;
         Init();
      }

      private void Init()
      {
         _enableRemoteCaliwizardSupport = this.InitBool("EnableRemoteCaliwizardSupport", false);
         _remoteCaliWizardPort = this.InitInt("RemoteCaliWizardPort", 8110);
      }

      /// <summary>
      /// Picks the value in this order: a database entry that bool.TryParse accepts (for example
      /// "True" or "false"), then an application setting of the same name if it holds a bool, and
      /// otherwise defaultValue. A database entry like "yes" is traced and skipped in favour of the
      /// setting, and any exception from the database read or the settings lookup returns
      /// defaultValue.
      /// </summary>
      private bool InitBool(string name, bool defaultValue)
      {
         try
         {
            string propValue = string.Empty;
            if (_dbCommon.ReadDbInfo(RemoteCaliWizardSettings.RCWSETTINGSGROUP, name, out propValue))
            {
               bool value = false;
               if (bool.TryParse(propValue, out value))
               {
                  return value;
               }

               Trace.WriteLine("Unable to parse database value");
            }

            if (QUARORIO.CPTypes.Properties.Settings.Default.PropertyValues[name].PropertyValue is bool)
            {
               return (bool)Properties.Settings.Default.PropertyValues[name].PropertyValue;
            }
            Trace.WriteLine("Wrong type of config value");
         }
         catch (Exception)
         {
            return defaultValue;
         }
         return defaultValue;
      }

      /// <summary>
      /// Uses the same fallback order as InitBool for integers: a stored "8110" yields 8110, while
      /// "81a0" is traced and the application setting, then defaultValue, is used instead.
      /// </summary>
      private int InitInt(string name, int defaultValue)
      {
         try
         {
            string propValue = string.Empty;
            if (_dbCommon.ReadDbInfo(RemoteCaliWizardSettings.RCWSETTINGSGROUP, name, out propValue))
            {
               int value = -1;
               if (int.TryParse(propValue, out value))
               {
                  return value;
               }

               Trace.WriteLine("Unable to parse database value");
            }

            if (QUARORIO.CPTypes.Properties.Settings.Default.PropertyValues[name].PropertyValue is int)
            {
               return (int)Properties.Settings.Default.PropertyValues[name].PropertyValue;
            }
            Trace.WriteLine("Wrong type of config value");
         }
         catch (Exception)
         {
            return defaultValue;
         }
         return defaultValue;
      }

      #region Properties
      /// <summary>
      /// Enable Remote Caliwizard
      /// </summary>
      [QUARORIODisplay("Enable Remote Caliwizard", "Remote Caliwizard Settings",
                "Enable Remote Calibration Wizard Support",
                ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources),
                DisplayNameSearchValue = "EnableRemoteCaliwizardSupport",
                CategoryNameSearchValue = "RemoteCaliWizardSettings",
                DisplayDescriptionSearchValue = "EnableRemoteCaliwizardSupportDesc")]
      [QUARORIOEnumGroup(new string[] { RemoteCaliWizardSettings.RCWSETTINGSGROUPNAME }, Priority = 4)]
      public bool EnableRemoteCaliwizardSupport
      {
         get { return _enableRemoteCaliwizardSupport; }
         set { _enableRemoteCaliwizardSupport = value; }
      }

      /// <summary>
      /// Port for Remote Caliwizard
      /// </summary>
      [QUARORIODisplay("Remote Caliwizard Port", "Remote Caliwizard Settings",
                "Port for Remote Calibration Wizard",
                ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources),
                DisplayNameSearchValue = "RemoteCaliWizardPort",
                CategoryNameSearchValue = "RemoteCaliWizardSettings",
                DisplayDescriptionSearchValue = "RemoteCaliWizardPortDesc")]
      [QUARORIOEnumGroup(new string[] { RemoteCaliWizardSettings.RCWSETTINGSGROUPNAME }, Priority = 4)]
      public int RemoteCaliWizardPort
      {
         get { return _remoteCaliWizardPort; }
         set { _remoteCaliWizardPort = value; }
      }
      #endregion

      /// <summary>
      /// Save all changes to db
      /// </summary>
      /// <returns>success</returns>
      public bool SaveAll()
      {
         // The && stops at the first failed write, so if the switch cannot be written the port
         // write is never attempted and false is returned.
         return this.Save("EnableRemoteCaliwizardSupport")
             && this.Save("RemoteCaliWizardPort");
      }

      /// <summary>
      /// Save a single value of category to the database
      /// </summary>
      /// <param name="propertyName">value to save</param>
      /// <returns>success</returns>
      public bool Save(string propertyName)
      {
         // Each known name is written as text under the category; bool.ToString gives "True" or
         // "False", which InitBool parses back. Any other name writes nothing and returns false.
         switch (propertyName)
         {
            case "EnableRemoteCaliwizardSupport":
               return _dbCommon.WriteDbInfo(RemoteCaliWizardSettings.RCWSETTINGSGROUP,
                      propertyName,
                      _enableRemoteCaliwizardSupport.ToString());
            case "RemoteCaliWizardPort":
               return _dbCommon.WriteDbInfo(RemoteCaliWizardSettings.RCWSETTINGSGROUP,
                      propertyName,
                      _remoteCaliWizardPort.ToString());
         }

         return false;
      }

      /// <summary>
      /// checks whether database property with given name exists
      /// </summary>
      /// <param name="name">name of the database property</param>
      /// <returns>database with given name exists</returns>
      public bool HasProperty(string name)
      {
         // Uses an exact, case-sensitive match on the two names that Save handles.
         return ((name == "EnableRemoteCaliwizardSupport")
             || (name == "RemoteCaliWizardPort"));
      }

      /// <summary>
      /// check whether a restart is needed after changing the property
      /// </summary>
      /// <param name="name">proprty to check</param>
      /// <returns>needs restart</returns>
      public bool PropertyChangeNeedsRestart(string name)
      {
         // Every property this class stores reports true; any other name returns false.
         return ((name == "EnableRemoteCaliwizardSupport")
             || (name == "RemoteCaliWizardPort"));
      }

      /// <summary>
      /// restore from XmlNode
      /// </summary>
      /// <param name="mainNode">parent node</param>
      /// <returns>restore success</returns>
      public bool Restore(XmlNode mainNode)
      {
         try
         {
            // This looks under a Diverse child of mainNode, whereas Validate and SetXmlNode use a
            // direct RemoteCaliWizardSettings child.
            XmlNode entryNode = mainNode.SelectSingleNode("Diverse/" + RemoteCaliWizardSettings.RCWSETTINGSGROUP);

            if (entryNode == null)
            {
               return false;
            }

            XmlNode valueNode = null;

            // A missing value node keeps the current field, while a present but unparseable one
            // returns false. Because TryParse always assigns its out argument, that field is then
            // left at false, or 0 for the port. A switch restored before a failing port stays in
            // memory but is not saved.
            valueNode = entryNode["EnableRemoteCaliwizardSupport"];
            if ((valueNode != null)
             && !bool.TryParse(valueNode.InnerText, out _enableRemoteCaliwizardSupport))
            {
               return false;
            }

            valueNode = entryNode["RemoteCaliWizardPort"];
            if ((valueNode != null)
             && !int.TryParse(valueNode.InnerText, out _remoteCaliWizardPort))
            {
               return false;
            }

         }
         catch (Exception ex)
         {
            // Exceptions, such as one from a null mainNode, are traced with the type and method
            // name and reported as failure.
            Trace.TraceError(string.Format("{0}: {1}: {2}", this.GetType().ToString(), "Restore", ex.Message));
            return false;
         }
         // The values are written to the database only after both parse, so the result also
         // reflects the database write.
         return SaveAll();
      }

      /// <summary>
      /// Validates if given XmlNode holds all needed values for this object
      /// </summary>
      /// <param name="mainNode">parent node</param>
      /// <returns>value is not null and parseable</returns>
      public bool Validate(XmlNode mainNode)
      {
         XmlNode entryNode = mainNode.SelectSingleNode(RemoteCaliWizardSettings.RCWSETTINGSGROUP);
         if (entryNode == null)
         {
            return false;
         }

         // mustExist is false, so absent value nodes pass, and only present nodes that are empty
         // or fail to parse reject the group. For example,
         // <RemoteCaliWizardPort>abc</RemoteCaliWizardPort> returns false.
         if (!ValidateBoolNode("EnableRemoteCaliwizardSupport", entryNode, false))
         {
            return false;
         }
         if (!ValidateIntNode("RemoteCaliWizardPort", entryNode, false))
         {
            return false;
         }

         return true;
      }

      /// <summary>
      /// Returns true for an absent node unless mustExist is set, false for empty text, and
      /// otherwise whether bool.TryParse accepts the text.
      /// </summary>
      private bool ValidateBoolNode(string name, XmlNode parentNode, bool mustExist)
      {
         XmlNode node = parentNode[name];
         if (node == null)
         {
            if (mustExist)
            {
               return false;
            }
            else
            {
               return true;
            }
         }

         if (string.IsNullOrEmpty(node.InnerText))
         {
            return false;
         }

         bool boolResult;

         if (!bool.TryParse(node.InnerText, out boolResult))
         {
            return false;
         }
         return true;
      }

      /// <summary>
      /// Applies the same rules as ValidateBoolNode, but the text is checked with int.TryParse.
      /// </summary>
      private bool ValidateIntNode(string name, XmlNode parentNode, bool mustExist)
      {
         XmlNode node = parentNode[name];
         if (node == null)
         {
            if (mustExist)
            {
               return false;
            }
            else
            {
               return true;
            }
         }

         if (string.IsNullOrEmpty(node.InnerText))
         {
            return false;
         }

         int intResult;

         if (!int.TryParse(node.InnerText, out intResult))
         {
            return false;
         }
         return true;
      }

      /// <summary>
      /// fill node with saved data
      /// </summary>
      /// <param name="mainNode">parrent node</param>
      /// <returns>parent node</returns>
      public XmlNode SetXmlNode(XmlNode mainNode)
      {
         // Reuses an existing RemoteCaliWizardSettings child or creates and appends one, so
         // repeated calls do not add duplicate groups.
         XmlNode entryNode = mainNode.SelectSingleNode(RemoteCaliWizardSettings.RCWSETTINGSGROUP);

         if (entryNode == null)
         {
            entryNode = mainNode.OwnerDocument.CreateElement(RemoteCaliWizardSettings.RCWSETTINGSGROUP);
            mainNode.AppendChild(entryNode);
         }

         // InvariantCulture keeps the port digits independent of the current culture. The method
         // returns mainNode, not the group node.
         entryNode = SetXmlNode(entryNode, "EnableRemoteCaliwizardSupport", _enableRemoteCaliwizardSupport.ToString(CultureInfo.InvariantCulture));
         entryNode = SetXmlNode(entryNode, "RemoteCaliWizardPort", _remoteCaliWizardPort.ToString(CultureInfo.InvariantCulture));
         return mainNode;
      }

      /// <summary>
      /// Finds or creates the named child and sets its text. AppendChild on a node already in the
      /// tree moves it to the end, so an existing value is updated rather than duplicated, though
      /// it becomes the last child.
      /// </summary>
      private XmlNode SetXmlNode(XmlNode parentNode, string nodeName, string value)
      {
         XmlNode valueNode = parentNode.SelectSingleNode(nodeName);
         if (valueNode == null)
         {
            valueNode = parentNode.OwnerDocument.CreateElement(nodeName);
         }
         valueNode.InnerText = value;
         parentNode.AppendChild(valueNode);
         return parentNode;
      }

   }
}
