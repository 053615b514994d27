/*
 * Builds a linked chain of combined-image post-processors by reflection. GetPostProcModules scans
 * the executing assembly for types carrying CombinedImagePostProcessorAttribute with Active set to
 * true, and keeps the resulting type list in a static field for later calls.
 * GetCombinedImagePostProcessingChain takes that list, creates one instance per type with a
 * constructor chosen by its parameter count, and links the instances in list order through
 * NextPostProcessor. Chain order therefore follows the order in which Assembly.GetTypes returns
 * the types.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPInterop;
using QUARORIO.Caching.Attributes;
using QUARORIO.Caching.Interfaces;

namespace QUARORIO.Caching.Factories
{
    class CombinedImagePostProcessingChainFactory
    {
        // List of all classes in CacheStructure with 'CombinedImagePostProcessorAttribute' as a custom attribute with active flag true
        static IList<Type> _postProcModules = new List<Type>();

        /// <summary>
        /// This function gets all classes in CacheStructure with 'CombinedImagePostProcessorAttribute' as a custom attribute with active flag true.
        /// </summary>
        /// <param name="postProcModules">IList of all post processing modules</param>
        /// <returns>QuarorioResult</returns>
        static IQuarorioResult GetPostProcModules(ref IList<Type> postProcModules)
        {
            // The cached list is reused only when it is non-empty, so a scan that found no active
            // types is repeated on every call.
            if(_postProcModules.Count > 0)
            {
                postProcModules = _postProcModules;
                return QuarorioResultFactory.GetSuccess();
            }
            Assembly assembly = Assembly.GetExecutingAssembly();
            Type[] assemblyTypes = assembly.GetTypes();
            foreach (Type typ in assemblyTypes)
            {
                CombinedImagePostProcessorAttribute postProcAtt = (CombinedImagePostProcessorAttribute)Attribute.GetCustomAttribute(typ, typeof(CombinedImagePostProcessorAttribute));
                if (postProcAtt != null && postProcAtt.Active == true)
                {
                    // Types are appended to the caller's list, and the only caller passes a fresh
                    // empty list.
                    postProcModules.Add(typ);
                }
            }
            // The static field now refers to the same list object the caller received, not to a
            // separate list.
            _postProcModules = postProcModules;
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Builds one instance of every active post-processor type, links them, and returns the
        /// head of the chain; unitList and defaultUnitID, or interop, reach only the constructors
        /// that take them.
        /// </summary>
        internal static ICombinedImagePostProcessor GetCombinedImagePostProcessingChain(Dictionary<LengthUnit, Guid> unitList, Guid defaultUnitID, IInterop interop)
        {
            IList<Type> postProcModules = new List<Type>();
            GetPostProcModules(ref postProcModules);

            List<ICombinedImagePostProcessor> iCreatePostProcs = new List<ICombinedImagePostProcessor>();
            foreach (Type typ in postProcModules)
            {
                /** Pick constructor by its number of parameters:
                 * unit list plus default unit ID, interop, or none
                */
                ConstructorInfo[] constructors = typ.GetConstructors();

                // The ParameterInfo arrays serve only as found-flags, and the positions index into
                // constructors.
                ParameterInfo[] parInfoForInterops = null;
                int positionOfinteropConst = -1;

                ParameterInfo[] parInfoForUnitLists = null;
                int positionOfunitListConst = -1;

                int positionOfdefaultConst = -1;

                // If several public constructors have the same parameter count, the last one in
                // GetConstructors order is kept.
                for (int i = 0; i < constructors.GetLength(0); i++)
                {
                    ParameterInfo[] parInfos = constructors[i].GetParameters();

                    // for Unit list plus defaultID
                    if (parInfos.Length == 2)
                    {
                        positionOfunitListConst = i;
                        parInfoForUnitLists = parInfos;
                    }

                    // for Interops
                    if (parInfos.Length == 1)
                    {
                        positionOfinteropConst = i;
                        parInfoForInterops = parInfos;
                    }

                    // for default constructor
                    if (parInfos.Length == 0)
                    {
                       positionOfdefaultConst = i;
                    }
                }
                ICombinedImagePostProcessor iCombImagePrcssr = null;

                // Call Unit List constructor
                if (parInfoForUnitLists != null)
                {
                    // Arguments are passed by position, so a two-parameter constructor has to
                    // accept the unit dictionary first and the Guid second, or Invoke fails; it
                    // wins even if the type also has one- or zero-parameter constructors.
                    iCombImagePrcssr = (ICombinedImagePostProcessor)constructors[positionOfunitListConst].Invoke(new object[] { unitList, defaultUnitID });
                }
               // Call Interop constructor
                else if (parInfoForInterops != null)
                {
                    // Reached only without a two-parameter constructor; for example, a type with
                    // (IInterop) and () constructors gets the interop one.
                    iCombImagePrcssr = (ICombinedImagePostProcessor)constructors[positionOfinteropConst].Invoke(new object[] { interop });
                }
                // Call default constructor
                else
                {
                    iCombImagePrcssr = (ICombinedImagePostProcessor)constructors[positionOfdefaultConst].Invoke(null);
                }
                iCreatePostProcs.Add(iCombImagePrcssr);
            }

            // Create a chain
            for (int i = 0; i < iCreatePostProcs.Count - 1; i++)
            {
                // With processors A, B and C, A.NextPostProcessor becomes B and B's becomes C,
                // while C's is left as its constructor set it.
                iCreatePostProcs[i].NextPostProcessor = iCreatePostProcs[i + 1];
            }

            // return First processor
            return iCreatePostProcs[0];
        }
    }
}
