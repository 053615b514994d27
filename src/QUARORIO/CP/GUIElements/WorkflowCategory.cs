/*
 * Workflow categories a GUI can select, with None meaning no category.
 */
namespace QUARORIO.CP.GUIElements
{
    public enum WorkflowCategory
    {
        None,
        OverView,
        Nesting,
        Labels,
        ControlStrips
    }
}
