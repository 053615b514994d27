using System;
using System.Collections.Generic;
using QUARORIO.CP.Proxy;
using QUARORIO.BasicTypes.Types;

namespace QUARORIO.Caching.JobElements
{
    /// <summary>
    /// Contract for a job element's layout: the original size and margins, the length unit, the
    /// offsets and the rotation. Every settable member except Rotate carries ValidationUseCase with
    /// UpdateUseCase.Layout, so a member added here that changes layout data should carry it too.
    /// The unit is not a property: GetLayoutUnit and SetLayoutUnit each take a dictionary from
    /// LengthUnit to Guid, so callers must pass a map that covers the unit they read or set. Rotate
    /// has no setter and no validation attribute; RotateRight is the only member shown here that
    /// changes it. CalculatePreciseWidthAndHeight passes width and height by ref, so it reads the
    /// caller's values and may overwrite them, and it does this without fitting the result to the
    /// page.
    /// </summary>
    public interface ILayoutAdmin
    {
		#region Public properties

        /// <summary>Gets or sets the original width of the layout.</summary>
        /// <value>The original width of the layout.</value>
        [ValidationUseCase(UseCase = UpdateUseCase.Layout)]
        double OrgWidth{	get; set; }
		
        /// <summary>Gets or sets the original height of the layout.</summary>
        /// <value>The original height of the layout.</value>
        [ValidationUseCase(UseCase = UpdateUseCase.Layout)]
        double OrgHeight{	get; set; }

        /// <summary>Gets or sets the original top of the layout.</summary>
        /// <value>The original top of the layout.</value>
        [ValidationUseCase(UseCase = UpdateUseCase.Layout)]
        double OrgTop{	get; set; }

        /// <summary>Gets or sets the original bottom of the layout.</summary>
        /// <value>The original bottom of the layout.</value>
        [ValidationUseCase(UseCase = UpdateUseCase.Layout)]
        double OrgBottom{	get; set; }

        /// <summary>Gets or sets the original left of the layout.</summary>
        /// <value>The original left of the layout.</value>
        [ValidationUseCase(UseCase = UpdateUseCase.Layout)]
        double OrgLeft { get; set; }

        /// <summary>Gets or sets the original right of the layout.</summary>
        /// <value>The original right of the layout.</value>
        [ValidationUseCase(UseCase = UpdateUseCase.Layout)]
        double OrgRight { get; set; }

        /// <summary>Gets layout unit.Returns unit as one of the LengthUnit enumeration.</summary>
        /// <param name="unitList">Unit list.</param>
        /// <returns></returns>
        LengthUnit GetLayoutUnit(Dictionary<LengthUnit, Guid> unitList);

        /// <summary>Sets layout unit.Parameter is One of the LengthUnit enumeration type.</summary>
        /// <param name="unitList">Unit list.</param>
        /// <param name="unit">The unit.</param>
        [ValidationUseCase(UseCase = UpdateUseCase.Layout)]
        void SetLayoutUnit(Dictionary<LengthUnit, Guid> unitList, LengthUnit unit);

        /// <summary>Gets or sets the offset x.</summary>
        /// <value>The offset x.</value>
        [ValidationUseCase(UseCase = UpdateUseCase.Layout)]
        double OffsetX{	get; set; }

        /// <summary>Gets or sets the offset y.</summary>
        /// <value>The offset y.</value>
        [ValidationUseCase(UseCase = UpdateUseCase.Layout)]
        double OffsetY{	get; set; }

        /// <summary>Gets the rotate.</summary>
        /// <value>The rotate.</value>
        RotationOption Rotate{	get; }

		#endregion //Public properties

		#region Public methods

        /// <summary>Rotates the right.</summary>
        void RotateRight();

        /// <summary>Calculates the width and height precisely without matching it with the page.</summary>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        void CalculatePreciseWidthAndHeight(ref double width, ref double height);

		#endregion // Public methods
	}
}
