/*
 * Entity row mapping a StateFrom frame state to a StateTo state and the JobStateTo job state.
 */
namespace DbSetup.EFModel;

public class FrameStateTransitions
{
    public string StateFrom { get; set; }

    public string StateTo { get; set; }

    public string JobStateTo { get; set; }
}
