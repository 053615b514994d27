/*
 * Finds, adds and removes a job label, meaning a direct child frame of a job that holds a label
 * and neither a job strip nor an image. Children are classified by reflection through the name of
 * an interface they implement, and every public method applies the same frame test. Failures come
 * back as error results, except in HasJobLabels, which traces the error and returns false.
 */
#region Used NameSpaces

using System;
using System.Collections.Generic;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Types;
using QUARORIO.Caching.Factories;
using QUARORIO.Caching.Interfaces;

using System.Runtime.InteropServices;
using System.Diagnostics;

#endregion

namespace QUARORIO.CacheStructure.Controllers
{
    [ComVisible(false)]
    public class JobLabelsBuilder
    {
        #region Public Methods

        /// <summary>
        /// Returns false after tracing for a null element or one without children; otherwise it
        /// returns true as soon as one direct child qualifies.
        /// </summary>
        public static bool HasJobLabels(IJobElement startRootNode)
        {
            if (startRootNode == null)
            {
                Trace.TraceError(String.Format("{0}: {1}: {2}", "JobLabelsBuilder", "HasJobLabels", "Wrong argumnets!"));
                return false;
            }

            IChilds container = startRootNode as IChilds;
            if (container == null)
            {
                Trace.TraceError(String.Format("{0}: {1}: {2}", "JobLabelsBuilder", "HasJobLabels", "Wrong argumnets!"));
                return false;
            }

            foreach (var obj in container.ReadOnlyChildsList)
            {
                if (obj is IFrame && HasChildOfInterfaceType(obj, "ILabel") && !HasChildOfInterfaceType(obj, "IJobStrip") && !HasChildOfInterfaceType(obj, "IImage"))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// jobLabel stays null until the first qualifying frame is found; it then receives that
        /// frame's first child implementing an interface named ILabel. An element without a
        /// qualifying frame yields an error.
        /// </summary>
        public static IQuarorioResult GetJobLabel(IJobElement job, out ILabel jobLabel)
        {
            jobLabel = null;

            if (job == null)
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException());

            IChilds composite = job as IChilds;
            if (composite == null)
                return QuarorioResultFactory.GetErrorFromException(new ArgumentException());

            foreach (var obj in composite.ReadOnlyChildsList)
            {
                if (obj is IFrame && HasChildOfInterfaceType(obj, "ILabel") && !HasChildOfInterfaceType(obj, "IJobStrip") && !HasChildOfInterfaceType(obj, "IImage"))
                {
                    jobLabel = GetChildOfInterfaceType(obj, "ILabel") as ILabel;
                    return QuarorioResultFactory.GetSuccess();
                }
            }

            return QuarorioResultFactory.GetErrorFromException(new ArgumentException());
        }

        /// <summary>
        /// The job must be a composite, and removal goes ahead only when GetJobLabel succeeded or
        /// yielded a label. The first qualifying frame is removed as a whole, which takes the label
        /// with it.
        /// </summary>
        public static IQuarorioResult RemoveJobLabel(IJobElement job)
        {
            if (job == null)
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException());

            IComposite composite = job as IComposite;
            if (composite == null)
                return QuarorioResultFactory.GetErrorFromException(new ArgumentException());

            ILabel jobLabel = null;
            var res = GetJobLabel(job, out jobLabel);
            if (!res.Succeeded && jobLabel == null)
            {
                return res;
            }

            IJobElement frame = null;
            foreach (var obj in composite.ChildsList)
            {
                if (obj is IFrame && HasChildOfInterfaceType(obj, "ILabel") && !HasChildOfInterfaceType(obj, "IJobStrip") && !HasChildOfInterfaceType(obj, "IImage"))
                {
                    frame = obj;
                    break;
                }
            }
            if (frame == null)
                return QuarorioResultFactory.GetErrorFromException(new ArgumentException());

            IList<IJobElement> removeFromworkflows = new List<IJobElement>() { frame };
            if (!((IComposite)job).RemoveChilds(removeFromworkflows))
                return QuarorioResultFactory.GetErrorFromException(new ArgumentException());

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Refuses a job that already has a label. A new frame is built with the given scale option
        /// and, when the job has a layout, the job's unit. The label is put into the frame before
        /// the frame is checked against the job and added to it, so the tree rules see a frame that
        /// already holds the label.
        /// </summary>
        public static IQuarorioResult AddJobLabel(IJobElement job, ILabel jobLabel, ScaleOption defalutScaleType)
        {
            if (HasJobLabels(job))
                return QuarorioResultFactory.GetErrorFromException(new ArgumentException());

            JobElementFactory factory = new JobElementFactory();
            IFrame newFrame = factory.GetFrame();
            newFrame.Layout = new Caching.JobElements.Layout(defalutScaleType);
            if (job.Layout != null)
            {
                newFrame.Layout.UnitID = job.Layout.UnitID;
            }

            //Composite (new) frame
            IComposite frameComposite = newFrame as IComposite;
            if (frameComposite == null)
                return QuarorioResultFactory.GetErrorFromException(new ArgumentException());

            IJobTreeRules treeRules = factory.GetJobTreeRules();
            if (!treeRules.IsAllowed2AddAsChild(newFrame, newFrame.ReadOnlyChildsList, jobLabel))
                return QuarorioResultFactory.GetErrorFromException(new ArgumentException());
            if (!frameComposite.AddChild(jobLabel))
                return QuarorioResultFactory.GetErrorFromException(new ArgumentException());

            //Job composite
            IComposite jobComposite = job as IComposite;
            if (jobComposite == null)
                return QuarorioResultFactory.GetErrorFromException(new ArgumentException());
            if (!treeRules.IsAllowed2AddAsChild(job, ((IChilds)job).ReadOnlyChildsList, newFrame))
                return QuarorioResultFactory.GetErrorFromException(new ArgumentException());
            if (!jobComposite.AddChild(newFrame))
                return QuarorioResultFactory.GetErrorFromException(new ArgumentException());

            return QuarorioResultFactory.GetSuccess();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Matches by interface name through Type.GetInterface, which is case-sensitive and also
        /// finds interfaces inherited by the child's runtime type. A node without children traces
        /// an error and returns false.
        /// </summary>
        static bool HasChildOfInterfaceType(IJobElement startRootNode, string interfaceName)
        {
            IChilds container = startRootNode as IChilds;
            if (container == null)
            {
                Trace.TraceError(String.Format("{0}: {1}: {2}", "JobLabelsBuilder", "HasChildOfInterfaceType", "Wrong argumnets!"));
                return false;
            }

            foreach (var obj in container.ReadOnlyChildsList)
            {
                var t = obj.GetType();
                var ifs = t.GetInterface(interfaceName);
                if (ifs != null)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Uses the same name match as HasChildOfInterfaceType but returns the first matching child
        /// itself, or null when none matches.
        /// </summary>
        static object GetChildOfInterfaceType(IJobElement startRootNode, string interfaceName)
        {
            IChilds container = startRootNode as IChilds;
            if (container == null)
            {
                Trace.TraceError(String.Format("{0}: {1}: {2}", "JobLabelsBuilder", "GetChildOfInterfaceType", "Wrong argumnets!"));
                return null;
            }

            foreach (var obj in container.ReadOnlyChildsList)
            {
                if (obj.GetType().GetInterface(interfaceName) != null)
                    return obj;
            }
            return null;
        }

        #endregion
    }
}
