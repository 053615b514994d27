/*
 * Extends the task environment with a data path and a flag saying whether the service is enabled.
 */
using QUARORIO.CP.Amazon.Tasks;
using QUARORIO.CP.Amazon.Tools;
using Amazon.S3;
using Amazon.S3.Model;

namespace QUARORIO.CP.Amazon.Interfaces
{
    public interface IAmazonAppService : IAmazonTaskEnvironment
    {
        string AppDataPath { get; }
        bool IsEnabled { get; }
    }
}
