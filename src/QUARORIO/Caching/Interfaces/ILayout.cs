/*
 * Declares the layout contract of a job element: original and edited size, edge positions, clip,
 * scale, orientation, media box, offsets and length unit. Most setters and mutating methods carry
 * the Layout validation use case, while the two offsets carry LayoutTranslation. Width, Height,
 * ScaleX and ScaleY carry a bundler latency period of 100, and the four edges and both offsets
 * carry 200. Rotate, Mirror, RotateFlip and RotateMirror have no setters; the interface offers
 * RotateLeft, RotateRight, MirHor and MirVer as the way to change orientation.
 */
using QUARORIO.BasicTypes.Types;
using QUARORIO.CP.Proxy;
using QUARORIO.CP.Validation;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Transform;
using System;
using System.Collections.Generic;
using System.Drawing;
using Rectangle = System.Drawing.Rectangle;

namespace QUARORIO.Caching.Interfaces
{
    using Types = QUARORIO.CPTypes.Types;
    public interface ILayout
    {
        //public properties
        double OrgWidth { get; }
        double OrgHeight { get; }

        //properties to edit
        [BundlerLatencyPeriod(100)]
        [ValidationUseCase(UseCase = UpdateUseCase.Layout)]
        double Width { get; set; }
        [BundlerLatencyPeriod(100)]
        [ValidationUseCase(UseCase = UpdateUseCase.Layout)]
        double Height { get; set; }
        
        /// <summary>
        /// Sets both dimensions in one call; unlike Width and Height it has no bundler latency
        /// period attribute.
        /// </summary>
        [ValidationUseCase(UseCase = UpdateUseCase.Layout)]
        void SetSize(double width, double height);
        [BundlerLatencyPeriod(200)]
        [ValidationUseCase(UseCase = UpdateUseCase.Layout)]
        double Left { get; set; }
        [BundlerLatencyPeriod(200)]
        [ValidationUseCase(UseCase = UpdateUseCase.Layout)]
        double Right { get; set; }
        [BundlerLatencyPeriod(200)]
        [ValidationUseCase(UseCase = UpdateUseCase.Layout)]
        double Top { get; set; }
        [BundlerLatencyPeriod(200)]
        [ValidationUseCase(UseCase = UpdateUseCase.Layout)]
        double Bottom { get; set; }
        
        [ValidationUseCase(UseCase = UpdateUseCase.Layout)]
        JobElements.Clip Clip { get; set; }

        [BundlerLatencyPeriod(100)]
        [ValidationUseCase(UseCase = UpdateUseCase.Layout)]
        double ScaleX { get; set; }

        [BundlerLatencyPeriod(100)]
        [ValidationUseCase(UseCase = UpdateUseCase.Layout)]
        double ScaleY { get; set; }
        [ValidationUseCase(UseCase = UpdateUseCase.Layout)]
        void ScaleXY(double x, double y);
        /// <summary>
        /// ScaleType and MediaBox have setters but no validation use case attribute.
        /// </summary>
        Types.ScaleOption ScaleType { get; set; }
        RotationOption Rotate { get; }
        MirroringOption Mirror { get; }
        RotateFlipType RotateFlip { get; }
        RotateMirrorType RotateMirror { get; }

        BoundingBoxType MediaBox { get; set; }

        [BundlerLatencyPeriod(200)]
        [ValidationUseCase(UseCase = UpdateUseCase.LayoutTranslation)]
        double OffsetX { get; set; }
        [BundlerLatencyPeriod(200)]
        [ValidationUseCase(UseCase = UpdateUseCase.LayoutTranslation)]
        double OffsetY { get; set; }

        /// <summary>
        /// The interface has no LengthUnit property; the unit is read and written through a
        /// caller-supplied dictionary from LengthUnit to Guid, while UnitID holds a Guid.
        /// </summary>
        LengthUnit GetLayoutUnit(Dictionary<LengthUnit, Guid> unitList);

        [ValidationUseCase(UseCase = UpdateUseCase.Layout)]
        void SetLayoutUnit(Dictionary<LengthUnit, Guid> unitList, LengthUnit unit);

        [ValidationUseCase(UseCase = UpdateUseCase.Layout)]
        Guid UnitID { get; set; }

        [ValidationUseCase(UseCase = UpdateUseCase.Layout)]
        void RotateLeft();
        [ValidationUseCase(UseCase = UpdateUseCase.Layout)]
        void RotateRight();
        [ValidationUseCase(UseCase = UpdateUseCase.Layout)]
        void MirHor();
        [ValidationUseCase(UseCase = UpdateUseCase.Layout)]
        void MirVer();
        
        void Reset();
        
        ICTM GetCTM();
        /// <summary>
        /// Returns eight doubles through out parameters in one call, in the order l, r, t, b, w, h,
        /// ox, oy.
        /// </summary>
        void Get8LayoutFundamentals(out double l, out double r, out double t, out double b, out double w, out double h, out double ox, out double oy);
        
        bool Intersects(ILayout elem);
        void SwapOrgWidthAndHeight();
        void SwapScale();
        void RotateClip(int angleCWDegree);
    }
}
