/*
 * Serves as the base for strips tied to a single image. Its constructor records the image name,
 * the page, a caller-supplied serial number as ImageID, a comment naming standard, job, image and
 * printer, and a checksum of the standard's profile, choosing between dot-proof and contone from
 * the image's color process.
 */
using BasicTools.Logging;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.ColorProcessing;
using System;

namespace QUARORIO.CP.ProofControlAddOnUtilities {
    public class ImageStrip : ProofControlStripBase {
        private Guid _imageGuid;
        private string _imageID;
        private string _pageNumber;
        private string _imageNameFromColorProof;

        public ImageStrip() {
        }

        public ImageStrip(QUARORIO.Caching.Interfaces.IJob job, QUARORIO.CPTypes.System.ICPSystem cpSystem,
            QUARORIO.Caching.Interfaces.IImage image, string serialNumber) : base(job, cpSystem) {
            _imageGuid = image.ID;
            // ImageID holds the serial number passed in, not the image GUID, which is kept in a
            // separate field.
            _imageID = serialNumber;
            ImageNameFromColorProof = image.Name;
            PageNumber = image.PageNumber;
            ProofMode = GetProofType(image.ColorProcess.ProofType);
            string strPrinter = string.Empty;
            PrinterBase printer = _cpSystem.SystemPools.PrinterPool.GetPrinter(job.Printer);
            if (printer != null) {
                strPrinter = printer.PrinterName;
            }
            // The printer name is empty when the pool has no printer for the job, which leaves the
            // comment ending in ", ".
            Comment = string.Format("{0}, {1}, {2}, {3}", image.ColorProcess.StandardName, job.Name, image.Name,
                strPrinter);
            ProfileChecksum = GetCheckSumForProfile(image);
        }

        public string ImageID {
            get { return _imageID; }
            set { _imageID = value; }
        }

        public string ImageNameFromColorProof {
            get { return _imageNameFromColorProof; }
            set { _imageNameFromColorProof = value; }
        }

        public string PageNumber {
            get { return _pageNumber; }
            set { _pageNumber = value; }
        }

        private string GetCheckSumForProfile(QUARORIO.Caching.Interfaces.IImage image) {
            uint checkSum;
            var useDotproof = true;
            // Type N uses dot-proof whenever the IMX has a dot-proof profile; type M also needs
            // ProofType 0; any other type keeps true.
            switch (image.ColorProcess.TypeOfProfile) {
                case QUARORIO.CPTypes.ColorProcessing.ProfileType.N:
                    useDotproof = !string.IsNullOrEmpty((image.ColorProcess.UsedProfile as IMX).DotProofProfile);
                    break;
                case QUARORIO.CPTypes.ColorProcessing.ProfileType.M:
                    var imxn = image.ColorProcess.UsedProfile as IMXN;
                    useDotproof = image.ColorProcess.ProofType == 0 && !string.IsNullOrEmpty(imxn.DotProofProfile);
                    break;
            }

            _cpSystem.SystemPools.StdPool.GetStandardProfileInfo(image.ColorProcess.StandardDetailID, useDotproof, out checkSum);
            // The checksum is written as eight upper-case hex digits, e.g. 255 becomes "000000FF".
            return checkSum.ToString("X8");
        }
    }
}
