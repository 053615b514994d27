using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.Types;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.Standard;
using QUARORIO.Types;
using QUARORIO.CPTypes.Properties;

namespace QUARORIO.CPTypes.Helpers
{
    /// <summary>
    /// This class is used to manage the Rip Properties.
    /// </summary>
    public class RipPropertiesTool
    {
        #region Public methods

        /// <summary>
        /// Changes the rip separation properties of workflow by Standard
        /// Default: ALL + SEP
        /// Standard CMYK: ALL + SEP
        /// Standard RGB: All + RGB + Sep Files
        /// Standard ICC: ALL Separation will be released if profile contains a DeviceLink Header Tag (RGB or CMYK)
        ///               and ALL + SEP (if no deviceLink profile is given out)
        /// </summary>
        /// <param name="workflow">The workflow for change</param>
        /// <param name="currentStd">Current Standard</param>
        /// <returns>Returns an QUARORIO.CPTypes.QuarorioResult.IQuarorioResult.
        /// If the settings are changed, it is successfull.</returns>
        public static IQuarorioResult ChangeRipSeparationProperties(IWorkflow workflow, Standard currentStd)
        {
            // Null input is reported through the returned result, not thrown.
            if (workflow == null || workflow.RipSettings == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new global::System.NullReferenceException());
            }
            
            // The separation is derived from the current RipSettings before
            // SetRipSeparationProperties overwrites them.
            Separation sepType = GetSeparationType(workflow, currentStd);
            SetRipSeparationProperties(workflow, sepType);
            return QuarorioResultFactory.GetSuccess();
        }
       
        /// <summary>
        /// Changes the rip separation properties of workflow.
        /// </summary>
        /// <param name="image">The image for change</param>
        /// <returns>Returns an QUARORIO.CPTypes.QuarorioResult.IQuarorioResult.
        /// If the settings are changed, it is successfull.</returns>
        public static IQuarorioResult ChangeRipSeparationProperties(IImage image)
        {
            if (image == null || image.RipProperties == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new global::System.NullReferenceException());
            }

            // The third argument is read from the current rip properties before they are
            // overwritten on the next line.
            Separation sepType = GetSeparationType(image.ColorProcess, 
                image.RipProperties.AdvancedRipProperties, 
                GetSeparationTypeFromRipProperties(image.RipProperties));
            SetRipSeparationProperties(image, sepType);

            // Reads the value that was just written, so ProcessPDF is reset only when the new
            // output is RGB.
            if(GetSeparationTypeFromRipProperties(image.RipProperties) == Separation.AllToRgbSepFiles)
            {
                // For all RGB sep files, GATF and CT should be removed.
                // WorkFlow will set the Parameters
                // CPI will Lock the Parameters
                image.ProcessPDF = PDFProcessing.No;
            };

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Changes the rip separation properties of workflow by Standard
        /// Default: ALL + SEP
        /// Standard CMYK: ALL + SEP
        /// Standard RGB: All + RGB + Sep Files
        /// Standard ICC: ALL Separation will be released if profile contains a DeviceLink Header Tag (RGB or CMYK)
        ///               and ALL + SEP (if no deviceLink profile is given out)
        /// </summary>
        public static Separation GetSeparationType(IWorkflow workflow, Standard currentStd)
        {
            // Requires workflow, RipSettings and AdvancedRipProperties to be non-null. A null
            // anywhere in that chain throws a NullReferenceException.
            Separation defaultSepType = 
                GetSeparationTypeFromRipProperties(workflow.RipSettings.AdvancedRipProperties.OutputColorSpace);
           
            MxProfileType standardProfileType = ImageTool.GetMxProfileType(workflow, currentStd);
            Separation sepType = Separation.AllSep;          

            // A standard with no activated details keeps the mapping of the current output colour
            // space. A null standard goes to the else branch.
            if (currentStd != null && currentStd.GetActivatedDetails().Length == 0)
            {
                sepType = defaultSepType;
            } 
            else
            {
                if (defaultSepType == Separation.AllToDefault)
                {
                    sepType = defaultSepType;
                }

                // Otherwise the result stays AllSep unless the profile is RGB. Example: output
                // CMYK, a standard with active details and a non-RGB profile gives AllSep, which
                // is then written back as AllSeparationCMYK.
                if (standardProfileType == MxProfileType.typProofRGB)
                {
                    sepType = Separation.AllToRgbSepFiles;
                }
                else if (standardProfileType == MxProfileType.typUnknown)
                {
                    //standard type is an ICC Profile
                    ColorSpace usedProfileCS = ImageTool.GetICCColorSpace(workflow, currentStd);
                    // Only an RGB ICC profile changes the result. Any other ICC colour space
                    // leaves sepType as set above.
                    if (usedProfileCS == ColorSpace.csRGB)
                    {
                        sepType = Separation.AllToRgbSepFiles;
                    }
                }
            }

            return sepType;
        }

        /// <summary>
        /// Changes the rip separation properties of workflow by Standard
        /// Standard CMYK: ALL + CMYK
        /// Standard RGB: All + RGB + Sep Files
        /// Standard ICC: ALL Separation will be released if profile contains a DeviceLink Header Tag (RGB or CMYK) and ALL + SEP (if no deviceLink profile is given out)
        /// </summary>
        public static Separation GetSeparationType(IColorProcessStandard colorProcessStandard, IAdvancedRipProperties advancedRipProperties, Separation defaultSepType)
        {
            Separation sepType = Separation.AllSep;
            // Requires colorProcessStandard and its UsedProfile to be non-null. Profile types
            // other than StandardProfile and ICCProfile return AllSep.
            ProfileType usedProfileType = colorProcessStandard.UsedProfile.ProfileType ;
            if (usedProfileType == ProfileType.StandardProfile)
            {
                MxProfileType stdProfileType = ImageTool.GetStandardMxProfileType(colorProcessStandard);
                if (GetSeparationTypeFromRipProperties(advancedRipProperties.OutputColorSpace) == Separation.AllToDefault)
                {
                    sepType = Separation.AllToCmykSepFiles;
                }

                if (stdProfileType == MxProfileType.typProofRGB)
                {
                    sepType = Separation.AllToRgbSepFiles;
                }
            }
            else if (usedProfileType == ProfileType.ICCProfile)
            {
                ColorSpace usedProfileCS = ImageTool.GetICCColorSpace(colorProcessStandard.UsedProfile as IICC);
                if (usedProfileCS == ColorSpace.csRGB)
                {
                    sepType = Separation.AllToRgbSepFiles;
                }
                else if (usedProfileCS == ColorSpace.csUnknown)
                {
                    // For an ICC profile whose colour space is unknown, the caller's default is
                    // kept only if it is AllSep or AllToDefault. A CMYK default still yields
                    // AllSep.
                    if (defaultSepType == Separation.AllSep || defaultSepType == Separation.AllToDefault)
                        sepType = defaultSepType;
                }
            }

            return sepType;
        }

        /// <summary>
        /// Sets the rip separation properties of an image.
        /// </summary>
        /// <param name="image">The image for change</param>
        /// <param name="separationType">Type of the separation.</param>
        public static void SetRipSeparationProperties(IImage image, Separation separationType)
        {
            // Only RipProperties is checked. A null image throws.
            if (image.RipProperties == null) return;
            SetRipSeparationProperties(image.RipProperties, separationType);
        }

        /// <summary>
        /// Sets the rip separation properties of a workflow.
        /// </summary>
        /// <param name="workflow">The workflow for change</param>
        /// <param name="separationType">Type of the separation.</param>
        public static void SetRipSeparationProperties(IWorkflow workflow, Separation separationType)
        {
            // Only RipSettings is checked. A null workflow throws.
            if (workflow.RipSettings == null) return;
            SetRipSeparationProperties(workflow.RipSettings, separationType);
        }

        /// <summary>
        /// Sets the rip separation properties.
        /// </summary>
        /// <param name="ripProperties">Rip Properties for change</param>
        /// <param name="separationType">Type of the separation.</param>
        public static void SetRipSeparationProperties(IRipProperties ripProperties, Separation separationType)
        {
            // A null ripProperties throws. Only its AdvancedRipProperties is checked.
            if (ripProperties.AdvancedRipProperties == null) return;
            SetRipSeparationProperties(ripProperties.AdvancedRipProperties, separationType);
        }

        /// <summary>
        /// Sets the separation type in advanced rip properties.
        /// </summary>
        /// <param name="advancedRipProperties">Advanced Rip Properties for change</param>
        /// <param name="separationType">Separation type for change</param>
        public static void SetRipSeparationProperties(IAdvancedRipProperties advancedRipProperties, Separation separationType)
        {
            if (advancedRipProperties == null) return;
            // Every value except the two file modes, including AllToDefault, is written as
            // AllSeparationCMYK. So AllToDefault does not survive a write and read: reading back
            // gives AllSep.
            switch (separationType)
            {
                case Separation.AllToCmykSepFiles:
                    advancedRipProperties.OutputColorSpace = OutputColorSpaceType.Cmyk;
                    break;
                case Separation.AllToRgbSepFiles:
                    advancedRipProperties.OutputColorSpace = OutputColorSpaceType.Rgb; 
                    break;
                default:
                    advancedRipProperties.OutputColorSpace = OutputColorSpaceType.AllSeparationCMYK;
                    break;
            }
        }

        /// <summary>
        /// Get Separation Type of the provided advanced rip properties
        /// </summary>
        /// <param name="prop">rip properties object</param>
        public static Separation GetSeparationTypeFromRipProperties(IRipProperties prop)
        {
            // Missing properties are reported as AllSep, the same as an AllSeparationCMYK output.
            if (prop == null || prop.AdvancedRipProperties == null)
                return Separation.AllSep;

            return GetSeparationTypeFromRipProperties(prop.AdvancedRipProperties.OutputColorSpace);
        }

        /// <summary>
        /// Get Separation Type of the provided advanced rip properties
        /// </summary>
        /// <param name="OutputColorSpace">current output colorsspace</param>
        public static Separation GetSeparationTypeFromRipProperties(OutputColorSpaceType OutputColorSpace)
        {       
            // The two checks are exclusive. Any output colour space other than RGB or CMYK maps to
            // AllSep.
            Separation sep = Separation.AllSep;
            if(OutputColorSpace== OutputColorSpaceType.Rgb)
            {
                sep = Separation.AllToRgbSepFiles;
            }

            if (OutputColorSpace== OutputColorSpaceType.Cmyk)
            {
                sep = Separation.AllToCmykSepFiles;
            }

            return sep;
        }

        /// <summary>
        /// Converts Rip Properties to a readable string
        /// </summary>
        /// <param name="prop">Rip Properties to convert</param>
        /// <returns>Separation String</returns>
        public static string GetSeparationTypeStringFromRipProperties(IRipProperties prop)
        {
            // prop and its AdvancedRipProperties must be non-null. Any output colour space not
            // listed returns an empty string.
            string sepType = string.Empty;
            switch (prop.AdvancedRipProperties.OutputColorSpace)
            {
                case OutputColorSpaceType.Cmyk:
                    sepType = Resources.RipSeparationType_AllToCmykSepFiles;
                    break;
                case OutputColorSpaceType.Rgb:
                    sepType = Resources.RipSeparationType_AllToRgbSepFiles;
                    break;
                case OutputColorSpaceType.AllSeparationCMYK:
                    sepType = Resources.RipSeparationType_AllSep;
                    break;
            }
            return sepType;
        }

        /// <summary>
        /// Converts a given sepType-string to an Separation-object.
        /// </summary>
        /// <param name="separationType">given sepType-string</param>
        /// <returns>Separation-object</returns>
        public static Separation GetSeparationTypeByString(string separationType)
        {
            Separation sepType = Separation.AllSep;
            // string.Equals is ordinal and case-sensitive, so only the exact resource text
            // matches. An empty or unmatched string gives AllSep, and a null argument throws.
            if (separationType.Equals(Resources.RipSeparationType_AllToCmykSepFiles))
            {
                sepType = Separation.AllToCmykSepFiles;
            }

            if (separationType.Equals(Resources.RipSeparationType_AllToRgbSepFiles))
            {
                sepType = Separation.AllToRgbSepFiles;
            }

            return sepType;
        }

        #endregion
    }
}
