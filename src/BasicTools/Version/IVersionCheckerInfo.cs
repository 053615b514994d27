/*
 * Declares a collector of version check results for a Windows Forms list view. Callers add entries
 * for found files, the database and errors, or they build ListViewItem rows with the CreateItem
 * overloads and pass them to AddItem later. The overloads differ in taking info text, beta and
 * debug flags, or an expected version.
 */
using System;


namespace BasicTools.Version
{
  public interface IVersionCheckerInfo
  {
    void AddItem(bool bIsValid, string defaultName, string sFoundVersion, string sDirPath, string sInfoText);
    string DbVersion{get;}
    string DbSource{get;}
    void AddDbItem(string defaultName);
    void AddDbErrorItem(string defaultName, System.Version version);
    void AddFileErrorItem(bool bIsValid, string defaultName, string sFoundVersion, string sModuleDirPath);
    void AddErrorItem(string defaultName, string errorInfo);
    System.Windows.Forms.ListViewItem CreateItem(bool bIsValid, string defaultName, string sFoundVersion, string sDirPath, string sInfoText);
    System.Windows.Forms.ListViewItem CreateItem(bool bIsValid, string defaultName, string sFoundVersion, string sDirPath, bool bIsBeta, bool bIsDebug);
    System.Windows.Forms.ListViewItem CreateItem(bool bIsValid, string defaultName, string sFoundVersion, string sDirPath, System.Version expectedVersion);
    System.Windows.Forms.ListViewItem CreateVersionNotFoundItem (bool bIsValid, string defaultName, string sFoundVersion, string sDirPath);
    void AddItem(System.Windows.Forms.ListViewItem item);
  }
}
