/*
 * Builds a singly linked chain of job element filters from a filter template. The color domain
 * filter comes first, built from the template's color space and color depth lists, and the file
 * format filter comes second, built from the format list and the database access. Each sub-factory
 * returns a result and an out flag telling whether its filter is needed, and only needed filters
 * join the chain. The filters are linked through NextFilter in that order and the first one is
 * handed out. A failing sub-factory yields a general workflow filter error with its result nested
 * inside, and an exception yields an error result with a null tree.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Linq;

using T = QUARORIO.Types;
using LRes = QUARORIO.Localized.Resources.Properties;
using IGCore = QUARORIO.Caching.Interfaces;
using GCore = QUARORIO.Caching;

using QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.Workflow
{
    [ComVisibleAttribute(false)]
    public static class FilterJobElementTreeFactory
    {
        public static IQuarorioResult Create(T.IFilterTemplate filterTemplate, QUARORIO.Db.IDbCommon colorProofDatabaseAccess, out T.IFilterJobElementTree filterJobElementTree)
        {
            filterJobElementTree = null;            

            try
            {
                // A null template or database access is only traced here, not rejected. A null
                // template then throws on its first property access and ends in the catch below.
                if (filterTemplate == null)
                {
                    Trace.TraceError(string.Format("{0}: {1}: {2}", "FilterJobElementTreeFactory", "Create", "Variable filterTemplate is null."));
                }
                if (colorProofDatabaseAccess == null)
                {
                    Trace.TraceError(string.Format("{0}: {1}: {2}", "FilterJobElementTreeFactory", "Create", "Variable colorProofDatabaseAccess is null."));
                }

                // res is returned only when a step fails. The failing step's result is nested
                // inside it, so the caller sees both the general filter error and its cause.
                IQuarorioResult res = QuarorioResultFactory.GetCustomError(LRes.Resources.WorkflowFilterError);
                QUARORIO.CPTypes.QuarorioResult.IQuarorioResult retValue = QuarorioResultFactory.GetSuccess();

                List<T.IFilterJobElementTree> filterChainCollection = new List<T.IFilterJobElementTree>();

                //-----------------------------------1. color domain filter
                T.IFilterJobElementTree tempFilter = null;
                bool necessary = false;
                // The out flag says whether the template restricts color space or depth at all. If
                // it is false, tempFilter is not added to the chain.
                retValue = ColorDomainFilterForJobElementTree.Create(
                  filterTemplate.ColorSpaceFilterCollection,
                  filterTemplate.ColorDepthFilterCollection,
                  out necessary, 
                  out tempFilter);
                       
                if (!retValue.Succeeded)
                {
                    res.NestedResults.Add(retValue);
                    return res;
                }
                else
                {
                    if (necessary)
                    {
                        filterChainCollection.Add(tempFilter);
                    }
                }

                //-----------------------------------2. Filter Mime Type
                var mimeFilterCollection =  filterTemplate.FileFormatFilterCollection?.ToList();

                // If ColorDepthFilterCollection is null, this throws and the whole build ends as
                // an error result. When 1 bit per channel is selected, one fixed format ID is
                // added to a copy of the template's list, so the template itself stays as it is.
                if (filterTemplate.ColorDepthFilterCollection.Contains(T.WorkflowColorDepth.OneBit))
                {
                    mimeFilterCollection.Add(new Guid("96BD8F49-7857-432E-8955-2068BF821D1A"));
                }

                // The extended copy of the format list is passed here, not the template's own
                // collection.
                retValue = QUARORIO.Types.FileFormatFilterForJobElementTree.Create(mimeFilterCollection, colorProofDatabaseAccess, out necessary, out tempFilter);
                if (!retValue.Succeeded)
                {
                    res.NestedResults.Add(retValue);
                    return res;
                }
                else
                {
                    if (necessary)
                    {
                        filterChainCollection.Add(tempFilter);
                    }
                }

                // --------create linked list of filters 
                for (int i = 0; i <= filterChainCollection.Count - 2; i++)
                {
                    // The loop stops at Count - 2, so each filter i is linked to filter i + 1. For
                    // example, with two filters the loop runs once and links 0 to 1. A null entry
                    // is only traced, not skipped.
                    if (filterChainCollection[i] == null || filterChainCollection[i + 1] == null)
                    {
                        Trace.TraceError(string.Format("{0}: {1}: {2}", "FilterJobElementTreeFactory", "Create", "Variable filterChainCollection is not valid."));
                    }

                    filterChainCollection[i].NextFilter = filterChainCollection[i + 1];
                }

               
                // If no filter is needed, the list is empty and the out value stays null while
                // success is still returned. A null tree together with success therefore means
                // that nothing needs filtering.
                if (filterChainCollection.Count > 0)
                {
                    // Clearing the last link makes the chain end here, even if that filter object
                    // already carried a NextFilter.
                    filterChainCollection[filterChainCollection.Count - 1].NextFilter = null;
                    filterJobElementTree = filterChainCollection[0]; //the first filter of the chain
                }

                return QuarorioResultFactory.GetSuccess();
            }

            catch (Exception ex)
            {
                // The out value is cleared again, so an error result never comes with a tree.
                filterJobElementTree = null;
                return (QuarorioResultFactory.GetErrorFromException(ex));
            }
        }
    }
}
