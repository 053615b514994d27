/*
 * Builds the VG3 VersaUV PJL header: heater, feed and drying settings, job identity, an optional
 * JPEG thumbnail and the RDGL3 raster start. GetPreview looks in the temp folder for a preview
 * file named after the job ID, shrinks it to fit 400 by 400 and encodes it as Base64. It drops the
 * thumbnail when the decoded size would exceed 65536 bytes.
 */
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Roland;
using QUARORIO.PrnShared.Roland.CpAction;
using QUARORIO.PrnShared.Roland.VersaUV.Capabilities;
using System;
using System.IO;
using System.Linq;
using System.Drawing;

namespace QUARORIO.PrnService.Driver.Roland.VersaUV.VG3
{
    internal class RlPrinterJobLanguage : RlPrinterJobLanguageBase
    {
        private const string JobFileTypeConstStr = "";

        protected override void FillSpecificData(int uvLampIrradiation)
        {
            // Neither cast is checked for null, so the paper must be an Rl2Paper and the print
            // mode an Rl2PrintMode.
            Rl2Paper rl2Paper = _paper as Rl2Paper;
            Rl2PrintMode rl2PrintMode = _printMode as Rl2PrintMode;

            Header.AddCommand("@PJL SET HEATERTEMPERATURE={0}\n", rl2Paper.HeaterTemperature);
            Header.AddCommand("@PJL SET STEPFEED={0}\n", rl2PrintMode.StepFeed);
            Header.AddCommand("@PJL SET SCANINTERVAL={0}\n", rl2PrintMode.ScanInterval.ToString());
            Header.AddCommand("@PJL SET DRYINGTIME={0}\n", rl2PrintMode.DryingTime.ToString());
            // DRYINGFEED is written only for page settings that carry a heating device; other
            // settings skip the line.
            RlCpPrintJobPageHwSettingsWithHeatingDevice rlPageHwSettings = _hwPage as RlCpPrintJobPageHwSettingsWithHeatingDevice;
            if (rlPageHwSettings != null)
            {
                Header.AddCommand("@PJL SET DRYINGFEED={0}\n", rlPageHwSettings.DryingFeedSettings);
            }

            Header.AddCommand("@PJL SET JOBFILETYPE={0}\n", JobFileTypeConstStr);
            // JOBID here comes from _jobNumber and is cut to 230 characters, like the name and the
            // media.
            Header.AddCommand("@PJL SET JOBID={0}\n", _jobNumber.Substring(0, Math.Min(_jobNumber.Length, 230)));
            Header.AddCommand("@PJL SET JOBNAME={0}\n", _jobName.Substring(0, Math.Min(_jobName.Length, 230)));
            Header.AddCommand("@PJL SET JOBMEDIA={0}\n", _paperName.Substring(0, Math.Min(_paperName.Length, 230)));

            string preview = GetPreview();
            if (!string.IsNullOrEmpty(preview))
            {
                Header.AddCommand("@PJL SET THUMBNAIL={0}\n", preview);
            }
        
            Header.AddCommand("@PJL SET PREFEED={0}\n", "PANEL");
        }

        protected override void FillInitJobData(int pageHeightPrn, int pageWidthPrn, int outChannels)
        {
            Header.AddCommand("@PJL ENTER LANGUAGE=RDGL3\n");
            Header.AddCommand("BP5,1;");
            Header.AddCommand("PS {0}, {1};", pageHeightPrn.ToString(), pageWidthPrn.ToString());
            Header.AddCommand("{0}%0A", "\x1b");
            Header.AddCommand("{0}*v1N", "\x1b");
            Header.AddCommand("{0}&a1N", "\x1b");
            // Unlike the MO variant, no reverse-print Y offset is inserted before the raster
            // start.
            Header.AddCommand("{0}*r-{1}U", "\x1b", outChannels.ToString());
            Header.AddCommand("{0}*b2M", "\x1b");
            Header.AddCommand("{0}*r1A", "\x1b");
        }

        /// <summary>
        /// Returns an empty string when the file is absent or the encoded image is too large, and
        /// the THUMBNAIL line is then left out.
        /// </summary>
        private string GetPreview()
        {
            string directoryPath = Path.Combine(Path.GetTempPath(), "QUARORIO_Preview");
            string filePath = Path.Combine(directoryPath, _jobID + ".jpg");

            if (File.Exists(filePath))
            {
                using (Image image = Image.FromFile(filePath))
                {
                    using (Image resizedImage = ResizeImage(image, 400, 400))
                    {
                        string previewBase64 = ImageToBase64(resizedImage);

                        // Every 4 Base64 characters decode to 3 bytes, so this estimates the
                        // JPEG's size. Example: 87384 characters give 65538 bytes and are
                        // rejected.
                        if ((previewBase64.Length * 3) / 4 <= 65536)
                        {
                            return previewBase64;
                        }
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Scales to fit within maxWidth by maxHeight, keeping the aspect ratio and truncating to
        /// whole pixels. Example: 1600 by 800 becomes 400 by 200, and 300 by 900 skips the width
        /// step and becomes 133 by 400. When no scaling is needed, the same image object comes back
        /// rather than a copy.
        /// </summary>
        private static Image ResizeImage(Image image, int maxWidth, int maxHeight)
        {
            int width = image.Width;
            int height = image.Height;

            if (width > maxWidth || height > maxHeight)
            {
                double ratio = (double)width / height;

                if (width > maxWidth)
                {
                    width = maxWidth;
                    height = (int)(width / ratio);
                }
                // This runs after the width step, so a result that is still too tall is narrowed
                // again from the height.
                if (height > maxHeight)
                {
                    height = maxHeight;
                    width = (int)(height * ratio);
                }

                Bitmap resizedImage = new Bitmap(width, height);
                using (Graphics graphics = Graphics.FromImage(resizedImage))
                {
                    graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                    graphics.DrawImage(image, 0, 0, width, height);
                }

                return resizedImage;
            }

            return image;
        }

        /// <summary>
        /// Saves the image as JPEG into memory and returns those bytes as Base64.
        /// </summary>
        private static string ImageToBase64(Image image)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                image.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Jpeg);
                return Convert.ToBase64String(memoryStream.ToArray());
            }
        }
    }
}
