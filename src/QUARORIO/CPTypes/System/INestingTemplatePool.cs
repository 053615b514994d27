using System;
using System.Collections.Generic;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Nesting;

namespace QUARORIO.CPTypes.System
{
    /// <summary>
    /// Defines interface for operations with NestingTemplate items
    /// </summary>
    public interface INestingTemplatePool
    {
        /// <summary>
        /// Adds an NestingTemplate to the pool
        /// </summary>
        /// <remarks>This method should always be called after any property value of <see cref="QUARORIO.Nesting.INestingTemplate"/> is changed</remarks>
        IQuarorioResult UpdateNestingTemplatePool(INestingTemplate nestingTemplate);

        /// <summary>
        /// Removes an NestingTemplate from the pool
        /// </summary>
        /// <param name="nestingTemplateID">Unique identifier of the NestingTemplate.</param>
        IQuarorioResult RemoveNestingTemplate(Guid nestingTemplateID);

        /// <summary>
        /// Gets a NestingTemplate by its ID
        /// </summary>
        /// <param name="nestingTemplateID">identifier of the NestingTemplate</param>
        /// <returns>The desired object or null</returns>
        INestingTemplate GetNestingTemplate(Guid nestingTemplateID);

        /// <summary>
        /// Gets a NestingTemplate by its Name
        /// </summary>
        /// <param name="nestingTemplateName">Name of the Nestingtemplate to retrieve</param>
        /// <returns>The desired object or null</returns>
        INestingTemplate GetNestingTemplate(string nestingTemplateName);

        /// <summary>
        /// Gets a list of all NestingTemplates
        /// </summary>
        /// <returns>List of NestingTemplates</returns>
        INestingTemplate[] GetAllNestingTemplates();

        /// <summary>
        /// Visible subset of GetAllNestingTemplates. It returns an IList, whereas the full set
        /// comes as an array.
        /// </summary>
        IList<INestingTemplate> GetAllVisibleNestingTemplates();

        /// <summary>
        /// Checks if a NestingTemplate name is already in use
        /// </summary>
        /// <param name="nestingTemplateName">the name to check</param>
        /// <returns>true if name is in use</returns>
        bool IsNestingTemplateNameInUse(string nestingTemplateName);

        /// <summary>
        /// Gets a dictionary of all NestingTemplates.
        /// </summary>
        /// <returns>dictionary of ID and name of all NestingTemplates</returns>
        Dictionary<Guid, string> GetNestingTemplateList();

        /// <summary>
        /// Id-to-name map limited to visible templates; it is the counterpart of
        /// GetNestingTemplateList.
        /// </summary>
        Dictionary<Guid, string> GetVisibleNestingTemplateList();

        /// <summary>
        /// Name lookup by id that does not require fetching the whole template.
        /// </summary>
        string GetNestingTemplateName(Guid nestingTemplateID);

        /// <summary>
        /// Creates an empty nesting template. This nesting template will neither be added to the caches nor to the JobServerDatabase.
        /// </summary>
        INestingTemplate CreateEmptyNestingTemplate();
    }
}
