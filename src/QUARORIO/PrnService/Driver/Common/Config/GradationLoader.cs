/*
 * Builds the per-channel gradation list used for calibration. Channels can be added directly,
 * loaded from named files in a directory, or loaded from the external gradation files that the
 * print mode lists for a proof type. GradationLoader holds the channels and derives DotSizes from
 * the print mode. GradationLoaderExternal takes one file per input channel, choosing by the
 * paper's matte flag when a channel has several, and falls back to a linear curve when none fits.
 * ExternalInkAmountsXmlProvider loads external gradations and writes any ink amount curves they
 * carry as XML.
 */
using System;
using System.Collections.Generic;
using System.IO;
using QUARORIO.PrnService.Driver.Api;
using QUARORIO.PrnService.Driver.Common.Gradations;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.Shared.Tools;

namespace QUARORIO.PrnService.Driver.Common.Config
{
  public class GradationLoader : IGradationList
  {
    protected IcpPrintJobPageCalisetHwSettings _caliSettings;
    public GradationLoader(IcpPrintJobPageCalisetHwSettings caliSettings):this(caliSettings, ProofType.DotProof)
    {
    }
    protected ProofType _proofType = ProofType.DotProof;
    List<Common.Gradations.Channel> _channelList = new List<Common.Gradations.Channel>();
    private int _dotSizes = 1;
    public GradationLoader(IcpPrintJobPageCalisetHwSettings caliSettings, ProofType proofType)
    {
      _caliSettings = caliSettings;
      _proofType = proofType;
      // A missing print mode keeps one dot size. Only a dot proof at output bit depth 2 gives
      // three, and every other case stays at 1.
      if (caliSettings.Printmode == null)
        _dotSizes = 1;
      else if (proofType == ProofType.DotProof && caliSettings.Printmode.OutputBitDepth == 2)
        _dotSizes = 3;
    }


    public int Count
    {
      get { return _channelList.Count; }
    }

    public Channel this[int index]
    {
      get { return _channelList[index]; }
    }

    public int DotSizes
    {
      get { return _dotSizes; }
    }

    public void AddChannel(Channel channel)
    {
      _channelList.Add(channel);
    }

    public void AddChannel(string path, string file)
    {
      // FileMode.Open throws if the combined path does not exist. The stream is disposed once the
      // Channel constructor returns.
      using (FileStream streamCali = new FileStream(Path.Combine(path, file), FileMode.Open))
      {
        Channel gradation = new Channel(streamCali);
        _channelList.Add(gradation);
      }
    }
  }

  public class GradationLoaderExternal : GradationLoader
  {
    private ICapPaper _paper;
    /// <summary>
    /// Unlike the two-argument constructor, this one loads nothing, so the caller must call
    /// LoadExternalGradations itself.
    /// </summary>
    public GradationLoaderExternal(IcpPrintJobPageCalisetHwSettings caliSettings)
      : base(caliSettings, ProofType.DotProof)
    {
      _paper = caliSettings.Paper;
    }

    public GradationLoaderExternal(IcpPrintJobPageCalisetHwSettings caliSettings, ProofType proofType)
      : base(caliSettings, proofType)
    {
      _paper = caliSettings.Paper;
      LoadExternalGradations();
    }

    public virtual void LoadExternalGradations()
    {
      // A print mode without external gradations leaves the list empty.
      ICapExternalGradations cap = _caliSettings.Printmode as ICapExternalGradations;
      if (cap == null) return;
      List<ICapGradation> list = cap.GetExternalGradations(_proofType);

      // A missing paper counts as non-matte.
      bool useMatte = (_paper != null && _paper.Matte);

      // Positions are 1-based, and exactly one channel is added per position. With 4 input
      // channels, positions 1 to 4 fill list indexes 0 to 3 in order.
      for (int channel = 1; channel < _caliSettings.ChannelCount.InputChannels + 1; channel++)
      {
        ICapGradation curr = null;
        List<ICapGradation> listOfChannels = list.FindAll(delegate(ICapGradation g) { return g.Position == channel; });
        if (listOfChannels != null)
        {
          if (listOfChannels.Count == 1)
          {
            curr = listOfChannels[0];
          }
          else
          {  // for XL and gamma 1.8 we have two gradations per channel, choose here
            // The first gradation whose Matte flag equals the paper's is chosen. An empty match
            // list also lands here, and Find then returns null. If nothing matches, curr stays
            // null and the linear fallback is used.
            curr = listOfChannels.Find(delegate(ICapGradation g) { return g.Matte == useMatte; });
          }
        }


        if (curr != null)
        {
          AddChannel(new Common.Gradations.Channel(ExternalFileReader.ReadFile(curr.Id)));
        }
        else
        {
          // 4 Color has no gradations
          global::BasicTools.Logging.Logging.LogMessage(string.Format("Pos={0}. Gradation file missing.", channel));
          // The fallback keeps one entry per position, using a linear curve built from the print
          // mode's output bit depth.
          AddChannel(Common.Gradations.Channel.GetLinear(_caliSettings.Printmode.OutputBitDepth));
        }
      }
    }
  }

  public class ExternalInkAmountsXmlProvider : IcpExternalInkAmountsLoader
  {
    public string GetInkAmountsXml(IcpPrintJobPageCalisetHwSettings caliSettings, ProofType proofType)
    {
      // The two-argument constructor loads the external gradations at once.
      GradationLoaderExternal inkAmounts = new GradationLoaderExternal(caliSettings, proofType);

      // Returns an empty string, not null, when no channel carries ink amounts.
      bool contain_inkAmount = false;
      for (int index = 0; index < inkAmounts.Count; index++)
      {
        if (inkAmounts[index].Y_InkAmounts != null)
        {
          contain_inkAmount = true;
          break;
        }
      }

      if (!contain_inkAmount)
        return "";


      System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
      System.Xml.XmlNode nodeAllChannels = doc.CreateNode(System.Xml.XmlNodeType.Element, "InkAmount", "");
      for (int index = 0; index < inkAmounts.Count; index++)
      {
        Channel channel = inkAmounts[index];
        // Channels without ink amounts are left out, so Channel elements need not line up with
        // channel positions.
        if (channel.Y_InkAmounts != null)
        {
          System.Xml.XmlNode channelElement = doc.CreateNode(System.Xml.XmlNodeType.Element, "Channel", "");
          // X axis
          System.Xml.XmlNode nodeXAxis = doc.CreateNode(System.Xml.XmlNodeType.Element, "XAxis", "");
          // X values and ink amounts are written as parallel lists: the nth Value under XAxis
          // pairs with the nth Value under InkAmount.
          foreach (double value in channel.X)
          {
            System.Xml.XmlNode newNode = doc.CreateNode(System.Xml.XmlNodeType.Element, "Value", "");
            // ToString uses the current culture, so the decimal separator follows the machine
            // locale.
            newNode.InnerText = value.ToString();
            nodeXAxis.AppendChild(newNode);
          }
          channelElement.AppendChild(nodeXAxis);

          // Ink Amount
          System.Xml.XmlNode nodeInkAmounts = doc.CreateNode(System.Xml.XmlNodeType.Element, "InkAmount", "");
          foreach (double value in channel.Y_InkAmounts)
          {
            System.Xml.XmlNode newNode = doc.CreateNode(System.Xml.XmlNodeType.Element, "Value", "");
            newNode.InnerText = value.ToString();
            nodeInkAmounts.AppendChild(newNode);
          }
          channelElement.AppendChild(nodeInkAmounts);
          nodeAllChannels.AppendChild(channelElement);
        }
      }

      doc.AppendChild(nodeAllChannels);
      return doc.OuterXml;
    }
  }

  public class GradationLoaderExternalFile : GradationLoader
  {
    public GradationLoaderExternalFile(IcpPrintJobPageCalisetHwSettings caliSettings)
      : base(caliSettings, ProofType.DotProof)
    {
      LoadExternalFiles();
    }

    private void LoadExternalFiles()
    {
      // Files load in the fixed order cyan, magenta, yellow, black, so indexes 0 to 3 follow that
      // order. Any missing file throws from AddChannel.
      string path = PrnShared.Utils.RegistryConfig.ExternalGradationDirectory;
      ICapPaper paper = _caliSettings.Paper;

      AddChannel(path, "Cyan_Gradation.txt");
      AddChannel(path, "Magenta_Gradation.txt");
      AddChannel(path, "Yellow_Gradation.txt");
      // Matte paper takes the MBlack file for the fourth channel, and a missing paper uses Black.
      if (paper != null && paper.Matte)
      {
        AddChannel(path, "MBlack_Gradation.txt");
      }
      else
      {
        AddChannel(path, "Black_Gradation.txt");
      }
    }
  }
}
