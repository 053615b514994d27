/*
 * Contract for a dialog control with a fixed ID, settable update groups and checker flag,
 * refreshed through UpdateData.
 */
using System;
using System.Collections.Generic;
using QUARORIO.CP.Validation;

namespace QUARORIO
{
    namespace Dialog
    {
        public interface IControlExtender
        {
            Guid ControlID
            {
                get;
            }

            List<UpdateGroup> GroupIDList
            {
                get;
                set;
            }

            bool UICheckerEnable
            {
                get;
                set;
            }

            void UpdateData(List<Guid> filter);

            bool IsHandleCreated
            {
                get;
            }

            /// <summary>
            /// With IsHandleCreated, lets callers act at once or wait for the handle to be created.
            /// </summary>
            event EventHandler HandleCreated;
        }
    }
}
