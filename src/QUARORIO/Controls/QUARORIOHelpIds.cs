/// <summary>
/// Holds named help identifiers as decimal string constants. Because they are const, each value is
/// copied at compile time into any code that uses it, so changing one needs those callers rebuilt.
/// Values are unique across the class but neither listed in ascending order nor contiguous, so a
/// constant's position says nothing about its id.
/// </summary>
public class QUARORIOHelpIds
{
    /// <summary>
    /// Ids are strings, so matching is by text: "1" and "01" would not be equal.
    /// </summary>
    public const string jobs_view = "1";
    public const string history_view = "2";
    public const string job_newjob = "3";
    public const string job_settings = "4";
    public const string job_label = "5";
    public const string job_strips = "6";
    public const string job_printer = "7";
    public const string job_printer_advanced = "8";
    public const string image_merge = "9";
    public const string image_1bitcreator = "10";
    public const string image_rip_advanced = "11";
    public const string image_proof = "12";
    public const string image_conversion = "13";
    public const string image_channels = "14";
    public const string image_strips = "15";
    public const string image_marks = "16";
    public const string image_cleanup = "17";
    public const string job_preview = "18";
    public const string workflows_overview = "19";
    /// <summary>
    /// "20" is skipped here because workflows_nesting, listed further down, holds it.
    /// </summary>
    public const string workflows_joblabel = "21";
    public const string workflows_jobstrips = "22";
    public const string hotfolder_input = "23";
    public const string hotfolder_workflowsorder = "24";
    public const string hotfolder_cleanup = "25";
    public const string workflow_input_general = "26";
    public const string workflow_input_filters = "27";
    public const string workflow_input_merge = "28";
    public const string workflow_input_1Bit = "29";
    public const string workflow_proof = "30";
    public const string workflow_conversion = "31";
    public const string workflow_loadbalancing = "32";
    public const string workflow_printer = "33";
    public const string workflow_printer_advanced = "34";
    public const string workflow_1bitcreator = "35";
    public const string workflow_rip_advanced = "36";
    public const string workflow_imageprocessing = "37";
    public const string workflow_imagelabel = "38";
    public const string workflow_imagestrips = "39";
    public const string workflow_marks = "40";
    public const string workflow_cleanup = "41";
    public const string nesting_template_management = "42";
    public const string nesting_template = "43";
    public const string output_printers = "44";
    /// <summary>
    /// "45" is skipped here; workflow_channelmapping near the end holds it.
    /// </summary>
    public const string printer_general = "46";
    public const string printer_advanced = "47";
    public const string printer_media = "48";
    public const string caliwizard_settings = "49";
    public const string caliwizard_print = "50";
    public const string caliwizard_measure = "51";
    public const string caliwizard_evaluate = "52";
    public const string caliwizard_finalize = "53";
    public const string autocaliwizard_print = "54";
    public const string autocaliwizard_measure = "55";
    public const string autocaliwizard_finalize = "56";
    public const string system_proofstandards = "57";
    /// <summary>
    /// No constant uses "58" or "59"; the ids jump from 57 to 60.
    /// </summary>
    public const string system_settings = "60";
    public const string system_strips = "61";
    public const string system_spotcolors = "62";
    public const string system_proofstandards_properties = "63";
    public const string system_proofstandards_colormanagement = "64";
    public const string system_calibrationsets_properties = "65";
    public const string system_calibrationsets_measurement = "66";
    public const string system_calibrationsets_quality = "67";
    public const string system_media_configuration = "68";
    public const string system_media_size = "69";
    public const string system_media_advanced = "70";
    public const string system_strips_new = "71";
    /// <summary>
    /// license_overview takes "75" ahead of the 72 to 74 entries that follow it.
    /// </summary>
    public const string license_overview = "75";
    public const string system_spotcolors_properties = "72";
    public const string system_spotcolors_import = "73";
    public const string system_spotcolors_info = "74";
    public const string workflows_nesting = "20";
    public const string workflows_view = "76";
    public const string output_view = "77";
    public const string system_view = "78";
    public const string system_importexport = "79";
    public const string system_conversiondefaults = "80";
    public const string image_label = "81";
    /// <summary>
    /// "85" is listed before 82 to 84.
    /// </summary>
    public const string workflow_patternrecognition = "85";
    public const string workflow_newiccfilter = "82";
    public const string workflow_includefilenamefilter = "83";
    public const string workflow_ignorefilenamefilter = "84";
    /// <summary>
    /// Ids jump to 100 here, while later entries take values such as 86, 91, 93, 105, 107 and 112,
    /// both below and above it.
    /// </summary>
    public const string system_environmentbackup_restore = "100";
    public const string system_PCinline = "101";
    /// <summary>
    /// rcw holds "1000", the largest value; the entries after it fall back to values from 45 to
    /// 168.
    /// </summary>
    public const string rcw = "1000";
    public const string system_calibrationsets_printsettings = "168";
    public const string system_proofstandards_calibrationsets = "158";
    public const string system_remote_managesites = "112";
    public const string job_printersettings_printlayers = "86";
    public const string system_webclient = "107";
    public const string system_optimizer_papertint = "105";
    public const string system_proofstandard_opencolor = "160";
    public const string tools_generatestrip_dotproof = "91";
    public const string workflow_channelmapping = "45";
    /// <summary>
    /// Before adding an id, search the whole list: values are scattered, and the compiler accepts
    /// two constants with the same string.
    /// </summary>
    public const string tools_smarthfrules = "93";
}
