/*
 * Stores and loads nesting templates as XML through TemplateAccess. Set serializes a template with
 * GenericXmlTypeClassSerializer and writes it inside a committable transaction. The Get overloads
 * and GetXml open read-only access and read the stored XML back. Every database call runs inside
 * TransactionRepeater.Run. DbNestingTemplateOperations holds the deserialization step that both
 * Get overloads use: it turns one XML string into an INestingTemplate and reports failure as an
 * IQuarorioResult instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using BasicTools.Logging;
using QUARORIO.Db.Utilities;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Nesting;
using QUARORIO.Templates;
using QUARORIO.Tools.XML;

namespace QUARORIO.Db
{
    [Log("NestingTemplate")]
    public class DbNestingTemplate : DbEntity<NestingTemplate>, IDbNestingTemplate
    {
        #region Constructor

        public DbNestingTemplate(DbAccessFactory factory)
            : base(factory)
        {
        }

        #endregion Constructor

        #region Implementation IDbNestingTemplate

        /// <summary>
        /// Returns false without touching the database when the template is null or serializes to
        /// empty XML; otherwise returns the result of the transactional write.
        /// </summary>
        public bool Set(INestingTemplate template)
        {
            if (null == template)
            {
                return false;
            }

            string templateXml = GenericXmlTypeClassSerializer.SaveXmlToString(template);
            if (string.IsNullOrEmpty(templateXml))
            {
                return false;
            }

            return TransactionRepeater.Run(false, () =>
                                  {
                                      using (IDbCommitableModify modifier = Factory.BeginTransaction())
                                      {
                                          // Commit runs only after SetTemplate succeeds; returning
                                          // false here leaves the using block to dispose the
                                          // modifier without a commit.
                                          if(!TemplateAccess.SetTemplate(modifier, template.ID, templateXml))
                                              return false;

                                          modifier.Commit();
                                      }

                                      return true;
                                  });
        }

        public INestingTemplate[] Get()
        {
            // The variable starts as "NestingTemplate" and is passed by reference into
            // GetTemplates, which can replace it with the fetched XML. A failed or empty read
            // yields an empty array.
            string templates = "NestingTemplate";
            bool isOK = TransactionRepeater.Run(false, ref templates, (ref string localTemplateXML) =>
                                                     {
                                                         using (IDbCustomizeableReadonly selector =
                                                             Factory.BeginReadOnlyAccess())
                                                         {
                                                             return TemplateAccess.GetTemplates(selector,
                                                                 ref localTemplateXML);
                                                         }
                                                     });

            if (!isOK || string.IsNullOrEmpty(templates))
            {
                NestingTemplate[] result = new NestingTemplate[0];
                return result;
            }

            List<INestingTemplate> returnTemplates = new List<INestingTemplate>();

            XmlDocument xmlTemplates = new XmlDocument();
            xmlTemplates.LoadXml(templates);

            XmlElement documentElement = xmlTemplates.DocumentElement;

            XmlNode node = Tools.XML.XmlTool.GetXmlNode(documentElement, "templateXML");

            // Only consecutive "templateXML" siblings are read: the loop starts at the first such
            // node and stops at the first sibling with another name.
            while (null != node && node.Name == "templateXML")
            {
                string localInitXml = XmlTool.GetXmlNodeString(node, "NestingTemplate");
                // Entries whose inner NestingTemplate string is empty, or whose XML fails to
                // deserialize, are skipped, so the array can be shorter than the stored list.
                if (string.IsNullOrEmpty(localInitXml))
                {
                    node = node.NextSibling;
                    continue;
                }

                var message = DbNestingTemplateOperations.CreateNestingTemplate(localInitXml, out INestingTemplate nestingTmpl);
                if (message.Succeeded)
                {
                    returnTemplates.Add(nestingTmpl);
                }

                node = node.NextSibling;
            }

            return returnTemplates.ToArray();
        }

        public INestingTemplate Get(Guid id)
        {
            INestingTemplate result = null;
            // An exception maps to the null result passed through CreateForResult. The read itself
            // is shared with DbNestingTemplateOperations.Get.
            return TransactionRepeater.Run(TransactionRepeater.ExceptionBehaviour<INestingTemplate>.CreateForResult(result), () =>
                                                       {
                                                           using (IDbCustomizeableReadonly selector =
                                                               Factory.BeginReadOnlyAccess())
                                                           {
                                                               return DbNestingTemplateOperations.Get(selector, id);
                                                           }
                                                       });
        }

        public string GetXml(Guid id)
        {
            // As in Get(), the starting value goes into GetTemplate by reference. When GetTemplate
            // reports success, the variable is returned as it then stands; failure gives
            // string.Empty.
            string templateXML = "NestingTemplate";

            bool isOK = TransactionRepeater.Run(false, () =>
            {
                using (IDbCustomizeableReadonly selector =
                    Factory.BeginReadOnlyAccess())
                {
                    return TemplateAccess.GetTemplate(selector, id, ref templateXML);
                }
            });

            if (!isOK)
            {
                return string.Empty;
            }

            return templateXML;
        }

        #endregion Implementation IDbNestingTemplate
    }

    public static class DbNestingTemplateOperations
    {
        #region Template Operations

        /// <summary>
        /// Returns null when the read fails or yields empty XML. The result message of
        /// CreateNestingTemplate is dropped, so a deserialization failure also shows up only as
        /// null.
        /// </summary>
        public static INestingTemplate Get(IDbReadonly selector, Guid templateID)
        {
            string templateXML = "NestingTemplate";
            if (!TemplateAccess.GetTemplate(selector, templateID, ref templateXML))
            {
                return null;
            }

            if (string.IsNullOrEmpty(templateXML))
            {
                return null;
            }

            CreateNestingTemplate(templateXML, out INestingTemplate nestingTmpl);
            return nestingTmpl;
        }

        /// <summary>
        /// Never throws for bad input. An empty string or any exception while loading gives the
        /// deserialization error, and a load that yields null gives the creation-failure error. In
        /// each error case nestingTmpl stays null, because it is cleared before the try.
        /// </summary>
        public static QUARORIO.CPTypes.QuarorioResult.IQuarorioResult CreateNestingTemplate(string initXML, out INestingTemplate nestingTmpl)
        {
            QUARORIO.CPTypes.QuarorioResult.IQuarorioResult quarorioResult = QUARORIO.CPTypes.QuarorioResult.QuarorioResultFactory.GetSuccess();


            nestingTmpl = null;

            try
            {
                if (string.IsNullOrEmpty(initXML))
                    throw new ArgumentException("Empty NestingTemplate");

                // The cast sits inside the try, so XML that loads as some other type also ends in
                // the deserialization error.
                nestingTmpl = (INestingTemplate)GenericXmlTypeClassSerializer.LoadXmlFromString(initXML);
            }
            catch (Exception )
            {
               return QUARORIO.CPTypes.QuarorioResult.QuarorioResultFactory.GetCustomError(Resources.NestingTemplateDeserializationFailed);
            }

            if (null == nestingTmpl)
            {
                quarorioResult = QUARORIO.CPTypes.QuarorioResult.QuarorioResultFactory.GetCustomError(Resources.Pools_CreationFailure);
            }

            return quarorioResult;
        }

        #endregion Template Operations
    }
}
