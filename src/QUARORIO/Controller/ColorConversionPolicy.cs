/*
 * Decides, for a pair of input and output color spaces, whether an image is color-converted before
 * processing and whether its embedded profile or a stored ICC profile file is used. The policy,
 * profile path and rendering intent are read from the database, and the path is checked on disk.
 */
using System;
using System.IO;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;

namespace QUARORIO.Controller
{    
    class ColorConversionPolicy : IColorConversionPolicy
    {
        private ICPDatabase _db;
        public ColorConversionPolicy(ICPDatabase db)
        {
            _db = db;            
        }

        public IQuarorioResult ApplyAutoConversion(bool hasEmbeddedInputProfile
                                        , QUARORIO.CPTypes.Types.ColorSpace inputCS
                                        , QUARORIO.CPTypes.Types.ColorSpace outputCS
                                        , out bool doPreprocessing
                                        , out string iccProfile
                                        , out bool useEmbedded
                                        , out QUARORIO.CPTypes.Types.ICCRenderingIntent intent)
        {
            // A missing database is reported by throwing rather than through an error result.
            if (_db == null)
            {
                throw new ArgumentNullException();
            }                  
            QUARORIO.CPTypes.Types.eColorConversionPolicy colorConversionPolicy = QUARORIO.CPTypes.Types.eColorConversionPolicy.ccmNone;
            string colorProfile = string.Empty;
            // Out values get defaults first; after a failed read the caller gets false flags and
            // an empty profile path, while intent is whatever the read returned.
            intent = QUARORIO.CPTypes.Types.ICCRenderingIntent.icRelativeColorimetric;
            doPreprocessing = false;
            useEmbedded = false;
            iccProfile = string.Empty;
            IQuarorioResult result = _db.DBGUI.ReadColorConversionPolicy(inputCS, outputCS, out colorConversionPolicy, out colorProfile, out intent);
            if (!result.Succeeded)
            {
                return result;
            }
            // Returned for every policy, even when the file is absent or unused.
            iccProfile = colorProfile;            
            switch(colorConversionPolicy){
                case QUARORIO.CPTypes.Types.eColorConversionPolicy.ccmNone: //disabled
                    doPreprocessing = false;
                    break;
                case QUARORIO.CPTypes.Types.eColorConversionPolicy.ColorConversionPolicyEmbedded: // embedded
                    // Converts only when the input actually carries an embedded profile.
                    doPreprocessing = hasEmbeddedInputProfile;
                    useEmbedded = true;
                    break;
                case QUARORIO.CPTypes.Types.eColorConversionPolicy.ColorConversionPolicySelectedProfile: //selected
                    // A configured path whose file does not exist disables conversion instead of
                    // failing.
                    if (string.IsNullOrEmpty(colorProfile) || !File.Exists(colorProfile))
                    {                        
                        doPreprocessing = false;                        
                    } else
                    {
                        doPreprocessing = true;
                    }
                    break;
                case QUARORIO.CPTypes.Types.eColorConversionPolicy.ColorConversionPolicyAutomatic:
                    // Falls back to the embedded profile when no usable file is configured.
                    // Example: with no profile file and an input that has an embedded profile,
                    // useEmbedded and doPreprocessing are both true; without an embedded profile,
                    // doPreprocessing is false.
                    useEmbedded = string.IsNullOrEmpty(colorProfile) || !File.Exists(colorProfile);
                    if (useEmbedded)
                    {                        
                        doPreprocessing = hasEmbeddedInputProfile;
                    }
                    else
                    {                        
                        doPreprocessing = true;
                    }
                    break;
            }      
            return QuarorioResultFactory.GetSuccess();
        }
    }
}
