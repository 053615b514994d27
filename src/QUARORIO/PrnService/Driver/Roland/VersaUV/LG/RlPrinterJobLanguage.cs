/*
 * Writes the LG printer's job header: UV lamp settings with per-pass power scaled by an
 * irradiation percentage, job identity lines capped at 230 characters, an optional JPEG thumbnail
 * from a preview image, and the RDGL3 raster setup. FillSpecificData gets the lamp value and its
 * note from ModifyUVLampPowerControl, and the thumbnail from GetPreview. GetPreview uses
 * ResizeImage and then ImageToBase64.
 */
using System;
using System.IO;
using QUARORIO.PrnService.Driver.Roland.Api;
using QUARORIO.PrnShared.Roland.VersaUV.Capabilities;
using QUARORIO.PrnShared.Api.Capabilities;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;

namespace QUARORIO.PrnService.Driver.Roland.VersaUV.LG
{
    class RlPrinterJobLanguage : QUARORIO.PrnService.Driver.Roland.VersaUV.RlPrinterJobLanguage
    {
        private const string JobFileTypeConstStr = "";

        protected override void FillSpecificData(int uvLampIrradiation)
        {
            string processInformation = string.Empty;

            Rl2PrintMode lePrintModel = this._printMode as Rl2PrintMode;
            this.Header.AddCommand("@PJL SET UVLAMP={0}\n", lePrintModel.UVLamp);
            this.Header.AddCommand("@PJL SET UVLAMPPOSITION={0}\n", lePrintModel.UVLampPosition);
            this.Header.AddCommand("@PJL SET UVLAMPPOWERCONTROL={0}\n", this.ModifyUVLampPowerControl(lePrintModel.UVLampPowerControl, uvLampIrradiation, out processInformation));
            this.Header.AddCommand("@PJL COMMENT {0}\n", processInformation);
            this.Header.AddCommand("@PJL SET UVLAMPENABLE={0}\n", lePrintModel.UVLampEnable);

            this.Header.AddCommand("@PJL SET JOBFILETYPE={0}\n", JobFileTypeConstStr);
            // JOBID comes from _jobNumber, while the preview image below is looked up by _jobID.
            this.Header.AddCommand("@PJL SET JOBID={0}\n", this._jobNumber.Substring(0, Math.Min(this._jobNumber.Length, 230)));
            this.Header.AddCommand("@PJL SET JOBNAME={0}\n", this._jobName.Substring(0, Math.Min(this._jobName.Length, 230)));
            this.Header.AddCommand("@PJL SET JOBMEDIA={0}\n", this._paperName.Substring(0, Math.Min(this._paperName.Length, 230)));

            string imageInText = this.GetPreview();
            // The THUMBNAIL line is added only when a preview exists and is small enough;
            // otherwise the header has no such line.
            if (!string.IsNullOrEmpty(imageInText)) this.Header.AddCommand("@PJL SET THUMBNAIL={0}\n", imageInText);
        }

        /// <summary>
        /// Scales a four-pass power string shaped like "/p/p/p/p/". Each pass has six
        /// comma-separated values: the first two are kept as text, and the last four are scaled by
        /// uvLampIrradiation percent and truncated. A value of 100 or any other shape returns the
        /// input unchanged.
        /// </summary>
        private string ModifyUVLampPowerControl(string uVLampPowerControl, int uvLampIrradiation, out string comment)
        {
            comment = "Error during UV Lamp Irradiation";
            string toReturn = uVLampPowerControl;
            if (uvLampIrradiation == 100)
            {
                comment = "No UV Lamp Irradiation";
                return toReturn;
            }

            try
            {
                string[] uvLampPowerControlPassesStr = uVLampPowerControl.Split('/');
                List<string> uvLampPowerControlPasses = new List<string>();
                // The leading and trailing slashes give two empty pieces, so four passes split
                // into six. Blank pieces are skipped below, which also lets "//p/p/p/p" through.
                if (uvLampPowerControlPassesStr.Length == 6)
                {
                    foreach (string uvLampPowerControlPassStr in uvLampPowerControlPassesStr)
                    {
                        if (!string.IsNullOrWhiteSpace(uvLampPowerControlPassStr))
                        {
                            string[] uvLampPowerControlPassElementsStr = uvLampPowerControlPassStr.Split(',');
                            List<string> uvLampPowerControlPassElements = new List<string>();
                            if (uvLampPowerControlPassElementsStr.Length == 6)
                            {
                                int i = 0;
                                foreach (string uvLampPowerControlPassElementStr in uvLampPowerControlPassElementsStr)
                                {
                                    // Indexes 0 and 1 are copied without parsing; indexes 2 to 5
                                    // are scaled. For example, "1,2,100,80,60,45" at 50 becomes
                                    // "1,2,50,40,30,22".
                                    if (i > 1) uvLampPowerControlPassElements.Add(((int)(double.Parse(uvLampPowerControlPassElementStr) * uvLampIrradiation / 100.0)).ToString());
                                    else uvLampPowerControlPassElements.Add(uvLampPowerControlPassElementStr);
                                    i++;
                                }

                                uvLampPowerControlPasses.Add(string.Format("{0},{1},{2},{3},{4},{5}", uvLampPowerControlPassElements.ToArray()));
                            }
                        }

                    }

                    // The result is accepted only when exactly four passes were rebuilt. A pass
                    // with the wrong element count is dropped, which leaves fewer than four and
                    // returns the input with the error note.
                    if (uvLampPowerControlPasses.Count == 4)
                    {
                        toReturn = string.Format("/{0}/{1}/{2}/{3}/", uvLampPowerControlPasses.ToArray());
                        comment = "UV Lamp Irradiation from: " + uVLampPowerControl;
                    }
                }
            }
            catch (Exception ex)
            {
                return uVLampPowerControl;
            }

            return toReturn;
        }

        protected override void FillInitJobData(int pageHeightPrn, int pageWidthPrn, int outChannels)
        {
            this.Header.AddCommand("@PJL ENTER LANGUAGE=RDGL3\n");
            this.Header.AddCommand("BP5,1;");
            this.Header.AddCommand("PS {0}, {1};", pageHeightPrn.ToString(), pageWidthPrn.ToString());
            this.Header.AddCommand("\x001B%0A");
            this.Header.AddCommand("\x001B*v1N");
            this.Header.AddCommand("\x001B&a1N");
            this.Header.AddCommand("\x001B*r-{0}U", outChannels.ToString());
            this.Header.AddCommand("\x001B*b2M");
            this.Header.AddCommand("\x001B*r1A");
        }

        private string GetPreview()
        {
            // The preview is looked up by job id in a QUARORIO_Preview folder under the system
            // temp path. If no image is there, no thumbnail is sent.
            string imagePath = Path.Combine(Path.GetTempPath(), "QUARORIO_Preview", this._jobID + ".jpg");
            if (File.Exists(imagePath))
            {
                using (Image image = Image.FromFile(imagePath))
                {
                    // When no shrinking is needed, ResizeImage returns the same object, so both
                    // using blocks dispose it.
                    using (Image resizedImage = ResizeImage(image, 400, 400))
                    {
                        string imageInText = ImageToBase64(resizedImage);

                        // Length*3/4 estimates the decoded JPEG size, and only sizes up to 65536
                        // bytes are sent. An 80000-character string (60000 bytes) passes; 88000
                        // characters (66000 bytes) do not.
                        if ((imageInText.Length * 3 / 4) <= 65536)
                        {
                            return imageInText;
                        }
                    }
                }
            }
            return string.Empty;
        }
        /// <summary>
        /// Fits the image inside maxWidth by maxHeight, keeping its aspect ratio and never
        /// enlarging it. An image that already fits is returned as is; otherwise the result is a
        /// new Bitmap that the caller must dispose.
        /// </summary>
        private static Image ResizeImage(Image image, int maxWidth, int maxHeight)
        {
            int newWidth = image.Width;
            int newHeight = image.Height;

            if (image.Width > maxWidth || image.Height > maxHeight)
            {
                double ratio = (double)image.Width / image.Height;

                // Width is clamped first, then height is checked. 1200x600 becomes 400x200;
                // 600x1200 goes to 400x800 and then 200x400; 300x900 skips this step and becomes
                // 133x400.
                if (image.Width > maxWidth)
                {
                    newWidth = maxWidth;
                    newHeight = (int)(newWidth / ratio);
                }
                if (newHeight > maxHeight)
                {
                    newHeight = maxHeight;
                    newWidth = (int)(newHeight * ratio);
                }

                Bitmap result = new Bitmap(newWidth, newHeight);
                using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(result))
                {
                    g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                    g.DrawImage(image, 0, 0, newWidth, newHeight);
                }

                return result;
            }
            return image;
        }
        private static string ImageToBase64(Image image)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                // Always re-encodes as JPEG, whatever format the loaded image had, before the
                // Base64 conversion.
                image.Save(ms, ImageFormat.Jpeg);
                return Convert.ToBase64String(ms.ToArray());
            }
        }
    }
}
