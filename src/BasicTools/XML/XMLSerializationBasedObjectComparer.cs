/*
 * Decides whether two objects, or two XML strings, are the same by exact text equality. When the
 * texts differ, both are parsed and walked side by side, and each differing node's parent path is
 * written to both Trace and Console. The return value depends only on the string comparison. The
 * node walk is a diagnostic side effect that never changes the result.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Xml;
using BasicTools.Logging;


using QUARORIO.Tools.XML;


namespace BasicTools.XML
{
    /// <summary>
    /// Class to compare two serialized ojects in xml format
    /// </summary>
    [ComVisible(false)]
    public class XMLSerializationBasedObjectComparer
    {
        /// <summary>
        /// Compares the xml format of two objects
        /// </summary>
        /// <param name="obj1">object1</param>
        /// <param name="obj2">object2</param>
        /// <returns>Boolean value whether two objects are the same</returns>
        public static bool CompareObjects(string obj1, string obj2)
        {
            string xmlObj1 = obj1;
            string xmlObj2 = obj2;
            // This is an ordinal comparison, so XML that is equivalent but differs in whitespace
            // or attribute order is reported as different.
            if (xmlObj1.Equals(xmlObj2))
            {
                return true;
            }
            XmlDocument xmlDoc1;
            XmlDocument xmlDoc2;
            xmlDoc1 = XmlUtil.GetXmlDocumentFromString(xmlObj1);
            xmlDoc2 = XmlUtil.GetXmlDocumentFromString(xmlObj2);
            // The method returns false even if the walk finds nothing to report, for example when
            // the two texts differ only in formatting.
            FindNodesWithDifferentValues(xmlDoc1.DocumentElement, xmlDoc2.DocumentElement);
            return false;
        }

        /// <summary>
        /// Compares the xml format of two objects
        /// </summary>
        /// <param name="obj">The first object</param>
        /// <param name="clone">The second object</param>
        /// <returns>Boolean value whether two objects are the same</returns>
        public static bool CompareObjects(Object obj, Object clone)
        {
            ConsoleCreator.CreateOut();
            // Both objects go through the same serializer, so two objects with equal serialized
            // state produce identical text and take the early true return.
            string xmlObj1 = GenericXmlTypeClassSerializer.SaveXmlToString(obj);
            string xmlObj2 = GenericXmlTypeClassSerializer.SaveXmlToString(clone);
            if (xmlObj1.Equals(xmlObj2))
            {
                return true;
            }
            XmlDocument xmlDoc1;
            XmlDocument xmlDoc2;

            xmlDoc1 = XmlUtil.GetXmlDocumentFromString(xmlObj1);
            xmlDoc2 = XmlUtil.GetXmlDocumentFromString(xmlObj2);
            FindNodesWithDifferentValues(xmlDoc1.DocumentElement, xmlDoc2.DocumentElement);
            return false;
        }

        /// <summary>
        /// Children are paired by index, not by name. If one child is inserted, every later pair is
        /// misaligned and each is reported. The loop runs over node1's child count only. If node1
        /// has 3 children and node2 has 2, ChildNodes[2] on node2 returns null, so the third child
        /// is reported as "not in inxmlnode2". Extra children on node2's side appear only through
        /// the count message.
        /// </summary>
        private static void FindNodesWithDifferentValues(XmlNode inXmlNode1, XmlNode inXmlNode2)
        {
            if (inXmlNode1 == null && inXmlNode2 == null)
            {
                return;
            }

            if (inXmlNode1 != null && inXmlNode2 == null)
            {
                XmlNode xmlParentNode = inXmlNode1.ParentNode;
                PrintPathToOut(xmlParentNode, "not in inxmlnode2", inXmlNode1.ToString());
                return;
            }
            if (inXmlNode2 != null && inXmlNode1 == null)
            {
                XmlNode xmlParentNode = inXmlNode2.ParentNode;
                PrintPathToOut(xmlParentNode, "not in inxmlnode1", inXmlNode2.ToString());
                return;
            }
            // When node1 has children but node2 has none, node2's list is empty, so every child of
            // node1 is reported as missing. When node1 is a leaf, control falls through to the
            // OuterXml checks below. Those checks compare against node2's whole markup, including
            // any children node2 has.
            if (inXmlNode1.HasChildNodes)
            {
                XmlNode tempXmlNode1, tempXmlNode2;
                XmlNodeList inXmlNode1Children, inXmlNode2Children;
                inXmlNode1Children = inXmlNode1.ChildNodes;
                inXmlNode2Children = inXmlNode2.ChildNodes;
                if (inXmlNode1Children.Count != inXmlNode2Children.Count)
                {
                    XmlNode xmlParentNode1 = inXmlNode1.ParentNode;
                    PrintPathToOut(xmlParentNode1, "different node counts");
                }
                int i;
                for (i = 0; i <= inXmlNode1Children.Count - 1; i++)
                {
                    tempXmlNode1 = inXmlNode1.ChildNodes[i];
                    tempXmlNode2 = inXmlNode2.ChildNodes[i];
                    FindNodesWithDifferentValues(tempXmlNode1, tempXmlNode2);
                }
                return;
            }

            if (String.IsNullOrEmpty(inXmlNode1.OuterXml))
            {
                XmlNode parentNode = inXmlNode1.ParentNode;
                PrintPathToOut(parentNode, "difference no content 1");
                return;
            }

            if (String.IsNullOrEmpty(inXmlNode2.OuterXml))
            {
                XmlNode parentNode = inXmlNode1.ParentNode;
                PrintPathToOut(parentNode, "difference no content 2");
                return;
            }
            // OuterXml covers the leaf's name, attributes and text together, so any one of them
            // differing triggers this report.
            if (inXmlNode1.OuterXml != inXmlNode2.OuterXml)
            {
                XmlNode parentNode = inXmlNode1.ParentNode;
                PrintPathToOut(parentNode, "difference", inXmlNode1.OuterXml + " != " + inXmlNode2.OuterXml);
            }
        }

        private static void PrintPathToOut(XmlNode pNode, string msg)
        {
            PrintPathToOut(pNode, msg, String.Empty);
        }

        private static void PrintPathToOut(XmlNode pNode, string msg, string result)
        {
            if (String.IsNullOrEmpty(msg))
            {
                ToOut("xml node path: ");
            }
            else
            {
                ToOut(msg + ": ");
            }
            // Names are collected from the given node up to the root, which includes the
            // XmlDocument itself named "#document". They are then printed in reverse, so the path
            // reads root-first, e.g. "#document|root|item|". The path is that of the parent, not
            // of the differing node.
            IList<string> nodeNameList = new List<string>();
            while (pNode != null)
            {
                if (pNode.Name != null)
                    nodeNameList.Add(pNode.Name);
                pNode = pNode.ParentNode;
            }
            for (int i = (nodeNameList.Count - 1); i > -1; i--)
            {
                ToOut(nodeNameList[i] + "|");
            }
            if (!String.IsNullOrEmpty(result))
            {
                ToOut(": " + result);
            }
            // ToOut writes without a line break, so the finished report line is terminated here on
            // both outputs.
            Trace.WriteLine("");
            Console.WriteLine("");
        }

        private static void ToOut(string message)
        {
            Trace.Write(message);
            Console.Write(message);
        }
    }
}
