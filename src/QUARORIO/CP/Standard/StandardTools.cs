/*
 * Static helpers that choose calibration container bindings and containers for a StandardDetail,
 * plus an XML check of a standard. Each binding lookup goes through the detail's
 * ICaliContainerCollection taken from the given pool and returns the first match in the
 * collection's order, or null.
 */
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.CaliContainers.Interfaces;
using QUARORIO.CPTypes.System;
using System;
using System.Xml;
using QUARORIO.CPTypes;

namespace QUARORIO.CP.Standard
{
    public static class StandardTools
    {
        /// <summary>
        /// Walks the containers in collection order, skipping null entries, and returns the first
        /// master binding for the printer and paper type pair. Returns null when no container has
        /// one.
        /// </summary>
        public static QUARORIO.CP.CaliContainers.CaliContainer.Binding GetDefaultCaliMasterBindingForDetail(ICaliContainerPool caliContainerPool, QUARORIO.CP.Standard.StandardDetail detail, Guid printerType, Guid paperType)
        {
            foreach (CaliContainer caliContainer in detail.GetCaliContainerCollection(caliContainerPool).GetCaliContainers())
            {
                if (caliContainer != null)
                {
                    var binding = caliContainer.GetMasterBinding(printerType, paperType);

                    if (binding != null)
                    {
                        return binding;
                    }
                }
            }
            return null;
        }

        public static QUARORIO.CP.CaliContainers.CaliContainer.Binding GetDefaultBindingForDetail(ICaliContainerPool caliContainerPool, QUARORIO.CP.Standard.StandardDetail detail, Guid proposal, Guid printerType, Guid paperType)
        {
            ICaliContainerCollection containerCollection = detail.GetCaliContainerCollection(caliContainerPool);

            // When proposal is not Guid.Empty, its binding wins only if it matches both types and
            // its container is not Deactivated; otherwise the search continues below.
            if (proposal != Guid.Empty)
            {
                CaliContainer.Binding currentBinding = containerCollection.GetBinding(proposal);

                if (currentBinding != null && currentBinding.PrinterType == printerType && currentBinding.PaperType == paperType && currentBinding.ParentCaliContainer.ActivationStatus != ActivationStatus.Deactivated)
                    return currentBinding;
            }

            // Fallback order: first an active master binding for the pair, then any active binding
            // for the pair. Deactivated containers are skipped at every step.
            foreach (CaliContainer.Binding binding in containerCollection.GetMasterBindings(printerType, paperType))
            {
                if (binding.ParentCaliContainer.ActivationStatus != QUARORIO.CPTypes.ActivationStatus.Deactivated)
                {
                    return binding;
                }
            }

            foreach (CaliContainer.Binding binding in containerCollection.GetBindingsForPrinterPaperType(paperType, printerType))
            {
                if (binding.ParentCaliContainer.ActivationStatus != QUARORIO.CPTypes.ActivationStatus.Deactivated)
                {
                    return binding;
                }
            }

            return null;
        }

        public static CaliContainer GetDefaultCaliContainerForDetail(ICaliContainerPool caliContainerPool, QUARORIO.CP.Standard.StandardDetail detail, QUARORIO.CP.CaliContainers.CaliContainer customCaliContainer)
        {
            // Returns null before customCaliContainer is looked at, so a custom container is
            // ignored when there is no parent standard or the default ID is Guid.Empty.
            if (detail.ParentStandard == null || detail.DefaultCaliContainerID == Guid.Empty)
            {
                return null;
            }

            if (customCaliContainer != null)
            {
                return customCaliContainer;
            }

            CaliContainer defaultCaliContainer = caliContainerPool.Get(detail.DefaultCaliContainerID);

            if (defaultCaliContainer == null)
            {
                // If the detail names a default container ID that the pool cannot resolve, the
                // method throws rather than returning null.
                throw new InvalidReferencedCaliContainerException();
            }

            return defaultCaliContainer;
        }

        /// <summary>
        /// Check to see whether the colour process detail uses Open Color
        /// </summary>
        /// <param name="mxnXml">The xml of the standard being validated</param>
        /// <returns>Returns true when the standard is considered obsolete</returns>
        public static bool IsObsoleteOpenColorStandard(string mxnXml)
        {
            XmlDocument doc = new XmlDocument();

            // LoadXml throws XmlException on malformed input; the method does not catch it.
            doc.LoadXml(mxnXml);

            // The relative XPath matches only a direct child of the root element with this name.
            XmlNode node = doc.DocumentElement.SelectSingleNode("OpenColorProjectId");

            if (node == null ||
                string.IsNullOrEmpty(node.InnerText))
            {
                // The project Id is not set therefore it doesn't use QUARORIO Open Color
                return true;
            }

            // The element exists and has non-empty text, so the standard is not treated as
            // obsolete.
            return false;
        }
    }
}
