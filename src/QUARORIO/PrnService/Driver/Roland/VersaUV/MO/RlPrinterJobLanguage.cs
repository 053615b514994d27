/*
 * Builds the PJL and RDGL3 header and the page trailer for the MO VersaUV model, on top of the
 * shared VersaUV job language. FillGeneralData writes the job-wide PJL settings after
 * RotaryModification has had a chance to swap in rotary pass and nozzle masks. FillSpecificData
 * adds the UV lamp and job identity lines, scaling lamp power through ModifyUVLampPowerControl.
 * SetRlDirectionYPixelOffset stores an offset that FillInitJobData reads, so it has to run first
 * or no offset is sent. EndPage replaces the output buffer with the end-of-raster and end-of-page
 * sequences.
 */
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.PrnShared.Roland.Api;
using QUARORIO.PrnShared.Roland.VersaUV.Capabilities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using QUARORIO.PrnShared.Roland.VersaUV;
using QUARORIO.PrnShared.Roland;
using QUARORIO.PrnShared.Roland.CpAction;
using QUARORIO.PrnShared.Printer;
using QUARORIO.PrnService.Driver.Roland.Api;
using BasicTools.Logging;

namespace QUARORIO.PrnService.Driver.Roland.VersaUV.MO
{
    internal class RlPrinterJobLanguage : Roland.VersaUV.RlPrinterJobLanguage
    {
        private const string JobFileTypeConstStr = "";

        /// <summary>
        /// Pixel rows by which the page height exceeds the image height at the feed resolution. It
        /// stays 0 until SetRlDirectionYPixelOffset runs and is never negative.
        /// </summary>
        private int _pixelReversePrintOffset;

        protected override void FillGeneralData()
        {
            // These values are overwritten. RotaryModification re-reads both masks from the print
            // mode and hands back either them or their rotary replacements.
            string passMask = _printMode.PassMask;
            string nozzleMask = _printMode.NozzleMask;

            RotaryModification(out passMask, out nozzleMask);

            // ESC E resets the printer and ESC%-12345X is the universal exit to PJL, so the PJL
            // lines below start from a clean state.
            Header.AddCommand("{0}E", "\x1b");
            Header.AddCommand("{0}%-12345X", "\x1b");
            Header.AddCommand("@PJL RESET\n");
            Header.AddCommand("@PJL COMMENT {0}\n", _paper.Name);
            Header.AddCommand("@PJL COMMENT {0}\n", _paper.Id.ToString());
            Header.AddCommand("@PJL COMMENT {0}\n", _printMode.Name);
            Header.AddCommand("@PJL COMMENT {0}\n", _printMode.Id.ToString());
            Header.AddCommand("@PJL COMMENT {0}\n", _commment);
            Header.AddCommand("@PJL COMMENT {0}\n", _hwPage.PrinterName);
            Header.AddCommand("@PJL SET NAME={0}\n", FormatName(_jobName));
            Header.AddCommand("@PJL SET BITSPERPIXEL={0}\n", _printMode.BitPerPixel.ToString());
            Header.AddCommand("@PJL SET DOTTYPE={0}\n", _printMode.DotType);
            Header.AddCommand("@PJL SET DOTSIZEDEFINITION={0}\n", _printMode.DotSizeDefinition);
            Header.AddCommand("@PJL SET FEEDRESOLUTION={0}\n", _printMode.VerticalResolution.ToString());
            Header.AddCommand("@PJL SET SCANRESOLUTION={0}\n", _printMode.HorizontalResolution.ToString());
            Header.AddCommand("@PJL SET SCANSPEED={0}\n", _printMode.ScanSpeed);
            Header.AddCommand("@PJL SET PASSESPERLINE={0}\n", _printMode.PassesPerLine);
            Header.AddCommand("@PJL SET PASSMASK={0}\n", passMask);
            Header.AddCommand("@PJL SET PLANEMASK={0}\n", _printMode.PlaneMask);
            Header.AddCommand("@PJL SET BIDIRECTION={0}\n", _printMode.BiDir.ToString());
            Header.AddCommand("@PJL SET JOBTYPE={0}\n", _printMode.JobType);
            Header.AddCommand("@PJL SET FEEDLINES={0}\n", _printMode.FeedLines);
            Header.AddCommand("@PJL SET OVERPRINT={0}\n", _printMode.Overprint);
            // The cast has no null check, so the print mode must be an Rl2PrintMode or this line
            // throws.
            Header.AddCommand("@PJL SET REVERSEPRINT={0}\n", (_printMode as Rl2PrintMode).ReversePrintRoland);
            Header.AddCommand("@PJL SET NOZZLEMASK={0}\n", nozzleMask);

            // A plane allocation of "-" leaves this line out of the header.
            if (_printMode.PlaneAllocation != "-")
            { Header.AddCommand("@PJL SET PLANEALLOCATION={0}\n", _printMode.PlaneAllocation); }
            Header.AddCommand("@PJL SET CLEANINGWHILEPRINTING={0}\n", _hwPage.CleanWhilePrinting);
            Header.AddCommand("@PJL SET SPACE={0}\n", _hwPage.SpaceAmount.ToString());
            Header.AddCommand("@PJL SET CALIBRATION={0}\n", _paper.Calibration);
            Header.AddCommand("@PJL SET FEEDSPEED={0}\n", _paper.FeedSpeed);
            Header.AddCommand("@PJL SET HEADHEIGHT={0}\n", _paper.HeadHeight);
        }

        /// <summary>
        /// Both masks start as the print mode's values and change only if every step succeeds. The
        /// paper must be an IRlMOCpAdvancedPaper whose diameter is neither empty nor "Plane", and
        /// the settings must be RlLecCpPrintJobPageCalisetHwSettings. The diameter needs a
        /// RotaryConfig entry, and the nozzle mask must be "A" or "B". The pass mask must have two
        /// comma parts with a numeric second part. Any failure is logged and the original masks are
        /// kept.
        /// </summary>
        private void RotaryModification(out string passMask, out string nozzleMask)
        {
            passMask = _printMode.PassMask;
            nozzleMask = _printMode.NozzleMask;

            IRlMOCpAdvancedPaper rlMOCpAdvancedPaper = _hwPage.HwCalisetSettings.AdvancedPaper as IRlMOCpAdvancedPaper;
            if (rlMOCpAdvancedPaper == null)
            {
                global::BasicTools.Logging.Logging.LogMessage("MO Printing: Incorrect MOAdvancedPaper");
            }
            else
            {
                if (!string.IsNullOrEmpty(rlMOCpAdvancedPaper.Diameter) && rlMOCpAdvancedPaper.Diameter != "Plane")
                {
                    RlLecCpPrintJobPageCalisetHwSettings rlCalisetHwSettings = _hwPage.HwCalisetSettings as RlLecCpPrintJobPageCalisetHwSettings;

                    if (rlCalisetHwSettings != null)
                    {
                        string newNozzleMask = string.Empty;
                        string newPassMask = string.Empty;
                        bool error = false;

                        RotaryConfig rotaryConfig;
                        // A missing diameter only sets the error flag. The later checks still run,
                        // so each problem gets logged.
                        if (!rlCalisetHwSettings.RotaryConfig.TryGetValue(rlMOCpAdvancedPaper.Diameter, out rotaryConfig))
                        {
                            global::BasicTools.Logging.Logging.LogMessage("MO Printing: Rotary Config from prnconfig not found");
                            error = true;
                        }

                        // Only the exact uppercase "A" and "B" are recognised. Each one selects
                        // the matching nozzle mask from the rotary config.
                        if (nozzleMask == "A")
                        {
                            newNozzleMask = rotaryConfig.NozzleMask_A;
                        }
                        else if (nozzleMask == "B")
                        {
                            newNozzleMask = rotaryConfig.NozzleMask_B;
                        }
                        else
                        {
                            global::BasicTools.Logging.Logging.LogMessage(string.Format("MO Printing: Nozzle Mask (A or B) not found. (nozzle mask: {0})", nozzleMask));
                            error = true;
                        }

                        double passMaskSecondNumber = 0.0;
                        string[] passMaskSplit = passMask.Split(',');
                        if (passMaskSplit.Length != 2)
                        {
                            global::BasicTools.Logging.Logging.LogMessage(string.Format("MO Printing: Pass Mask incorrect format. (no splits: {0}", passMaskSplit.Length));
                            error = true;
                        }
                        else if (!double.TryParse(passMaskSplit[1], out passMaskSecondNumber))
                        {
                            global::BasicTools.Logging.Logging.LogMessage(string.Format("MO Printing: Pass Mask cannot be formated. (pass mask: {0}", passMaskSplit[1]));
                            error = true;
                        }

                        //applay changes
                        double multiplierInPercent = rotaryConfig.PassMask / 100.0;
                        // Scales the second pass-mask number by the config's percentage and
                        // truncates it; the first number is always written as 1. Example: "1,8"
                        // with PassMask 50 gives 8 × 0.5 = 4, so "1,4", while "1,5" gives 2.5,
                        // truncated to "1,2".
                        passMaskSecondNumber *= multiplierInPercent;
                        int intSecondNumber = (int)passMaskSecondNumber;
                        newPassMask = "1," + intSecondNumber.ToString();

                        // The new value is computed even after an error, but it is applied only
                        // when no step failed.
                        if (!error)
                        {
                            passMask = newPassMask;
                            nozzleMask = newNozzleMask;
                            return;
                        }
                        global::BasicTools.Logging.Logging.LogMessage("MO Printing: Error during conversion of Rotary Printing");
                    }
                    else
                    {
                        global::BasicTools.Logging.Logging.LogMessage("MO Printing: Incorrect RlLecCpPrintJobPageCalisetHwSettings");
                    }
                }
            }
        }

        /// <summary>
        /// Writes the MO UV lamp settings and the job identity. The print mode is dereferenced
        /// without a check, so it must be an Rl2PrintMode. The COMMENT line right after the power
        /// control records whether the value was scaled, left at full power or kept after an error.
        /// </summary>
        protected override void FillSpecificData(int uvLampIrradiation)
        {
            string comment = string.Empty;
            Rl2PrintMode rl2PrintMode = _printMode as Rl2PrintMode;
            Header.AddCommand("@PJL SET UVLAMP={0}\n", rl2PrintMode.UVLamp);
            Header.AddCommand("@PJL SET UVLAMPPOSITION={0}\n", rl2PrintMode.UVLampPosition);

            Header.AddCommand("@PJL SET UVLAMPPOWERCONTROL={0}\n", ModifyUVLampPowerControl(rl2PrintMode.UVLampPowerControl, uvLampIrradiation, out comment));
            Header.AddCommand("@PJL COMMENT {0}\n", comment);

            Header.AddCommand("@PJL SET UVLAMPENABLE={0}\n", rl2PrintMode.UVLampEnable);

            Header.AddCommand("@PJL SET JOBFILETYPE={0}\n", JobFileTypeConstStr);
            // Job ID, name and media are each cut to at most 230 characters; shorter values pass
            // unchanged.
            Header.AddCommand("@PJL SET JOBID={0}\n", _jobID.Substring(0, Math.Min(_jobID.Length, 230)));
            Header.AddCommand("@PJL SET JOBNAME={0}\n", _jobName.Substring(0, Math.Min(_jobName.Length, 230)));
            Header.AddCommand("@PJL SET JOBMEDIA={0}\n", _paperName.Substring(0, Math.Min(_paperName.Length, 230)));
           
            
        }

        /// <summary>
        /// Scales lamp power by uvLampIrradiation percent, and at 100 returns the input as it is.
        /// Otherwise the string must split on '/' into exactly four parts, as in "/zoneA/zoneB/",
        /// giving exactly two non-blank zones of six comma fields. Each zone keeps its first two
        /// fields; the other four are multiplied and truncated. Example at 70:
        /// "/0,1,100,80,60,40/2,3,50,50,50,50/" becomes "/0,1,70,56,42,28/2,3,35,35,35,35/". Any
        /// other shape returns the input with the error comment.
        /// </summary>
        private string ModifyUVLampPowerControl(string uVLampPowerControl, int uvLampIrradiation, out string comment)
        {
            comment = "Error during UV Lamp Irradiation";
            string newValue = uVLampPowerControl;

            if (uvLampIrradiation == 100)
            {
                comment = "No UV Lamp Irradiation";
                return newValue;
            }

            try
            {
                string[] uvZonePositions = uVLampPowerControl.Split('/');
                List<string> uvZones = new List<string>();
                if (uvZonePositions.Length == 4)
                {
                    foreach (var uvZonePosition in uvZonePositions)
                    {
                        if (!string.IsNullOrWhiteSpace(uvZonePosition))
                        {
                            string[] uvZone = uvZonePosition.Split(',');
                            // A zone with any other field count is dropped here. That leaves fewer
                            // than two zones, so the original value is kept.
                            List<string> newUVZone = new List<string>();
                            if (uvZone.Length == 6)
                            {
                                int i = 0;
                                foreach (var item in uvZone)
                                {
                                    if (i > 1)
                                    {
                                        newUVZone.Add(((int)(double.Parse(item) * uvLampIrradiation / 100.0)).ToString());
                                    }
                                    else
                                    {
                                        newUVZone.Add(item);
                                    }
                                    i++;
                                }
                                uvZones.Add(string.Format("{0},{1},{2},{3},{4},{5}", newUVZone.ToArray()));
                            }
                        }
                    }
                    if (uvZones.Count == 2)
                    {
                        newValue = string.Format("/{0}/{1}/", uvZones.ToArray());
                        comment = "UV Lamp Irradiation from: " + uVLampPowerControl;
                    }
                }

            }
            catch (System.Exception)
            {
                // A field that is not a number makes double.Parse throw. The original string comes
                // back, and the comment keeps its initial error text.
                return uVLampPowerControl;
            }
            return newValue;
        }

        /// <summary>
        /// Converts the page height from millimetres to pixels at the feed resolution, rounding
        /// half up, and stores how far it exceeds the image height. Example: 100 mm at 720 dpi is
        /// 2834.65, rounded to 2835, so a 2800-pixel image gives an offset of 35. If the image is
        /// taller than the page, the offset is clamped to 0.
        /// </summary>
        protected override void SetRlDirectionYPixelOffset(double pageHeightMM, int verticalResolutionDpi, int imageHeightPixel)
        {
            _pixelReversePrintOffset = (int)(pageHeightMM * verticalResolutionDpi / 25.4 + 0.500000000001) - imageHeightPixel;
            if (_pixelReversePrintOffset < 0)
            {
                _pixelReversePrintOffset = 0;
            }
        }

        /// <summary>
        /// Switches into RDGL3, sets the page size and opens raster graphics with ESC*r1A. The
        /// ESC*rC in FillEndRasterData closes it.
        /// </summary>
        protected override void FillInitJobData(int pageHeightPrn, int pageWidthPrn, int outChannels)
        {
            Header.AddCommand("@PJL ENTER LANGUAGE=RDGL3\n");
            Header.AddCommand("BP5,1;");
            Header.AddCommand("PS {0}, {1};", pageHeightPrn.ToString(), pageWidthPrn.ToString());
            Header.AddCommand("{0}%0A", "\x1b");
            Header.AddCommand("{0}*v1N", "\x1b");
            Header.AddCommand("{0}&a1N", "\x1b");
            // The Y offset is sent only when it is positive and ReversePrintRoland is exactly
            // "ON". It is placed before raster output begins.
            if (_pixelReversePrintOffset > 0 && (_printMode as Rl2PrintMode).ReversePrintRoland == "ON")
            {
                Header.AddCommand(string.Format("{0}*p{1}Y", "\x1b", _pixelReversePrintOffset));
            }
            Header.AddCommand("{0}*r-{1}U", "\x1b", outChannels.ToString());
            Header.AddCommand("{0}*b2M", "\x1b");
            Header.AddCommand("{0}*r1A", "\x1b");
        }

        /// <summary>
        /// Replaces outData with the end-of-raster bytes followed by the end-of-page bytes. It
        /// resizes to the sum of their lengths and copies both in, so no earlier content survives.
        /// A null outData is created by Array.Resize.
        /// </summary>
        public override void EndPage(IcpPrintJob job, IcpLayerJob layerJob, ref byte[] outData)
        {
            byte[] endRasterData = FillEndRasterData().ToByteArray();
            byte[] endPageData = FillEndPageData().ToByteArray();

            System.Array.Resize(ref outData, endRasterData.Length + endPageData.Length);
            System.Array.Copy(endRasterData, outData, endRasterData.Length);

            //Copy to the end of the outData byte array.
            System.Array.Copy(endPageData, 0, outData, endRasterData.Length, endPageData.Length);
        }

        //End Raster Data
        private IRlCommandList FillEndRasterData()
        {
            var result = new RlCommandList();
            //@Comment:  End raster data
            result.AddCommand("{0}*rC", "\x1b");
            result.AddCommand("{0}%0B", "\x1b");
            return result;
        }

        //End Page Data
        private IRlCommandList FillEndPageData()
        {
            IRlCommandList result = new RlCommandList();

            // Return to origin is checked first, so it wins over auto cut when both are set. Each
            // branch ends with ESC%-12345X to leave RDGL3 for PJL.
            if (_hwPage.ReturnToOrigin)
            {
                result.AddCommand("{0}%0B", "\x1b");
                result.AddCommand("PU0,0;!PG0;");
                result.AddCommand("{0}%-12345X", "\x1b");
            }
            else if (_hwPage.AutoCut)
            {
                result.AddCommand("PG;");
                result.AddCommand("{0}%-12345X", "\x1b");
            }
            else 
            {
                result.AddCommand("!PG;");
                result.AddCommand("{0}%-12345X", "\x1b");
            }

            //Path cancel (reset)
            result.AddCommand("@PJL RESET\n");
            // Whichever branch ran, the list then closes with the same PJL reset pair that ends
            // the cancel package in RlHwPrintJob.CancelJob.
            result.AddCommand("@PJL ENTER LANGUAGE=RESET\n");

            return result;
        }
    }
}
