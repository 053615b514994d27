/*
 * Builds a SoftProof XML string that holds flags, an optional conversion profile, an input profile
 * and a fixed output profile. One overload reads everything from an IImage and can also write a
 * ConversionProfile section for non-strip images. The other works from an IColorProcessStandard
 * and never writes one. The input profile embeds the serialized MX or MXN profile, or, for ICC
 * profiles, the serialized ICC settings inside the ICC element. For dot proofs the contone profile
 * is cleared: in the image overload by editing the serialized XML, and in the color-process
 * overload on the profile object before it is serialized.
 */
using System;
using System.IO;
using System.Xml;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.Standard;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Helpers;
using QUARORIO.CPTypes.Types;
using QUARORIO.Tools.XML;
using System.Windows.Forms;

namespace QUARORIO.CacheStructure.Controllers
{
    internal class SoftProofXmlMaker
    {
        /// <summary>
        /// An image with no ColorProcess profile of a known kind still gets a complete document;
        /// only the embedded profile nodes are missing.
        /// </summary>
        public static IQuarorioResult GetSoftProofNode(bool enable, bool isStrip, IImage image,
            bool liveRead, out string softProofXml)
        {
            if (image == null)
            {
                // A null image returns an error and an empty string.
                softProofXml = string.Empty;
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Image element"));
            }

            XmlNode imxOrIccNode = null;
            XmlNode userIccNode = null;

            // Only MX, ICC and MXN are handled; any other profile type leaves both nodes null, so
            // InputProfile then holds just the ICC element with its Intent.
            switch (image.ColorProcess.TypeOfProfile)
            {
                // Save profile to xml
                // MX profile
                case ProfileType.MxProfile:
                    XmlDocument xmlDoc = GenericXmlTypeClassSerializer.SaveXmlToXmlDocument(image.ColorProcess.UsedProfile as IMX);
                    // Fills an empty ICCCharacterization with a default path; this is done for MX
                    // only, not MXN.
                    CheckICCCharacterisation(xmlDoc);

                    // When the image is a dot proof and has a dot-proof profile, the Contone text
                    // in the serialized copy is emptied.
                    if (ImageTool.IsDotProof(image) && ImageTool.HasDotProofProfile(image))
                    {
                        RemoveContoneProfile(xmlDoc);
                    }

                    // The root node is kept and later copied with its subtree into InputProfile by
                    // WriteNode.
                    imxOrIccNode = xmlDoc.DocumentElement;
                    break;
                case ProfileType.ICCProfile:
                    userIccNode = GenericXmlTypeClassSerializer.SaveXmlToXmlDocument(image.ColorProcess.UsedProfile as IICC).DocumentElement;
                    break;
                case ProfileType.MxnProfile:
                    XmlDocument xmlDoc3 = GenericXmlTypeClassSerializer.SaveXmlToXmlDocument(image.ColorProcess.UsedProfile as IMXN);

                    if (ImageTool.IsDotProof(image) && ImageTool.HasDotProofProfile(image))
                    {
                        RemoveMxnContoneProfile(xmlDoc3);
                    }

                    imxOrIccNode = xmlDoc3.DocumentElement;
                    break;
            }

            using (var stringWriter = new XmlTextWriterString())
            {
                stringWriter.WriteStartDocument();

                stringWriter.WriteStartElement("SoftProof");

                // Child order under SoftProof is SpotColorLiveRead, OptimizeSpeed (always true),
                // Enabled, then the profile sections.
                stringWriter.WriteElementString("SpotColorLiveRead", liveRead.ToString());

                bool optimizeSpeed = true;
                stringWriter.WriteElementString("OptimizeSpeed", optimizeSpeed.ToString());
                stringWriter.WriteElementString("Enabled", enable.ToString());

                ICCRenderingIntent intent;
                string inConversionIcc;
                string outConversionIcc;
                // These keep their defaults when GetConversionInfo is not called, because the &&
                // stops it for strips.
                int EmbeddedSize = 0;

                // Strips never get a ConversionProfile, and non-strips get one only when
                // GetConversionInfo returns true.
                if (!isStrip && GetConversionInfo(image.ColorPreprocess,image, out inConversionIcc, out outConversionIcc, out intent, out EmbeddedSize))
                {
                    stringWriter.WriteStartElement("ConversionProfile");
                    stringWriter.WriteElementString("Profile", inConversionIcc);
                    // The intent is written as its integer enum value, not its name.
                    stringWriter.WriteElementString("Intent", ((int)intent).ToString());
                    stringWriter.WriteElementString("EmbeddedProfileSize", EmbeddedSize.ToString());
                    stringWriter.WriteElementString("OutProfile", outConversionIcc);
                    stringWriter.WriteEndElement();
                }

                // input profile
                stringWriter.WriteStartElement("InputProfile");

                // Write mx instance
                if (imxOrIccNode != null)
                {
                    stringWriter.WriteNode(imxOrIccNode);
                }

                // Always ICC Profile written to the xml  
                stringWriter.WriteStartElement("ICC");
                {   
                    // write icc settings
                    if (userIccNode != null)
                    {
                        stringWriter.WriteNode(userIccNode);
                    }

                    stringWriter.WriteElementString(@"Intent", ((int)ICCRenderingIntent.icRelativeColorimetric).ToString());
                }

                // Closes ICC first, then InputProfile.
                stringWriter.WriteEndElement();
                stringWriter.WriteEndElement();


                //output profile
                stringWriter.WriteStartElement("OutputProfile");
                stringWriter.WriteStartElement("ICC");
                {
                    // The output side is always the system profile with relative colorimetric
                    // intent, whatever the input profile.
                    stringWriter.WriteElementString("FromSystem", true.ToString());
                    stringWriter.WriteElementString("Intent", ((int)ICCRenderingIntent.icRelativeColorimetric).ToString());
                }
                stringWriter.WriteEndElement();
                stringWriter.WriteEndElement();

                // Closes SoftProof before the document is ended.
                stringWriter.WriteEndElement();
                stringWriter.WriteEndDocument();
                stringWriter.Close();
            
                softProofXml = stringWriter.GetXml();
            }

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Same layout as the image overload but without ConversionProfile; dotProofForOneBitImage
        /// replaces the image-based dot-proof check.
        /// </summary>
        public static IQuarorioResult GetSoftProofNode(bool enable, IColorProcessStandard colorProcess, 
            bool dotProofForOneBitImage, bool liveRead,out string softProofXml)
        {
            if (colorProcess == null)
            {
                // A null colorProcess returns an error and an empty string.
                softProofXml = string.Empty;
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("colorProcess element"));
            }
            
            using (var stringWriter = new XmlTextWriterString())
            {
                stringWriter.WriteStartDocument();

                stringWriter.WriteStartElement("SoftProof");

                stringWriter.WriteElementString("SpotColorLiveRead", liveRead.ToString());

                bool optimizeSpeed = true;
                stringWriter.WriteElementString("OptimizeSpeed", optimizeSpeed.ToString());
                stringWriter.WriteElementString("Enabled", enable.ToString());



                XmlNode imxOrIccNode = null;
                XmlNode userIccNode = null;

                switch (colorProcess.TypeOfProfile)
                {
                    // Save profile to xml
                    // MX profile
                    case ProfileType.MxProfile:
                        IMX mx = new ColorProcessStandard(colorProcess).UsedProfile as IMX;

                        // The contone profile is cleared only when a dot-proof profile is set;
                        // with an empty DotProofProfile the contone stays.
                        if (dotProofForOneBitImage && !string.IsNullOrEmpty(mx.DotProofProfile))
                        {
                            mx.ContoneProfile = String.Empty;
                        }

                        XmlDocument xmlDoc = GenericXmlTypeClassSerializer.SaveXmlToXmlDocument(mx);
                        // As in the image overload, the characterization default is applied to MX
                        // only.
                        CheckICCCharacterisation(xmlDoc);
                    
                        imxOrIccNode = xmlDoc.DocumentElement;
                        break;
                    case ProfileType.ICCProfile:
                        userIccNode = GenericXmlTypeClassSerializer.SaveXmlToXmlDocument(colorProcess.UsedProfile as IICC).DocumentElement;
                        break;
                    case ProfileType.MxnProfile:
                        IMXN mxn = new ColorProcessStandard(colorProcess).UsedProfile as IMXN;

                        if (dotProofForOneBitImage && !string.IsNullOrEmpty(mxn.DotProofProfile))
                        {
                            mxn.ContoneProfile = String.Empty;
                        }

                        // The MXN profile is serialized without the characterization check.
                        imxOrIccNode = GenericXmlTypeClassSerializer.SaveXmlToXmlDocument(mxn).DocumentElement;
                        break;
                }


                // input profile
                stringWriter.WriteStartElement("InputProfile");

                // Write mx instance
                if (imxOrIccNode != null)
                {
                    stringWriter.WriteNode(imxOrIccNode);
                }

                // Always ICC Profile written to the xml  
                stringWriter.WriteStartElement("ICC");
                {   
                    // write icc settings
                    if (userIccNode != null)
                    {
                        stringWriter.WriteNode(userIccNode);
                    }

                    stringWriter.WriteElementString(@"Intent", ((int)ICCRenderingIntent.icRelativeColorimetric).ToString());
                }

                stringWriter.WriteEndElement();
                stringWriter.WriteEndElement();


                //output profile
                stringWriter.WriteStartElement("OutputProfile");
                stringWriter.WriteStartElement("ICC");
                {
                    stringWriter.WriteElementString("FromSystem", true.ToString());
                    stringWriter.WriteElementString("Intent", ((int)ICCRenderingIntent.icRelativeColorimetric).ToString());
                }
                stringWriter.WriteEndElement();
                stringWriter.WriteEndElement();

                stringWriter.WriteEndElement();
                stringWriter.WriteEndDocument();
                stringWriter.Close();
            
                softProofXml = stringWriter.GetXml();
            }

            return QuarorioResultFactory.GetSuccess();
        }

        private static void RemoveContoneProfile(XmlDocument xmlDoc)
        {
            (xmlDoc.SelectSingleNode("MX/Contone")).InnerText = String.Empty;
        }

        private static void RemoveMxnContoneProfile(XmlDocument xmlDoc)
        {
            (xmlDoc.SelectSingleNode("MXN/Contone")).InnerText = String.Empty;
        }

        /// <summary>
        /// Returns true with input profile, output profile, intent and embedded size when a
        /// conversion applies. RIP candidates are ruled out first, then an ICC profile that uses
        /// the embedded profile wins, and otherwise the first preprocess item in use decides. On
        /// false the outputs keep the defaults set below.
        /// </summary>
        private static bool GetConversionInfo(IColorPreprocess iColorPreprocess, IImage image, out string inConversionICC, out string outConversionICC, out ICCRenderingIntent convIntent, out int embeddedSize)
        {
            inConversionICC = string.Empty;
            outConversionICC = string.Empty;
            convIntent = ICCRenderingIntent.icRelativeColorimetric;
            embeddedSize = 0;

            // RIP candidates never get conversion info.
            if (ImageTool.IsRipCandidate(image)) {
                return false;
            }

            if (image.ColorProcess.TypeOfProfile == ProfileType.ICCProfile && (image.ColorProcess.UsedProfile as IICC).UseEmbeddedICC)
            {
                // With an embedded profile the input profile is the image file itself, read
                // together with its embedded size.
                inConversionICC = image.FilePathName;
                embeddedSize = ((IImage) image).SourceImageDescription.EmbeddedProfileSize;

                // A missing size is replaced only when the file exists: size 0 and file present
                // gives 1000000, size 0 and file missing stays 0.
                if (embeddedSize <= 0 && File.Exists(image.FilePathName))
                    embeddedSize = 1000000;

                outConversionICC = (image.ColorProcess.UsedProfile as IICC).OutputProfile;
                convIntent = (image.ColorProcess.UsedProfile as IICC).RenderingIntent;
                return true;
            }

            // Walks the chain through nextItem; a null chain returns false.
            while (iColorPreprocess != null)
            {
                // Only the first item in use is examined: it returns true when it is an ICC
                // profile with an input profile or an embedded one, otherwise false, and later
                // items are never looked at.
                if (iColorPreprocess.InUse)
                {
                    if (iColorPreprocess.TypeOfProfile == ProfileType.ICCProfile
                        && (!string.IsNullOrEmpty(iColorPreprocess.InputProfileICC) || iColorPreprocess.UseEmbeddedICC))
                    {
                        if (iColorPreprocess.UseEmbeddedICC)
                        {
                            inConversionICC = image.FilePathName;
                            embeddedSize = ((IImage)image).SourceImageDescription.EmbeddedProfileSize;
                            if (embeddedSize <= 0 && File.Exists(image.FilePathName)) {
                                embeddedSize = 1000000;
                            }
                        }
                        else
                        {
                            // Without an embedded profile the named input profile is used and
                            // embeddedSize stays 0.
                            inConversionICC = iColorPreprocess.InputProfileICC;
                        }

                        outConversionICC = iColorPreprocess.OutputProfileICC;
                        convIntent = iColorPreprocess.RenderingIntent;
                        return true;
                    }

                    return false;
                }

                iColorPreprocess = iColorPreprocess.nextItem;
            }

            return false;
        }

        /// <summary>
        /// If an MX document has an ICCCharacterization element that is empty or only whitespace,
        /// it is set to the bundled ICCProfiles file next to the executable; a missing element
        /// leaves the document unchanged.
        /// </summary>
        private static void CheckICCCharacterisation(XmlDocument softProofXmlDoc)
        {

            XmlNode characterisationNode = softProofXmlDoc.SelectSingleNode("MX/ICCCharacterization");

            if (characterisationNode != null && String.IsNullOrEmpty(characterisationNode.InnerText.Trim()))
            {
                characterisationNode.InnerText = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath),
                                                              @"ICCProfiles\GMGCMYK.icc");
            }
        }
    }
}
