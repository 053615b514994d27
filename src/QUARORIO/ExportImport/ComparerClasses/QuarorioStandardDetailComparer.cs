/*
 * Compares two StandardDetail records field by field during import and export. It returns 0 when
 * they match and a nonzero code when they do not. The two public CompareTo overloads share the
 * private helpers. The first passes a null differences list, so each helper stops at its first
 * mismatch. The second passes a fresh list, so each helper records every mismatch as a label
 * paired with the value taken from the second record. After the MX, ICC/MXN and MXN database
 * checks, QuarorioComparerHelper compares the linked calibration sets, and its result can replace
 * the code.
 */
using BasicTools.Files;
using BasicTools.Logging;
using QUARORIO.CP.Standard;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.ExportImport.ComparerClasses.Constants;
using QUARORIO.ExportImport.ComparerClasses.HelperClasses;
using QUARORIO.ExportImport.Enums;
using QUARORIO.ExportImport.Interfaces;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace QUARORIO.ExportImport.ComparerClasses
{
    /// <summary>
    /// Gives a same-or-different answer rather than an ordering: 0 means equal, 1 means different,
    /// and the last step can pass back another QuarorioCompareResult value.
    /// </summary>
    internal class QuarorioStandardDetailComparer : IQuarorioTypeComparer<StandardDetail>
    {
        private ImportContext _importContext;
        public QuarorioStandardDetailComparer() { }

        public QuarorioStandardDetailComparer(ImportContext importContext)
        {
            _importContext = importContext;
        }

        /// <summary>
        /// Parses the MX XML of each record into MxProperties and compares them in this order:
        /// contone checksum, dot-proof checksum, contone, dot-proof and ICC characterization
        /// profiles, InUse and MustHaveIccChar. It returns 0 only if all of them match.
        /// </summary>
        private int CompareMXProfile(StandardDetail a, StandardDetail b, List<KeyValuePair<string, string>> differences)
        {
           
            int result=0;
            try
            {
                if (a == null && b == null)
                    return 1;
                else if (a == null || b == null)
                    return 1;

                // Each side is parsed into its own fresh object, so nothing parsed for one record
                // carries over to the other.
                MxProperties mxPropsA = new MxProperties();
                mxPropsA.SetXml(a.MX);

                MxProperties mxPropsB = new MxProperties();
                mxPropsB.SetXml(b.MX);

                if (mxPropsA.CheckSumContone != mxPropsB.CheckSumContone)
                {
                    result = 1;
                    QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StandardCheckSumContone,
                        mxPropsB.CheckSumContone.ToString());
                    // A null list means the caller only needs a yes or no, so the first mismatch
                    // ends the walk. With a list, the later fields are still checked so that all
                    // mismatches get reported.
                    if (differences==null)
                    return result;
                }
                if (mxPropsA.CheckSumDotProof != mxPropsB.CheckSumDotProof)
                {
                    result = 1;
                    QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StandardCheckSumDotProof,
                        mxPropsB.CheckSumDotProof.ToString());
                    if (differences == null)
                    return result;
                }
                // Profile paths are compared through ImportFilesComparer rather than plain string
                // equality. The recorded value is only the file name of the second record's path,
                // so "profiles/press.icc" is listed as "press.icc".
                if (!ImportFilesComparer.AreEqual(mxPropsA.ContoneProfile, mxPropsB.ContoneProfile))
                {
                    string profileName = Path.GetFileName(mxPropsB.ContoneProfile);
                    result = 1;
                    QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StandardContoneProfile, profileName);
                    if (differences == null)
                    return result;
                }
                if (!ImportFilesComparer.AreEqual( mxPropsA.DotProofProfile , mxPropsB.DotProofProfile))
                {
                    string profileName = Path.GetFileName(mxPropsB.DotProofProfile);
                    result = 1;
                    QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StandardDotProofProfile, profileName);
                    if (differences == null)
                    return result;
                }
                if (!ImportFilesComparer.AreEqual( mxPropsA.ICCCharacterizationProfile , mxPropsB.ICCCharacterizationProfile))
                {
                    string profileName = Path.GetFileName(mxPropsB.ICCCharacterizationProfile);
                    result = 1;
                    QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StandardICCCharacterizationProfile,
                        profileName);
                    if (differences == null)
                    return result;
                }
                if (mxPropsA.InUse != mxPropsB.InUse)
                {
                    result = 1;
                    QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StandardInUse,
                        mxPropsB.InUse.ToString());
                    if (differences == null)
                    return result;
                }
                if (mxPropsA.MustHaveIccChar != mxPropsB.MustHaveIccChar)
                {
                    result = 1;
                    QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StandardMustHaveIccChar,
                        mxPropsB.MustHaveIccChar.ToString());
                    if (differences == null)
                    return result;
                }
            }
            catch (Exception e)
            {
                // A parse or comparison failure is logged and counted as a mismatch, so malformed
                // MX XML makes the records differ. Entries added before the throw stay in the
                // list.
                Logging.LogException(e);
                result = 1;
            }
            
            return result;
        }
        /// <summary>
        /// Builds ICC and MXN settings for each record and compares the ICC part first, then the
        /// MXN part. Any failure along the way is logged and gives 1.
        /// </summary>
        private int CompareICCandMXNProfile(StandardDetail a, StandardDetail b, List<KeyValuePair<string, string>> differences)
        {
            int result = 0;
            try
            {
                if (a == null && b == null)
                    return 1;
                else if (a == null || b == null)
                    return 1;
                

                IccProperties iccPropsA = new IccProperties();
                IccProperties iccPropsB = new IccProperties();
                MxnProperties mxnPropsA= new MxnProperties();
                MxnProperties mxnPropsB= new MxnProperties();
                IccProperties parsedIccA = new IccProperties();
                IccProperties parsedIccB = new IccProperties();

                // These parses are used only to decide which form the ICC XML takes. A null
                // InputProfile makes ToLowerInvariant throw, which ends in the catch with result
                // 1.
                parsedIccA.SetXml(a.ICC);
                parsedIccB.SetXml(b.ICC);
                // An input profile ending in "mxn", ignoring case (for example "Press.MXN"), means
                // the ICC section carries an MXN profile. Its input, output and InUse values fill
                // the MXN properties, iccPropsA keeps its defaults, and a.MXNProfile is never
                // read.
                if (parsedIccA.InputProfile.ToLowerInvariant().EndsWith("mxn")) 
                {
                    mxnPropsA.ContoneProfile = parsedIccA.InputProfile;
                    mxnPropsA.OutputProfile = parsedIccA.OutputProfile;
                    mxnPropsA.InUse = parsedIccA.InUse;
                }
                else 
                {

                    // In the ordinary case the ICC XML is parsed again into iccPropsA, and the MXN
                    // settings come from the record's own MXNProfile XML.
                    iccPropsA.SetXml(a.ICC);
                    mxnPropsA.SetXml(a.MXNProfile);
                }
                // Record B picks its form on its own. If only one record uses the MXN-in-ICC form,
                // default ICC properties on that side are compared against parsed ones on the
                // other side.
                if (parsedIccB.InputProfile.ToLowerInvariant().EndsWith("mxn"))
                {
                    mxnPropsB.ContoneProfile = parsedIccB.InputProfile;
                    mxnPropsB.OutputProfile = parsedIccB.OutputProfile;
                    mxnPropsB.InUse = parsedIccB.InUse;
                }
                else 
                {

                    iccPropsB.SetXml(b.ICC);
                    mxnPropsB.SetXml(b.MXNProfile);
                }
                // An ICC mismatch returns at once, even when a list is supplied, so MXN
                // differences are only listed when the ICC settings match.
                if (CompareICCProfilesIntern(iccPropsA, iccPropsB, differences) == 1)
                    return 1;

                if (CompareMXNProfilesIntern(mxnPropsA, mxnPropsB, differences) == 1)
                    return 1;
            }
            catch (Exception e)
            {
                Logging.LogException(e);
                result = 1;
            }

            return result;
        }

        /// <summary>
        /// Compares engine, input profile, InUse, output profile, rendering intent and the
        /// embedded-ICC flag, in that order. It uses the same rule as the MX check: stop at the
        /// first mismatch when the list is null, otherwise collect every mismatch.
        /// </summary>
        private int CompareICCProfilesIntern(IccProperties aIccProfile, IccProperties bIccProfile, List<KeyValuePair<string, string>> differences){
            int result = 0;
            try
            {
                if (aIccProfile.Engine != bIccProfile.Engine)
                {
                    result = 1;
                    QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResource.ICCEngine,
                        bIccProfile.Engine.ToString());
                    if (differences == null)
                    return result;
                }
                // Only the file name of B's input profile is recorded, not the full path.
                if (!ImportFilesComparer.AreEqual(aIccProfile.InputProfile, bIccProfile.InputProfile ))
                {
                    string profileName = Path.GetFileName(bIccProfile.InputProfile);
                    result = 1;
                    QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.ICCInputProfile, profileName);
                    if (differences == null)
                    return result;
                }
                if (aIccProfile.InUse != bIccProfile.InUse)
                {
                    result = 1;
                    QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.ICCInUse,
                        bIccProfile.InUse.ToString());
                    if (differences == null)
                    return result;
                }
                if (!ImportFilesComparer.AreEqual(aIccProfile.OutputProfile , bIccProfile.OutputProfile))
                {
                    string profileName = Path.GetFileName(bIccProfile.OutputProfile);
                    result = 1;
                    QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.ICCOutputProfile, profileName);
                    if (differences == null)
                    return result;
                }
                if (aIccProfile.RenderingIntent != bIccProfile.RenderingIntent)
                {
                    result = 1;
                    QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.ICCRenderingIntent,
                        bIccProfile.RenderingIntent.ToString());
                    if (differences == null)
                    return result;
                }
                if (aIccProfile.UseEmbeddedICC != bIccProfile.UseEmbeddedICC)
                {
                    result = 1;
                    QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.ICCUseEmbeddedICC,
                        bIccProfile.UseEmbeddedICC.ToString());
                    if (differences == null)
                    return result;
                }
            }
            catch (Exception e)
            {
                Logging.LogException(e);
                result = 1;
            }
            return result;
        }

        /// <summary>
        /// Compares the same kinds of fields as the MX check, but on MXN properties. The contone,
        /// dot-proof and InUse entries use literal labels, while the characterization profile is
        /// reported under the ICC input profile label.
        /// </summary>
        private int CompareMXNProfilesIntern(MxnProperties aMxnProfile, MxnProperties bMxnProfile, List<KeyValuePair<string, string>> differences)
        {
            int result = 0;
            try
            {
                if (aMxnProfile.CheckSumContone != bMxnProfile.CheckSumContone)
                {
                    result = 1;
                    QuarorioComparerHelper.AddDifference(differences,
                        QuarorioExportImportResourceInternal.StandardCheckSumContone,
                        bMxnProfile.CheckSumContone.ToString());
                    if (differences == null)
                    return result;
                }
                if (aMxnProfile.CheckSumDotProof != bMxnProfile.CheckSumDotProof)
                {
                    result = 1;
                    QuarorioComparerHelper.AddDifference(differences,
                        QuarorioExportImportResourceInternal.StandardCheckSumDotProof,
                        bMxnProfile.CheckSumDotProof.ToString());
                    if (differences == null)
                    return result;
                }
                if (! ImportFilesComparer.AreEqual(aMxnProfile.ContoneProfile , bMxnProfile.ContoneProfile))
                {
                    string profileName = Path.GetFileName(bMxnProfile.ContoneProfile);
                    result = 1;
                    QuarorioComparerHelper.AddDifference(differences, "MXN Contone profile", profileName);
                    if (differences == null)
                    return result;
                }
                if (!ImportFilesComparer.AreEqual(aMxnProfile.DotProofProfile , bMxnProfile.DotProofProfile))
                {
                    string profileName = Path.GetFileName(bMxnProfile.DotProofProfile);
                    result = 1;
                    QuarorioComparerHelper.AddDifference(differences, "MXN DotProof profile", profileName);
                    if (differences == null)
                    return result;
                }
                if (!ImportFilesComparer.AreEqual(aMxnProfile.ICCCharacterizationProfile ,bMxnProfile.ICCCharacterizationProfile ))
                {
                    string profileName = Path.GetFileName(bMxnProfile.ICCCharacterizationProfile);
                    result = 1;
                    QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.ICCInputProfile,
                        profileName);
                    if (differences == null)
                    return result;
                }
                if (aMxnProfile.InUse != bMxnProfile.InUse)
                {
                    result = 1;
                    QuarorioComparerHelper.AddDifference(differences, "MXN InUse",
                        bMxnProfile.InUse.ToString());
                    if (differences == null)
                    return result;
                }
            }
            catch (Exception e)
            {
                Logging.LogException(e);
                result = 1;

            }
            return result;
        }

        /// <summary>
        /// Reads MXNProperties from each record directly, with no XML parsing and no try/catch. An
        /// exception thrown here therefore propagates to the CompareTo caller instead of being
        /// logged.
        /// </summary>
        private int CompareOpenColorMXNDatabaseData(StandardDetail a, StandardDetail b, List<KeyValuePair<string, string>> differences)
        {
            int result = 0;
            if (a == null && b == null)
                return 1;
            else if (a == null || b == null)
                return 1;

            MxnStandardProperties aOpenColorDetails = a.MXNProperties;
            MxnStandardProperties bOpenColorDetails = b.MXNProperties;
            // The connection, the keywords and the project name compare with invariant culture and
            // ignore case, so "Server=A" and "server=a" count as equal. The project id and
            // last-change values must match exactly.
            if (!string.Equals(aOpenColorDetails.DatabaseConnection,bOpenColorDetails.DatabaseConnection,StringComparison.InvariantCultureIgnoreCase))
            {
                result = 1;
                QuarorioComparerHelper.AddDifference(differences, "DatabaseConnection", bOpenColorDetails.DatabaseConnection);
                if (differences == null)
                    return result;
            }
            if (!string.Equals(aOpenColorDetails.Keywords,bOpenColorDetails.Keywords,StringComparison.InvariantCultureIgnoreCase))
            {
                result = 1;
                QuarorioComparerHelper.AddDifference(differences, "Keywords", bOpenColorDetails.Keywords);
                if (differences == null)
                    return result;
            }
            if (aOpenColorDetails.OpenColorProjectId != bOpenColorDetails.OpenColorProjectId)
            {
                result = 1;
                QuarorioComparerHelper.AddDifference(differences, "OpenColorProjectId",
                    bOpenColorDetails.OpenColorProjectId.ToString());
                if (differences == null)
                    return result;
            }
            if (!string.Equals(aOpenColorDetails.OpenColorProjectName,bOpenColorDetails.OpenColorProjectName,StringComparison.InvariantCultureIgnoreCase))
            {
                result = 1;
                QuarorioComparerHelper.AddDifference(differences, "OpenColorProjectName", bOpenColorDetails.OpenColorProjectName);
                if (differences == null)
                    return result;
            }
            // This is the final check, so it returns either way. The timestamp is written with the
            // invariant date-time format, which keeps the reported text independent of the
            // machine's culture.
            if (aOpenColorDetails.OpenColorProjectLastChange != bOpenColorDetails.OpenColorProjectLastChange)
            {
                result = 1;
                QuarorioComparerHelper.AddDifference(differences, "OpenColorProjectLastChange", bOpenColorDetails.OpenColorProjectLastChange.ToString(CultureInfo.InvariantCulture.DateTimeFormat));
           return result;               
            }
            return result;
        }

        /// <summary>
        /// Fast check. Two null records are equal and exactly one null record differs. The scalar
        /// fields come first, then the helpers with a null list, then ProofStyle and
        /// InstallationVersion. The method returns 1 at the first mismatch.
        /// </summary>
        public int CompareTo(StandardDetail aStdDetail, StandardDetail bStdDetail)
        {
            var result = 0;
            if (aStdDetail == null && bStdDetail == null)
                return result;
            if (aStdDetail == null || bStdDetail == null)
                return 1;

            if (aStdDetail.ID != bStdDetail.ID)
                return 1;

            if (aStdDetail.Creator != bStdDetail.Creator)
                return 1;
            if (aStdDetail.ActivationStatus != bStdDetail.ActivationStatus)
                return 1;

            if (aStdDetail.DefaultCaliContainerID != bStdDetail.DefaultCaliContainerID)
                return 1;

            // string.Equals with no comparison option is ordinal, so "1.0" and "1.0a" differ, and
            // so do strings that differ only in case.
            if (!string.Equals(aStdDetail.Version, bStdDetail.Version))
                return 1;

           
           
           // The null list puts each helper in stop-at-first-mismatch mode, and no differences are
           // gathered.
           if (CompareMXProfile(aStdDetail, bStdDetail,null) == 1)
                return 1;
            
            if (CompareICCandMXNProfile(aStdDetail, bStdDetail,null) == 1)
                return 1;

            if (CompareOpenColorMXNDatabaseData(aStdDetail, bStdDetail, null) == 1)
                return 1;

            if (aStdDetail.ProofStyle != bStdDetail.ProofStyle)
                return 1;

            if (aStdDetail.InstallationVersion != bStdDetail.InstallationVersion)
                    return 1;

            // Runs only when everything above matched. Any result other than Equal is
            // passed back as its integer value, so callers may receive codes other than 0 and 1.
            QuarorioComparerConstantsEnums.QuarorioCompareResult currentUpgradeReason = QuarorioComparerHelper.CheckRelatedCalibrationSets(aStdDetail.CaliContainerIDs, bStdDetail.CaliContainerIDs);
            if (currentUpgradeReason != QuarorioComparerConstantsEnums.QuarorioCompareResult.Equal)
            {
                result = (int)currentUpgradeReason;
            }
            
            return result;
        }

        /// <summary>
        /// Detailed check. Every comparison runs, each mismatch is added to the list with the
        /// second record's value, and result is set to 1 whenever anything differs.
        /// </summary>
        public int CompareTo(StandardDetail aStdDetail, StandardDetail bStdDetail, out List<KeyValuePair<string, string>> differences)
        {
            var result = 0;
            // The list is created before the null checks, so callers always get a list back. When
            // one or both records are null, that list is empty.
            differences = new List<KeyValuePair<string, string>>();

            if (aStdDetail == null && bStdDetail == null)
                return result;
            if (aStdDetail == null || bStdDetail == null)
                return 1;

            if (aStdDetail.ID != bStdDetail.ID)
            {
                result = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StandardDetailsID, bStdDetail.ID.ToString());

            }
            if (aStdDetail.Creator != bStdDetail.Creator)
            {
                result = 1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StandardDetailsCreator, bStdDetail.Creator.ToString());

            }
            if (aStdDetail.DefaultCaliContainerID != bStdDetail.DefaultCaliContainerID)
            {
                string defaultColorSet = bStdDetail.DefaultCaliContainerID.ToString();
                result = 1;
                    QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StandardDetailsDefaultCaliContainerID, defaultColorSet);

            }
            if (aStdDetail.Version != bStdDetail.Version)
            {
                result =1;
                    QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StandardDetailsVersion,
                        bStdDetail.Version);
            }
            if (aStdDetail.InstallationVersion != bStdDetail.InstallationVersion)
            {
                result =1;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StandardDetailsVersion,
                    bStdDetail.Version);
            }
            // The same list is handed to each helper, so their entries add to the ones already
            // recorded here. Their 1 results only set the flag.
            if (CompareMXProfile(aStdDetail, bStdDetail, differences) == 1)
                   result=1;
            
            if (CompareICCandMXNProfile(aStdDetail, bStdDetail, differences) == 1)
                    result=1;
           
            if (CompareOpenColorMXNDatabaseData(aStdDetail, bStdDetail, differences) == 1)
                 result=1;
           
            if (aStdDetail.ProofStyle != bStdDetail.ProofStyle)
            {
                    result =1;
                    QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.StandardProofStyle, bStdDetail.ProofStyle.ToString());
            }
            // This call also gets the Standard label and the list, so calibration-set differences
            // appear alongside the others. A non-Equal result overwrites result, even a 1 set
            // earlier. An Equal result keeps it: if only the ID differs, the method still returns
            // 1.
            QuarorioComparerConstantsEnums.QuarorioCompareResult currentUpgradeReason = QuarorioComparerHelper.CheckRelatedCalibrationSets(aStdDetail.CaliContainerIDs, bStdDetail.CaliContainerIDs, QuarorioExportImportResource.Standard, differences);
            if (currentUpgradeReason != QuarorioComparerConstantsEnums.QuarorioCompareResult.Equal)
            {
                result = (int)currentUpgradeReason;
            }
            return result;
        }
    }
}
