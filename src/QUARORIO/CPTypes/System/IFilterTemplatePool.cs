using System.Collections.Generic;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Types;


namespace QUARORIO.CPTypes.System
{
    /// <summary>
    /// Defines interface for operations with FilterTemplate items
    /// </summary>
    public interface IFilterTemplatePool
    {
        /// <summary>
        /// Creates a new FilterTemplate object from specified <paramref name="initXML"/>.
        /// The object is not cached automatically - use method <see cref="UpdateFilterTemplatePool(IFilterTemplate)"/>
        /// to update the pool manualy.
        /// </summary>
        /// <param name="initXML">Xml represnetation</param>
        /// <returns>Success result or Error result</returns>
        IQuarorioResult CreateFilterTemplate(string initXML, out IFilterTemplate filter);

        /// <summary>
        /// Adds an FilterTemplate to the pool
        /// </summary>
        /// <remarks>This method should always be called after any property value of <see cref="QUARORIO.Types.IFilterTemplate"/> is changed</remarks>
        IQuarorioResult UpdateFilterTemplatePool(IFilterTemplate filterTemplate);
        
        /// <summary>
        /// Removes an FilterTemplate from the pool
        /// </summary>
        /// <param name="filterTemplateName">Unique identifier of the FilterTemplate.</param>
        IQuarorioResult RemoveFilterTemplate(string filterTemplateName);

        /// <summary>
        /// Removes all FilterTemplates from the pool
        /// </summary>
        IQuarorioResult RemoveAllFilterTemplates();

        /// <summary>
        /// Gets a FilterTemplate by its name
        /// </summary>
        /// <param name="filterTemplateName">identifier of the FilterTemplate</param>
        /// <returns>The desired object or null</returns>
        IFilterTemplate GetFilterTemplate(string filterTemplateName);

        /// <summary>
        /// Gets a list of all FilterTemplates
        /// </summary>
        /// <returns>List of FilterTemplates</returns>
        IFilterTemplate[] GetAllFilterTemplates();

        /// <summary>
        /// Checks if a FilterTemplate name is already in use
        /// </summary>
        /// <param name="filterTemplateName">the name to check</param>
        /// <returns>true if name is in use</returns>
        bool IsFilterTemplateNameInUse(string filterTemplateName);

        /// <summary>
        /// Gets a dictionary of all FilterTemplates.
        /// </summary>
        /// <returns>dictionary of ID and name of all FilterTemplates</returns>
        Dictionary<string, string> GetFilterTemplateList();
    }
}
