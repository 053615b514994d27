/*
 * Roland command list contract: commands are added with zero, one or two values, then read back as
 * header strings or serialized to bytes.
 */
namespace QUARORIO.PrnService.Driver.Roland.Api
{
    interface IRlCommandList
    {
        void AddCommand(string command);
        void AddCommand(string command, int value);
        void AddCommand(string command, string value);
        void AddCommand(string command, string value1, string value2);
        string[] GetHeaderStrings();
        byte[] ToByteArray();
    }
}
