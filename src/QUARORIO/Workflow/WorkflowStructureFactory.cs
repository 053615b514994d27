using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using QUARORIO.Tools.XML;
using QUARORIO.Types;

namespace QUARORIO.Workflow
{
    /// <summary>
    /// Factory for the workflow structure elements
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public static class WorkflowStructureFactory
    {
        /// <summary>
        /// Create an hotfolder
        /// </summary>
        /// <returns>the hotfolder obect</returns>
        public static IHotfolder CreateHotfolder()
        {
            return new Hotfolder();
        }
        
        /// <summary>
        /// Get element from source
        /// </summary>
        /// <param name="source">the source</param>
        /// <returns>workflow element</returns>
        public static IWorkflowElement Create(IWorkflowElement source)
        {
            // The match is on the exact runtime type name, so a subclass of Hotfolder or
            // WorkflowDef does not match and throws NotSupportedException.
            string initInterface = source.GetType().ToString();

            if (initInterface == typeof(Hotfolder).ToString())
            {
                return new Hotfolder(source as IHotfolder);
            }
            if (initInterface == typeof(WorkflowDef).ToString())
            {
                return new WorkflowDef(source as IWorkflow);
            }
            else
            {
                // Nesting templates and every other element type cannot be copied through this
                // factory.
                throw new System.NotSupportedException();
            }
        }

        /// <summary>
        /// Gets an xml from an object passed
        /// </summary>
        /// <param name="hfInterfaceTypeString">hfInterfaceTypeString</param>
        /// <param name="element">element passed</param>
        /// <param name="xml">xml output</param>
        /// <returns>result</returns>
        public static IQuarorioResult GetXml(string hfInterfaceTypeString, IWorkflowElement element, out string xml)
        {
            // hfInterfaceTypeString is not used; the serializer works from the element's own
            // runtime type.
            try
            {
                xml = GenericXmlTypeClassSerializer.SaveXmlToString(element);
                return (QuarorioResultFactory.GetSuccess());
            }
            catch (System.Exception e)
            {
                // On failure the caller gets an empty string along with the error result, never a
                // partly written XML.
                xml = string.Empty;
                return (QuarorioResultFactory.GetErrorFromException(e));
            }
        }

        /// <summary>
        /// Create a workflow element from xml
        /// </summary>
        /// <param name="interfaceType">interfaceType</param>
        /// <param name="xml">the xml</param>
        /// <param name="element">output element be used</param>
        /// <returns>the result</returns>
        public static IQuarorioResult Create(string interfaceType, string xml, out IWorkflowElement element)
        {
            try
            {
                // interfaceType is not used; the type to build is taken from the XML content
                // itself.
                element = Create(xml);
            }
            catch (System.Exception e)
            {
                element = null;
                return (QuarorioResultFactory.GetErrorFromException(e));
            }

            return (QuarorioResultFactory.GetSuccess());
        }

        /// <summary>
        /// Create workflowelement from xml
        /// </summary>
        /// <param name="initXML">the xml</param>
        /// <returns>output IWorkflowElement</returns>
        public static IWorkflowElement Create(string initXML)
        {
            // The cast throws InvalidCastException if the XML describes a type that is not an
            // IWorkflowElement.
            return (IWorkflowElement)(GenericXmlTypeClassSerializer.LoadXmlFromString(initXML));
        }    
    }
}
