/*
 * Delegate signature that passes only the source object of a change.
 */
namespace DbSetup
{
    public delegate void StatusChanged(object source);
}
