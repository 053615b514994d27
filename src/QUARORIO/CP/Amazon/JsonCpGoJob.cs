using QUARORIO.CP.Amazon.Interfaces;
using QUARORIO.CP.Amazon.Tools;
using QUARORIO.CP.Validation;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.Helpers;
using QUARORIO.CPTypes.System;
using QUARORIO.Caching.Interfaces;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;

namespace QUARORIO.CP.Amazon
{
    /// <summary>
    /// Cp Go Job definition to expose Job in JSON format
    /// </summary>
    public class JsonCpGoJob : IJsonCpGoJob
    {
        private readonly IJobFactory _jobFactory;
        private readonly IJobTreeAccessor _jobTreeAccessor;
        private readonly IValidatorFactory<IJobElement> _validatorFactory;
        private IJob _job;
        private List<IFrame> _frames;
        private IDictionary<Guid, IList<string>> _framesWithProfileChannels;
        private IDictionary<Guid, IList<IValidatorResult<IJobElement>>> _validationResults;
        private string _jobXML;
        private IList<string> _framesXML;

        /// <summary>
        /// XML of requested Job
        /// </summary>
        public string JobXML => _jobXML = _jobXML ?? GetJobXML();


        /// <summary>
        /// Array of requested Job's frames. 
        /// </summary>
        public IList<string> FramesXML => _framesXML = _framesXML ?? GetFramesXML();


        /// <summary>
        /// Requested Job's profile checksum
        /// </summary>
        private uint ProfileChecksum { get; set; }

        /// <summary>
        /// Requested Job's profile type
        /// </summary>
        private string ProfileType { get; set; }


        /// <summary>
        /// ID, Array pairs for Job's frames with ProfileChannels linked
        /// </summary>
        public IDictionary<Guid, IList<string>> FramesWithProfileChannels => _framesWithProfileChannels = _framesWithProfileChannels ?? GetFramesWithProfileChannels();

        /// <summary>
        /// ID, Array pairs for Job's frames with validation results linked
        /// </summary>
        public IDictionary<Guid, IList<IValidatorResult<IJobElement>>> ValidationResults => _validationResults = _validationResults ?? GetValidationResults();

        /// <summary>
        /// Represents the Job retrieved by JobID
        /// </summary>
        public IJob Job => _job ?? (_job = GetJob());

        /// <summary>
        /// Represents all frames in a Job
        /// </summary>
        public List<IFrame> Frames => _frames ?? (_frames = GetFrames());

        public Guid JobID { get; }

        private string UserID { get; }


        public JsonCpGoJob(Guid jobID, string userID, IJobFactory jobFactory, IJobTreeAccessor jobTreeAccessor, IValidatorFactory<IJobElement> validatorFactory)
        {
            JobID = jobID;
            UserID = userID;
            _jobFactory = jobFactory;
            _jobTreeAccessor = jobTreeAccessor;
            _validatorFactory = validatorFactory;
        }


        /// <summary>
        /// Returns the requested Job
        /// </summary>
        /// <returns>Job</returns>
        private IJob GetJob()
        {
            // Fills the frame list as a side effect, so Job and Frames come from the same load.
            _jobFactory.GetJobAndFrames(JobID, out IJob job, out List<IFrame> frames);
            _frames = frames;
            return job;
        }

        /// <summary>
        /// Returns the JobXML
        /// </summary>
        /// <returns>Job XML</returns>
        private string GetJobXML()
        {
            _jobTreeAccessor.GetJobXml(Job, out string jobXml);
            return jobXml;
        }

        /// <summary>
        /// Returns the Job's frames
        /// </summary>
        /// <returns>List of Frames</returns>
        private List<IFrame> GetFrames()
        {
            // Frames always reload the job too, replacing any cached frame list with the one from
            // this load.
            GetJob();
            return _frames;
        }

        /// <summary>
        /// Returns the Frame XML's
        /// </summary>
        /// <returns>Array of Frame XML's</returns>
        private IList<string> GetFramesXML()
        {
            _jobTreeAccessor.GetFrameXmlsForJob(Job, out List<string> frames);
            return frames;
        }

        /// <summary>
        /// Returns the set of Validation results for each Frame in a Job
        /// </summary>
        /// <returns>Dictionary of ValidationResults which are linked to a Frame</returns>
        private IDictionary<Guid, IList<IValidatorResult<IJobElement>>> GetValidationResults()
        {
            IDictionary<Guid, IList<IValidatorResult<IJobElement>>> validationResults = new Dictionary<Guid, IList<IValidatorResult<IJobElement>>>();

            foreach (var frame in Frames)
            {
                // Color checks only; the validator is fetched again for every frame.
                IValidator<IJobElement> validator = _validatorFactory.GetValidator(Job, UpdateGroup.Color);
                IList<IValidatorResult<IJobElement>> validatorResults = new List<IValidatorResult<IJobElement>>();
                validator.Validate(frame, ref validatorResults);

                // Frames without findings are left out, so a missing key means no result.
                if (validatorResults.Count > 0)
                {
                    validationResults.Add(frame.ID, validatorResults);
                }
            }

            return validationResults;
        }

        private IDictionary<Guid, IList<string>> GetFramesWithProfileChannels()
        {
            IDictionary<Guid, IList<string>> framesWithProfileChannels = new Dictionary<Guid, IList<string>>();

            foreach (IFrame frame in Frames)
            {
                IColorProcessStandard colorProcessStandard = frame.TryToGetColorProcessStandard();

                if (colorProcessStandard != null)
                {
                    // Type and checksum are overwritten by each frame with a standard, so the last
                    // such frame decides the job-wide values.
                    ProfileType = ProofTypeFromEnum(colorProcessStandard.ProofType);
                    ProfileCOMInfo profileCOMinfo = ImageTool.ExtractProfileInfo(colorProcessStandard);
                    ProfileChecksum = profileCOMinfo.OutParams.GetChecksum();

                    _jobTreeAccessor.CreateProofProfileChannelCollection(profileCOMinfo.OutParams, out IList<IChannel> profileChannelCollection);

                    IList<string> channelNames = profileChannelCollection.Select(x => x.ChannelName).ToArray();
                    framesWithProfileChannels.Add(frame.ID, channelNames);
                }
            }

            return framesWithProfileChannels;
        }

        private string ProofTypeFromEnum(int proofType)
        {
            // 0 means dot proof; any other value means contone.
            return proofType == 0 ? CpGoJobXmlDocumentBuilder.DOT_PROOF : CpGoJobXmlDocumentBuilder.CONTONE_PROOF;
        }

        /// <summary>
        /// Method to JSON-ify Job
        /// </summary>
        /// <returns></returns>
        public string ToJson()
        {
            try
            {
                CpGoJobXmlDocumentBuilder xmlBuilder = CpGoJobXmlBuilderFactory.CreateXmlBuilder(JobXML, UserID, FramesXML,
                    ValidationResults, FramesWithProfileChannels, ProfileType, ProfileChecksum);

                xmlBuilder.WriteCpId()
                          .WriteImages();

                string jsonString = JsonConvert.SerializeXmlNode(xmlBuilder.FullJobXmlDocument);
                // Strips the placeholder strings along with a trailing comma, e.g. ["PH",] becomes
                // [] and keeps single items as arrays in the JSON.
                return Regex.Replace(jsonString, "\"" + CpGoJobXmlDocumentBuilder.ARRAY_PLACEHOLDER + "\",?", string.Empty);
            }
            catch (Exception ex)
            {
                // Any failure is traced and yields an empty string, not an exception.
                Trace.WriteLine(TraceLevel.Error, "Failed to build JSON from job: " + JobID);
                Trace.TraceError(ex.Message + ": " + ex.InnerException);
                return string.Empty;
            }
        }
    }
}
