/*
 * Creates JobTreeBuilder instances through three overloads. The private overload takes every
 * dependency explicitly. The schema overload passes null workflow pools. The ICPSystem overload
 * pulls pools, interop, units, database and path translator from the system, takes scale option
 * and engine from the defaults, and forwards all of them to the private overload.
 */
using System;
using System.Collections.Generic;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CP;
using QUARORIO.CPInterop;
using QUARORIO.CPTypes.Types;
using QUARORIO.CPTypes.Printer;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Util.Interfaces;
using QUARORIO.Db;
using QUARORIO.CPTypes.System;
using QUARORIO.Caching.Controllers;
using QUARORIO.Caching.JobElements;

namespace QUARORIO.Caching.Factories
{
    internal class JobTreeBuilderFactory
    {
        static IJobTreeBuilder GetJobTreeBuilder(JobElementFactory jobElementFactory, IWorkflowPools iPools, IInterop interop, Dictionary<LengthUnit, Guid> unitList, JMSystemDefaults systemDefaults, ScaleOption defaultScaleOption, ICCEngine defaultEngine, IDbCommon db, IPathTranslate pathTranslator)
        {
            return new JobTreeBuilder(jobElementFactory, iPools, interop, unitList, systemDefaults, defaultScaleOption, defaultEngine, db, pathTranslator);
        }

        /// <summary>
        /// Used when a JobTreeBuilder is created in order to create a
        /// schema (i.e.) when only colorant information is known and
        /// most of the structure is empty. 
        /// </summary>
        internal static IJobTreeBuilder GetJobTreeBuilder(JobElementFactory jobElementFactory, IInterop interop, Dictionary<LengthUnit, Guid> unitList, JMSystemDefaults systemDefaults, ScaleOption defaultScaleOption, ICCEngine defaultEngine, IDbCommon db, IPathTranslate pathTranslator)
        {
            // Workflow pools are null here, which fits the schema case where only colorant
            // information is known.
            return new JobTreeBuilder(jobElementFactory, null, interop, unitList, systemDefaults, defaultScaleOption, defaultEngine, db, pathTranslator);
        }

        internal static IJobTreeBuilder GetJobTreeBuilder(JobElementFactory jobElementFactory, JMSystemDefaults defaults, QUARORIO.CPTypes.System.ICPSystem system)
        {
            // The unit dictionary comes from the system's unit pool, while defaults supplies both
            // the scale option and the ICC engine.
            return GetJobTreeBuilder(jobElementFactory, system.WorkflowSystem.WorkflowPools, system.Interop, system.SystemPools.Units.GetPoolDic(), defaults, defaults.ScaleType, defaults.ICCEngine, system.SystemDB.DBCommon, system.PathTranslator);
        }
    }
}
