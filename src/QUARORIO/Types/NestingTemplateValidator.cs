/*
 * Checks a nesting template's name and strategy and records each problem as a
 * NestingTemplateError. Validate adds two result objects to the caller's list, one for the name
 * group and one for the strategy group, and then fills them. The name must be non-empty, unique
 * among the system's nesting templates that have a different ID, and free of forbidden path
 * characters. The strategy is dispatched by its interface type to a helper that appends errors to
 * the strategy result. The returned result only reports whether validation ran; the problems found
 * travel in the list.
 */
using System;
using System.Diagnostics;
using QUARORIO.CP.Validation;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using System.Collections.Generic;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.CacheStructure.Validator;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Caching.JobElements;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Workflow;
using QUARORIO.Workflow.Validator;
using QUARORIO.Types;
using QUARORIO.Nesting;
using System.Text.RegularExpressions;

namespace QUARORIO.Types
{
    [System.Runtime.InteropServices.ComVisible(false)]
    internal class NestingTemplateValidator : IValidator<IWorkflowElement>
    {
        #region Constants

        ///
        /// A substring translated which is part of an error description.
        ///
        /// The error described indicates, that clustering is not supported yet according to the parameters of the
        /// clustering nesting template.
        ///
        private const string CLUSTERING_NOT_SUPPORTED_STR = "Clustering is not yet supported.";

        ///
        /// A substring translated which is part of an error description.
        ///
        /// The error described indicates, that automatic rotation is not supported yet, according to the parameters
        /// of the auto nesting template.
        private const string AUTO_ROTATION_NOT_SUPPORTED_STR = "Automatic rotation is not supported yet.";

        ///
        /// Forbidden characters in nesting template name
        ///
        private const string FORBIDDEN_CHARACTERS_REGEX = "[<>:\"/\\\\|?*]+";

        #endregion

        /// <summary>
        /// This field supplies SystemPools.NestingTemplatePool for the duplicate-name check, and
        /// only Validate reads it.
        /// </summary>
        private ICPSystem _cpSystem;

        #region Implementation for interface IValidator<IWorkflowElement>

        ///
        /// Constructor
        ///
        internal NestingTemplateValidator(ICPSystem cpSystem)
        {
            // A null system is traced but not rejected and the field is still assigned, so the
            // constructor itself never throws.
            if (cpSystem is null)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", GetType().ToString(), "NestingTemplateValidator", "Variable cpSystem is null."));
            }
            _cpSystem = cpSystem;
        }

        ///
        /// Returns always the Validatorgroup.NestingTemplate.
        ///
        public Validatorgroup Group
        {
            // This value is constant and does not depend on the constructor argument or on any
            // element.
            get { return Validatorgroup.NestingTemplate; }
        }

        ///
        /// Validate the nesting template
        ///

        public IQuarorioResult Validate(IWorkflowElement wfElement, ref IList<IValidatorResult<IWorkflowElement>> valResults)
        {
            // Any exception from the checks below, including ones from the pool or strategy
            // properties, is returned as an error result instead of propagating. Results already
            // added to valResults stay in the list.
            try
            {
                // A missing list or a non-template element returns an ArgumentNullException-based
                // error before anything is added to valResults, so the caller gets no partial
                // results in that case.
                if (wfElement is null || !(wfElement is INestingTemplate) || valResults is null)
                    return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException());

                // Validate the nestingTemplate name
                IValidatorResult<IWorkflowElement> valResNestName;
                valResNestName = new ValidationResult<IWorkflowElement>(wfElement, UpdateGroup.WF_NESTING_TEMPLATE_NAME);
                // The result is added before it is filled. Errors appended later through
                // valResNestName appear in the caller's list because both refer to the same
                // object.
                valResults.Add(valResNestName);

                INestingTemplate nestingTemplate = wfElement as INestingTemplate;

                // A null or empty name yields only the missing-name error, and the uniqueness and
                // character checks are skipped.
                if (String.IsNullOrEmpty(nestingTemplate.Name))
                {
                    NestingTemplateError<IWorkflowElement> nte = new NestingTemplateError<IWorkflowElement>(nestingTemplate);
                    nte.Description = QUARORIO.Localized.Resources.Properties.Resources.ErrMsg_NoNestingTemplateName;
                    valResNestName.errors.Add(nte);
                }
                else
                {
                    // Check whether a nesting template with the same name already exists.
                    NestingTemplateError<IWorkflowElement> nteSameName = new NestingTemplateError<IWorkflowElement>(nestingTemplate);
                    // The pool returns every template, which can include this one; the ID
                    // comparison below excludes it.
                    INestingTemplate[] otherNestingTemplates = _cpSystem.SystemPools.NestingTemplatePool.GetAllNestingTemplates();
                    for (int i = 0; i < otherNestingTemplates.Length; i++)
                    {
                        // Names are compared with string ==, so the match is ordinal and
                        // case-sensitive. "Roll" and "roll" do not clash, while another template
                        // with a different ID and the name "Roll" triggers the error.
                        if (otherNestingTemplates[i].Name == nestingTemplate.Name && otherNestingTemplates[i].ID != nestingTemplate.ID)
                        {
                            nteSameName.Description = QUARORIO.Localized.Resources.Properties.Resources.ErrMsg_NoUniqueName;
                            valResNestName.errors.Add(nteSameName);
                            // The loop stops at the first clash, so at most one unique-name error
                            // is recorded however many duplicates exist.
                            break;
                        }
                    }

                    // Check for forbidden characters
                    Regex regex = new Regex(FORBIDDEN_CHARACTERS_REGEX);
                    // The pattern is a class of < > : " / \ | ? *, so names such as "A:B" or "x?"
                    // match. A name gets one error however many forbidden characters it holds.
                    if (regex.IsMatch(nestingTemplate.Name.Trim()))
                    {
                        NestingTemplateError<IWorkflowElement> nteForbChars = new NestingTemplateError<IWorkflowElement>(nestingTemplate);
                        nteForbChars.Description = QUARORIO.Localized.Resources.Properties.Resources.NestingTemplateValidator_ForbiddenCharactersInName;
                        valResNestName.errors.Add(nteForbChars);
                    }
                }

                // Validate the nestingTemplate strategy
                IValidatorResult<IWorkflowElement> valResStrategy;
                valResStrategy = new ValidationResult<IWorkflowElement>(wfElement, UpdateGroup.WF_NESTING_TEMPLATE_STRATEGY);
                // The strategy result is added even if no helper reports anything, so a run that
                // passes the input check and throws nothing leaves exactly two new results.
                valResults.Add(valResStrategy);

                // Only the first matching interface is handled. A strategy that implements none of
                // the three leaves the strategy result without errors.
                if (nestingTemplate.Strategy is INestingStrategyAuto)
                {
                    ValidateNestingStrategyAuto(nestingTemplate, ref valResStrategy);
                }
                else if (nestingTemplate.Strategy is INestingStrategyOneImage)
                {
                    ValidateNestingStrategyOneImage(nestingTemplate, ref valResStrategy);
                }
                else if (nestingTemplate.Strategy is INestingStrategyClustering)
                {
                    ValidateNestingStrategyClustering(nestingTemplate, ref valResStrategy);
                }

                // Success means the checks ran, not that the template is valid; callers must
                // inspect the errors in valResults.
                return QuarorioResultFactory.GetSuccess();
            }
            catch (Exception ex)
            {
                return QuarorioResultFactory.GetErrorFromException(ex);
            }
        }


        ///
        /// Validated the nesting template strategy base on the clustering class.
        ///
        private void ValidateNestingStrategyClustering(INestingTemplate nestingTemplate, ref IValidatorResult<IWorkflowElement> valResStrategy)
        {
            // Priority 1 replaces the constructor default of 10 for the missing-finishing-rules
            // error.
            NestingTemplateError<IWorkflowElement> nte = new NestingTemplateError<IWorkflowElement>(nestingTemplate);
            nte.Priority = 1;
            
            INestingStrategyClustering cluster = nestingTemplate.Strategy as INestingStrategyClustering;
            // At least one finishing rule (maximum image age, number of images or number of filled
            // rows) must be enabled; with all three off the error is added.
            if (!(cluster.MaxImageAgeEnabled || cluster.NumberOfImagesEnabled || cluster.NumberOfFilledRowsEnabled))
            {
                nte.Description = QUARORIO.Localized.Resources.Properties.Resources.ErrMsg_ClusterNestingNoFinishingRules;
                valResStrategy.errors.Add(nte);
            }
            
            // This error is added unconditionally with priority 20, so a clustering template
            // always carries at least one strategy error, even when its finishing rules are valid.
            NestingTemplateError<IWorkflowElement> nteCluster = new NestingTemplateError<IWorkflowElement>(nestingTemplate);
            nteCluster.Priority = 20;
            nteCluster.Description = CLUSTERING_NOT_SUPPORTED_STR;
            valResStrategy.errors.Add(nteCluster);
        }


        ///
        /// Validated the nesting template strategy base on the OneImage class.
        ///
        private void ValidateNestingStrategyOneImage(INestingTemplate nestingTemplate, ref IValidatorResult<IWorkflowElement> valResStrategy)
        {
            NestingTemplateError<IWorkflowElement> nte = new NestingTemplateError<IWorkflowElement>(nestingTemplate);
            nte.Priority = 1;
            var oneImageStrategy = nestingTemplate.Strategy as INestingStrategyOneImage;
        }


        ///
        /// Validated the nesting template strategy base on the Auto strategy.
        ///
        private void ValidateNestingStrategyAuto(INestingTemplate nestingTemplate, ref IValidatorResult<IWorkflowElement> valResStrategy)
        {
            // This follows the clustering pattern: a priority-1 error that is only added when its
            // condition fails.
            NestingTemplateError<IWorkflowElement> nte = new NestingTemplateError<IWorkflowElement>(nestingTemplate);
            nte.Priority = 1;

            var autoStrategy = nestingTemplate.Strategy as INestingStrategyAuto;
            // The auto strategy needs max image age, roll settings or sheet settings enabled; if
            // none is, exactly one error is added.
            if (!(autoStrategy.MaxImageAgeEnabled || autoStrategy.RollSettingsEnabled || autoStrategy.SheetSettingsEnable))
            {
                nte.Description = QUARORIO.Localized.Resources.Properties.Resources.ErrMsg_AutoNestingNoFinishingRules;
                valResStrategy.errors.Add(nte);
            }
        }

        #endregion
    }
}
