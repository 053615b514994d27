/*
 * Carries the id and name of a channel with an event; the parameterless constructor leaves
 * Guid.Empty and an empty name.
 */
using System;

namespace QUARORIO.Controls
{
  public class ScreenSetParameterEventArgs : EventArgs
  {
    private Guid mChannelId = Guid.Empty;
    private string mChannelName = string.Empty;

    public Guid ChannelId
    {
      get
      {
        return this.mChannelId;
      }
      set
      {
        this.mChannelId = value;
      }
    }

    public string ChannelName
    {
      get
      {
        return this.mChannelName;
      }
      set
      {
        this.mChannelName = value;
      }
    }

    public ScreenSetParameterEventArgs()
    {
    }

    /// <summary>
    /// Stores the arguments as given, so a null name is not replaced by the empty default.
    /// </summary>
    public ScreenSetParameterEventArgs(Guid iChannelId, string iChannelName)
    {
      this.mChannelId = iChannelId;
      this.mChannelName = iChannelName;
    }
  }
}
