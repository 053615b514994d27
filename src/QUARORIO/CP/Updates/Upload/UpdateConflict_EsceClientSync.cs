
namespace QUARORIO.CP.Updates.Upload
{
}
