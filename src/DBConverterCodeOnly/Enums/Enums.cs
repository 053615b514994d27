/*
 * Lists command execution kinds, conversion scopes and a yes/no option.
 */
namespace DBConverterCodeOnly.Enums
{
    public enum CommandExecute
    {
        Undefined = 0,
        DataTable = 1,
        NonQuery = 2,
        NonQuerySchemaChanged = 3,
    }

    public enum Scope
    {
        Schema = 0,
        SchemaData = 1,
        SchemaDataBlobs = 2,
        SchemaDataAzure = 3,
    }

    public enum YesNoOption
    {
        YES = 0,
        NO = 1,
    }
}
