/*
 * Pairs an image status with a message describing that state.
 */
using QUARORIO.BasicTypes.States;

namespace QUARORIO.CPTypes.Interfaces.Dialog
{
    public interface IStateInfoDescription
    {
        ImageStatus State { get; set; }
        string StateMessage { get; set; }
    }
}
