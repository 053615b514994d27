using System.Configuration;

namespace QUARORIO.CPTools.Properties
{
  internal sealed class Settings
  {

    public Settings()
    {
    }

    private void SettingChangingEventHandler(object sender, System.Configuration.SettingChangingEventArgs e)
    {
    }

    private void SettingsSavingEventHandler(object sender, System.ComponentModel.CancelEventArgs e)
    {
    }
  }
}
