/*
 * Builds fixed job framing for HP output: an empty JobInfo XML document, and a footer string of
 * escape sequences ending in a PJL end-of-job line. Each call returns a new object.
 */
using System.Text;
using System.Xml;

namespace QUARORIO.PrnService.Driver.HP
{
    class HpJobXml
    {
                public XmlDocument HpJobHeader()
                {
                    XmlDocument xdoc = new XmlDocument();

                    xdoc.LoadXml("<?xml version=\"1.0\" encoding=\"UTF-8\" ?><JobInfo/>");

                    return xdoc;
                }

        public StringBuilder HpFooter()
        {
            StringBuilder str = new StringBuilder();

            str.Append("\u001B*rC");
            str.Append("\u001BE");
            str.Append("\u001B%-12345X");
            str.Append("@PJL EOJ\n");

            return str;
        }
    }
}
