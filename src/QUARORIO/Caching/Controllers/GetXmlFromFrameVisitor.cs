/*
 * Serialises a frame and its children into one XML string wrapped in a FrameTreeRoot element,
 * acting as a visitor launcher over IFrame. Start checks the frame and hands it to a nested
 * helper. The helper writes the job ID and frame state, then the frame itself, then each non-strip
 * child in child order, then all strips grouped under a Strips element, and finally the assembly
 * version. Each object is serialised to its own XmlDocument first, and its root element is copied
 * into the shared writer.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using SysTW = System.Diagnostics.Trace;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Globals;
using QUARORIO.CP.Proxy;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Tools.XML;
using System.Reflection;
using System.Text;

namespace QUARORIO.Caching.Controllers
{
    /// <summary>
    /// This class uses the XML serializer to write a frame and its children to an XML string.
    /// </summary>
    class GetXmlFromFrameVisitor : IVisitorLauncher<IFrame, string>
    {

        /// <summary>
        /// Runs once for the type: the version text comes from the executing assembly's version and
        /// is written as VersionInfo in every result.
        /// </summary>
        static GetXmlFromFrameVisitor()
        {
            s_versionInfo = "undefinedVersion";
            s_versionInfo = Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        internal GetXmlFromFrameVisitor(Guid jobID)
        {
            _jobID = jobID;
        }

        #region IVisitor<IFrame> Members

        public IQuarorioResult Start(IFrame iFrame, out string result)
        {
            SysTW.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == System.Diagnostics.TraceLevel.Info, this.ToString() + ".Start()");
            // A frame that does not also implement IVisited is rejected in the same way as a null
            // one, with an empty result.
            if (iFrame == null || iFrame == null || !(iFrame is IVisited))
            {
                result = string.Empty;
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Frame"));
            }
            // A new helper is created for each call, so no writer state is shared between calls.
            Booster booster = new Booster();
            return booster.Start(iFrame, _jobID, s_versionInfo, out result);
        }
        #endregion

        private class Booster : SyncItemBase
        {
            public Booster()
            {
                SetIgnoreProxy(true);
            }
            /// <summary>
            /// Serializes the frame, its children and its strips into an XML string
            /// </summary>
            /// <returns></returns>
            public IQuarorioResult Start(IFrame iFrame, Guid jobID, string versionInfo, out string result)
            {
                result = string.Empty;
                StringBuilder sb = new StringBuilder();
                // On any early return the using block disposes the writer and result stays empty,
                // so callers get either the complete XML or an empty string with an error.
                using (XmlWriter writer = XmlWriter.Create(sb))
                {
                    writer.WriteStartElement("FrameTreeRoot");
                    writer.WriteElementString("JobID", jobID.ToString());
                    writer.WriteElementString("State", iFrame.State.ToString());
                    try
                    {
                        //1.
                        //Add the Frame Object to the Writer
                        IQuarorioResult iRes = SaveToWriter(writer, iFrame);
                        if (!iRes.Succeeded)
                        {
                            return iRes;
                        }

                        //2.
                        //Saves all children that are not strips
                        List<IJobElement> strippList = new List<IJobElement>();
                        // Strips are held back so that they all appear together after every other
                        // child, even when they are interleaved in the child list.
                        foreach (IJobElement iJE in iFrame.ReadOnlyChildsList)
                        {
                            Type type = iJE.GetType();
                            if (typeof(IStrip).IsAssignableFrom(type))
                            {
                                strippList.Add(iJE);
                            }
                            else
                            {
                                //Write Element to the File
                                iRes = SaveToWriter(writer, iJE);
                                if (!iRes.Succeeded)
                                {
                                    return iRes;
                                }
                            }
                        }

                        //3.
                        //Save the strip section
                        if (strippList.Count > 0)
                        {
                            writer.WriteStartElement("Strips");
                            foreach (IJobElement iJE in strippList)
                            {
                                iRes = SaveToWriter(writer, iJE);
                                if (!iRes.Succeeded)
                                {
                                    return iRes;
                                }
                            }
                            writer.WriteEndElement();//Close Strips
                        }
                        // VersionInfo is written last inside the root, after the optional strip
                        // section.
                        writer.WriteElementString("VersionInfo", versionInfo);
                    }
                    catch (Exception exc)
                    {
                        return QuarorioResultFactory.GetErrorFromException(exc);
                    }
                    writer.WriteEndElement();//Close FrameTreeRoot
                    writer.Close();
                }
                result = sb.ToString();
                return QuarorioResultFactory.GetSuccess();
            }
            private static IQuarorioResult SaveToWriter(XmlWriter writer, object objectForSerialize)
            {
                try
                {
                    // Each object becomes a standalone document, and only its root element is
                    // copied, so no XML declaration is repeated inside the output.
                    XmlDocument xmlDoc = GenericXmlTypeClassSerializer.SaveXmlToXmlDocument(objectForSerialize);
                    if (xmlDoc == null)
                    {
                        return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Serialization"));
                    }
                    xmlDoc.DocumentElement.WriteTo(writer);
                }
                catch (Exception exc)
                {
                    return QuarorioResultFactory.GetErrorFromException(exc);
                }
                return QuarorioResultFactory.GetSuccess();
            }
        }
        /// <summary>
        /// Job identifier given to the constructor and written as the JobID element of every
        /// result.
        /// </summary>
        Guid _jobID;
        static string s_versionInfo;
    }
}
