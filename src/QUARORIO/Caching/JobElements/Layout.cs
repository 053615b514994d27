/*
 * Keeps the placement of one image-like element: its original size, crop margins, scale, rotation,
 * mirroring and offset, and converts between those values and a 2D transformation matrix. Scale,
 * rotation and mirror sit in private fields. Val2A writes them into the matrix coefficients
 * a0..a3. A2Val reads them back and rejects any matrix that is not an axis-aligned scale with a
 * quarter turn or flip, and RefreshVal runs both so each change is normalised. Public Width,
 * Height, ScaleX, ScaleY and the Left/Right/Top/Bottom margins are given in the displayed
 * orientation, while the stored factors and the clip stay unrotated; the nested Sides class remaps
 * margins between the two.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;
using System.Collections.Generic;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Transform;
using QUARORIO.CPTypes.StaticFct;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CacheStructure.Utilities;
using QUARORIO.CPTypes.Types;

namespace QUARORIO.Caching.JobElements
{
	/// <summary>
	/// Serializable and XmlRoot let it be stored as an XML element named Layout; XmlSerializer uses
	/// the public parameterless constructor and the members not marked XmlIgnore, so rotation,
	/// mirror and scale travel only inside the CTM.
	/// </summary>
	[Serializable]
	[XmlRoot("Layout")]
	public class Layout : QUARORIO.CP.Proxy.SyncItemBase, ILayoutParent, ILayout, ILayoutAdmin
	{
    /// <summary>
    /// Unscaled, unrotated width; SetWidth and SetHeight divide by it, so a zero here makes them
    /// throw DivideByZeroException.
    /// </summary>
    private double _orgWidth;

    /// <summary>
    /// Unscaled, unrotated height; same zero rule as the width.
    /// </summary>
    private double _orgHeight;
		/// <summary>
		/// Changed only by the rotate and mirror methods and by A2Val, which may replace a pair
		/// with an equivalent one.
		/// </summary>
		private RotationOption _rotate;
		private MirroringOption _mirror;
		/// <summary>
		/// Crop margins in the unrotated orientation: X0 left, X1 right, Y0 top, Y1 bottom, as read
		/// by RotatedCrop and the Org* properties.
		/// </summary>
		private Clip _clip = new Clip();
    /// <summary>
    /// a0..a3 are kept in step with scale, rotation and mirror by Val2A; a4 and a5 hold OffsetX and
    /// OffsetY and are not touched by Val2A or A2Val.
    /// </summary>
    private CTM _ctm = new CTM();
		private Guid _lengthUnitID = Guid.Empty;
    /// <summary>
    /// Scale factors as fractions (1 means 100%) in the unrotated orientation; ScaleX/ScaleY expose
    /// them as percentages and swap them for 90 and 270 degrees.
    /// </summary>
    private double _scaleX = 1;
    private double _scaleY = 1;
    private QUARORIO.CPTypes.BoundingBoxType _mediaBox = BoundingBoxType.MediaBox;

    #region construction

    /// <summary>
    /// Parameterless constructor required by XmlSerializer; scale factors start at 1.
    /// </summary>
    public Layout()
    {
    }

    public Layout(ScaleOption defaultScaleType)
    {
      // Only the scale type of the matrix is set here.
      this._ctm.ScaleType = defaultScaleType;
    }

    /// <summary>
    /// Copies another layout through its public, display-oriented values instead of copying its
    /// matrix coefficients.
    /// </summary>
    public Layout(ILayout source)
    {
		  // Sizes, rotation and mirror are assigned before the scale because the ScaleX/ScaleY
		  // setters use IsRotated to pick the internal factor and then call Val2A to rebuild
		  // a0..a3 from the current rotation and mirror.
		  this.OrgWidth = source.OrgWidth;
		  this.OrgHeight = source.OrgHeight;
		  this._rotate = source.Rotate;
		  this._mirror = source.Mirror;
			this._mediaBox = source.MediaBox;
		  this.ScaleX = source.ScaleX;
		  this.ScaleY = source.ScaleY;
		  // ScaleType and the offsets go straight into the matrix (ScaleType, a4, a5).
		  this.ScaleType = source.ScaleType;
		  this.OffsetX = source.OffsetX;
		  this.OffsetY = source.OffsetY;
		  // The source clip is passed to the Clip constructor instead of assigning its reference.
		  this._clip = new Clip(source.Clip);
		  this.UnitID = source.UnitID;
    }

    public Layout(Double orgWidth, Double orgHeight, ScaleOption defaultScaleType) 
      : this(defaultScaleType) 
    {
      // Only the sizes are stored; with the default factor of 1, Width and Height equal these
      // sizes.
      _orgWidth = orgWidth;
      _orgHeight = orgHeight;
    }

    public Layout(Double orgWidth, Double orgHeight, ILayout layout)
      : this(layout)
    {
      // Overrides the copied original sizes but keeps the copied scale, so the displayed size
      // changes: a source with OrgWidth 100 at ScaleX 50 shows Width 50; with orgWidth 200 it
      // shows Width 100.
      _orgWidth = orgWidth;
      _orgHeight = orgHeight;
    }

    #endregion

    #region dimension

    public double OrgWidth
    {
      get { return _orgWidth; }
      set { _orgWidth = value; }
    }

    public double OrgHeight
    {
      get { return _orgHeight; }
      set { _orgHeight = value; }
    }

		/// <summary>
		/// The Org* edges read and write the raw clip margins in unrotated units, with no scaling,
		/// clamping or orientation remapping.
		/// </summary>
		public double OrgTop {
			get { return this._clip.Y0; }
			set { this._clip.Y0 = value; }
		}
		
		public double OrgBottom {
			get { return this._clip.Y1; }
			set { this._clip.Y1 = value; }
		}
		
		public double OrgLeft {
			get { return this._clip.X0; }
			set { this._clip.X0 = value; }
		}
		
		public double OrgRight {
			get { return this._clip.X1; }
			set { this._clip.X1 = value; }
		}

    [XmlIgnore]
    public double Width
    {
      // For 90 or 270 degrees the displayed width is the original height times the Y factor:
      // OrgHeight 200 at factor 0.25, rotated, gives 50; the result passes through Rounder.Round.
      get
      {
        if(this.IsRotated) {
          return Rounder.Round((this._orgHeight * this._scaleY));
        } else {
          return Rounder.Round((this._orgWidth * this._scaleX));
        }
      }
      set
      {
        // Setting changes only the scale factor of the axis shown horizontally (see SetWidth); the
        // original size stays.
        this.SetWidth(value);
      }
    }

		[XmlIgnore]
    public double Height
    {
      get
      {
        if(this.IsRotated) {
          return Rounder.Round((this._orgWidth * this._scaleX));
        } else {
          return Rounder.Round((this._orgHeight * this._scaleY));
        }
      }
      set
      {
        this.SetHeight(value);
      }
    }

		[XmlElement("MediaBox")]
		public BoundingBoxType MediaBox
		{
			get { return this._mediaBox; }
			set { this._mediaBox = value; }
		}
    #endregion

    #region position

    /// <summary>
    /// Both steps can throw DivideByZeroException when the matching original size is zero, and
    /// a0..a3 are rebuilt twice.
    /// </summary>
    public void SetSize(Double width, Double height)
    {
      this.SetWidth(width);
      this.SetHeight(height);
    }

    [XmlIgnore]
    public Double Left
    {
      get 
      {
	      // Unrotated clip remapped by RotatedCrop, then scaled by the displayed percentage: rot0,
	      // X0 = 10, ScaleX 50 gives Left 5.
	      return Rounder.Round((Double) this.RotatedCrop.Left * (this.ScaleX / 100));
      }
      set 
      {
	      // Converts back to unscaled units (value 10 at 50% gives 20), builds Sides already in
	      // displayed orientation (M0, no remap) with the other three margins unchanged, and the
	      // RotatedCrop setter maps them back and writes all four through the clamping Crop*Intern
	      // setters.
	      this.RotatedCrop = new Sides(RotateMirrorType.M0, value / (this.ScaleX / 100), this.RotatedCrop.Top, this.RotatedCrop.Right, this.RotatedCrop.Bottom);
      }
    }

    [XmlIgnore]
    public Double Right
    {
      get 
      {
	      return Rounder.Round((Double) this.RotatedCrop.Right * (this.ScaleX / 100));
      }
      set 
      {
	      this.RotatedCrop = new Sides(RotateMirrorType.M0, this.RotatedCrop.Left, this.RotatedCrop.Top, value / (this.ScaleX / 100), this.RotatedCrop.Bottom);
      }
    }

    [XmlIgnore]
    public Double Top
    {
	    get
	    {
		    return Rounder.Round((Double) this.RotatedCrop.Top * (this.ScaleY / 100));
	    }
	    set
	    {
		    this.RotatedCrop = new Sides(RotateMirrorType.M0, this.RotatedCrop.Left, value / (this.ScaleY / 100), this.RotatedCrop.Right, this.RotatedCrop.Bottom);
	    }
    }

		[XmlIgnore]
    public Double Bottom
    {
	    get
	    {
		    return Rounder.Round((Double) this.RotatedCrop.Bottom * (this.ScaleY / 100));
	    }
	    set
	    {
		    this.RotatedCrop = new Sides(RotateMirrorType.M0, this.RotatedCrop.Left, this.RotatedCrop.Top, this.RotatedCrop.Right, value / (this.ScaleY / 100));
	    }
    }

    #endregion

    #region scale

    [XmlIgnore]
    public Double ScaleX
    {
      // Percentage along the displayed X axis, e.g. _scaleX 0.5 gives 50; for 90 or 270 degrees it
      // reports _scaleY.
      get
      {
        if(this.IsRotated) {
          return Rounder.Round(this._scaleY * 100);
        } else {
          return Rounder.Round(this._scaleX * 100);
        }
      }
      set
      {
        this.InternalScaleX(value);
      }
    }

		[XmlIgnore]
    public Double ScaleY
    {
      get
      {
        if(this.IsRotated) {
          return Rounder.Round(this._scaleX * 100);
        } else {
          return Rounder.Round(this._scaleY * 100);
        }
      }
      set
      {
        this.InternalScaleY(value);
      }
    }

    /// <summary>
    /// Each percentage goes through its internal setter, and each rebuilds a0..a3.
    /// </summary>
    public void ScaleXY(Double x, Double y)
    {
      this.InternalScaleX(x);
      this.InternalScaleY(y);
    }

    [XmlIgnore]
    public ScaleOption ScaleType
    {
			// Stored only in the CTM, so LoadFromCTM also overwrites it.
			get { return this._ctm.ScaleType; }
			set { this._ctm.ScaleType = value; }
    }

    #endregion

    #region rotate&mirror

    [XmlIgnore]
    public RotationOption Rotate
    {
      // Read-only; changed through RotateLeft/RotateRight or by loading a matrix.
      get { return _rotate; }
    }

		[XmlIgnore]
    public MirroringOption Mirror
    {
      get { return _mirror; }
    }

		[XmlIgnore]
		public RotateFlipType RotateFlip
		{
			// Maps rotation and mirror onto System.Drawing's RotateFlipType. A vertical mirror
			// becomes a horizontal flip with another rotation (rot0 with mirVertical gives
			// Rotate180FlipX), and mirBoth takes the default no-flip branch of its rotation.
			get
			{
				switch (this.Rotate)
				{
					case RotationOption.rot270: 
						switch (this.Mirror)
						{
							case MirroringOption.mirHorizontal: return RotateFlipType.Rotate90FlipX;
							case MirroringOption.mirVertical: return RotateFlipType.Rotate270FlipX;
							default: return RotateFlipType.Rotate270FlipNone;
						} 
					case RotationOption.rot180: 
						switch (this.Mirror)
						{
							case MirroringOption.mirHorizontal: return RotateFlipType.Rotate180FlipX;
							case MirroringOption.mirVertical: return RotateFlipType.RotateNoneFlipX;
							default: return RotateFlipType.Rotate180FlipNone;
						} 
					case RotationOption.rot90: 
						switch (this.Mirror)
						{
							case MirroringOption.mirHorizontal: return RotateFlipType.Rotate270FlipX;
							case MirroringOption.mirVertical: return RotateFlipType.Rotate90FlipX;
							default: return RotateFlipType.Rotate90FlipNone;
						} 
					default: 
						switch (this.Mirror)
						{
							case MirroringOption.mirHorizontal: return RotateFlipType.RotateNoneFlipX;
							case MirroringOption.mirVertical: return RotateFlipType.Rotate180FlipX;
							default: return RotateFlipType.RotateNoneFlipNone;
						} 
				}
			}
		}
		
		[XmlIgnore]
		public RotateMirrorType RotateMirror
		{
			// Codes the same combination as one of M0..M7 for the Sides remapping. Equivalent
			// transforms share a code, e.g. rot270 with mirHorizontal and rot90 with mirVertical
			// both give M5; mirBoth falls to the no-mirror code of its rotation.
			get
			{
				switch (this.Rotate)
				{
					case RotationOption.rot270: 
						switch (this.Mirror)
						{
							case MirroringOption.mirHorizontal: return RotateMirrorType.M5;
							case MirroringOption.mirVertical: return RotateMirrorType.M7;
							default: return RotateMirrorType.M1;
						} 
					case RotationOption.rot180: 
						switch (this.Mirror)
						{
							case MirroringOption.mirHorizontal: return RotateMirrorType.M6;
							case MirroringOption.mirVertical: return RotateMirrorType.M4;
							default: return RotateMirrorType.M2;
						} 
					case RotationOption.rot90: 
						switch (this.Mirror)
						{
							case MirroringOption.mirHorizontal: return RotateMirrorType.M7;
							case MirroringOption.mirVertical: return RotateMirrorType.M5;
							default: return RotateMirrorType.M3;
						} 
					default: 
						switch (this.Mirror)
						{
							case MirroringOption.mirHorizontal: return RotateMirrorType.M4;
							case MirroringOption.mirVertical: return RotateMirrorType.M6;
							default: return RotateMirrorType.M0;
						} 
				}
			}
		}
    #endregion

    #region offset

	  [XmlIgnore]
    public Double OffsetX
    {
      // Translation part of the matrix (a4, a5); setting it does not run Val2A or A2Val.
      get { return _ctm.a4; } 
			set { this._ctm.a4 = value; }
    }

	  [XmlIgnore]
    public Double OffsetY
    {
      get { return _ctm.a5; }
			set { this._ctm.a5 = value; }
    }

    #endregion

    #region unit

    public LengthUnit GetLayoutUnit(Dictionary<LengthUnit, Guid> unitList)
    {
      // Reverse lookup: the first unit whose Guid equals the stored ID wins; if no entry carries
      // that ID, a NullReferenceException is thrown.
      LengthUnit? ret = null;

      foreach(KeyValuePair<LengthUnit, Guid> a in unitList) {
        if(this._lengthUnitID == a.Value) {
          ret = a.Key;
          break;
        }
      }

      if(ret == null) throw new NullReferenceException("No unit found");
      return (LengthUnit) ret;
    }

    public void SetLayoutUnit(Dictionary<LengthUnit, Guid> unitList, LengthUnit unit)
    {
      // Dictionary indexer, so a unit missing from unitList throws KeyNotFoundException and leaves
      // the ID unchanged.
      this._lengthUnitID = unitList[unit];
    }

    #endregion

    #region base operations

    public CTM CTM
    {
      // The getter returns the live matrix object. The setter copies coefficients into it via
      // LoadFromCTM and ignores the result, so a rejected matrix raises no exception; since
      // rotation, mirror and scale are XmlIgnore, this setter is how they can be rebuilt from a
      // matrix.
      get { return this._ctm; }
      set { this.LoadFromCTM(value); }
    }

		[XmlElement("Crop")]
		public Clip Clip
		{
			get { return this._clip; }
			set { this._clip = value; }
		}

    public Guid UnitID
    {
      get { return this._lengthUnitID; }
      set { this._lengthUnitID = value; }
    }

    /// <summary>
    /// veszi a tárgyak width és height mezob?l, majd megnöveli vagy lecsökkenti a left, right, top, és bottom értékekkel 
    /// ezzel megkapja a tényleges méretet, majd a width és height értékekbe ezk értéket RE írja
    /// így a Width és Height property már nem a much hasonlóan működik viszont a width és height mező már nem stimmel 
    /// tényleges kép méretekb?l számol
    /// </summary>
    /// <param name="width"> a vágatlan kép szélessége </param>
    /// <param name="height"> a vágatlan kép magassága </param>
    public void CalculatePreciseWidthAndHeight(ref double width , ref double height )
    {
      // The incoming width and height are overwritten, not read. The displayed size uses the
      // fractional factors swapped for 90 or 270 degrees, and the displayed crop margins are
      // scaled by the same factors and subtracted: rot0, orgWidth 200, _scaleX 0.5, left clip 10,
      // right clip 20 gives 100 - (5 + 10) = 85. Unlike Width, nothing is rounded.
      double scaleX = 0;
      double scaleY = 0;
	  
      if(IsRotated)
      {
		  width = this._orgHeight * _scaleY ;
		  height = this._orgWidth * _scaleX ;
		  scaleX = this._scaleY ;
		  scaleY = this._scaleX ;
      }
      else
      {
		  width = this._orgWidth * _scaleX ;
		  height = this._orgHeight * _scaleY ;
		  scaleX = this._scaleX ;
		  scaleY = this._scaleY ;
      }

	    var leftCut   = (double)RotatedCrop.Left*scaleX;
	    var rightCut  = (double)RotatedCrop.Right*scaleX;
	    var topCut    = (double)RotatedCrop.Top*scaleY;
	    var bottomCut = (double)RotatedCrop.Bottom*scaleY;
	  
	    width = width - (leftCut+rightCut);
	    height = height - (topCut + bottomCut);
    }

    public Boolean LoadFromCTM(CTM loadCTM)
    {
      // Values are copied into the existing matrix rather than keeping the caller's object.
      this._ctm.a0 = loadCTM.a0;
      this._ctm.a1 = loadCTM.a1;
      this._ctm.a2 = loadCTM.a2;
      this._ctm.a3 = loadCTM.a3;
      this._ctm.a4 = loadCTM.a4;
      this._ctm.a5 = loadCTM.a5;
      this._ctm.ScaleType = loadCTM.ScaleType;

      // On false the copied coefficients stay in place, and if A2Val failed at its mirror step the
      // scale factors have already been updated.
      try {
        this.A2Val();
      } catch(ArgumentOutOfRangeException) {
				return false;
      }
			return true;
    }

    /// <summary>
    /// Steps the rotation a quarter turn counter-clockwise. RefreshVal then writes a0..a3 and reads
    /// them back, which can swap the rotation and mirror for an equivalent pair. The unrotated
    /// factors survive, up to the getters' rounding, so displayed Width and Height swap.
    /// </summary>
    public void RotateLeft() //CCW
    {
      switch(this._rotate) {
        case RotationOption.rot0:
          this._rotate = RotationOption.rot270;
          break;
        case RotationOption.rot90:
          this._rotate = RotationOption.rot0;
          break;
        case RotationOption.rot180:
          this._rotate = RotationOption.rot90;
          break;
        case RotationOption.rot270:
          this._rotate = RotationOption.rot180;
          break;
        default:
          throw new ArgumentOutOfRangeException();
      }

      this.RefreshVal();
    }

    /// <summary>
    /// Clockwise counterpart of RotateLeft, with the same RefreshVal normalisation.
    /// </summary>
    public void RotateRight() // CW  
    {
      switch(this._rotate) {
        case RotationOption.rot0:
          this._rotate = RotationOption.rot90;
          break;
        case RotationOption.rot90:
          this._rotate = RotationOption.rot180;
          break;
        case RotationOption.rot180:
          this._rotate = RotationOption.rot270;
          break;
        case RotationOption.rot270:
          this._rotate = RotationOption.rot0;
          break;
        default:
          throw new ArgumentOutOfRangeException();
      }

      this.RefreshVal();
    }

    /// <summary>
    /// Toggles the horizontal flip (none and horizontal, vertical and both). After RefreshVal, rot0
    /// with mirVertical becomes mirBoth, Val2A writes a0 = -sx and a3 = -sy, and A2Val reads that
    /// back as rot180 with mirNone.
    /// </summary>
    public void MirHor()
    {
      switch(this._mirror) {
        case MirroringOption.mirNone:
          this._mirror = MirroringOption.mirHorizontal;
          break;
        case MirroringOption.mirHorizontal:
          this._mirror = MirroringOption.mirNone;
          break;
        case MirroringOption.mirVertical:
          this._mirror = MirroringOption.mirBoth;
          break;
        case MirroringOption.mirBoth:
          this._mirror = MirroringOption.mirVertical;
          break;
        default:
          throw new ArgumentOutOfRangeException();
      }
      this.RefreshVal();
    }

    /// <summary>
    /// Toggles the vertical flip. After RefreshVal, rot90 with mirNone becomes mirVertical, giving
    /// a1 &gt; 0 and a2 &gt; 0, which A2Val reads as rot270 with mirHorizontal.
    /// </summary>
    public void MirVer()
    {
      switch(this._mirror) {
        case MirroringOption.mirNone:
          this._mirror = MirroringOption.mirVertical;
          break;
        case MirroringOption.mirHorizontal:
          this._mirror = MirroringOption.mirBoth;
          break;
        case MirroringOption.mirVertical:
          this._mirror = MirroringOption.mirNone;
          break;
        case MirroringOption.mirBoth:
          this._mirror = MirroringOption.mirHorizontal;
          break;
        default:
          throw new ArgumentOutOfRangeException();
      }
      this.RefreshVal();
    }

    public void Reset()
    {
      // Clears the clip and matrix, then derives scale, rotation and mirror from the reset matrix;
      // A2Val throws ArgumentOutOfRangeException if that matrix is not in axis-aligned
      // quarter-turn form.
      this._clip.Reset();
      this._ctm.Reset();
      this.A2Val();
    }

    public ICTM GetCTM()
    {
      // Returns the live matrix, so changes made by the caller skip A2Val.
      return this._ctm;
    }

    public void Get8LayoutFundamentals(out Double l, out Double r, out Double t, out Double b,
                                   out Double w, out Double h, out Double ox, out Double oy)
    {
      // Margins and sizes come from the public properties, so they are displayed-orientation,
      // scaled and rounded; offsets are raw matrix values.
      l = this.Left;
      r = this.Right;
      t = this.Top;
      b = this.Bottom;
      w = this.Width;
      h = this.Height;
      ox = this.OffsetX;
      oy = this.OffsetY;
    }

    public bool Intersects(ILayout lay) 
    {
      // A null argument is traced and raises ArgumentNullException. Extents are offset plus
      // displayed Width/Height, so crop margins play no part, and both axes must pass the
      // tolerance in IsIntervalIntersects.
      if(lay == null) {
        System.Diagnostics.Trace.TraceError(string.Format("{0}: {1}: {2}", this.GetType().ToString(), "Intersects", "[Layout:Intersects(..)] Wrong input parameter!"));
        throw new ArgumentNullException();
      }
      
      if(this.IntersectsHorizontal(lay) && this.IntersectsVertical(lay))
        return true;
      else
        return false;
    }

	  public void SwapOrgWidthAndHeight()
	  {
		  // Swaps only the original sizes; scale, clip and matrix stay, so Width and Height change
		  // accordingly.
		  double swap = this._orgHeight;
		  this._orgHeight = this._orgWidth;
		  this._orgWidth = swap;
	  }

	  public void SwapScale()
	  {
		  // Goes through the public setters, so each assignment calls Val2A and the values pass
		  // through the getters' rounding.
		  double swap = this.ScaleX;
		  this.ScaleX = this.ScaleY;
		  this.ScaleY = swap;
	  }

	  public void RotateClip(int angleCWDegree)
	  {
		  // Builds a new Clip from the current margins in a permuted order for 90, 180 or 270
		  // degrees clockwise; Rotate and the matrix stay unchanged. An angle of 0 returns at
		  // once; any other value is only traced and the clip stays as it is.
		  Clip newClip = null;

      switch(angleCWDegree) {
        case 90:
          newClip = new Clip(this._clip.UseArea, this._clip.Y1, this._clip.Y0, this._clip.X0, this._clip.X1);
          this._clip = newClip;
          break;

        case 180:
          newClip = new Clip(this._clip.UseArea, this._clip.X1, this._clip.X0, this._clip.Y1, this._clip.Y0);
          this._clip = newClip;
          break;

        case 270:
          newClip = new Clip(this._clip.UseArea, this._clip.Y0, this._clip.Y1, this._clip.X1, this._clip.X0);
          this._clip = newClip;
          break;

        case 0:
          return;

        default:
          System.Diagnostics.Trace.TraceError(string.Format("{0}: {1}: {2}", this.GetType().ToString(), "RotateClip", "invald Angle"));
          break;
      }
    }

	  [XmlIgnore]
    public bool IsDistort
    {
      // True when the two factors differ by Comparer.IsNotEqual, meaning the aspect ratio is not
      // kept.
      get { return Comparer.IsNotEqual(this._scaleX, this._scaleY); }
    }

	  [XmlIgnore]
    public bool IsRotated
    {
			get
			{
				return (this.Rotate == RotationOption.rot270 || this.Rotate == RotationOption.rot90);
			}
    }

	  [XmlIgnore]
    public Double CroppedWidth {
      // Displayed size minus the displayed margins, each already rounded;
      // CalculatePreciseWidthAndHeight does the same without rounding.
      get { return (this.Width - this.Left - this.Right); }
    }

	  [XmlIgnore]
    public Double CroppedHeight {
      get { return (this.Height - this.Top - this.Bottom); }
    }
    #endregion

    #region local

    private void SetWidth(Double value)
    {
      // Turns a target displayed width into the factor of the axis it shows: for 90 or 270 degrees
      // the Y factor over the original height, else the X factor, e.g. width 150 on OrgWidth 300
      // gives 0.5. A zero original size throws before any change.
      if(this.IsRotated) {
        if(this._orgHeight == 0)
          throw new DivideByZeroException("Division by null");
        this._scaleY = value / this._orgHeight;
      } else {
        if(this._orgWidth == 0)
          throw new DivideByZeroException("Division by null");
        this._scaleX = value / this._orgWidth;
      }

      this.Val2A();
    }

    private void SetHeight(Double value)
    {
      // Height counterpart of SetWidth: rotated it sets the X factor from the original width,
      // otherwise the Y factor from the original height.
      if(this.IsRotated) {
        if(this._orgWidth == 0)
          throw new DivideByZeroException("Division by null");
        this._scaleX = value/ this._orgWidth;
      } else {
        if(this._orgHeight == 0)
          throw new DivideByZeroException("Division by null"); 
        this._scaleY = value / this._orgHeight;
      }

      this.Val2A();
    }

    private void InternalScaleX(Double value)
    {
      // Percent to fraction (50 becomes 0.5) into the factor shown along the displayed X axis; the
      // value is stored as given, then Val2A runs.
      if(this.IsRotated) {
        this._scaleY = value / 100;
      } else {
        this._scaleX = value / 100;
      }

      this.Val2A();
    }

    private void InternalScaleY(Double value)
    {
      // Same as InternalScaleX for the displayed Y axis.
      if(this.IsRotated) {
        this._scaleX = value / 100;
      } else {
        this._scaleY = value / 100;
      }

      this.Val2A();
    }

    private void RefreshVal()
    {
      // Order matters: Val2A first writes the matrix from the changed rotation or mirror, then
      // A2Val reads it back; the other way round, A2Val would restore the old rotation and mirror
      // from the stale matrix.
      Val2A();
      A2Val();
    }

    private void A2Val()
    {
      // Accepts only matrices where exactly one of a0/a2 and exactly one of a1/a3 is non-zero;
      // otherwise ArgumentOutOfRangeException.
      if(this._ctm.a0 != 0 && this._ctm.a2 != 0 || this._ctm.a1 != 0 && this._ctm.a3 != 0)
        throw new ArgumentOutOfRangeException();

      if(this._ctm.a0 == 0 && this._ctm.a2 == 0 || this._ctm.a1 == 0 && this._ctm.a3 == 0)
				throw new ArgumentOutOfRangeException();

      Double rva0Norm = this._ctm.a0;
      Double rva1Norm = this._ctm.a1;
      Double rva2Norm = this._ctm.a2;
      Double rva3Norm = this._ctm.a3;

      // SCALE
      if(this._ctm.a0 != 0) {
        // The absolute non-zero coefficients become the X and Y factors; the signs are kept as
        // plus or minus 1 for the checks below.
        this._scaleX = Math.Abs(this._ctm.a0);
        rva0Norm /= Math.Abs(rva0Norm);
      } else {
        this._scaleX = Math.Abs(this._ctm.a2);
        rva2Norm /= Math.Abs(rva2Norm);
      }
      if(this._ctm.a1 != 0) {
        this._scaleY = Math.Abs(this._ctm.a1);
        rva1Norm /= Math.Abs(rva1Norm);
      } else {
        this._scaleY = Math.Abs(this._ctm.a3);
        rva3Norm /= Math.Abs(rva3Norm);
      }

      Double valX = rva0Norm + rva2Norm;
      Double valY = rva1Norm + rva3Norm;

      if(Math.Abs(valX) != 1 || Math.Abs(valY) != 1)
        throw new ArgumentOutOfRangeException();

      // MIRROR
      if(this._ctm.a0 != 0) {	//a0,a3 koord.r.
        // With a0 set, the signs of a0 and a3 give rot0 with no, vertical or horizontal mirror;
        // both negative is read as rot180 without mirror, so mirBoth is never produced here.
        if(this._ctm.a1 > 0  ||  this._ctm.a2 > 0)
          throw new ArgumentOutOfRangeException();
        else {
          this._rotate = RotationOption.rot0;
          if(this._ctm.a0 > 0) {
            //no rot
            if(this._ctm.a3 > 0) 	 {
              this._mirror = MirroringOption.mirNone;
            } else {	//mir
              this._mirror = MirroringOption.mirVertical;
            }
          } else {
            if(this._ctm.a3 > 0) 	 {
              this._mirror = MirroringOption.mirHorizontal;
            } else {
              this._mirror = MirroringOption.mirNone;
              this._rotate = RotationOption.rot180;
            }
          }
        }
      } else {//a2,a1 koord.r.
        // With a1 and a2 set the result is rot90 or rot270: a1 > 0 with a2 <= 0 is rot90 and a1 <=
        // 0 with a2 > 0 is rot270, both unmirrored; the other two sign pairs get mirHorizontal.
        if(this._ctm.a0 > 0  ||  this._ctm.a3 > 0)
          throw new ArgumentOutOfRangeException();
        else {
          if(this._ctm.a1 > 0) {
            if(this._ctm.a2 > 0) {
              this._mirror = MirroringOption.mirHorizontal;
              this._rotate = RotationOption.rot270;
            } else {
              this._mirror = MirroringOption.mirNone;
              this._rotate = RotationOption.rot90;
            }
          } else {
            if(this._ctm.a2 > 0) {
              this._mirror = MirroringOption.mirNone;
              this._rotate = RotationOption.rot270;
            } else {
              this._mirror = MirroringOption.mirHorizontal;
              this._rotate = RotationOption.rot90;
            }
          }
        }
      }
    }

    private void Val2A()
    {
      // Uses the displayed percentages over 100, negated per mirror axis and placed by rotation:
      // rot90 with ScaleX 50, ScaleY 25 and no mirror gives a1 = 0.5, a2 = -0.25, a0 = a3 = 0. The
      // offsets a4/a5 are left alone.
      Double coordA0 = this.ScaleX / 100;
      Double coordA1 = this.ScaleY / 100;

      if(this._mirror == MirroringOption.mirHorizontal || this._mirror == MirroringOption.mirBoth)
        coordA0 *= -1;

      if(this._mirror == MirroringOption.mirVertical || this._mirror == MirroringOption.mirBoth)
        coordA1 *= -1;

      // orient
      if(this._rotate == RotationOption.rot0) {
        this._ctm.a0 = coordA0;
        this._ctm.a1 = 0;
        this._ctm.a2 = 0;
        this._ctm.a3 = coordA1;
      } else if(this._rotate == RotationOption.rot90) {
        this._ctm.a0 = 0;
        this._ctm.a1 = coordA0;
        this._ctm.a2 = -coordA1;
        this._ctm.a3 = 0;
      } else if(this._rotate == RotationOption.rot180) {
        this._ctm.a0 = -coordA0;
        this._ctm.a1 = 0;
        this._ctm.a2 = 0;
        this._ctm.a3 = -coordA1;
      } else if(this._rotate == RotationOption.rot270) {
        this._ctm.a0 = 0;
        this._ctm.a1 = -coordA0;
        this._ctm.a2 = coordA1;
        this._ctm.a3 = 0;
      }
    }

    private bool IntersectsHorizontal(ILayout lay)
    {
      // Compares the rounded X extents [OffsetX, OffsetX + Width] of both layouts.
      Double start1 = Rounder.Round(this.OffsetX);
      Double end1 = Rounder.Round(this.OffsetX + this.Width);
      Double start2 = Rounder.Round(lay.OffsetX);
      Double end2 = Rounder.Round(lay.OffsetX + lay.Width);
      return IsIntervalIntersects(start1, end1, start2, end2);
    }

    private bool IntersectsVertical(ILayout lay)
    {
      // Same comparison on the Y extents with Height.
      Double start1 = Rounder.Round(this.OffsetY);
      Double end1 = Rounder.Round(this.OffsetY + this.Height);
      Double start2 = Rounder.Round(lay.OffsetY);
      Double end2 = Rounder.Round(lay.OffsetY + lay.Height);
      return IsIntervalIntersects(start1, end1, start2, end2);
    }

    private static bool IsIntervalIntersects(Double start1, Double end1, Double start2, Double end2)
    {
      // Both intervals become integers via RectUtil.GetRectInt and must overlap by more than 3
      // units: with ends [0,10] and [6,20], 10 > 9 and 0 < 17, so true; [0,10] and [7,20] fail
      // because 10 > 10 is false.
      int minCoord2 = RectUtil.GetRectInt(start1);
      int maxCoord2 = RectUtil.GetRectInt(end1);
      int minCoord1 = RectUtil.GetRectInt(start2);
      int maxCoord1 = RectUtil.GetRectInt(end2);

      if(maxCoord2 > minCoord1 + 3 && minCoord2 < maxCoord1 - 3)
        return true;
      else
        return false;
    }

    #region crop clipbox, trimbox, bounding box

    private Sides RotatedCrop
    {
		  // The getter remaps the unrotated clip margins into displayed orientation using the
		  // RotateMirror code.
		  get
			{
				return new Sides(this.RotateMirror, this._clip.X0, this._clip.Y0, this._clip.X1, this._clip.Y1);
			}
		  set
		  {
        // Undoes the remap in place on the passed Sides, then writes each non-null side in the
        // order left, right, top, bottom; each clamp sees the clip as already changed by the
        // earlier ones.
        value.UndoRotation(this.RotateMirror);
		    if(value.Left != null) {
			    this.CropLeftIntern = (Double) value.Left;
		    }
		    if(value.Right != null) {
			    this.CropRightIntern = (Double) value.Right;
		    }
		    if(value.Top != null) {
			    this.CropTopIntern = (Double) value.Top;
		    }
		    if(value.Bottom != null) {
			    this.CropBottomIntern = (Double) value.Bottom;
		    }
		  }
    }

    private Double CropLeftIntern
    {
      set
      {
        // Negative values are ignored. Otherwise the margin is capped so at least one unit remains
        // beside the opposite margin: orgWidth 100 with right margin 20 caps at 79, so 90 becomes
        // 79; the cap is skipped when it is not positive. For M5 and M7 the value goes to X1 and
        // is bounded by X0 instead.
        if(value < 0) {
          return;
        }
        Double xMax;
        if(this.RotateMirror == RotateMirrorType.M5 || this.RotateMirror == RotateMirrorType.M7)
        {
          xMax = this._orgWidth - this._clip.X0 - 1;
        } else {
          xMax = this._orgWidth - this._clip.X1 - 1;
        }
        if(value > xMax && xMax > 0)
          value = xMax;
        if(this.RotateMirror == RotateMirrorType.M5 || this.RotateMirror == RotateMirrorType.M7)
        {
          this._clip.X1 = value;
        } else
				{
          this._clip.X0 = value;
        }
      }
    }

		private Double CropRightIntern
    {
      set
      {
        // Same rule as CropLeftIntern: bounded by X0 and written to X1, or the reverse for M5 and
        // M7.
        if(value < 0) {
          return;
        }
        Double xMax;
        if(this.RotateMirror == RotateMirrorType.M5 || this.RotateMirror == RotateMirrorType.M7)
        {
          xMax = this._orgWidth - this._clip.X1 - 1;
        } else {
          xMax = this._orgWidth - this._clip.X0 - 1;
        }
        if(value > xMax  &&  xMax > 0)
          value = xMax;
        if(this.RotateMirror == RotateMirrorType.M5 || this.RotateMirror == RotateMirrorType.M7)
        {
          this._clip.X0 = value;
        } else {
          this._clip.X1 = value;
        }
      }
    }
    
    private Double CropTopIntern
    {
      set
      {
        // Same rule along Y with orgHeight: bounded by Y1 and written to Y0, or the reverse for M5
        // and M7.
        if(value < 0) return;
        Double yMax;
        if(this.RotateMirror == RotateMirrorType.M5 || this.RotateMirror == RotateMirrorType.M7)
        {
          yMax = this._orgHeight - this._clip.Y0 - 1;
        } else {
          yMax = this._orgHeight - this._clip.Y1 - 1;
        }
        if(value > yMax  &&  yMax > 0)
          value = yMax;
        if(this.RotateMirror == RotateMirrorType.M5 || this.RotateMirror == RotateMirrorType.M7)
        {
          this._clip.Y1 = value;
        } else {
          this._clip.Y0 = value;
        }
      }
    }

    private Double CropBottomIntern
    {
      set
      {
        // Same rule along Y: bounded by Y0 and written to Y1, or the reverse for M5 and M7.
        if(value < 0) return;
        Double yMax;
        if(this.RotateMirror == RotateMirrorType.M5 || this.RotateMirror == RotateMirrorType.M7)
        {
          yMax = this._orgHeight - this._clip.Y1 - 1;
        } else {
          yMax = this._orgHeight - this._clip.Y0 - 1;
        }
        if(value > yMax  &&  yMax > 0)
          value = yMax;
        if(this.RotateMirror == RotateMirrorType.M5 || this.RotateMirror == RotateMirrorType.M7)
        {
          this._clip.Y0 = value;
        } else {
          this._clip.Y1 = value;
        }
      }
    }
    #endregion

    #region level two classes

    /// <summary>
    /// Four nullable margins that are remapped between unrotated and displayed orientation; a null
    /// side is left unchanged by the RotatedCrop setter.
    /// </summary>
    private class Sides
    {
      private Double? _left;
      private Double? _right;
      private Double? _top;
      private Double? _bottom;

      public Sides(Double? left, Double? top, Double? right, Double? bottom)
      {
        this.Init(left, top, right, bottom);
      }

      public Sides(RotateMirrorType rotateMirror, Double? left, Double? top, Double? right, Double? bottom)
      {
        // Reorders unrotated margins into displayed orientation, e.g. M3 puts the bottom margin on
        // the left and the left margin on top; an unknown code throws ArgumentOutOfRangeException.
        switch(rotateMirror) {
          case RotateMirrorType.M0:
            Init(left, top, right, bottom);
            break;
          case RotateMirrorType.M3:
            Init(bottom, left, top, right);
            break;
          case RotateMirrorType.M2:
            Init(right, bottom, left, top);
            break;
          case RotateMirrorType.M1:
            Init(top, right, bottom, left);
            break;
          case RotateMirrorType.M4:
            Init(right, top, left, bottom);
            break;
          case RotateMirrorType.M6:
            Init(left, bottom, right, top);
            break;
          case RotateMirrorType.M7:
            Init(bottom, right, top, left);
            break;
          case RotateMirrorType.M5:
            Init(top, left, bottom, right);
            break;
          default:
            throw new ArgumentOutOfRangeException();
        }
      }

      public void UndoRotation(RotateMirrorType rotateMirror) {
        // In-place inverse of the remapping constructor for the same code: after M3, taking left
        // from the displayed top restores the original left.
        switch(rotateMirror) {
          case RotateMirrorType.M0:
            break;
          case RotateMirrorType.M3:
            Init(this._top, this._right, this._bottom, this._left);
            break;
          case RotateMirrorType.M2:
            Init(this._right, this._bottom, this._left, this._top);
            break;
          case RotateMirrorType.M1:
            Init(this._bottom, this._left, this._top, this._right);
            break;
          case RotateMirrorType.M4:
            Init(this._right, this._top, this._left, this._bottom);
            break;
          case RotateMirrorType.M6:
            Init(this._left, this._bottom, this._right, this._top);
            break;
          case RotateMirrorType.M7:
            Init(this._top, this._left, this._bottom, this._right);
            break;
          case RotateMirrorType.M5:
            Init(this._bottom, this._right, this._top, this._left);
            break;
          default:
            throw new ArgumentOutOfRangeException();
        }
      }

      public Double? Left
      {
        get { return this._left; }
      }

      public Double? Right
      {
        get { return this._right; }
      }

      public Double? Top
      {
        get { return this._top; }
      }

      public Double? Bottom
      {
        get { return this._bottom; }
      }

      private void Init(Double? left, Double? top, Double? right, Double? bottom)
      {
        // Arguments come in left, top, right, bottom order, as in both constructors.
        this._left = left;
        this._top = top;
        this._right = right;
        this._bottom = bottom;
      }
    }
    #endregion
    #endregion
  }
}
