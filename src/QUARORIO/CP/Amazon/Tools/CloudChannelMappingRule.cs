/*
 * Applies a channel mapping rule, received as a cloud action, to one frame of a stored job, and
 * offers static helpers that rewrite a channel's color definition. ExecuteChannelMapping runs a
 * fixed chain: read jobId, frameid and rule XML from the action parameters, load the job and its
 * frames, pick the frame, parse the rule, scan the frame's image channels with a mapping provider
 * built from the rule, and write the frame back. Each step throws on failure, so the first failure
 * skips every later step, including the save, and is returned as an error result. The Apply
 * helpers locate a channel by name, accepting a Multi ICC prefix.
 */
using BasicTools;
using BasicTools.Logging;
using QUARORIO.BasicTypes.Definitions;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.CacheStructure.Image.Channel;
using QUARORIO.CP.Amazon.Interfaces;
using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.ColorDefinition;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using QUARORIO.Db;
using System;
using System.Collections.Generic;
using System.Linq;

namespace QUARORIO.CP.Amazon.Tools
{

    public class CloudChannelMappingRule : TraceBase<AmazonBase>
    {
        /// <summary>
        /// Action parameter names; CHANNEL_INPUT_KEY must stay lower case because it is compared as
        /// written against lower-cased names.
        /// </summary>
        public const string ACTION_JOB_KEY_ID = "jobId";
        public const string ACTION_FRAME_KEY_ID = "frameid";
        public const string CHANNEL_INPUT_KEY = "channelmappingrule";

        /// <summary>JSON Parameters Example: {
        ///         "jobId": "5ee045a5-59b5-408c-8b42-2e9a56324409",
        ///         "frameid": "abc56079-66bb-4f8c-a445-a4c65b4302e3",
        ///         "channelmappingrule": "<Rule><input channelGuid=\"d5c35c19-c5c4-4fda-b15f-5fadb0224af3\" channelName=\"CMYK 1\" channelPrintOrder=\"1\" channelType=\"Cyan\" channelMin=\"0.000000\" channelMax=\"1.000000\" /><input channelGuid=\"01dac998-5417-4f32-8ab0-ebcc60e9062a\" channelName=\"CMYK 2\" channelPrintOrder=\"2\" channelType=\"Magenta\" channelMin=\"0.000000\" channelMax=\"1.000000\" /><input channelGuid=\"956f3ef3-b8b9-4a09-875c-1eeec15a7360\" channelName=\"CMYK 3\" channelPrintOrder=\"3\" channelType=\"Yellow\" channelMin=\"0.000000\" channelMax=\"1.000000\" /><input channelGuid=\"81429fd5-f8af-4934-94d6-98efafb0a0b7\" channelName=\"CMYK 4\" channelPrintOrder=\"4\" channelType=\"Black\" channelMin=\"0.000000\" channelMax=\"1.000000\" /><output type=\"DoNotPrint\" doNotPrint=\"Enable\"><match><curveMapping><curves><channel printOrder=\"1\" printOrderGuid=\"d5c35c19-c5c4-4fda-b15f-5fadb0224af3\"><points><point x=\"0.000000\" y=\"0.000000\" /><point x=\"1.000000\" y=\"1.000000\" /></points><follow>0</follow></channel><channel printOrder=\"0\" /><channel printOrder=\"0\" /><channel printOrder=\"4\" printOrderGuid=\"81429fd5-f8af-4934-94d6-98efafb0a0b7\"><points><point x=\"0.000000\" y=\"0.000000\" /><point x=\"0.010000\" y=\"0.000000\" /><point x=\"0.050000\" y=\"0.150000\" /><point x=\"0.200000\" y=\"0.400000\" /><point x=\"0.400000\" y=\"0.400000\" /><point x=\"1.000000\" y=\"0.200000\" /></points><follow>0</follow></channel></curves></curveMapping></match></output></Rule>"
        ///       }"
        /// </summary>
        public IQuarorioResult ExecuteChannelMapping(IJobTreeAccessor jobTreeAccessor, IAmazonAction amazonAction, IDBEntities dbEntities, IJobManager jobManager)
        {
            IQuarorioResult result = QuarorioResultFactory.GetSuccess();
            try
            {
                ReadInputActions(amazonAction, out Guid jobId, out Guid frameId, out string channelMappingRuleXml);

                GetJobFromXml(jobId, dbEntities, out IJob job, out List<IFrame> frames);

                GetSelectedFrame(frames, frameId, out IFrame selectedFrame);

                GetChannelMappingEntityFromXml(channelMappingRuleXml, out ChannelMappingRuleEntity channelMappingRule);

                DoColorChannelMapping(jobManager, channelMappingRule, selectedFrame, job);

                // Reached only when every prior step succeeded, so a failed mapping never
                // overwrites the stored frame.
                SaveModifiedFrame(dbEntities, selectedFrame, jobId);
                return result;
            }
            catch (Exception ex)
            {
                // Every thrown error, including a malformed GUID from Guid.Parse, ends here and
                // becomes an error result instead of propagating.
                Trace(TraceLevels.Error, $"Error executing color channel mapping: ${ex}");
                return QuarorioResultFactory.GetErrorFromException(ex);
            }
        }

        private static void ReadInputActions(IAmazonAction amazonAction, out Guid jobId, out Guid frameId, out string channelMappingRuleXml)
        {
            jobId = GetGuidForAction(amazonAction, ACTION_JOB_KEY_ID);
            frameId = GetGuidForAction(amazonAction, ACTION_FRAME_KEY_ID);
            channelMappingRuleXml = GetChannelMappingRuleEntity(amazonAction, CHANNEL_INPUT_KEY);
        }

        private static void GetJobFromXml(Guid jobId, IDBEntities dbEntities, out IJob job, out List<IFrame> frames)
        {
            // A failed lookup and a successful lookup returning null are both treated as a missing
            // job.
            if (!dbEntities.GetJob(jobId, out job).Succeeded || job == null)
            {
                throw new Exception($"Error getting job for id: {jobId}");
            }
            if (!dbEntities.Frames.ReadFrames(jobId, out frames))
            {
                throw new Exception($"Error getting frames for job id: {jobId}");
            }
        }

        private static void GetSelectedFrame(IList<IFrame> frames, Guid frameId, out IFrame foundFrame)
        {
            // A null frame list falls through to the same not-found error as an unknown frame ID.
            foundFrame = frames?.FirstOrDefault(f => f.ID.Equals(frameId));
            if (foundFrame == null)
            {
                throw new Exception($"Error getting frame with id: {frameId}");
            }
        }
        private static void GetChannelMappingEntityFromXml(string channelMappingRuleXml, out ChannelMappingRuleEntity channelMappingRule)
        {
            // Null XML is rejected before parsing; SetXml decides whether non-null text is valid.
            if (channelMappingRuleXml == null) throw new ArgumentException("Error channel mapping xml is invalid");
            channelMappingRule = new ChannelMappingRuleEntity();
            if (!channelMappingRule.SetXml(channelMappingRuleXml))
            {
                throw new Exception("Error creating channel mapping rule from XML");
            }
        }

        private static void DoColorChannelMapping(IJobManager jobManager, ChannelMappingRuleEntity channelMappingRule, IFrame selectedFrame, IJob job)
        {
            // Only the selected frame is scanned, wrapped in a one-element list.
            ChannelMappingProvider channelMappingProvider = new ChannelMappingProvider(channelMappingRule);
            var frames = new List<IFrame> { selectedFrame };
            if (!jobManager.ScanImageChannels(job, frames, channelMappingProvider).Succeeded)
            {
                throw new Exception();
            }
        }


        private static void SaveModifiedFrame(IDBEntities dbEntities, IFrame modifiedFrame, Guid jobId)
        {
            if (dbEntities == null || modifiedFrame == null)
            {
                throw new ArgumentException("Invalid input parameter saving frame into job");
            }
            if (!dbEntities.Frames.WriteFrame(modifiedFrame, jobId))
            {
                throw new Exception($"Error saving frame into job id {jobId}");
            }
        }

        private static string GetChannelMappingRuleEntity(IAmazonAction actionEvent, string channelMappingIdentifier)
        {
            // The parameter name is lower-cased but the identifier is not, so the identifier must
            // be passed in lower case; a missing parameter or a null value throws.
            return actionEvent.actionParams.FirstOrDefault(a => a.name.ToLower() == channelMappingIdentifier)?.value ?? throw new ArgumentException("Invalid channel mapping action event: " + channelMappingIdentifier);
        }

        private static Guid GetGuidForAction(IAmazonAction actionEvent, string id)
        {
            // Both names are lower-cased, so jobId matches jobid or JOBID; a missing parameter or
            // null value throws, and Guid.Parse throws on text that is not a GUID.
            string value = actionEvent.actionParams.FirstOrDefault(a => a.name.ToLower() == id.ToLower())?.value ??
                                  throw new ArgumentException("Invalid input parameter from amazon action: " + id);
            return Guid.Parse(value);
        }

        public static bool ApplyDefineRuleCMYK(ImageDef imageDef, string inputChannelName, CMYK replaceWithCmyk)
        {
            // Returns false without changes when no channel matches or the match lacks a color
            // definition.
            IColorDefinitionAdmin colorDefinition = FindChannel(imageDef, inputChannelName)?.ColorDefinition;
            if (colorDefinition == null) return false;

            // The existing definition object is edited in place, so every holder of it sees the
            // custom CMYK color.
            colorDefinition.ColorName = "Custom";
            colorDefinition.ColorType = ColorDefinition.colorType.REGULAR;
            colorDefinition.ChannelColor = BasicTypes.Types.ChannelType.UNKNOWN;
            // Exactly four values, one per process ink, taken from the c, m, y and k fields.
            colorDefinition.ColorVal = new List<ColorVal>
            {              
                new ColorVal(BasicTypes.Types.ChannelType.CYAN, replaceWithCmyk.c),
                new ColorVal(BasicTypes.Types.ChannelType.MAGENTA, replaceWithCmyk.m),
                new ColorVal(BasicTypes.Types.ChannelType.YELLOW, replaceWithCmyk.y),
                new ColorVal(BasicTypes.Types.ChannelType.BLACK, replaceWithCmyk.k),
            };
            return true;
        }

        public static bool ApplyDefineRuleLab(ImageDef imageDef, string inputChannelName, Lab replaceWithLab)
        {
            IColorDefinitionAdmin colorDefinition = FindChannel(imageDef, inputChannelName)?.ColorDefinition;
            if (colorDefinition == null) return false;
            colorDefinition.ColorName = "Custom";
            // Unlike the CMYK rule, Lab replacements are marked as spot colors.
            colorDefinition.ColorType = ColorDefinition.colorType.SPOT;
            colorDefinition.ChannelColor = BasicTypes.Types.ChannelType.UNKNOWN;
            colorDefinition.ColorVal = new List<ColorVal>
            {
                new ColorVal(BasicTypes.Types.ChannelType.BrightnessSpot,  replaceWithLab.L),
                new ColorVal(BasicTypes.Types.ChannelType.SpotA, replaceWithLab.a),
                new ColorVal(BasicTypes.Types.ChannelType.SpotB, replaceWithLab.b)
            };
            // TargetLab gets its own Lab built from the three components.
            colorDefinition.TargetLab = new Lab(replaceWithLab.L, replaceWithLab.a, replaceWithLab.b);
            return true;
        }

        public static bool ApplyRuleDoNotPrint(ImageDef imageDef, string inputChannelName, bool enableChannel)
        {
            IChannel channel = FindChannel(imageDef, inputChannelName);
            if (channel?.ColorDefinition == null) return false;
            // Enabled is set to the flag as given: true enables the channel, false disables it.
            channel.Enabled = enableChannel;
            return true;
        }

        public static bool ApplyReplaceRule(ImageDef imageDef, string inputChannelName, string replaceWithColorName)
        {
            // Unlike the other Apply helpers, a null image is rejected here instead of reaching
            // FindChannel.
            if (imageDef == null) return false;
            IChannel channelFound = FindChannel(imageDef, inputChannelName);
            IColorDefinitionAdmin oldDefinition = channelFound?.ColorDefinition;
            if (oldDefinition == null) return false;
            // A fresh definition keeps only the old print order and takes the new name; the
            // channel's reference is then swapped, leaving the old definition object untouched.
            var newColorDefinition = new ColorDefinition(
                BasicTypes.Types.ChannelType.UNKNOWN,
                 oldDefinition.PrintOrder
             )
            {
                ColorName = replaceWithColorName
            };
            channelFound.ColorDefinition = newColorDefinition;
            return true;
        }
        public static IChannel FindChannel(IImage imageDef, string inputChannelName)
        {
            List<string> possibleChannelNames = GetPossibleChannelNames(inputChannelName);
            // Candidates are tried in order, so for input Cyan a channel named Multi ICC: Cyan
            // wins over one named Cyan when both exist; name comparison is exact and
            // case-sensitive.
            var colorChannelNameFound = possibleChannelNames.FirstOrDefault(c => imageDef.Channels.Any(ch => ch.ChannelName == c));

            // If no candidate matched, the name is null, no channel equals it, and null is
            // returned.
            IChannel channelFound = imageDef.Channels.FirstOrDefault(c => c.ChannelName.Equals(colorChannelNameFound));
            // A matching channel without a color definition counts as not found.
            if (channelFound?.ColorDefinition == null) return null;
            return channelFound;
        }

        private static List<string> GetPossibleChannelNames(string inputChannelName)
        {
            return new List<string>
                {
                    $"Multi ICC: {inputChannelName}",
                    $"{inputChannelName}"
                };
        }
    }
}
