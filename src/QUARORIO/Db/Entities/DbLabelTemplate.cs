/*
 * Reads, adds, updates and removes label templates, converting between the XML that
 * LabelsTemplateAccess exchanges and LabelTemplateEntity objects. Every method wraps its work in a
 * lambda passed to TransactionRepeater.Run together with an ExceptionBehaviour value: null for
 * readers, false for writers. Readers open a read-only access and parse the returned XML with the
 * path translator built in the constructor. Writers open a transaction and commit it only after
 * the access call reports success.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.Label;
using QUARORIO.Db.Utilities;
using QUARORIO.Util.Interfaces;

namespace QUARORIO.Db.Entities
{
    /// <summary>
    /// summary description for DbLabelTemplate
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class DbLabelTemplate : DbEntity<LabelTemplateEntity>, IDbLabelTemplate
    {
        /// <summary>
        /// Created from the factory at construction and passed to every SetXml call that turns
        /// template XML into an entity.
        /// </summary>
        private readonly IPathTranslate _pathTranslator;

        public DbLabelTemplate(DbAccessFactory factory) : base(factory)
        {
            _pathTranslator = UtilityFactory.GetPathTranslator(factory);
        }

        #region --- IDbLabelTemplate implementations ---

        /// <summary>
        /// Returns an empty list when the access reports failure or yields no XML. userDefinedOnly
        /// is passed straight to LabelsTemplateAccess.
        /// </summary>
        public List<LabelTemplateEntity> GetLabelTemplates(bool userDefinedOnly)
        {
            return TransactionRepeater.Run((TransactionRepeater.ExceptionBehaviour<List<LabelTemplateEntity>>)(List<LabelTemplateEntity>)null,
                () =>
                {
                    // The read-only access lives only inside the lambda, and both the query and
                    // the XML parse happen within it.
                    using (var work = Factory.BeginReadOnlyAccess())
                    {
                        var templates = new List<LabelTemplateEntity>();

                        string xmlLabelTemplates;
                        if (LabelsTemplateAccess.GetLabelTemplates(work, userDefinedOnly, out xmlLabelTemplates) &&
                            !String.IsNullOrEmpty(xmlLabelTemplates))
                        {
                            var xmlDoc = new XmlDocument();
                            // LoadXml throws on malformed XML, and that exception leaves the
                            // lambda for TransactionRepeater.Run to handle.
                            xmlDoc.LoadXml(xmlLabelTemplates);
                            var nodes = xmlDoc.SelectNodes("LabelTemplates/LabelTemplate");
                            foreach (XmlNode node in nodes)
                            {
                                var newLabelTemplate = new LabelTemplateEntity();
                                // Each LabelTemplates/LabelTemplate node is parsed on its own, so
                                // a node whose SetXml returns false is dropped instead of failing
                                // the whole list.
                                if (newLabelTemplate.SetXml(node.OuterXml, _pathTranslator))
                                {
                                    templates.Add(newLabelTemplate);
                                }
                            }
                        }
                        return templates;
                    }
                });
        }

        /// <summary>
        /// Same parsing as GetLabelTemplates, with the category passed to LabelsTemplateAccess
        /// instead of the user-defined flag.
        /// </summary>
        public List<LabelTemplateEntity> GetLabelTemplatesByCategory(LabelCategoryType categoryType)
        {
            return TransactionRepeater.Run((TransactionRepeater.ExceptionBehaviour<List<LabelTemplateEntity>>)(List<LabelTemplateEntity>)null,
                () =>
                {
                    using (var work = Factory.BeginReadOnlyAccess())
                    {
                        var templates = new List<LabelTemplateEntity>();

                        string xmlLabelTemplates;
                        if (LabelsTemplateAccess.GetLabelTemplatesByCategory(work, categoryType, out xmlLabelTemplates) &&
                            !String.IsNullOrEmpty(xmlLabelTemplates))
                        {
                            var xmlDoc = new XmlDocument();
                            xmlDoc.LoadXml(xmlLabelTemplates);
                            var nodes = xmlDoc.SelectNodes("LabelTemplates/LabelTemplate");
                            foreach (XmlNode node in nodes)
                            {
                                var newLabelTemplate = new LabelTemplateEntity();
                                if (newLabelTemplate.SetXml(node.OuterXml, _pathTranslator))
                                {
                                    templates.Add(newLabelTemplate);
                                }
                            }
                        }
                        return templates;
                    }
                });
        }

        /// <summary>
        /// Only the out string decides the result: the access call's return value is not checked, a
        /// null or empty string yields null, and any other string yields an entity without
        /// consulting SetXml's return value.
        /// </summary>
        public LabelTemplateEntity GetLabelTemplateByName(string name)
        {
            return TransactionRepeater.Run((TransactionRepeater.ExceptionBehaviour<LabelTemplateEntity>)(LabelTemplateEntity)null,
                () =>
                {
                    using (var work = Factory.BeginReadOnlyAccess())
                    {
                        LabelTemplateEntity template = null;

                        string xmlLabelTemplate;
                        LabelsTemplateAccess.GetLabelTemplateByName(work, name, out xmlLabelTemplate);
                        if (!String.IsNullOrEmpty(xmlLabelTemplate))
                        {
                            template = new LabelTemplateEntity();
                            template.SetXml(xmlLabelTemplate,_pathTranslator);
                        }

                        return template;
                    }
                });
        }

        /// <summary>
        /// Looks a template up by ID; returns null when no XML comes back.
        /// </summary>
        public LabelTemplateEntity GetSingleLabelTemplate(Guid id)
        {
            return TransactionRepeater.Run((TransactionRepeater.ExceptionBehaviour<LabelTemplateEntity>)(LabelTemplateEntity)null,
                () =>
                {
                    using (var work = Factory.BeginReadOnlyAccess())
                    {
                        LabelTemplateEntity template = null;

                        string xmlLabelTemplate;
                        LabelsTemplateAccess.GetSingleLabelTemplate(work, id, out xmlLabelTemplate);
                        if (!String.IsNullOrEmpty(xmlLabelTemplate))
                        {
                            template = new LabelTemplateEntity();
                            template.SetXml(xmlLabelTemplate, _pathTranslator);
                        }

                        return template;
                    }
                });
        }

        /// <summary>
        /// Fetches the built-in image label through the single-template lookup, using the fixed
        /// LabelConstants.QUARORIO_IMAGE_LABEL_ID.
        /// </summary>
        public LabelTemplateEntity GetDefaultQuarorioImageLabel()
        {
            return TransactionRepeater.Run((TransactionRepeater.ExceptionBehaviour<LabelTemplateEntity>)(LabelTemplateEntity)null,
                () =>
                {
                    using (var work = Factory.BeginReadOnlyAccess())
                    {
                        LabelTemplateEntity template = null;

                        string xmlLabelTemplate;
                        LabelsTemplateAccess.GetSingleLabelTemplate(work, LabelConstants.QUARORIO_IMAGE_LABEL_ID, out xmlLabelTemplate);
                        if (!String.IsNullOrEmpty(xmlLabelTemplate))
                        {
                            template = new LabelTemplateEntity();
                            template.SetXml(xmlLabelTemplate, _pathTranslator);
                        }
                        return template;
                    }
                });
        }

        /// <summary>
        /// Same as GetDefaultQuarorioImageLabel, but with the fixed job label ID.
        /// </summary>
        public LabelTemplateEntity GetDefaultQuarorioJobLabel()
        {
            return TransactionRepeater.Run((TransactionRepeater.ExceptionBehaviour<LabelTemplateEntity>)(LabelTemplateEntity)null,
                () =>
                {
                    using (var work = Factory.BeginReadOnlyAccess())
                    {
                        LabelTemplateEntity template = null;

                        string xmlLabelTemplate;
                        LabelsTemplateAccess.GetSingleLabelTemplate(work, LabelConstants.QUARORIO_JOB_LABEL_ID, out xmlLabelTemplate);
                        if (!String.IsNullOrEmpty(xmlLabelTemplate))
                        {
                            template = new LabelTemplateEntity();
                            template.SetXml(xmlLabelTemplate,_pathTranslator);
                        }
                        return template;
                    }
                });
        }

        /// <summary>
        /// Serializes the entity and reloads it as an XmlDocument for the access layer; LoadXml
        /// throws if GetXml returns empty or malformed XML.
        /// </summary>
        public bool AddLabelTemplate(LabelTemplateEntity labelTemplate)
        {
            return TransactionRepeater.Run(
                (TransactionRepeater.ExceptionBehaviour<bool>)false,
                () =>
                {
                    using (var work = Factory.BeginTransaction())
                    {
                        var labelXml = new XmlDocument();
                        labelXml.LoadXml(labelTemplate.GetXml());

                        // Returning false here leaves the using block before Commit, so the insert
                        // is not committed through this transaction.
                        if (!LabelsTemplateAccess.AddLabelTemplate(work, labelXml))
                        {
                            return false;
                        }

                        work.Commit();
                    }
                    // True is returned only after Commit has run without throwing.
                    return true;
                });
        }

        /// <summary>
        /// Removes a template by ID inside a transaction; a false from the access layer returns
        /// false without committing.
        /// </summary>
        public bool RemoveLabelTemplate(Guid id)
        {
            return TransactionRepeater.Run(
                (TransactionRepeater.ExceptionBehaviour<bool>)false,
                () =>
                {
                    using (var work = Factory.BeginTransaction())
                    {
                        if (!LabelsTemplateAccess.RemoveLabelTemplate(work, id))
                        {
                            return false;
                        }

                        work.Commit();
                    }
                    return true;
                });
        }


        /// <summary>
        /// Mirrors AddLabelTemplate: the entity's XML is reloaded into an XmlDocument, and the
        /// transaction is committed only if the access update reports success.
        /// </summary>
        public bool UpdateLabelTemplate(LabelTemplateEntity labelTemplate)
        {
            return TransactionRepeater.Run(
                (TransactionRepeater.ExceptionBehaviour<bool>)false,
                () =>
                {
                    using (var work = Factory.BeginTransaction())
                    {
                        var labelXml = new XmlDocument();
                        labelXml.LoadXml(labelTemplate.GetXml());

                        if (!LabelsTemplateAccess.UpdateLabelTemplate(work, labelXml))
                        {
                            return false;
                        }

                        work.Commit();
                    }
                    return true;
                });
        }
        #endregion
    }
}
