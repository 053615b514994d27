/*
 * Holds the Epson-specific advanced paper settings: vacuum, cutting pressure, thickness, slow cut,
 * paper-feed corrections and drying times. Each public setter clamps its input into a fixed range
 * before storing it, so values set through the properties stay within bounds. The paper-feed
 * percentage is kept as an integer offset in 0.01% units, and two properties, PaperFeed and
 * PaperFeedOffset, read and write that one field. CopyData, Clone and IsEqualTo work on the whole
 * set of fields, and each of them needs the other object to be an EpsonAdvancedPaper.
 */
using System;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.XML;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.CPTypes.Printer;
using QUARORIO.CP.Printer;
namespace QUARORIO.Printers
{
  /// <summary>
  /// Stores advanced properties of a paper
  /// </summary>
  public class EpsonAdvancedPaper : AdvancedPaperBase, IAdvancedPaperContainer, IAdvancedPaperLegacy
  {
    #region Private attributes

    /// <summary>
    /// 0.01%
    /// </summary>
    protected int _paperFeedOffset;

    /// <summary>
    /// %
    /// </summary>
    protected int mVacuum = 100;

    /// <summary>
    /// %
    /// </summary>
    protected int mCuttingPressure = 75;

    /// <summary>
    /// Paper feed correction per 1000 mm.
    /// </summary>
    protected double mPaperFeed = 1000;

    /// <summary>
    /// Mechanical thickness of the medium. It is expressed in mm units. 
    /// </summary>
    protected double mPaperThickness = 0.3;

    /// <summary>
    /// Handle optimum cut (slow speed cut).
    /// </summary>
    protected bool mSlowCut;

    /// <summary>
    /// Drying time per scan [0.1sec]
    /// </summary>
    protected int mDryScan;

    /// <summary>
    /// Drying time per page in minutes.
    /// </summary>
    protected int mDryPage;

    /// <summary>
    /// Drying time before measuring with the internal device, in seconds.
    /// </summary>
    protected int mDryingTime = 300;
    #endregion

    #region Constructors

    /// <summary>
    /// C# runs field initializers before the base constructor, so the defaults (vacuum 100, cutting
    /// pressure 75, thickness 0.3, feed 1000, drying time 300) are already set if the base
    /// constructor uses any member of this instance.
    /// </summary>
    public EpsonAdvancedPaper(Guid paperType) : base(paperType)
    {
    }

    /// <summary>
    /// Clone uses this constructor. The body is empty, so any copying from iOriginal is done by the
    /// base constructor.
    /// </summary>
    public EpsonAdvancedPaper(Guid paperType, EpsonAdvancedPaper iOriginal) :
      base(paperType, iOriginal)
      {
      }
    #endregion

    #region Public Members

    /// <summary>
    /// XML Serialized
    /// </summary>
    [QUARORIODisplay("Vacuum", "Advanced Paper",
      "The percentile strength of the vacuum.", Priority = 10,
      ResourceType = typeof(Resources),
      DisplayNameSearchValue = "Vacuum",
      CategoryNameSearchValue = "AdvancedPaper",
      DisplayDescriptionSearchValue = "VacuumDescription")]
    [QUARORIOEnumGroup("AdvancedPaper")]
    [QUARORIOXmlSerializeProperty(NodeName = "Vacuum")]
    [Instance("PrinterPaper")]
    public virtual int Vacuum
    {
      // DebuggerStepThrough makes the debugger step over these accessors instead of into them.
      [System.Diagnostics.DebuggerStepThrough]
      get
      {
        return this.mVacuum;
      }
      [System.Diagnostics.DebuggerStepThrough]
      set
      {
        // Clamps to 0..100, so 120 is stored as 100 and -5 as 0.
        if (value < 0)
          this.mVacuum = 0;
        else if (value > 100)
          this.mVacuum = 100;
        else
          this.mVacuum = value;
      }
    }

    /// <summary>
    /// XML Serialized
    /// </summary>
    [QUARORIODisplay("Cutting Pressure", "Advanced Paper",
      "The percentile strength of the cutting pressure.", Priority = 10,
      ResourceType = typeof(Resources),
      DisplayNameSearchValue = "CuttingPressure",
      CategoryNameSearchValue = "AdvancedPaper",
      DisplayDescriptionSearchValue = "StrengthOfCuttingPressure")]
    [QUARORIOEnumGroup("AdvancedPaper")]
    [QUARORIOXmlSerializeProperty(NodeName = "CuttingPressure")]
    [Instance("PrinterTypePaper")]
    public virtual int CuttingPressure
    {
      [System.Diagnostics.DebuggerStepThrough]
      get
      {
        return this.mCuttingPressure;
      }
      [System.Diagnostics.DebuggerStepThrough]
      set
      {
        // The upper bound is 75, which is also the default, so a new paper starts at the highest
        // allowed pressure. For example, 90 is stored as 75.
        if (value < 0)
          this.mCuttingPressure = 0;
        else if (value > 75)
          this.mCuttingPressure = 75;
        else
          this.mCuttingPressure = value;
      }
    }

    /// <summary>
    /// XML Serialized
    /// </summary>
    [QUARORIODisplay("Paper Thickness", "Advanced Paper",
      "The thickness of the Paper in millimetres.", Priority = 10,
      ResourceType = typeof(Resources),
      DisplayNameSearchValue = "PaperThickness",
      CategoryNameSearchValue = "AdvancedPaper",
      DisplayDescriptionSearchValue = "ThicknessOfPaper")]
    [QUARORIOEnumGroup("AdvancedPaper")]
    [QUARORIOXmlSerializeProperty(NodeName = "PaperThickness")]
    [Instance("PrinterTypePaper")]
    public virtual double PaperThickness
    {
      get
      {
        return mPaperThickness;
      }
      set
      {
        // Clamps to 0..1.6 mm, so 2.0 is stored as 1.6. These accessors lack DebuggerStepThrough,
        // so the debugger steps into them.
        if (value < 0)
          mPaperThickness = 0;
        else if (value > (1.6))
          mPaperThickness = 1.6;
        else
          mPaperThickness = value;
      }
    }

    /// <summary>
    /// XML Serialized
    /// </summary>
    [QUARORIODisplay("Slow Cut", "Advanced Paper",
      "Reduces the speed of the cutter.", Priority = 10,
      ResourceType = typeof(Resources),
      DisplayNameSearchValue = "SlowCut",
      CategoryNameSearchValue = "AdvancedPaper",
      DisplayDescriptionSearchValue = "SlowerSpeedOfCutter")]
    [QUARORIOEnumGroup("AdvancedPaper")]
    [QUARORIOXmlSerializeProperty(NodeName = "SlowCut")]
    [Instance("PrinterTypePaper")]
    public virtual bool SlowCut
    {
      [System.Diagnostics.DebuggerStepThrough]
      get
      {
        return this.mSlowCut;
      }
      [System.Diagnostics.DebuggerStepThrough]
      set
      {
        this.mSlowCut = value;
      }
    }

    /// <summary>
    /// XML Serialized
    /// </summary>
    [QUARORIOXmlSerializeProperty(NodeName = "FeedingAdjustmentOffset")]
    public int PaperFeedOffset
    {
      // This is the persisted form of the paper-feed percentage, under the XML node
      // FeedingAdjustmentOffset. PaperFeed reads and writes the same field.
      [System.Diagnostics.DebuggerStepThrough]
      get
      {
        return _paperFeedOffset;
      }

      [System.Diagnostics.DebuggerStepThrough]
      set
      {
        // Unlike the PaperFeed setter, this one does not clamp. An offset of 150 is kept, and
        // PaperFeed then reads back 1.5.
        _paperFeedOffset = value;
      }
    }

    /// <summary>
    /// Not serialized
    /// </summary>
    [QUARORIODisplay("Paper Feed Adjustment", "Advanced Paper",
      "Adjusts the amount of paper feed for each printhead pass in %.", Priority = 10,
      ResourceType = typeof(Resources),
      DisplayNameSearchValue = "PaperFeedAdjustment",
      CategoryNameSearchValue = "AdvancedPaper",
      DisplayDescriptionSearchValue = "AdjustmentOfPaperFeed")]
    [QUARORIOEnumGroup("AdvancedPaper")]
    [Instance("PrinterPaper")]
    public virtual double PaperFeed
    {
      // This property has no XML attribute. It is a view over _paperFeedOffset, so its value is
      // saved and restored through PaperFeedOffset.
      [System.Diagnostics.DebuggerStepThrough]
      get
      {
        // Converts 0.01% units to percent, so an offset of -26 reads as -0.26.
        return (double)(_paperFeedOffset) / 100;
      }
      // Math.Round with no mode argument rounds halves to the even neighbour, so 0.125 becomes
      // 12.5 and is stored as 12, not 13.
      [System.Diagnostics.DebuggerStepThrough]
      set
      {
        // Values outside ±0.7 are clamped to ±70 in the stored offset (0.01% units). Inside the
        // range the value is rounded to the nearest unit, so 0.257 becomes 26 and -0.257 becomes -26,
        // and the getter then returns 0.26 or -0.26.
        if (value < -0.7)
          _paperFeedOffset = -70;
        else if (value > 0.7)
          _paperFeedOffset = 70;
        else
          _paperFeedOffset = (int)Math.Round(value * 100);
      }
    }

    /// <summary>
    /// XML Serialized
    /// </summary>
    [QUARORIODisplay("Paper Feed", "Advanced Paper",
      "The paper feed correction per 1000 millimeters.", Priority = 10,
      ResourceType = typeof(Resources),
      DisplayNameSearchValue = "PaperFeed",
      CategoryNameSearchValue = "AdvancedPaper",
      DisplayDescriptionSearchValue = "PaperFeedCorrection")]
    [QUARORIOEnumGroup("AdvancedPaper")]
    [QUARORIOXmlSerializeProperty(NodeName = "FeedingAdjustment")]
    [Instance("PrinterTypePaper")]
    public virtual double PaperFeedAdjust
    {
      [System.Diagnostics.DebuggerStepThrough]
      get
      {
        return mPaperFeed;
      }
      [System.Diagnostics.DebuggerStepThrough]
      set
      {
        // Keeps the correction within ±10 mm per 1000 mm, so 985 is stored as 990 and 1012 as
        // 1010.
        if (value < 990)
          mPaperFeed = 990;
        else if (value > 1010)
          mPaperFeed = 1010;
        else
          mPaperFeed = value;
      }
    }

    /// <summary>
    /// XML Serialized
    /// </summary>
    [QUARORIODisplay("Scan Drying Time", "Advanced Paper",
      "The drying time per scan in tenths of a second.", Priority =12,
      ResourceType = typeof(Resources),
      DisplayNameSearchValue = "ScanDryingTime",
      CategoryNameSearchValue = "AdvancedPaper",
      DisplayDescriptionSearchValue = "DryingTimePerScan")]
    [QUARORIOEnumGroup("AdvancedPaper")]
    [QUARORIOXmlSerializeProperty(NodeName = "DryingTimePerScan")]
    [Instance("PrinterTypePaper")]
    public virtual int DryingScan
    {
      [System.Diagnostics.DebuggerStepThrough]
      get
      {
        return mDryScan;
      }
      [System.Diagnostics.DebuggerStepThrough]
      set
      {
        // Value is in tenths of a second and clamped to 0..100, which caps the per-scan drying at
        // 10 seconds.
        if (value < 0)
          mDryScan = 0;
        else if (value > 100)
          mDryScan = 100;
        else
          mDryScan = value;
      }
    }

    /// <summary>
    /// XML Serialized
    /// </summary>
    [QUARORIODisplay("Page Drying Time", "Advanced Paper",
      "Drying time per page in minutes.", Priority = 13,
      ResourceType = typeof(Resources),
      DisplayNameSearchValue = "PageDryingTime",
      CategoryNameSearchValue = "AdvancedPaper",
      DisplayDescriptionSearchValue = "DryingTimePerPage")]
    [QUARORIOEnumGroup("AdvancedPaper")]
    [QUARORIOXmlSerializeProperty(NodeName = "DryingTimePerPage")]
    [Instance("PrinterTypePaper")]
    public virtual int DryingPage
    {
      [System.Diagnostics.DebuggerStepThrough]
      get
      {
        return mDryPage;
      }
      [System.Diagnostics.DebuggerStepThrough]
      set
      {
        // Clamps to 0..60 minutes per page.
        if (value < 0)
          mDryPage = 0;
        else if (value > 60)
          mDryPage = 60;
        else
          mDryPage = value;
      }
    }

    /// <summary>
    /// XML Serialized
    /// </summary>
    [QUARORIODisplay("Drying Time", "Auto Calibration",
      "The drying time for internal measuring device in seconds.", Priority = 2,
      ResourceType = typeof(Resources),
      DisplayNameSearchValue = "DryingTime",
      CategoryNameSearchValue = "AutoCalibration_PropertyGroup",
      DisplayDescriptionSearchValue = "DryingTimeForInternalMeasureDevice")]
    [QUARORIOEnumGroup("AutoCalibration")]
    [QUARORIOXmlSerializeProperty(NodeName = "DryingTimeBeforeMeasure")]
    public virtual int DryingTime
    {
      [System.Diagnostics.DebuggerStepThrough]
      get
      {
        return mDryingTime;
      }
      [System.Diagnostics.DebuggerStepThrough]
      set
      {
        // Only negative values are clamped, to 0. There is no upper bound, so any non-negative
        // number of seconds is kept.
        if (value < 0)
          mDryingTime = 0;
        else
          mDryingTime = value;
      }
    }
    #endregion

    #region ICloneable

    /// <summary>
    /// Returns the same localized resource text for every instance, whatever its settings.
    /// </summary>
    public override string ToString()
    {
      return Resources.AdvancedPaper;
    }

    #endregion

    #region IAdvancedPaper Members

    /// <summary>
    /// Copies only the fields declared in this class. Base-class data is not touched here.
    /// </summary>
    public override void CopyData(IAdvancedPaperLegacy from)
    {
      // This is a direct cast, so an object of another type throws InvalidCastException. A null
      // argument passes the cast and then fails with NullReferenceException on the first property
      // read.
      EpsonAdvancedPaper tmpAP = (EpsonAdvancedPaper)from;

      // The values are read through the source's getters and written straight into the fields, so
      // this instance's setters and their clamping are not run. Stored values match the source
      // exactly, including an unclamped feed offset.
      this._paperFeedOffset = tmpAP.PaperFeedOffset;
      mPaperFeed = tmpAP.PaperFeedAdjust;
      mVacuum = tmpAP.Vacuum;
      mCuttingPressure = tmpAP.CuttingPressure;
      mPaperThickness = tmpAP.PaperThickness;
      mSlowCut = tmpAP.SlowCut;
      mDryPage = tmpAP.DryingPage;
      mDryScan = tmpAP.DryingScan;
      mDryingTime = tmpAP.DryingTime;
    }


    public override Object Clone()
    {
      // Builds a new instance with the same paper type, passing this object as the original to the
      // two-argument constructor.
      return (new EpsonAdvancedPaper(PaperType, this));
    }

    public override bool IsEqualTo(IAdvancedPaper objToCompare)
    {
      // Uses `as` instead of a cast, so null or an object of another type returns false instead of
      // throwing.
      EpsonAdvancedPaper epAP = objToCompare as EpsonAdvancedPaper;
      if (epAP == null)
        return false;
      // Doubles are compared with exact ==, so 0.3 and 0.30000000000000004 differ. PaperFeed and
      // PaperFeedOffset both come from _paperFeedOffset, so they agree or differ together. The
      // base comparison runs last, only when every field here already matches.
      return this.CuttingPressure == epAP.CuttingPressure &&
      this.DryingPage == epAP.DryingPage &&
      this.DryingScan == epAP.DryingScan &&
      this.DryingTime == epAP.DryingTime &&
      this.PaperFeed == epAP.PaperFeed &&
      this.PaperFeedAdjust == epAP.PaperFeedAdjust &&
      this.PaperFeedOffset == epAP.PaperFeedOffset &&
      this.PaperThickness == epAP.PaperThickness &&
      this.SlowCut == epAP.SlowCut &&
      this.Vacuum == epAP.Vacuum &&
      base.IsEqualTo(epAP);
    }
    #endregion
  }
}
