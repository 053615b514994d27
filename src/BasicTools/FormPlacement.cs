using System;
using QUARORIO.Win32;
using QUARORIO.Win32.Wrappers;

namespace BasicTools
{
    #region FormPlacement class

    /// <summary>
    /// This class is used as a wrapper ti the WINDOWPLACEMENT structure and to store the positions
    /// of the specific forms.
    /// </summary>
    public class FormPlacement : System.Xml.Serialization.IXmlSerializable
    {
        private const string s_nodeNameFormPlacement = "FormPlacement";
        private const string s_nodeNameFlags = "Flags";
        private const string s_nodeNameShowCmd = "ShowCmd";

        private const string s_nodeNameMinPosition = "MinPosition";
        private const string s_nodeNameMaxPosition = "MaxPosition";
        private const string s_nodeNameNormalPosition = "NormalPosition";
        private const string s_nodeNamePointX = "X";
        private const string s_nodeNamePointY = "Y";
        private const string s_nodeNameRectLeft = "Left";
        private const string s_nodeNameRectTop = "Top";
        private const string s_nodeNameRectRight = "Right";
        private const string s_nodeNameRectBottom = "Bottom";

        private WINDOWPLACEMENT _placement = new WINDOWPLACEMENT();

        /// <summary>
        /// Sets the top of the window rectangle
        /// </summary>
        /// <param name="top"></param>
        public void SetLegacyTop(int top)
        {
            // Moves the rectangle vertically and keeps its height. Example: top 10, bottom 110,
            // new top 50 gives bottom 150.
            int diff = top - _placement.normalPosition.top;
            _placement.normalPosition.top = top;
            _placement.normalPosition.bottom += diff;
        }

        /// <summary>
        /// Sets the left of the window rectangle
        /// </summary>
        /// <param name="left"></param>
        public void SetLegacyLeft(int left)
        {
            // Moves the rectangle horizontally and keeps its width.
            int diff = left - _placement.normalPosition.left;
            _placement.normalPosition.left = left;
            _placement.normalPosition.right += diff;
        }

        /// <summary>
        /// Sets the right of the window rectangle using stored left and the passed in width.
        /// </summary>
        /// <param name="width"></param>
        public void SetLegacyWidth(int width)
        {
            // The right edge is inclusive here: left 0, width 100 gives right 99.
            _placement.normalPosition.right = _placement.normalPosition.left + width - 1;
        }

        /// <summary>
        /// Sets the bottom of the window rectangle using the stored top and the passed in height.
        /// </summary>
        /// <param name="height"></param>
        public void SetLegacyHeight(int height)
        {
            // Same inclusive rule: top 20, height 50 gives bottom 69.
            _placement.normalPosition.bottom = _placement.normalPosition.top + height - 1;
        }

        /// <summary>
        /// Sets the window showstate.
        /// </summary>
        /// <param name="state"></param>
        public void SetLegacyShowState(System.Windows.Forms.FormWindowState state)
        {
            // Any unknown state maps to SW_SHOWNORMAL.
            _placement.showCmd = GetShowCmdForFormState(state);
        }

        /// <summary>
        /// Calls the Win32 API function with the WINDOWPLACEMENT struct
        /// to set the placement for the specific window.
        /// </summary>
        /// <param name="windowHandle">Window handle</param>
        public void SetPlacement(IntPtr windowHandle)
        {
            Win32APIUser32.SetPlacement(windowHandle, _placement);
        }

        /// <summary>
        /// Call the Win32 API function with the WINDOWPLACEMENT struct
        /// to get the placement from the specific window.
        /// </summary>
        /// <param name="windowHandle">Window handle</param>
        public void GetPlacement(IntPtr windowHandle)
        {
            // Replaces the whole stored placement, discarding any legacy values set before.
            _placement = Win32APIUser32.GetPlacement(windowHandle);
        }

        /// <summary>
        /// Checks if the stored show state matches the given form window state.
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        public bool IsFormStateCorrect(System.Windows.Forms.FormWindowState state)
        {
            return (_placement.showCmd == GetShowCmdForFormState(state));
        }

        /// <summary>
        /// Replaces specific minimized flags from the placement struct.
        /// </summary>
        public void ReplaceMinimizedWithNormal()
        {
            // Only the minimized command is replaced, so a window is not restored minimized.
            if(_placement.showCmd == Win32APIUser32.SW_SHOWMINIMIZED)
            {
                _placement.showCmd = Win32APIUser32.SW_SHOWNORMAL;
            }
        }

        #region IXmlSerializable Members

        public System.Xml.Schema.XmlSchema GetSchema()
		{
			return null;
		}

        /// <summary>
        /// Reads the placement from XML.
        /// </summary>
        /// <param name="reader"></param>
        public void ReadXml(System.Xml.XmlReader reader)
        {
            // Starts from a fresh struct so no field from an earlier placement survives a read.
            _placement = new WINDOWPLACEMENT();

            // Elements must appear in exactly the order WriteXml writes them; ReadElementString
            // fails on any other order.
            reader.ReadStartElement();
            reader.ReadStartElement(s_nodeNameFormPlacement);

            // XmlConvert uses invariant format, so the file reads the same under any culture.
            _placement.flags = System.Xml.XmlConvert.ToInt32(reader.ReadElementString(s_nodeNameFlags));
            _placement.showCmd = System.Xml.XmlConvert.ToInt32(reader.ReadElementString(s_nodeNameShowCmd));
            _placement.minPosition = ReadPoint(reader, s_nodeNameMinPosition);
            _placement.maxPosition = ReadPoint(reader, s_nodeNameMaxPosition);
            _placement.normalPosition = ReadRect(reader, s_nodeNameNormalPosition);

            reader.ReadEndElement();
            reader.ReadEndElement();
        }

        /// <summary>
        /// Writes the placement to XML.
        /// </summary>
        /// <param name="writer"></param>
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            // The element order written here is the order ReadXml expects.
            writer.WriteStartElement(s_nodeNameFormPlacement);

            writer.WriteElementString(s_nodeNameFlags, System.Xml.XmlConvert.ToString(_placement.flags));
            writer.WriteElementString(s_nodeNameShowCmd, System.Xml.XmlConvert.ToString(_placement.showCmd));

            Write(writer, s_nodeNameMinPosition, _placement.minPosition);
            Write(writer, s_nodeNameMaxPosition, _placement.maxPosition);
            Write(writer, s_nodeNameNormalPosition, _placement.normalPosition);

            writer.WriteEndElement();
        }
        #endregion

        #region private methods

        private static void Write(System.Xml.XmlWriter writer, string nodeName, POINT point)
        {
            writer.WriteStartElement(nodeName);
            writer.WriteElementString(s_nodeNamePointX, System.Xml.XmlConvert.ToString(point.x));
            writer.WriteElementString(s_nodeNamePointY, System.Xml.XmlConvert.ToString(point.y));
            writer.WriteEndElement();
        }

        private static void Write(System.Xml.XmlWriter writer, string nodeName, RECT rect)
        {
            writer.WriteStartElement(nodeName);
            writer.WriteElementString(s_nodeNameRectLeft, System.Xml.XmlConvert.ToString(rect.left));
            writer.WriteElementString(s_nodeNameRectTop, System.Xml.XmlConvert.ToString(rect.top));
            writer.WriteElementString(s_nodeNameRectRight, System.Xml.XmlConvert.ToString(rect.right));
            writer.WriteElementString(s_nodeNameRectBottom, System.Xml.XmlConvert.ToString(rect.bottom));
            writer.WriteEndElement();
        }

        private static POINT ReadPoint(System.Xml.XmlReader reader, string nodeName)
        {
            POINT point = new POINT();

            reader.ReadStartElement(nodeName);
            point.x = System.Xml.XmlConvert.ToInt32(reader.ReadElementString(s_nodeNamePointX));
            point.y = System.Xml.XmlConvert.ToInt32(reader.ReadElementString(s_nodeNamePointY));
            reader.ReadEndElement();
            return point;
        }

        private static RECT ReadRect(System.Xml.XmlReader reader, string nodeName)
        {
            RECT rect = new RECT();

            reader.ReadStartElement(nodeName);
            rect.left = System.Xml.XmlConvert.ToInt32(reader.ReadElementString(s_nodeNameRectLeft));
            rect.top = System.Xml.XmlConvert.ToInt32(reader.ReadElementString(s_nodeNameRectTop));
            rect.right = System.Xml.XmlConvert.ToInt32(reader.ReadElementString(s_nodeNameRectRight));
            rect.bottom = System.Xml.XmlConvert.ToInt32(reader.ReadElementString(s_nodeNameRectBottom));
            reader.ReadEndElement();
            return rect;
        }

        /// <summary>
        /// Unknown states fall back to SW_SHOWNORMAL like Normal.
        /// </summary>
        private static int GetShowCmdForFormState(System.Windows.Forms.FormWindowState state)
        {
            switch (state)
            {
                case System.Windows.Forms.FormWindowState.Maximized:
                    return Win32APIUser32.SW_SHOWMAXIMIZED;
                case System.Windows.Forms.FormWindowState.Minimized:
                    return Win32APIUser32.SW_SHOWMINIMIZED;
                case System.Windows.Forms.FormWindowState.Normal:
                    return Win32APIUser32.SW_SHOWNORMAL;
                default:
                    return Win32APIUser32.SW_SHOWNORMAL;
            }
        }

        #endregion

        /// <summary>
        /// A zero or negative stored width or height is replaced by the form's current size, so
        /// restoring never gives an invisible window.
        /// </summary>
        public void RefreshZeroSize(System.Windows.Forms.Form formObject)
        {
            //In case of zero normalPosition.Height/or zero normalPosition.Width
            if (_placement.normalPosition.Height <= 0 || _placement.normalPosition.Width <= 0)
            {
                _placement.normalPosition.Width = formObject.Width;
                _placement.normalPosition.Height = formObject.Height;
            }
        }
    }

    #endregion 
}
