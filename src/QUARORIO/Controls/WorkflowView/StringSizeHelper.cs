/*
 * Shortens a string to fit a cell width by assuming each character is equally wide and replacing
 * the overflow, plus three more characters, with "...".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

namespace QUARORIO.Controls.WorkflowView
{
    class StringSizeHelper
    {
        public static string GetShortString(string inputString, Font textFont, float cellWidth, Graphics graphics)
        {
            string result;
            int inputLength = inputString.Length;
            SizeF stringSize = graphics.MeasureString(inputString, textFont);
            float textWidth = stringSize.Width;
            float sizeDifference = 0;

            // For example, 20 characters measuring 200 in a 100-wide cell give 20*100/200 = 10
            // characters that fit, so rest is 10 and the result is the first 7 characters plus
            // "...".
            if (cellWidth <= textWidth)
                sizeDifference = (inputLength * cellWidth) / textWidth;
            else
                sizeDifference = inputLength;

            int rest = inputLength - ((int)sizeDifference);

            if (rest > 0)
                result = inputString.Remove(Math.Max(0, inputLength - rest - 3)) + "...";
            else
                result = inputString;

            return result;
        }
    }
}
