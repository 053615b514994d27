/*
 * An output tab page has an active flag and a toolbar control; Init hands it the system, and Exit
 * ends it.
 */
using System.Windows.Forms;
using QUARORIO.CPTypes.System;

namespace QUARORIO.CP.GUIElements
{
    public interface IOutputTabPage
    {
        bool Active
        {
            get;
            set;
        }

        UserControl ToolBar
        {
            get;
        }

        void Init(ICPSystem cpSystem);

        void Exit();
    }
}
