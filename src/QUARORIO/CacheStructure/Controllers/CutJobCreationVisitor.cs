/*
 * Builds or updates a cutting side job for a print job tree by walking the tree as a visitor and
 * collecting images whose channels are meant to be cut. Start resets the per-run state and
 * dispatches to the visitor methods. The Visit methods push each layout onto a shared stack, so
 * every qualifying image is stored with the layouts on its path from the job down to itself.
 * VisitJob then acts on what was gathered: it drops the cut side job when no cutting printer or no
 * cut images remain, or it creates or reuses the side job and adds or refreshes one cut image per
 * cut channel. Channel colour changes made without a cutting printer are queued as sync pairs that
 * callers collect through ISyncVisitor.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Xml;
using System.Collections.Generic;
using QUARORIO.CP.Proxy;
using QUARORIO.BasicTypes.Types;
using QUARORIO.BasicTypes.States;
using QUARORIO.CP.Printer;
using QUARORIO.Caching;
using QUARORIO.Caching.Globals;
using QUARORIO.Caching.JobElements;
using QUARORIO.Caching.Factories;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.ColorDefinition;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Printer.Cutting;
using QUARORIO.CPTypes.ImageTypes;
using static QUARORIO.CPTypes.Printer.Cutting.Blades;
using QUARORIO.BasicTools;
using QUARORIO.Tools.XML;
using PrintJobPurpose = QUARORIO.CPTypes.PrintJobPurpose;

namespace QUARORIO.CacheStructure.Controllers
{
    using Frame = QUARORIO.Caching.JobElements.Frame;
    using Job = QUARORIO.Caching.JobElements.Job;
    using Strip = QUARORIO.Caching.JobElements.Strip;
  internal class CutJobCreationVisitor : IVisitorLauncher<IJobElement>, IVisitor, IRelatedJobsVisitor, ISyncVisitor
  {

    #region FIELDS

    /// <summary>
    /// Selects how IsCutChannel and UpdateContextForImageCutChannel treat channels: Create matches
    /// channels by configured name, Modify by their cutting channel colour.
    /// </summary>
    internal enum UseCase { Create, Modify };

    #region NESTED FIELDS
    /// <summary>
    /// Supplies the new side job and cut image elements that VisitJob and CreateOrUpdateCutImage
    /// add to the tree.
    /// </summary>
    private JobElementFactory     _jobElemFactory = new JobElementFactory();

    IPrinterTypePool              _printerTypePool;
    IPrinterPool                  _printerPool;
    /// <summary>
    /// Set from the job in VisitJob and used to build the per-printer element name in the cutting
    /// defaults XML file.
    /// </summary>
    Guid                          _printerID = Guid.Empty;
        
    /// <summary>
    /// Non-null only when the job's printer type implements ICuttingPrinter; most branches of
    /// VisitJob and UpdateContextForImageCutChannel depend on it.
    /// </summary>
    ICuttingPrinter               _cutPrtr;
    /// <summary>
    /// The existing cut side job found by VisitSideJob, or the side job VisitJob creates; null
    /// after Init and after a successful removal.
    /// </summary>
    ISideJob                      _curCutSideJob;

    /// <summary>
    /// Optional channels matched by ID in GetFromReference, whose colour and cut settings are
    /// copied onto matching image channels.
    /// </summary>
    IList<IChannel>               _referenceChannels;

    /// <summary>
    /// Defaults to Create, the first enum value, unless Usage is set before Start.
    /// </summary>
    private UseCase               _usage;
    /// <summary>
    /// XML element names cannot start with a digit and a GUID string can, so the printer ID is
    /// prefixed before it is used as an element name.
    /// </summary>
    private const string          GuidPrefix = "ID-";

    #endregion

    #region CONTEXT FIELDS
    /// <summary>
    /// Maps each image with at least one cut channel to its layouts in order from the job down to
    /// the image, filled in VisitImage.
    /// </summary>
    IDictionary<IImage, IList<ILayout>>       _currentImagesWithCutChannelsInTree = new Dictionary<IImage, IList<ILayout>>();
    IList<ICutImage>                          _currentCutImagesInTree = new List<ICutImage>();

    private Stack<ILayout>                    _currentTreePathTransformations = new Stack<ILayout>();

    /// <summary>
    /// Cut descriptions marked as preferences; VisitJob applies the first entry to the side job's
    /// options only when exactly one was collected.
    /// </summary>
    IList<string>                             _cuttingDescriptorPreferenceCollection = new List<string>();
    IList<string>                             _addedCuttingDescriptorCollection = new List<string>();

    IList<string>                             _cutChannelNamePreferencesCollection = new List<string>();

    /// <summary>
    /// ID of the channel whose description became the preference, compared in
    /// SyncWithCutPreferences.
    /// </summary>
    Guid                                      _changedChannelID = Guid.Empty;

    /// <summary>
    /// Channels already coloured as cutting channels, gathered in VisitImage and reverted to
    /// standard colour when no cutting printer is available.
    /// </summary>
    IList<IChannel>                           _cutChannels;
    /// <summary>
    /// Pending sync pairs, handed to the caller and cleared by AddSyncItemPairs.
    /// </summary>
    private List<SyncItemPair>                _syncList = new List<SyncItemPair>();

    #endregion

    #endregion FIELDS

    #region COST. /DEST.

    /// <summary>
    /// Without reference channels, GetFromReference always returns null, so only IsCutChannel
    /// decides which channels are cut.
    /// </summary>
    public CutJobCreationVisitor(IPrinterTypePool printerTypePool, IPrinterPool printerPool)
    {
      _printerTypePool = printerTypePool;
      _printerPool = printerPool;
    }


    /// <summary>
    /// The reference channels let VisitImage copy colour and cut settings from channels with
    /// matching IDs.
    /// </summary>
    public CutJobCreationVisitor(IPrinterTypePool printerTypePool, IPrinterPool printerPool, IList<IChannel> referenceChannels)
    {
      _printerTypePool = printerTypePool;
      _printerPool = printerPool;
      _referenceChannels = referenceChannels;
    }

    #endregion COST. /DEST.

    #region IVisitorLauncher<IJobElement> MEMBERS

    /// <summary>
    /// Returns an error result instead of throwing when the element is null or is not a visitable
    /// Job, then clears the per-run state with Init before dispatching.
    /// </summary>
    public IQuarorioResult Start(IJobElement job)
    {
      Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info,
                        this.ToString() + ".Start()");

      if (job == null)
        return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Frame Element"));

      if (!(job is IVisited))
        return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Visitor interface"));

      if (!(job is Job))
        return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Frame interface"));

      Init();

      return VisitChildPattern.VisitChild(this, job);
    }

    #endregion IVisitorLauncher<IJobElement> MEMBERS

    #region Implementation of ISyncVisitor

    /// <summary>
    /// Moves all pending pairs into the caller's list and empties the local list; if adding fails,
    /// false is returned and the local list is not cleared, although pairs added before the failure
    /// stay in the caller's list.
    /// </summary>
    bool QUARORIO.Caching.Interfaces.ISyncVisitor.AddSyncItemPairs(IList<SyncItemPair> syncList)
    {
      try
      {
        foreach (SyncItemPair pair in _syncList)
          syncList.Add(pair);
        _syncList.Clear();
      }
      catch (Exception)
      {
        return false;
      }
      return true;
    }

    #endregion

    #region IVisitor MEMBERS

    public IQuarorioResult VisitJob(Job job)
    {
      IQuarorioResult result;
      try
      {
        Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info,
                          this.ToString() + ".VisitJob()");

        // The printer is resolved in two steps: the pool maps the printer ID to a type ID, and the
        // type pool maps that to a class type, which is tested for cutting support.
        _printerID = job.Printer;

        Guid _typeId = _printerPool.GetPrinterTypeID(_printerID);
        Type _tmpType = _printerTypePool.GetPrinterClassType(_typeId);

        if (typeof(ICuttingPrinter).IsAssignableFrom(_tmpType))
        {
          // The printer used for cutting settings is whatever the pool's ClonePrinter returns for
          // the job's printer.
          QUARORIO.CP.Printer.PrinterBase _pp = _printerPool.ClonePrinter(job.Printer);
          _cutPrtr = _pp as ICuttingPrinter;
        }
        else
          _cutPrtr = null;

        // Recreated on every job, so VisitImage must only run after VisitJob has set it up.
        _cutChannels = new List<IChannel>();

        // The job layout is the bottom of the path stack, so every stored path starts with it; the
        // finally block keeps the stack balanced even if a child throws.
        _currentTreePathTransformations.Push(job.Layout);
        try
        {
          // Child results are not checked here, so a failing child does not stop the job from
          // being processed.
          foreach (IJobElement child in job.ReadOnlyChildsList)
            VisitChildPattern.VisitChild(this, child);
        }
        finally
        {
          _currentTreePathTransformations.Pop();
        }

        // The branches are tested in order, so the third and fourth are reached only when a
        // cutting printer exists; with a cutting printer, no side job and no cut images, none
        // applies and the method still succeeds.
        if (_cutPrtr == null && _curCutSideJob == null)
        {
          // we may have done nothing but return success, as there is nothing to do 
          // (== no cut channels in this job)
          result = QuarorioResultFactory.GetSuccess();
        }
        else if (_cutPrtr == null && _curCutSideJob != null)
        {
          // cut job present in job tree but no cutprinter selected.
          if (job != null)
          {
              // convert cut channel color to standard color
              if (_cutChannels != null && _cutChannels.Count > 0)
              {
                  // Each cutting channel gets a new colour definition built from its old one and
                  // set to standard colour, and the change is queued as a sync pair for the
                  // caller.
                  foreach (IChannel ch in _cutChannels)
                  {
                      QUARORIO.CPTypes.ColorDefinition.ColorDefinition clone2 = new QUARORIO.CPTypes.ColorDefinition.ColorDefinition(ch.ColorDefinition);
                      clone2.ChannelColor = ChannelType.Standard_Color_Channel;
                      ch.ColorDefinition = clone2;
                      _syncList.Add(new SyncItemPair(ch.ColorDefinition as ISyncItem, ch as ISyncItem));
                  }
              }
              // The field is cleared only when the removal succeeds, so a failed removal leaves
              // the side job referenced.
              if (((ISideJobsAccess)job).Remove(_curCutSideJob))
                  _curCutSideJob = null;
          }
          result = QuarorioResultFactory.GetSuccess();
        }
        else if (_curCutSideJob != null && _currentImagesWithCutChannelsInTree.Count == 0)
        {
          // cut job present in job tree and no images with cut channels found in tree.
          // remove cut job.
          if (job != null)
          {
            // With a cutting printer present but no cut channels left in any image, the whole cut
            // side job is removed.
            if (((ISideJobsAccess)job).Remove(_curCutSideJob))
              _curCutSideJob = null;
          }
        }
        else if (_currentImagesWithCutChannelsInTree.Count > 0)
        {
          // images with cutchannels found and printer with cut capabilities.
          if (_curCutSideJob != null)
          {
            // remove cutimage that are not needed anymore
            RemoveObsoleteCutImageNodes();
          }

          // create new cutjob if not already exists
          ISideJob newSideJob = (_curCutSideJob == null) ? _jobElemFactory.GetSideJob() : _curCutSideJob;
          // Obsolete cut images are removed first, so the existing side job is reused, while a new
          // one gets the main job ID, print order 1, the Cut purpose and a layout built from the
          // job's layout.
          if (_curCutSideJob == null)
          {
            newSideJob.MainJobID = job.ID;
            newSideJob.PrintOrder = 1;
            newSideJob.Purpose = PrintJobPurpose.Cut;
            newSideJob.Layout = new Layout(job.Layout);
          }

          // The file path is cleared whether the side job is new or reused.
          newSideJob.FilePathName = string.Empty;

          // A new side job with no options just takes the single preference; an existing one has
          // the option for the same blade replaced and all options updated from the preference.
          if (_cuttingDescriptorPreferenceCollection != null && _cuttingDescriptorPreferenceCollection.Count == 1)
          {
            // if new job then add cut description
            if (newSideJob.OptionCollection.Count == 0)
              newSideJob.OptionCollection.Add(_cuttingDescriptorPreferenceCollection[0]);
            else
            {
              // if job exist move cut obstions to top and put the preference at top
              InsertUpdateCutOptionCollection(newSideJob);
            }
          }
          
          //add new cut job
          if (_curCutSideJob == null)
            ((ISideJobsAccess)job).Add(newSideJob);

          // create cut image node for each image that has a cut color with CT_CUT color
          foreach (KeyValuePair<IImage, IList<ILayout>> cur in _currentImagesWithCutChannelsInTree)
          {
            // Every channel of the image is checked again, so an image with two cut channels gets
            // two cut images, one per channel.
            foreach (IChannel curChannel in cur.Key.Channels)
            {
              // In Create mode, CreateOrUpdateCutImage marks the channel as a cutting channel, so
              // the next Modify run recognises it by colour.
              if (IsCutChannel(curChannel))
                CreateOrUpdateCutImage(newSideJob, cur, curChannel);
            }
          }
        }

        // Every branch that does not throw ends here with success, including the ones that already
        // set a result.
        result = QuarorioResultFactory.GetSuccess();
      }//try
      catch (Exception ex)
      {
        result = QuarorioResultFactory.GetErrorFromException(ex);
      }

      return result;
    }


    /// <summary>
    /// Unlike VisitJob, stops at the first failing child and returns its result, with the frame
    /// layout popped in finally either way.
    /// </summary>
    public IQuarorioResult VisitFrame(Frame frame)
    {
      _currentTreePathTransformations.Push(frame.Layout);
      try
      {
        foreach (IJobElement child in frame.ReadOnlyChildsList)
        {
          IQuarorioResult result = VisitChildPattern.VisitChild(this, child);
          if (!result.Succeeded)
            return result;
        }
      }
      finally
      {
        _currentTreePathTransformations.Pop();
      }

      return QuarorioResultFactory.GetSuccess();
    }

    public IQuarorioResult VisitImage(ImageDef image)
    {
      // Cutting channels are collected before the format filter, so images of any file type
      // contribute to the revert done in VisitJob.
      foreach (IChannel c in  image.Channels)
      {
        if(c.ColorDefinition.ChannelColor == ChannelType.Cutting_Channel)
          _cutChannels.Add(c);
      }
      // filter images which are not be displayed:
      bool isImageOK = false;
      // Only TIFF 4 and 6 files, and Photoshop 4 and 5 EPS files when their rip properties allow
      // it, are checked for cut channels; all other formats are skipped.
      FileType imageFormat = image.SourceImageDescription.FileTypeEnum;
      switch (imageFormat)
      {
        case FileType.PHOTOSHOP_4_EPS:
        case FileType.PHOTOSHOP_5_EPS:
          {
            if (!image.RipProperties.DontRipPhotoshopEps)
              isImageOK = true;

            break;
          }
        case FileType.TIFF_VERSION_4:
        case FileType.TIFF_VERSION_6:
          {
            isImageOK = true;

            break;
          }
      }//switch


      if (isImageOK)
      {
        // The image layout is pushed so that the path stored for this image ends with its own
        // layout.
        _currentTreePathTransformations.Push(image.Layout);
        try
        {
          foreach (IChannel channel in image.Channels)
          {
            //Retrieve cuttingdescription from reference (matched by ID).
            IChannel cutRef = GetFromReference(channel);
            // A channel qualifies if IsCutChannel accepts it or if a reference channel with the
            // same ID exists.
            if ((this.IsCutChannel(channel)) || cutRef != null)

            {
              // The reference's channel colour, name and type overwrite the channel's before
              // UpdateContextForImageCutChannel runs, so in Modify mode a reference marked as
              // cutting channel makes the channel go through the cutting channel branch there.
              if (cutRef != null)
              {
                ICutColorDefinition tmp = cutRef.ColorDefinition as ICutColorDefinition;

                channel.ColorDefinition.ChannelColor = cutRef.ColorDefinition.ChannelColor;
                channel.ColorDefinition.ColorName = cutRef.ColorDefinition.ColorName;
                channel.ColorDefinition.ColorType = cutRef.ColorDefinition.ColorType;
                // An existing cut colour definition is updated in place; otherwise a new
                // CutColorDefinition wraps the old one, taking its enabled flag from the channel
                // rather than from the reference.
                if (channel.ColorDefinition is ICutColorDefinition)
                {
                  (channel.ColorDefinition as ICutColorDefinition).CutDescription = tmp.CutDescription;
                  (channel.ColorDefinition as ICutColorDefinition).CutEnabled = tmp.CutEnabled;
                }
                else
                {
                  CutColorDefinition curCutCol = new CutColorDefinition(channel.ColorDefinition);
                  curCutCol.CutDescription = tmp.CutDescription;
                  curCutCol.CutEnabled = channel.Enabled;
                  channel.ColorDefinition = curCutCol;
                }
              }
              //update settings...
              UpdateContextForImageCutChannel(channel);
              // Only the first qualifying channel stores the image, so each image appears once
              // however many cut channels it has.
              if (!_currentImagesWithCutChannelsInTree.ContainsKey(image))
              {
                List<ILayout> transformations = new List<ILayout>(_currentTreePathTransformations);
                transformations.Reverse();
                // save channel and path
                _currentImagesWithCutChannelsInTree.Add(image, transformations);
              }
            }
          }
        }
        finally
        {
          _currentTreePathTransformations.Pop();
        }
      }

      return QuarorioResultFactory.GetSuccess();
    }

    /// <summary>
    /// Only a side job with the Cut purpose is remembered and descended into; its children reach
    /// VisitCutImage, and other side jobs are skipped.
    /// </summary>
    public IQuarorioResult VisitSideJob(SideJob SideJob)
    {
      if (SideJob.Purpose == PrintJobPurpose.Cut)
      {
        _curCutSideJob = SideJob;

        foreach (IJobElement child in SideJob.ReadOnlyChildsList)
        {
          IQuarorioResult result = VisitChildPattern.VisitChild(this, child);
          if (!result.Succeeded)
            return result;
        }

      }

      return QuarorioResultFactory.GetSuccess();
    }

    /// <summary>
    /// Looks up the printer's own element first and then a Defaults element, and returns false when
    /// the file is missing, neither lookup yields text, or reading fails; the description is
    /// written into the definition only on success.
    /// </summary>
    private bool SettDefaultCuttingDescription(CutColorDefinition cutChannelColorDef)
    {
      try
      {

        string destinationFilePath = Path.Combine(SoftwareSuiteEnvironment.GetAppDataPathForSuite(), @"PrinterSettings\CuttingPrinterDefaults.xml");
        if (!File.Exists(destinationFilePath))
          return false;

        FastXMLReader reader = new FastXMLReader(File.ReadAllText(destinationFilePath));
        string cuttingDescription = reader.GetFirstNode("Printers|" + GuidPrefix + XmlConvert.ToString(_printerID) + "|InterfaceSerializerOfIcpCuttingSettings");
        if (string.IsNullOrEmpty(cuttingDescription))
          cuttingDescription = reader.GetFirstNode("Printers|Defaults|InterfaceSerializerOfIcpCuttingSettings");

        if (string.IsNullOrEmpty(cuttingDescription))
          return false;

        cutChannelColorDef.CutDescription = cuttingDescription;

      }
      catch (Exception ex)
      {
        Trace.TraceError(ex.ToString());
        return false;
      }

      return true;
    }

    /// <summary>
    /// Replaces the printer's element in the defaults file with the given description, creating the
    /// Printers element and the printer element when absent, and returns false on empty input, a
    /// missing file, or any exception, which is traced.
    /// </summary>
    private bool SaveCutDesrciption(string cuttingDescription)
    {
      if (String.IsNullOrEmpty(cuttingDescription))
      {
        Trace.TraceError("Cutting description empty.");
        return false;
      }

      try
      {
        string destinationFilePath = Path.Combine(
          SoftwareSuiteEnvironment.GetAppDataPathForSuite(),
          @"PrinterSettings\CuttingPrinterDefaults.xml");

        if (!File.Exists(destinationFilePath))
        {
          Trace.TraceError("Cutting printer configuratin doesnt exist" + destinationFilePath);
          return false;
        }
        XmlDocument doc = new XmlDocument();
        doc.Load(destinationFilePath);

        XmlNode PrintersElement = doc.SelectSingleNode("Printers");

        if (PrintersElement == null)
        {
          PrintersElement = doc.CreateElement("Printers");
          doc.AppendChild(PrintersElement);
        }

        XmlNode printerSetting = PrintersElement.SelectSingleNode(GuidPrefix + XmlConvert.ToString(_printerID));
        if (printerSetting == null)
        {
          printerSetting = doc.CreateElement(GuidPrefix + XmlConvert.ToString(_printerID));
          PrintersElement.AppendChild(printerSetting);
        }
        else
          printerSetting.RemoveAll();

            // The description is parsed as an XML fragment, so text that is not well-formed throws
            // here and the file is not saved.
            XmlDocumentFragment xfrag = doc.CreateDocumentFragment();
            xfrag.InnerXml = cuttingDescription;

            printerSetting.AppendChild(xfrag);

            doc.Save(destinationFilePath);
      }
      catch (Exception ex)
      {
        Trace.TraceError(ex.ToString());
        return false;
      }

      return true;
    }

    /// <summary>
    /// Collects existing cut images of the cut side job as the tree is walked.
    /// </summary>
    public IQuarorioResult VisitCutImage(CutImage cutImage)
    {
      _currentCutImagesInTree.Add(cutImage);

      return QuarorioResultFactory.GetSuccess();
    }

    public IQuarorioResult VisitStrip(Strip strip)
    {
      return QuarorioResultFactory.GetSuccess();
    }
    public IQuarorioResult VisitLayerJob(LayerJob layerJob)
    {
      return QuarorioResultFactory.GetSuccess();
    }
    public IQuarorioResult VisitLabel(Label label)
    {
      return QuarorioResultFactory.GetSuccess();
    }
    /// <summary>
    /// Visits the root's children in order and stops at the first failure, returning that result.
    /// </summary>
    public IQuarorioResult VisitJobRoot(JobRoot jobRoot)
    {

      foreach (IJobElement child in jobRoot.ReadOnlyChildsList)
      {
        IQuarorioResult result = VisitChildPattern.VisitChild(this, child);
        if (!result.Succeeded)
          return result;
      }

      return QuarorioResultFactory.GetSuccess();
    }

    public IQuarorioResult VisitJobStrip(JobStrip jobStrip)
    {
      return QuarorioResultFactory.GetSuccess();
    }


    #endregion IVisitor MEMBERS

    #region INTERNAL

    /// <summary>
    /// Must be set before Start, because IsCutChannel and the update methods read it during the
    /// walk.
    /// </summary>
    internal UseCase Usage
    {
      get { return _usage; }
      set { _usage = value; }
    }

    #endregion INTERNAL

    #region PRIVATE

    /// <summary>
    /// In Create mode with a cutting printer, the channel is turned into a cutting channel with a
    /// description from the defaults file or the printer's blade1 settings, and the first
    /// description becomes the preference. In Modify mode, an existing cutting channel has its
    /// preference flag moved into the preference list and its description saved as the printer
    /// default, while a channel without a cut colour definition is converted as in Create and
    /// recorded as added.
    /// </summary>
    private void UpdateContextForImageCutChannel(IChannel cur)
    {
      if (_usage == UseCase.Create && _cutPrtr != null)
      {
        CutColorDefinition cutChannelColorDef = new CutColorDefinition(cur.ColorDefinition);
        cutChannelColorDef.ChannelColor = ChannelType.Cutting_Channel;

        // The defaults file takes priority; the printer's blade1 settings are used only when the
        // file gives no description.
        if (!SettDefaultCuttingDescription(cutChannelColorDef))
          cutChannelColorDef.CutDescription = _cutPrtr.CuttingDescriptor.GetSettingsXml(BladeType.blade1, false);

        cur.ColorDefinition = cutChannelColorDef;

        // Only the first channel of the run sets the preference and the changed channel ID.
        if (_cuttingDescriptorPreferenceCollection.Count == 0)
        {
          _cuttingDescriptorPreferenceCollection.Add(cutChannelColorDef.CutDescription);
          _changedChannelID = cur.ID;
        }
      }
      else if (_usage == UseCase.Modify && cur.ColorDefinition.ChannelColor == ChannelType.Cutting_Channel && _cutPrtr != null)
      {
        CutColorDefinition curColDef = cur.ColorDefinition as CutColorDefinition;
        ICuttingSettings curSettings = _cutPrtr.CuttingDescriptor.CreateSettings(curColDef.CutDescription);
        // Clearing the flag and serialising again stores the description without the preference
        // mark, and that cleaned form is what becomes the preference.
        if (curSettings.IsPreference)
        {
          curSettings.IsPreference = false;
          curColDef.CutDescription = _cutPrtr.CuttingDescriptor.GetSettingsXml(curSettings);
          _cuttingDescriptorPreferenceCollection.Add(curColDef.CutDescription);
          _changedChannelID = cur.ID;
        }
        // Runs for every cutting channel in Modify mode, so the last one visited leaves its
        // description in the defaults file.
        SaveCutDesrciption(curColDef.CutDescription);
      }
      else if (_usage == UseCase.Modify && !(cur.ColorDefinition is CutColorDefinition) && _cutPrtr != null)
      {
        CutColorDefinition cutChannelColorDef = new CutColorDefinition(cur.ColorDefinition);
        cutChannelColorDef.ChannelColor = ChannelType.Cutting_Channel;

        if (!SettDefaultCuttingDescription(cutChannelColorDef))
          cutChannelColorDef.CutDescription = _cutPrtr.CuttingDescriptor.GetSettingsXml(BladeType.blade1, false);

        cur.ColorDefinition = cutChannelColorDef;
        _addedCuttingDescriptorCollection.Add(cutChannelColorDef.CutDescription);
      }
    }

    /// <summary>
    /// Acts only in Modify mode with a cutting printer and at least one preference. For the channel
    /// that set the preference, the cut image takes that channel's description; for any other
    /// channel, only the first preference is considered, and the cut image's constraints are
    /// replaced with the printer's default settings for the blade they already use, copied to the
    /// channel as well.
    /// </summary>
    private void SyncWithCutPreferences(ICutImage cutImg, IChannel curChannel)
    {
      if (_usage != UseCase.Modify )
        return;

      if (_cutPrtr != null && _cutPrtr.CuttingDescriptor != null)
      {
        if (_cuttingDescriptorPreferenceCollection.Count > 0)
        {
          foreach (string prefVals in _cuttingDescriptorPreferenceCollection)
          {
            ICuttingSettings curSetting = _cutPrtr.CuttingDescriptor.CreateSettings(prefVals);
            ICuttingSettings imgSetting = _cutPrtr.CuttingDescriptor.CreateSettings(cutImg.CutConstraints);
            string cuttingDescriptorUpdate = string.Empty;
            if (_changedChannelID == curChannel.ID)
            {
              string test = string.Empty;
              if (curChannel.ColorDefinition.ChannelColor == ChannelType.Cutting_Channel)
                test = ((CutColorDefinition)curChannel.ColorDefinition).CutDescription;

              cutImg.CutConstraints = test;

              return;
            }
            BladeType curCutImgBlade = _cutPrtr.CuttingDescriptor.CreateSettings(cutImg.CutConstraints).CurrentBlade;
            cuttingDescriptorUpdate = _cutPrtr.CuttingDescriptor.GetSettingsXml(curCutImgBlade, false);
            cutImg.CutConstraints = cuttingDescriptorUpdate;

            if (curChannel.ColorDefinition.ChannelColor == ChannelType.Cutting_Channel)
              ((CutColorDefinition)curChannel.ColorDefinition).CutDescription = cuttingDescriptorUpdate;

            break;
          }
        }
      }
    }

    /// <summary>
    /// Create mode matches channel names against the loaded preferences, Modify mode checks the
    /// colour type, and any other value yields false.
    /// </summary>
    private bool IsCutChannel(IChannel cur)
    {
      if (_usage == UseCase.Create)
      {
        if (_cutChannelNamePreferencesCollection.Contains(cur.ChannelName))
          return true;
        else
          return false;
      }
      else if (_usage == UseCase.Modify)
      {
        if (cur.ColorDefinition.ChannelColor == ChannelType.Cutting_Channel)
          return true;
        else
          return false;
      }

      return false;
    }

    /// <summary>
    /// Only the first channel of each child is compared, which matches the single channel
    /// CreateOrUpdateCutImage stores in each cut image, together with the related image ID.
    /// </summary>
    private ICutImage GetRelatedCutImageFromTree(IImage image, IChannel channel)
    {
      if (_curCutSideJob != null)
      {
        foreach (IJobElement curjob in _curCutSideJob.ReadOnlyChildsList)
        {
          IEnumerator<IChannel> channelEnum = curjob.Channels.GetEnumerator();
          channelEnum.MoveNext();

          if ((curjob is ICutImage) &&
              (((ICutImage)curjob).RelatedFrameID == image.ID) &&
              ((channelEnum.Current.ID == channel.ID)))
          {
            return curjob as ICutImage;
          }
        }
      }

      return null;
    }

    #region INIT

    /// <summary>
    /// Resets the per-run collections and the side job reference and reloads the channel names that
    /// mark cut channels in Create mode.
    /// </summary>
    private void Init()
    {
      _currentImagesWithCutChannelsInTree.Clear();
      _curCutSideJob = null;
      _currentCutImagesInTree.Clear();
      _cuttingDescriptorPreferenceCollection.Clear();
      _currentTreePathTransformations.Clear();
      _cutChannelNamePreferencesCollection.Clear();
      CutPreferences.LoadImageChannelNamesToCutMappingPreferences(ref _cutChannelNamePreferencesCollection);

    }

    #endregion INIT

    #region REMOVAL

    /// <summary>
    /// Removes the first direct child equal to the target and returns; otherwise it searches every
    /// child's subtree in turn.
    /// </summary>
    private void RemoveNode(IJobElement root, IJobElement toRemove)
    {
      if (root is IComposite)
      {
        foreach (IJobElement child in (root as IComposite).ChildsList)
        {
          if (child == toRemove)
          {
            (root as IComposite).RemoveChild(toRemove);
            return;
          }
        }

        foreach (IJobElement child in (root as IComposite).ChildsList)
        {
          RemoveNode(child, toRemove);
        }
      }
    }


    /// <summary>
    /// A cut image is kept when any of its channel IDs matches a channel of an image with cut
    /// channels; removal waits until the scan is done so the child list is not changed while being
    /// enumerated.
    /// </summary>
    private void RemoveObsoleteCutImageNodes()
    {
      IList<ICutImage> toRemove = new List<ICutImage>();
      foreach (IJobElement cur in _curCutSideJob.ReadOnlyChildsList)
      {
        if (cur is ICutImage)
        {
          bool found = false;
          foreach (IChannel curChannel in cur.Channels)
          {
            foreach (IImage curImage in _currentImagesWithCutChannelsInTree.Keys)
            {
              foreach (IChannel curImageChannel in curImage.Channels)
              {
                if (curChannel.ID == curImageChannel.ID)
                  found = true;
              }
            }
          }
          if (!found)
          {
            if (!toRemove.Contains(cur as ICutImage))
              toRemove.Add(cur as ICutImage);
          }
        }
      }

      foreach (ICutImage cur in toRemove)
        _curCutSideJob.RemoveChild(cur);
    }

    #endregion REMOVAL

    #region UPDATE/ACTUALIZE

    /// <summary>
    /// Updates the cut image already linked to this image and channel, or creates one holding a new
    /// Channel built from the image's channel, then refreshes its path, layout and rip properties
    /// from the image.
    /// </summary>
    private void CreateOrUpdateCutImage(ISideJob cutJob, KeyValuePair<IImage, IList<ILayout>> cur, IChannel curChannel)
    {
      ICutImage currentCutImage = null;

      // does cut job with that image exist ?
      currentCutImage = GetRelatedCutImageFromTree(cur.Key, curChannel);

      bool isUpdate = false;
      // Kept as the constraints of a new cut image only when the channel is not yet a cutting
      // channel.
      string cuttingDescriptor = "initial cut job creation visitor cut channel descr";
      if (currentCutImage == null)
      {
        if (curChannel.ColorDefinition.ChannelColor == ChannelType.Cutting_Channel)
          cuttingDescriptor = ((CutColorDefinition)curChannel.ColorDefinition).CutDescription;

        // create new cutimage
        currentCutImage = _jobElemFactory.GetCutImage();

        // need this information for comparation (match up) modified jobelements during fe job updating
        currentCutImage.RelatedFrameID = cur.Key.ID;

        currentCutImage.CutConstraints = cuttingDescriptor;
        currentCutImage.CutPathDescription = "internal message: dummy path";
        IList<IChannel> matchedChannels = new List<IChannel>();
        IChannel savedChannel = new Caching.JobElements.Channel(curChannel);
        matchedChannels.Add(savedChannel);
        currentCutImage.Channels = matchedChannels;
        currentCutImage.FilePathName = cur.Key.FilePathName;
        // page number from original image
        currentCutImage.PageNumber = cur.Key.PageNumber;
      }
      else
      {
        isUpdate = true;
        // Each stored channel takes the enabled flag and description of the image's channel when
        // both definitions support cutting.
        foreach (IChannel matchedChannel in currentCutImage.Channels)
        {
          if (matchedChannel.ColorDefinition is ICutColorDefinition && curChannel.ColorDefinition is ICutColorDefinition)
          {
            (matchedChannel.ColorDefinition as ICutColorDefinition).CutEnabled = (curChannel.ColorDefinition as ICutColorDefinition).CutEnabled;
            (matchedChannel.ColorDefinition as ICutColorDefinition).CutDescription = (curChannel.ColorDefinition as ICutColorDefinition).CutDescription;
          }
          if (curChannel.ColorDefinition.ChannelColor == ChannelType.Cutting_Channel)
          {
            cuttingDescriptor = ((CutColorDefinition)curChannel.ColorDefinition).CutDescription;
          }
          currentCutImage.CutConstraints = cuttingDescriptor;
        }
      }

      // The path is rebuilt from new Layout objects made from the collected layouts, so a moved
      // frame gives the cut image the new path.
      currentCutImage.TreePathTransformations.Clear();
      foreach (ILayout curLayout in cur.Value)
        currentCutImage.TreePathTransformations.Add(new Layout(curLayout));

      currentCutImage.Layout = new Layout(cur.Key.Layout);
      currentCutImage.RipProperties = cur.Key.RipProperties;

      // Only new cut images are added; existing ones are already children of the side job.
      if (!isUpdate)
      {
        cutJob.AddChild(currentCutImage);
      }
      // switch off current cutchannel
      curChannel.Enabled = false;
      // The image's own channel is disabled and marked as a cutting channel, so IsCutChannel
      // recognises it in Modify mode.
      curChannel.ColorDefinition.ChannelColor = ChannelType.Cutting_Channel;
    }

    /// <summary>
    /// Removes the first option whose blade matches; with no match, found stays false and nothing
    /// is removed even though the index ends on the last entry, and an empty collection leaves the
    /// index at -1.
    /// </summary>
    private void RemoveObsoleteJobCutDescription(ISideJob cutJob, BladeType jobCutDescrBaldeForUpdate)
    {
      //remove old description
      int i = -1;
      bool found = false;
      foreach (string curDesc in cutJob.OptionCollection)
      {
        i++;
        ICuttingSettings tmpSett = _cutPrtr.CuttingDescriptor.CreateSettings(curDesc);
        if (tmpSett.CurrentBlade == jobCutDescrBaldeForUpdate)
        {
          found = true;
          break;
        }
      }

      if (((i >= 0)) && found)
        cutJob.OptionCollection.RemoveAt(i);
    }

    /// <summary>
    /// Each option is placed at the slot given by its blade value minus one, so a later option with
    /// the same blade overwrites an earlier one and slots for absent blades keep an empty string.
    /// </summary>
    private void InsertSortCutOptionCollectionForKnifeTye(ISideJob cutJob)
    {
      //sort cut descriptions by type of knife
      IList<string> sortedDescriptions = new List<string>();
      for (int blank = 0; blank < (cutJob.OptionCollection.Count); blank++)
        sortedDescriptions.Add(string.Empty);

      for (int j = 0; j < cutJob.OptionCollection.Count; j++)
      {

        BladeType tmpBlade = _cutPrtr.CuttingDescriptor.CreateSettings(cutJob.OptionCollection[j]).CurrentBlade;
        sortedDescriptions[(int)tmpBlade - 1] = cutJob.OptionCollection[j];
      }
      // write sorted array to original one
      cutJob.OptionCollection = sortedDescriptions;
    }

    /// <summary>
    /// For options [A on blade1, B on blade2] and a blade2 preference P, B is removed, P appended
    /// to give [A, P], and then every entry, P included, is parsed, updated with CopyFrom from P
    /// and serialised back.
    /// </summary>
    private void InsertUpdateCutOptionCollection(ISideJob cutJob)
    {

      BladeType jobCutDescrBaldeForUpdate = _cutPrtr.CuttingDescriptor.CreateSettings(_cuttingDescriptorPreferenceCollection[0]).CurrentBlade;

      RemoveObsoleteJobCutDescription(cutJob, jobCutDescrBaldeForUpdate);

      cutJob.OptionCollection.Add(_cuttingDescriptorPreferenceCollection[0]);

      ICuttingSettings prefSetting = _cutPrtr.CuttingDescriptor.CreateSettings(_cuttingDescriptorPreferenceCollection[0]);
      for (int i = 0; i < cutJob.OptionCollection.Count; i++)
      {
        string cuttingOption = cutJob.OptionCollection[i];
        ICuttingSettings ts = _cutPrtr.CuttingDescriptor.CreateSettings(cuttingOption);
        if (ts != null)
          ts.CopyFrom(prefSetting);

        cutJob.OptionCollection[i] = _cutPrtr.CuttingDescriptor.GetSettingsXml(ts);
      }
    }

    #endregion UPDATE

    /// <summary>
    /// Returns the first reference channel with the same ID, or null when there are no reference
    /// channels or none matches.
    /// </summary>
    private IChannel GetFromReference(IChannel cur)
    {
      IChannel result = null;
      if (_referenceChannels != null && _referenceChannels.Count > 0)
      {
        foreach (IChannel c in _referenceChannels)
        {
          if (cur.ID == c.ID)
          {
            result = c;
            break;
          }
        }
      }

      return result;
    }

    #endregion PRIVATE
  }//class CutJobCreationVisitor
}//namespace QUARORIO.CacheStructure.Controllers
