/*
 * Each method wraps one TemplateAccess call in TransactionRepeater.Run and returns its success
 * flag. SetTemplate writes inside a committable transaction. GetTemplate and GetTemplates read
 * through read-only access and hand the caller's string by reference into the delegate and back
 * out. Each access object is opened inside the delegate and disposed before the delegate returns.
 */
using System;
using QUARORIO.Db.Utilities;
using QUARORIO.Nesting;
using QUARORIO.Templates;

namespace QUARORIO.Db
{
    /// <summary>
    /// Plain string access to template XML, with no serialization, inside retried transactions.
    /// </summary>
    public class DbTemplate : DbEntity<NestingTemplate>
    {
        #region Constructor

        public DbTemplate(DbAccessFactory factory)
            : base(factory)
        {
        }

        #endregion Constructor

        /// <summary>
        /// Commits only when SetTemplate reports success; otherwise the transaction is disposed
        /// without commit.
        /// </summary>
        public bool SetTemplate(Guid templateID, string templateXML)
        {
            // Each run of the delegate opens its own transaction, so nothing is carried over from
            // an earlier attempt.
            return TransactionRepeater.Run(false, () =>
                                  {
                                      using (IDbCommitableModify modifier = Factory.BeginTransaction())
                                      {
                                          if(!TemplateAccess.SetTemplate(modifier, templateID, templateXML))
                                              return false;

                                          // Commit is reached only after a successful SetTemplate;
                                          // an early return skips it, and disposal follows in both
                                          // cases.
                                          modifier.Commit();
                                      }

                                      return true;
                                  });
        }

        /// <summary>
        /// templateXML is both the input passed to TemplateAccess and the output on success.
        /// </summary>
        public bool GetTemplate(Guid templateID, ref string templateXML)
        {
            // The ref overload of Run routes the caller's variable into localTemplateXML, so
            // whatever GetTemplate writes there ends up in templateXML.
            return TransactionRepeater.Run(false, ref templateXML, (ref string localTemplateXML) =>
                                                            {
                                                                using (IDbCustomizeableReadonly selector =
                                                                    Factory.BeginReadOnlyAccess())
                                                                {
                                                                    return TemplateAccess.GetTemplate(selector, templateID, ref localTemplateXML);
                                                                }
                                                            });
        }

        /// <summary>
        /// templates is both the initial value handed to TemplateAccess.GetTemplates and the output
        /// on success. DbNestingTemplate.Get passes "NestingTemplate" and parses the result as XML
        /// with templateXML child elements.
        /// </summary>
        public bool GetTemplates(ref string templates)
        {
            return TransactionRepeater.Run(false, ref templates, (ref string localTemplateXML) =>
                                                          {
                                                              using (IDbCustomizeableReadonly selector =
                                                                  Factory.BeginReadOnlyAccess())
                                                              {
                                                                  return TemplateAccess.GetTemplates(selector, ref localTemplateXML);
                                                              }
                                                          });
        }
    }
}
