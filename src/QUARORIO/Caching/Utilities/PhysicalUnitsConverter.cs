/*
 * Converts a job element and its direct children to a single length unit. Units are identified by
 * GUIDs mapped from LengthUnit values in a dictionary the caller supplies. NormalizeToUnit
 * resolves the target unit, and ConvertUnitTo then rescales each element's original width and
 * height and stamps the new unit ID.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using System.Diagnostics;
using QUARORIO.Caching.Globals;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.CPTypes.StaticFct;

namespace QUARORIO.Caching.Utilities
{
    [ComVisible(false)]
    public class PhysicalUnitsConverter
    {
        #region ConstructionStatic
        /// <summary>
        /// jobElement must implement IChilds or the cast throws. Only the element and its immediate
        /// children are converted, so grandchildren keep their units. Conversion stops at the first
        /// failed result and returns it.
        /// </summary>
        public static IQuarorioResult NormalizeToUnit(Guid defaultUnitID, IJobElement jobElement, Dictionary<LengthUnit, Guid> unitList)
        {
            System.Diagnostics.Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == System.Diagnostics.TraceLevel.Info, ("NormalizeToUnit()"));

            LengthUnit convertUnit = GetUnitFromID(defaultUnitID, unitList);
            IQuarorioResult r = QuarorioResultFactory.GetSuccess();
            IChilds jobElements = (IChilds)jobElement;
            r = ConvertUnitTo(jobElement, convertUnit , unitList);
            if (r.Succeeded == false)
            {
                return r;
            }
            foreach (IJobElement child in jobElements.ReadOnlyChildsList)
            {
                r = ConvertUnitTo(child, convertUnit, unitList);
                if (r.Succeeded == false)
                {
                    return r;
                }
            }
            return r;
        }

        #endregion
        /// <summary>
        /// Linear search for the first unit whose GUID matches. Throws NullReferenceException when
        /// none does, so an unknown ID never comes back as a default unit.
        /// </summary>
        public static LengthUnit GetUnitFromID(Guid guid, Dictionary<LengthUnit, Guid> unitList)
        {
            LengthUnit? unit = null;
            foreach (KeyValuePair<LengthUnit, Guid> pair in unitList)
            {
                if (guid == pair.Value)
                {
                    unit = pair.Key;
                    break;
                }
            }
            if (unit.HasValue == false)
            {
                throw new NullReferenceException("No unit found");
            }
            return unit.Value;
        }

        /// <summary>
        /// Reads OrgWidth and OrgHeight in the element's current unit and converts both to
        /// convertUnit. It then replaces Layout with one built from the new sizes and the old
        /// layout and sets its UnitID. Lookup failures throw rather than returning an error result.
        /// </summary>
        static private IQuarorioResult ConvertUnitTo(IJobElement jobElement, LengthUnit convertUnit, Dictionary<LengthUnit, Guid> unitList)
        {
            System.Diagnostics.Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == System.Diagnostics.TraceLevel.Info, ("ConvertUnitTo()"));

            IQuarorioResult r = QuarorioResultFactory.GetSuccess();
            // The indexer throws when convertUnit has no entry in unitList.
            Guid destUnitID = unitList[convertUnit];
            LengthUnit srcUnitID = GetUnitFromID(jobElement.Layout.UnitID, unitList);
            double width = UnitConverter.Convert(jobElement.Layout.OrgWidth, srcUnitID, convertUnit);
            double height = UnitConverter.Convert(jobElement.Layout.OrgHeight, srcUnitID, convertUnit);
            jobElement.Layout = new Layout(width, height, jobElement.Layout);
            // Stamping the destination ID makes a later GetUnitFromID on this element resolve to
            // the converted unit.
            jobElement.Layout.UnitID = destUnitID;
            return r;
        }
    }
}
