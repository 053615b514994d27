/*
 * Fixed messages about UV lamp irradiation; the success text ends with a colon and a space.
 */
namespace QUARORIO.PrnService.Driver.Roland
{
    class RlComments
    {
        public const string NoUvIrradiaton = "No UV Lamp Irradiation";
        public const string UvIrradiatonError = "Error during UV Lamp Irradiation";
        public const string UvIrradiatonSuccess = "UV Lamp Irradiation from: ";
    }
}
