/*
 * Replaces spot colors that were not found in the database with process CMYK values while walking
 * a job tree. Start hands the element to VisitChildPattern, and each Visit method recurses through
 * IterateChilds, which stops at the first failed child. Only VisitImage changes anything: it
 * collects the image's spot channels flagged as not found in db and rewrites each one into four
 * process ColorVal entries. The values come from an app setting in the config file named after the
 * calling assembly, with 0/25/0/0 as the fallback. Exceptions while reading or rewriting are
 * logged and swallowed, so traversal goes on.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using QUARORIO.BasicTools;
using BasicTools.Logging;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Globals;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.CPTypes.ColorDefinition;
using QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.CacheStructure.Controllers
{
    using Frame = QUARORIO.Caching.JobElements.Frame;
    using Job = QUARORIO.Caching.JobElements.Job;
    using Strip = QUARORIO.Caching.JobElements.Strip;
    ///<summary>
    ///This class is part of the back migration mechanism. It detects the spot colors that couldn't be found in db
    ///and exchange these spot colors to an internal defined color with the following values (Cyan: 0; Magenta: 25; Yellow: 0; Black: 0).
    ///</summary>
    class WorkflowJobSpotColorExchangeForImpositionProoferVisitor : IVisitorLauncher<IJobElement>, IVisitor
    {
        /// <summary>
        /// Format text logged when the setting does not hold four values; {0} is filled with the
        /// setting key.
        /// </summary>
        private const string APP_CONFIG_REQUIRED_SPOT_COLOR_VALUES_ARE_MISSING_USING_INTERNAL_VALUES =
            "Unable to detect CMYK values in in App.config for: {0}. Internal defaults(0,25,0,0) will be used";

        public WorkflowJobSpotColorExchangeForImpositionProoferVisitor()
        {
        }

        #region IVisitorLauncher<IJobElement> Member

        /// <summary>
        /// Explicit interface member, so it is reachable only through an
        /// IVisitorLauncher&lt;IJobElement&gt; reference. A null element is treated as nothing to
        /// do and reported as success.
        /// </summary>
        QUARORIO.CPTypes.QuarorioResult.IQuarorioResult IVisitorLauncher<IJobElement>.Start(IJobElement jobElement)
        {
            Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level ==
                System.Diagnostics.TraceLevel.Info, this.ToString() + ".Start()");
            if (jobElement == null)
            {
                return QuarorioResultFactory.GetSuccess();
            }

            return VisitChildPattern.VisitChild(this, jobElement);
        }

        /// <summary>
        /// Only spot-typed definitions with FoundInDB false are picked up. Process channels and
        /// spots found in the database are left alone.
        /// </summary>
        private IList<IChannel> GetListOfNotFoundSpotColors(ImageDef image)
        {
            IList<IChannel> result = new List<IChannel>();
            foreach (IChannel cur in image.Channels)
            {
                IColorDefinitionAdmin colorDefinition = cur.ColorDefinition;
                if (colorDefinition.ColorType == QUARORIO.CPTypes.ColorDefinition.ColorDefinition.colorType.Spot &&
                    colorDefinition.FoundInDB == false)
                {
                    result.Add(cur);
                }
            }
            return result;
        }

        /// <summary>
        /// The dictionary must hold all four CMYK keys or the indexer throws.
        /// ReadSpotColorValuesFromConfigFile always adds all four. The whole ColorVal list is
        /// replaced and the type switched to process, so the channel no longer matches
        /// GetListOfNotFoundSpotColors.
        /// </summary>
        private void SetSpotColorValueFromConfig(IChannel channelToChange,
                                        IDictionary<BasicTypes.Types.ChannelType,
                                            double> colorValuesFromConfig)
        {
            IList<ColorVal> colorVal = new List<ColorVal>();
            colorVal.Add(new ColorVal(BasicTypes.Types.ChannelType.eCyan, colorValuesFromConfig[BasicTypes.Types.ChannelType.eCyan]));
            colorVal.Add(new ColorVal(BasicTypes.Types.ChannelType.eMagenta, colorValuesFromConfig[BasicTypes.Types.ChannelType.eMagenta]));
            colorVal.Add(new ColorVal(BasicTypes.Types.ChannelType.eYellow, colorValuesFromConfig[BasicTypes.Types.ChannelType.eYellow]));
            colorVal.Add(new ColorVal(BasicTypes.Types.ChannelType.eBlack, colorValuesFromConfig[BasicTypes.Types.ChannelType.eBlack]));
            channelToChange.ColorDefinition.ColorVal = colorVal;
            channelToChange.ColorDefinition.ColorType = QUARORIO.CPTypes.ColorDefinition.ColorDefinition.colorType.process;
        }

        /// <summary>
        /// Starts from 0/25/0/0 and overrides them only when the setting splits into exactly four
        /// parts. The result always contains the four CMYK keys.
        /// </summary>
        private IDictionary<ChannelType, double> ReadSpotColorValuesFromConfigFile()
        {
            IDictionary<BasicTypes.Types.ChannelType, double> result = new Dictionary<BasicTypes.Types.ChannelType, double>();
            // get assembly name to open you assembly configuration which include spot color values
            double cyanValue = 0;
            double magentaValue = 25;
            double yellowValue = 0;
            double keyValue = 0;
            string defaultCMYKWithSemicolonSeparator = string.Empty;
            // The config file is looked up by assembly name plus ".dll" in the suite's root bin
            // folder, not in the running executable's folder.
            string strongNameAssembly = Assembly.GetCallingAssembly().GetName().Name + ".dll";

            Configuration objConfig = ConfigurationManager.OpenExeConfiguration(
             Path.Combine(SoftwareSuiteEnvironment.GetRootBinPathForSuite(), strongNameAssembly));

            // A missing key leaves the string empty. Splitting it gives one part, which takes the
            // logging branch and keeps the defaults.
            if (objConfig.AppSettings.Settings[@"DefaultValuesForNotFoundSpotColorsForImpositionProoferWF_CMYK"] != null)
            {
                defaultCMYKWithSemicolonSeparator =
                objConfig.AppSettings.Settings[@"DefaultValuesForNotFoundSpotColorsForImpositionProoferWF_CMYK"].Value;
            }

            // For example, "0;30;10;5" gives C 0, M 30, Y 10, K 5, while "0;30;10" has three parts
            // and keeps 0/25/0/0.
            string[] configValues = defaultCMYKWithSemicolonSeparator.Split(';');
            if (configValues.Length == 4)
            {
                // double.TryParse sets the value to 0 when a part cannot be parsed. So "0;x;0;0"
                // yields magenta 0, not the default 25.
                double.TryParse(configValues[0], out cyanValue);
                double.TryParse(configValues[1], out magentaValue);
                double.TryParse(configValues[2], out yellowValue);
                double.TryParse(configValues[3], out keyValue);
            }
            else
            {
                Logging.LogMessage(String.Format(
                    APP_CONFIG_REQUIRED_SPOT_COLOR_VALUES_ARE_MISSING_USING_INTERNAL_VALUES,
                    "DefaultValuesForNotFoundSpotColorsForImpositionProoferWF_CMYK"));
            }

            result.Add(BasicTypes.Types.ChannelType.eCyan, cyanValue);
            result.Add(BasicTypes.Types.ChannelType.eMagenta, magentaValue);
            result.Add(BasicTypes.Types.ChannelType.eYellow, yellowValue);
            result.Add(BasicTypes.Types.ChannelType.eBlack, keyValue);
            return result;
        }
        
        /// <summary>
        /// Detects the spot colors that couldn't be found in db and exchange these spot colors to an internal defined color 
        /// with the following values (Cyan: 0 ;  Magenta: 25;  Yellow: 0;  Black:0).
        /// </summary>
        /// <param name="spotColorsToChange"></param>
        private void ExchangeColorsToDefaults(IList<IChannel> spotColorsToChange)
        {
            // The config is read once for all channels. If reading throws, no channel is changed;
            // if a rewrite throws midway, earlier channels keep their new values and the rest stay
            // as spots.
            try
            {
                IDictionary<BasicTypes.Types.ChannelType, double> colorValuesFromConfig = ReadSpotColorValuesFromConfigFile();
                foreach (IChannel spotChannel in spotColorsToChange)
                {
                    SetSpotColorValueFromConfig(spotChannel, colorValuesFromConfig);
                }
            }
            catch (Exception ex)
            {
                Logging.LogMessage(ex.Message);
            }
        }

        private void ProcessSpotColorExchangeForImage(ImageDef image)
        {
            // The config file is opened only when the image has at least one channel to change.
            IList<IChannel> spotColorsToChange = GetListOfNotFoundSpotColors(image);
            if (spotColorsToChange.Count > 0)
            {
                ExchangeColorsToDefaults(spotColorsToChange);
            }
        }

        //Inspired by the WhiteColorDefinitionToSpotDefinitionConverterVisitor class ;-)
        private IQuarorioResult IterateChilds(IJobElement jobElement)
        {
            // Elements that do not implement IChilds are leaves and simply succeed.
            if (jobElement is IChilds)
            {
                foreach (IJobElement curChild in ((IChilds)jobElement).ReadOnlyChildsList)
                {
                    IQuarorioResult result = VisitChildPattern.VisitChild(this, curChild);
                    // The first failing child result is passed up, and the remaining siblings are
                    // not visited.
                    if (!result.Succeeded)
                    {
                        return result;
                    }
                }
            }
            return QuarorioResultFactory.GetSuccess();
        }

        QUARORIO.CPTypes.QuarorioResult.IQuarorioResult IVisitor.VisitJobRoot(JobRoot jobRoot)
        {
            return IterateChilds(jobRoot);
        }

        QUARORIO.CPTypes.QuarorioResult.IQuarorioResult IVisitor.VisitJob(Job job)
        {
            return IterateChilds(job);
        }

        QUARORIO.CPTypes.QuarorioResult.IQuarorioResult IVisitor.VisitFrame(Frame frame)
        {
            return IterateChilds(frame);
        }

        QUARORIO.CPTypes.QuarorioResult.IQuarorioResult IVisitor.VisitImage(ImageDef image)
        {
            // The image's own channels are exchanged before its children are visited.
            this.ProcessSpotColorExchangeForImage(image);
            return IterateChilds(image);
        }

        QUARORIO.CPTypes.QuarorioResult.IQuarorioResult IVisitor.VisitStrip(Strip strip)
        {
            return IterateChilds(strip);
        }

        QUARORIO.CPTypes.QuarorioResult.IQuarorioResult IVisitor.VisitJobStrip(JobStrip jobStrip)
        {
            return IterateChilds(jobStrip);
        }

        QUARORIO.CPTypes.QuarorioResult.IQuarorioResult IVisitor.VisitLabel(Label label)
        {
            return IterateChilds(label);
        }

        #endregion
    }
}
