/*
 * Checks a job's name against a set of characters. Each call adds one JobName-group validation
 * result to the caller's list. It then adds a JobNameError when the name contains any character
 * matched by the pattern below. The returned result is always success, so findings are carried
 * only in the result list. The nested error type sets a fixed group, a medium rank, priority 1 and
 * a localized message.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Diagnostics;
using QUARORIO.Caching.Globals;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.Validation;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Localized.Resources;
using ResourcesLocalized = QUARORIO.Localized.Resources.Properties.Resources;

namespace QUARORIO.CacheStructure.Validator
{
    class JobNameValidator : IValidator<IJobElement>
    {
        /// <summary>
        /// After C# escaping, the character class is &lt; &gt; : " / \ | ? *. For example, "Job:1"
        /// matches because of the colon, while "Job_1" does not.
        /// </summary>
        public const string FORBIDDEN_CHARACTERS_REGEX = "[<>:\"/\\\\|?*]+";

        public IQuarorioResult Validate(IJobElement jobElement, ref IList<IValidatorResult<IJobElement>> valResults)
        {
            IQuarorioResult quarorioResult = QuarorioResultFactory.GetSuccess();

            Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info, ToString() + "Validate()");

            // Added before the name check, so a valid name still leaves an entry with no errors.
            IValidatorResult<IJobElement> valRes = new ValidationResult<IJobElement>(jobElement, UpdateGroup.JobName);
            valResults.Add(valRes);

            IJob job = jobElement as IJob;
            // A new Regex is built on every call from the constant pattern.
            Regex forbidden_character_regex = new Regex(FORBIDDEN_CHARACTERS_REGEX);

            if(forbidden_character_regex.IsMatch(job.Name))
            {
                JobNameError<IJobElement> jne = new JobNameError<IJobElement>(jobElement);
                valRes.errors.Add(jne);
            }

            return quarorioResult;
        }

        public Validatorgroup Group
        {
            get { return Validatorgroup.JobPreCheck; }
        }

        /// <summary>
        /// Fills the error fields directly in the constructor: the JobName group, medium rank,
        /// priority 1, the element, and the localized forbidden-characters message.
        /// </summary>
        [Serializable]
        class JobNameError<T> : ErrorBase<T>
                where T : QUARORIO.Caching.Interfaces.IElement
        {
            public JobNameError(T item)
                : base(item)
            {
                _groupID = UpdateGroup.JobName;
                _msgRank = QUARORIO.UIErrorUpdater.MsgRank.medium;
                _priority = 1;
                _item = item;
                _description = ResourcesLocalized.ValidatorMessage_ManualJobManager_ForbiddenCharactersInJobName;
            }
        } // end of internal class JobNameError
    } // end of class JobNameValidator
} // end of namespace QUARORIO.CacheStructure.Validator
