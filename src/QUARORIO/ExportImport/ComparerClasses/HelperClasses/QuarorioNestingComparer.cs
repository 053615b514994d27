/*
 * Compares two nesting templates field by field and returns an Equal or NotEqual code; one
 * overload also returns a list of key/value pairs, one for each differing setting, holding b's
 * value. The import context stored at construction picks the fields: Full checks template and
 * strategy settings, Version523 a reduced template set plus the same strategy settings, and
 * Version522 only the name. In the listing overload, when both strategies have the same full type
 * name, string lookups of interface names route them to up to four private helpers. Each helper
 * appends entries to the shared list and sets the shared result to NotEqual through a ref
 * parameter. The plain overload's Version523 branch calls the listing overload and discards its
 * list, so the two overloads share that logic but differ for Full and for contexts without a case.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using QUARORIO.Nesting;
using QUARORIO.ExportImport.Enums;
using QUARORIO.ExportImport.Interfaces;
using QUARORIO.ExportImport.ComparerClasses.Constants;

namespace QUARORIO.ExportImport.ComparerClasses.HelperClasses
{
    /// <summary>
    /// Compares an existing nesting template (a) with an imported one (b); which settings are
    /// checked depends on the import context given at construction.
    /// </summary>
    class QuarorioNestingComparer : IQuarorioTypeComparer<INestingTemplate>
    {
        /// <summary>
        /// Stays at the enum's default value when the parameterless constructor is used, so the
        /// switch then matches only whichever case has that underlying value.
        /// </summary>
        private ImportContext _importContext;

        /// <summary>
        /// Leaves _importContext unset, so both overloads branch on the enum's zero value. If no
        /// case matches that value, CompareTo returns NotEqual for every pair of non-null
        /// templates, while the listing overload returns Equal with an empty list, so the two
        /// overloads then disagree on the same input.
        /// </summary>
        public QuarorioNestingComparer() { }

        /// <summary>
        /// The import context picks the branch in both CompareTo overloads; a context with no case
        /// leaves the defaults untouched.
        /// </summary>
        public QuarorioNestingComparer(ImportContext importContext)
        {
             // Nothing else in the class assigns the context, so one instance always compares
             // under the same rules; comparing under another context needs a new comparer.
             _importContext = importContext;
        }

        #region IQuarorioTypeComparer Members

        /// <summary>
        /// Returns only Equal or NotEqual as an int, never an ordering, so it cannot be used for
        /// sorting.
        /// </summary>
        public int CompareTo(INestingTemplate a, INestingTemplate b)
        {
            // Starts pessimistic: any context without a case below reports NotEqual.
            int result = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
            // Two null templates count as equal; exactly one null counts as different.
            if (a == null && b == null)
            {
                // Checked before the switch, so two nulls are Equal under every context, including
                // one that has no case.
                return (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.Equal;
            }
            if (a == null || b == null)
            {
                // result still holds its initial NotEqual here, so this is the one-null answer for
                // every context, and neither Strategy is read.
                return result;
            }

            // Reads a.Strategy and b.Strategy in the Full case, so a template with a null strategy
            // throws here rather than comparing as different.
            switch (_importContext)
            {
                // This case checks Strategy.Description directly and never runs the per-interface
                // helpers, so it can disagree with the listing overload's Full case. Strategies of
                // the same type that differ only in, say, FrameDistance are Equal here but
                // NotEqual there. Strategies of different types with equal Name and IsSingleImage
                // but different descriptions are NotEqual here but Equal there.
                case ImportContext.Full:
                    {
                        // The && chain stops at the first mismatch, so the Strategy members are
                        // read only when every template field before them matches.
                        if (a.HoldFinishedJob == b.HoldFinishedJob &&
                              a.IsJobControlStripDefinitionUsed == b.IsJobControlStripDefinitionUsed &&
                              a.IsJobLabelDefinitionUsed == b.IsJobLabelDefinitionUsed &&
                              a.IsMeasurableAreaUsedForNestingInternalStrips == b.IsMeasurableAreaUsedForNestingInternalStrips &&
                              a.ID == b.ID && a.IsVisibleToClients == b.IsVisibleToClients
                            && a.Message == b.Message && a.Name == b.Name 
                            && a.Strategy.Description == b.Strategy.Description && a.Strategy.IsSingleImage == b.Strategy.IsSingleImage
                            && a.Strategy.Name == b.Strategy.Name)
                        {
                            // Reached only when all eleven comparisons in the chain hold; any
                            // single mismatch leaves result at NotEqual.
                            result = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.Equal;
                        }
                    }
                    break;

                // Version523 uses the same checks as the overload that lists differences.
                case ImportContext.Version523:
                    {
                        // Declared only to satisfy the out parameter; the list the other overload
                        // builds is dropped when this case ends.
                        List<KeyValuePair<string, string>> differences;
                        // The call reuses this instance's _importContext, which is Version523
                        // here, so it runs the listing overload's Version523 branch and returns
                        // its code unchanged, strategy helpers included. A null Strategy throws
                        // inside that call, from GetType.
                        result = CompareTo(a, b, out differences);
                    }
                    // Version523 therefore checks strategy-specific settings that Full skips in
                    // this overload. An Auto-strategy pair differing only in RollMaxLength is
                    // NotEqual under Version523 but Equal under Full.
                    break;

                // Version522 exports are compared by name alone, so other differing settings still
                // count as Equal.
                case ImportContext.Version522:
                    {
                        // Only Name is read in this branch, so unlike the listing overload's
                        // Version522 case, a null Strategy on either side does not throw here.
                        if (a.Name == b.Name)
                        {
                            result = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.Equal;

                        }
                    }
                    break;            
            }
            
            // result is Equal only if the active case set it or, for Version523, the delegated
            // call returned Equal; every other path keeps the initial NotEqual.
            return result;
        }
        /// <summary>
        /// Same comparison as the overload above, but it also lists every differing setting as a
        /// key paired with the imported (b) value for display.
        /// </summary>
        public int CompareTo(INestingTemplate a, INestingTemplate b, out List<KeyValuePair<string, string>> differences)
        {
            // Starts at Equal, unlike the other overload: a context with no case here reports
            // Equal with an empty list.
            int compareresult = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.Equal;
            // Always assigned before any return, so callers get an empty list, never null, when
            // nothing differs.
            differences = new List<KeyValuePair<string, string>>();

            // Two nulls return before either Strategy is touched, so they are Equal under every
            // context and the list stays empty.
            if (a == null && b == null)
            {
                return compareresult;
            }
            // A single null side yields one difference entry keyed by the nesting resource with
            // the null-instance message, and no per-field entries.
            if (a == null || b == null)
            {
                // The key comes from QuarorioExportImportResource rather than the Internal
                // resource class used by every per-field entry, and the value is a message, not
                // b's data, so this entry differs in kind from the field entries.
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResource.Nesting, QuarorioExportImportResourceInternal.NullInstanceMessage);
                // Returns NotEqual directly, without touching compareresult, and before either
                // Strategy is read, so a one-null pair never throws.
                return (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
            }

            //getting the INestingStrategy objects as Types
            Type aNestingStrategyType = a.Strategy.GetType();
            // Read for every context, Version522 included, so a null Strategy on either side
            // throws even though that context only compares names.
            Type bNestingStrategyType = b.Strategy.GetType();

            // There is no default case: a context without a case returns the initial Equal with an
            // empty list, even though both strategy types were already fetched above.
            switch (_importContext)
            {
                // Every check below runs, with no early exit, so the list holds all differences
                // rather than just the first one.
                case ImportContext.Full:
                    {
                        #region compare the Nesting object

                        // Within this case, entries are appended in check order: the four template
                        // flags, then ID, IsVisibleToClients, Message and Name, then the
                        // strategy's IsSingleImage and Name, then any helper entries.
                        // Template-level differences therefore come first in the list.
                        if (a.HoldFinishedJob != b.HoldFinishedJob)
                        {
                            compareresult = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                            // The recorded value is always b's, the imported side; a's value never
                            // appears in the list.
                            QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.NestingHoldFinishedJob, b.HoldFinishedJob.ToString());
                        }

                        // Flag entries hold the ToString text of the imported flag, so a consumer
                        // sees b's setting, not the existing one.
                        if (a.IsJobLabelDefinitionUsed != b.IsJobLabelDefinitionUsed)
                        {
                            // compareresult is only ever assigned NotEqual inside a case, so
                            // repeated assignments are harmless and a later matching field cannot
                            // restore Equal.
                            compareresult = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                            QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.JobLabelDefinitionText, b.IsJobLabelDefinitionUsed.ToString());

                        }
                        if (a.IsJobControlStripDefinitionUsed != b.IsJobControlStripDefinitionUsed)
                        {
                            compareresult = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                            QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.JobControlStripDefinitionText, b.IsJobControlStripDefinitionUsed.ToString());

                        }
                        if (a.IsMeasurableAreaUsedForNestingInternalStrips != b.IsMeasurableAreaUsedForNestingInternalStrips)
                        {
                            compareresult = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                            QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.UseMeasurableAreaForNestingStrips, b.IsMeasurableAreaUsedForNestingInternalStrips.ToString());

                        }
                        // ID is compared in both Full and Version523, so identical settings saved
                        // under a different ID still count as a difference, with b's ID as the
                        // value.
                        if (a.ID != b.ID)
                        {
                            compareresult = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                            QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.NestingID, b.ID.ToString());

                        }
                        // Checked only under Full. Version523 ignores visibility, so a pair
                        // differing only here is Equal in that context.
                        if (a.IsVisibleToClients != b.IsVisibleToClients)
                        {
                            compareresult = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                            QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.NestingIsVisibleToClients, b.IsVisibleToClients.ToString());

                        }
                        // Also checked only under Full: under Version523 a differing Message adds
                        // no entry and leaves the result alone.
                        if (a.Message != b.Message)
                        {
                            compareresult = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                            // Message and Name are added as they are, without ToString, so a null
                            // value on b gives a null entry value.
                            QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.NestingMessage, b.Message);

                        }
                        // Name is checked by all three contexts and is the only check under
                        // Version522, so it is the one difference every context reports.
                        if (a.Name != b.Name)
                        {
                            compareresult = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                            QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.NestingName, b.Name);

                        }
                        // Unlike Full in the other overload, there is no Strategy.Description
                        // check at this level. A description change is found only by a helper, and
                        // only when both strategies share a full type name and implement one of
                        // the four interfaces.
                        if (a.Strategy.IsSingleImage != b.Strategy.IsSingleImage)
                        {
                            compareresult = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                            QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.NestingStrategyIsSingleImage, b.Strategy.IsSingleImage.ToString());

                        }
                        // Each helper reads Name again through its interface and adds its own
                        // entry, under a per-interface key, if it differs. A name change on a
                        // matching strategy type can therefore appear more than once in the list.
                        if (a.Strategy.Name != b.Strategy.Name)
                        {
                            compareresult = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                            QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.NestingStrategyName, b.Strategy.Name);

                        }
                        #endregion

                        #region compare the NestingStrategy object
                        //if the two objects are from the same type we proceed with the comparison

                        if (aNestingStrategyType.FullName == bNestingStrategyType.FullName)
                        {
                            // The interface checks are independent, so a strategy type
                            // implementing several of these interfaces adds entries from each
                            // matching helper.
                            if(aNestingStrategyType.GetInterface("INestingStrategyAuto") != null && 
                                bNestingStrategyType.GetInterface("INestingStrategyAuto") != null)
                            {
                                // With equal full type names the a-side and b-side lookups
                                // normally agree, so the pair enters or skips each helper
                                // together; the casts rely on the lookup having found the
                                // interface.
                                INestingStrategyAuto aNestingStrategyAuto = (INestingStrategyAuto)a.Strategy;
                                INestingStrategyAuto bNestingStrategyAuto = (INestingStrategyAuto)b.Strategy;

                                // Each helper sets compareresult only to NotEqual through the ref,
                                // so a later helper can never clear an earlier mismatch.
                                CompareINestingStrategyAuto(aNestingStrategyAuto, bNestingStrategyAuto, differences, ref compareresult);
                            }

                            if (aNestingStrategyType.GetInterface("INestingStrategyClustering") != null &&
                                bNestingStrategyType.GetInterface("INestingStrategyClustering") != null)
                            {
                                INestingStrategyClustering aNestingStrategyClustering = (INestingStrategyClustering)a.Strategy;
                                INestingStrategyClustering bNestingStrategyClustering = (INestingStrategyClustering)b.Strategy;

                                // The Clustering helper gets the same list and ref result, so its
                                // entries follow any Auto entries, and a NotEqual set by Auto
                                // stays in place.
                                CompareINestingStrategyClustering(aNestingStrategyClustering, bNestingStrategyClustering, differences, ref compareresult);
                            }

                            if (aNestingStrategyType.GetInterface("INestingStrategyOneImage") != null &&
                                bNestingStrategyType.GetInterface("INestingStrategyOneImage") != null)
                            {
                                INestingStrategyOneImage aNestingStrategyOneImage = (INestingStrategyOneImage)a.Strategy;
                                INestingStrategyOneImage bNestingStrategyOneImage = (INestingStrategyOneImage)b.Strategy;

                                // OneImage strategies are compared on only five settings;
                                // Description, IsSingleImage and Name among them are also read by
                                // the other helpers.
                                CompareINestingStrategyOneImage(aNestingStrategyOneImage, bNestingStrategyOneImage, differences, ref compareresult);
                            }

                            // A type implementing both INestingStrategyAuto and
                            // INestingStrategySingleLine runs both helpers. A FrameDistance of 5
                            // against 8 then yields two entries holding b's value, one under each
                            // helper's key.
                            if (aNestingStrategyType.GetInterface("INestingStrategySingleLine") != null &&
                                bNestingStrategyType.GetInterface("INestingStrategySingleLine") != null)
                            {
                                INestingStrategySingleLine aNestingStrategySingleLine = (INestingStrategySingleLine)a.Strategy;
                                INestingStrategySingleLine bNestingStrategySingleLine = (INestingStrategySingleLine)b.Strategy;

                                // This is the last helper, so after it returns, compareresult and
                                // the list hold every difference found for this context.
                                CompareINestingStrategySingleLine(aNestingStrategySingleLine, bNestingStrategySingleLine, differences, ref compareresult);
                            }
                        }

                        #endregion
                    }

                    // When the full type names differ, no helper runs. An Auto strategy and a
                    // Clustering strategy that share Name and IsSingleImage add no strategy
                    // entries, and the pair is Equal if the template fields also match.
                    break;
                // Version523 checks the same fields as Full except IsVisibleToClients and Message,
                // and checks Name before ID.
                case ImportContext.Version523:
                    {
                        #region compare the Nesting object
                        // Entries use the same keys as Full for the fields both contexts check, so
                        // the list alone does not show which context produced it.
                        if (a.HoldFinishedJob != b.HoldFinishedJob)
                        {
                            compareresult = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                            QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.NestingHoldFinishedJob, b.HoldFinishedJob.ToString());
                        }

                        if (a.IsJobLabelDefinitionUsed != b.IsJobLabelDefinitionUsed)
                        {
                            compareresult = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                            QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.JobLabelDefinitionText, b.IsJobLabelDefinitionUsed.ToString());

                        }
                        if (a.IsJobControlStripDefinitionUsed != b.IsJobControlStripDefinitionUsed)
                        {
                            compareresult = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                            QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.JobControlStripDefinitionText, b.IsJobControlStripDefinitionUsed.ToString());

                        }
                        if (a.IsMeasurableAreaUsedForNestingInternalStrips != b.IsMeasurableAreaUsedForNestingInternalStrips)
                        {
                            compareresult = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                            QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.UseMeasurableAreaForNestingStrips, b.IsMeasurableAreaUsedForNestingInternalStrips.ToString());

                        }

                        if (a.Name != b.Name)
                        {
                            compareresult = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                            QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.NestingName, b.Name);

                        }
                        if (a.ID != b.ID)
                        {
                            compareresult = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                            QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.NestingID, b.ID.ToString());

                        }
                        if (a.Strategy.IsSingleImage != b.Strategy.IsSingleImage)
                        {
                            compareresult = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                            QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.NestingStrategyIsSingleImage, b.Strategy.IsSingleImage.ToString());

                        }
                        // A strategy name change here adds this entry, plus any helper Name entry
                        // for a matching interface; as in Full, no Description check happens at
                        // this level.
                        if (a.Strategy.Name != b.Strategy.Name)
                        {
                            compareresult = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                            QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.NestingStrategyName, b.Strategy.Name);

                        }
                        #endregion

                        #region compare the NestingStrategy object
                        //if the two objects are from the same type we proceed with the comparison

                        if (aNestingStrategyType.FullName == bNestingStrategyType.FullName)
                        {
                            // The interface names are looked up by string with GetInterface, so
                            // renaming one of these interfaces silently skips its comparison
                            // instead of failing to compile.
                            if (aNestingStrategyType.GetInterface("INestingStrategyAuto") != null &&
                                bNestingStrategyType.GetInterface("INestingStrategyAuto") != null)
                            {
                                // From here on, the strategy comparison matches Full's, so
                                // strategy-specific settings are checked the same way in both
                                // contexts and only the template-level checks differ.
                                INestingStrategyAuto aNestingStrategyAuto = (INestingStrategyAuto)a.Strategy;
                                INestingStrategyAuto bNestingStrategyAuto = (INestingStrategyAuto)b.Strategy;

                                CompareINestingStrategyAuto(aNestingStrategyAuto, bNestingStrategyAuto, differences, ref compareresult);
                            }

                            if (aNestingStrategyType.GetInterface("INestingStrategyClustering") != null &&
                                bNestingStrategyType.GetInterface("INestingStrategyClustering") != null)
                            {
                                INestingStrategyClustering aNestingStrategyClustering = (INestingStrategyClustering)a.Strategy;
                                INestingStrategyClustering bNestingStrategyClustering = (INestingStrategyClustering)b.Strategy;

                                CompareINestingStrategyClustering(aNestingStrategyClustering, bNestingStrategyClustering, differences, ref compareresult);
                            }

                            if (aNestingStrategyType.GetInterface("INestingStrategyOneImage") != null &&
                                bNestingStrategyType.GetInterface("INestingStrategyOneImage") != null)
                            {
                                INestingStrategyOneImage aNestingStrategyOneImage = (INestingStrategyOneImage)a.Strategy;
                                INestingStrategyOneImage bNestingStrategyOneImage = (INestingStrategyOneImage)b.Strategy;

                                CompareINestingStrategyOneImage(aNestingStrategyOneImage, bNestingStrategyOneImage, differences, ref compareresult);
                            }

                            if (aNestingStrategyType.GetInterface("INestingStrategySingleLine") != null &&
                                bNestingStrategyType.GetInterface("INestingStrategySingleLine") != null)
                            {
                                INestingStrategySingleLine aNestingStrategySingleLine = (INestingStrategySingleLine)a.Strategy;
                                INestingStrategySingleLine bNestingStrategySingleLine = (INestingStrategySingleLine)b.Strategy;

                                CompareINestingStrategySingleLine(aNestingStrategySingleLine, bNestingStrategySingleLine, differences, ref compareresult);
                            }
                        }

                        #endregion
                    }
                    // As in Full, a pair whose strategy types differ is compared only on the
                    // template fields and on the strategy's IsSingleImage and Name.
                    break;

                // Only the name is compared; it matches the Version522 case of the other overload.
                case ImportContext.Version522:
                    {
                        // Only a differing Name adds an entry, so in this context the list holds
                        // at most one item.
                        if (a.Name != b.Name)
                        {
                            compareresult = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                            QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.NestingName, b.Name);
                        }
                    }
                    break;            
            }
            // Every NotEqual assignment in the three cases is paired with an AddDifference call,
            // so for those contexts the list is non-empty exactly when the result is NotEqual.
            return compareresult;
        }
        #endregion

        #region Assist methods

        /// <summary>
        /// Helpers only append to differences and lower compareResult to NotEqual; an equal field
        /// leaves both as they were.
        /// </summary>
        private void CompareINestingStrategyAuto(INestingStrategyAuto a, INestingStrategyAuto b, List<KeyValuePair<string, string>> differences, ref int compareResult)
        {
            #region compare INestingStrategyAuto object
            // The template level checks no strategy Description, so this is where a description
            // change on an Auto strategy is recorded, under Auto's own key.
            if (a.Description != b.Description)
            {
                compareResult = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.NestingStrategyAutoDescription, b.Description);
            }
            // Each check compares a and b with the property type's != and records b's value as
            // text, so the list shows the imported setting for each mismatch.
            if (a.FrameDistance != b.FrameDistance)
            {
                compareResult = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.NestingStrategyAutoFrameDistance, b.FrameDistance.ToString());
            }
            if (a.ImageOrientation != b.ImageOrientation)
            {
                compareResult = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.NestingStrategyAutoImageOrientation, b.ImageOrientation.ToString());
            }
            // This repeats the IsSingleImage check already done on the strategy base, so a
            // mismatch shows twice under different keys.
            if (a.IsSingleImage != b.IsSingleImage)
            {
                compareResult = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.NestingStrategyAutoIsSingleImage, b.IsSingleImage.ToString());
            }
            // The MaxImageAge flag, unit and value are compared independently. With
            // MaxImageAgeEnabled false on both sides, values 3 and 5 still add a MaxImageAgeValue
            // entry and make the result NotEqual.
            if (a.MaxImageAgeEnabled != b.MaxImageAgeEnabled)
            {
                compareResult = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.NestingStrategyAutoMaxImageAgeEnabled, b.MaxImageAgeEnabled.ToString());
            }
            if (a.MaxImageAgeUnit != b.MaxImageAgeUnit)
            {
                compareResult = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.NestingStrategyAutoMaxImageAgeUnit, b.MaxImageAgeUnit.ToString());
            }
            if (a.MaxImageAgeValue != b.MaxImageAgeValue)
            {
                compareResult = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.NestingStrategyAutoMaxImageAgeValue, b.MaxImageAgeValue.ToString());
            }
            if (a.Name != b.Name)
            {
                compareResult = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.NestingStrategyAutoName, b.Name);
            }
            // The roll settings follow the same pattern: RollMaxLength and RollMinPaperUsage are
            // compared even when RollSettingsEnabled is false on both sides.
            if (a.RollMaxLength != b.RollMaxLength)
            {
                compareResult = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.NestingStrategyAutoRollMaxLength, b.RollMaxLength.ToString());
            }
            if (a.RollMinPaperUsage != b.RollMinPaperUsage)
            {
                compareResult = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.NestingStrategyAutoRollMinPaperUsage, b.RollMinPaperUsage.ToString());
            }
            if (a.RollSettingsEnabled != b.RollSettingsEnabled)
            {
                compareResult = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.NestingStrategyAutoRollSettingsEnabled, b.RollSettingsEnabled.ToString());
            }
            // SheetMinPaperUsage is likewise compared whatever SheetSettingsEnable holds on either
            // side.
            if (a.SheetMinPaperUsage != b.SheetMinPaperUsage)
            {
                compareResult = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.NestingStrategyAutoSheetMinPaperUsage, b.SheetMinPaperUsage.ToString());
            }
            if (a.SheetSettingsEnable != b.SheetSettingsEnable)
            {
                compareResult = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.NestingStrategyAutoSheetSettingsEnable, b.SheetSettingsEnable.ToString());
            }
            // Unit is the last check, so its entry, if any, closes the Auto block in the list.
            if (a.Unit != b.Unit)
            {
                compareResult = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.NestingStrategyAutoUnit, b.Unit.ToString());
            }
            #endregion
        }

        /// <summary>
        /// Uses the same append-and-mark pattern as the Auto helper. It covers the clustering
        /// settings (length unit, distance, fit options, size, row and image counts) plus the
        /// shared Description, IsSingleImage, Name and MaxImageAge values.
        /// </summary>
        private void CompareINestingStrategyClustering(INestingStrategyClustering a, INestingStrategyClustering b, List<KeyValuePair<string, string>> differences, ref int compareResult)
        {
            #region compare the INestingStrategyClustering object
            // Compared with !=, so any difference in the distance and size values, however small,
            // is listed.
            if (a.CurrentLengthUnit != b.CurrentLengthUnit)
            {
                compareResult = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.NestingStrategyClusteringCurrentLengthUnit, b.CurrentLengthUnit.ToString());
            }
            if (a.Description != b.Description)
            {
                compareResult = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.NestingStrategyClusteringDescription, b.Description);
            }
            if (a.Distance != b.Distance)
            {
                compareResult = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.NestingStrategyClusteringDistance, b.Distance.ToString());
            }
            if (a.FitEnabled != b.FitEnabled)
            {
                compareResult = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.NestingStrategyClusteringFitEnabled, b.FitEnabled.ToString());
            }
            if (a.FitMethod != b.FitMethod)
            {
                compareResult = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.NestingStrategyClusteringFitMethod, b.FitMethod.ToString());
            }
            if (a.FitSamplingMethod != b.FitSamplingMethod)
            {
                compareResult = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.NestingStrategyClusteringFitSamplingMethod, b.FitSamplingMethod.ToString());
            }
            // Height and Width are checked separately, so a size change on both axes gives two
            // entries: Height before the age and count entries, Width last.
            if (a.Height != b.Height)
            {
                compareResult = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.NestingStrategyClusteringHeight, b.Height.ToString());
            }
            if (a.IsSingleImage != b.IsSingleImage)
            {
                compareResult = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.NestingStrategyClusteringIsSingleImage, b.IsSingleImage.ToString());
            }
            if (a.MaxImageAgeEnabled != b.MaxImageAgeEnabled)
            {
                compareResult = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.NestingStrategyClusteringMaxImageAgeEnabled, b.MaxImageAgeEnabled.ToString());
            }
            if (a.MaxImageAgeUnit != b.MaxImageAgeUnit)
            {
                compareResult = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.NestingStrategyClusteringMaxImageAgeUnit, b.MaxImageAgeUnit.ToString());
            }
            if (a.MaxImageAgeValue != b.MaxImageAgeValue)
            {
                compareResult = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.NestingStrategyClusteringMaxImageAgeValue, b.MaxImageAgeValue.ToString());
            }
            if (a.Name != b.Name)
            {
                compareResult = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.NestingStrategyClusteringName, b.Name);
            }
            // Counts are compared regardless of their enabled flags, so NumberOfImages 4 against 6
            // is listed even when NumberOfImagesEnabled is false on both sides.
            if (a.NumberOfFilledRows != b.NumberOfFilledRows)
            {
                compareResult = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.NestingStrategyClusteringNumberOfFilledRows, b.NumberOfFilledRows.ToString());
            }
            if (a.NumberOfFilledRowsEnabled != b.NumberOfFilledRowsEnabled)
            {
                compareResult = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.NestingStrategyClusteringNumberOfFilledRowsEnabled, b.NumberOfFilledRowsEnabled.ToString());
            }
            if (a.NumberOfImages != b.NumberOfImages)
            {
                compareResult = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.NestingStrategyClusteringNumberOfImages, b.NumberOfImages.ToString());
            }
            if (a.NumberOfImagesEnabled != b.NumberOfImagesEnabled)
            {
                compareResult = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.NestingStrategyClusteringNumberOfImagesEnabled, b.NumberOfImagesEnabled.ToString());
            }
            if (a.Width != b.Width)
            {
                compareResult = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.NestingStrategyClusteringWidth, b.Width.ToString());
            }
            #endregion
        }

        /// <summary>
        /// Five checks; CenterImage and ImageOrientation are the only ones outside the shared
        /// Description, IsSingleImage and Name.
        /// </summary>
        private void CompareINestingStrategyOneImage(INestingStrategyOneImage a, INestingStrategyOneImage b, List<KeyValuePair<string, string>> differences, ref int compareResult)
        {
            #region compare INestingStrategyOneImage object
            // Among the four helpers, only this one reads CenterImage, so only OneImage strategies
            // can report it.
            if (a.CenterImage != b.CenterImage)
            {
                compareResult = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.NestingStrategyOneImageCenterImage, b.CenterImage.ToString());
            }
            if (a.Description != b.Description)
            {
                compareResult = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.NestingStrategyOneImageDescription, b.Description);
            }
            if (a.ImageOrientation != b.ImageOrientation)
            {
                compareResult = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.NestingStrategyOneImageImageOrientation, b.ImageOrientation.ToString());
            }
            if (a.IsSingleImage != b.IsSingleImage)
            {
                compareResult = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.NestingStrategyOneImageIsSingleImage, b.IsSingleImage.ToString());
            }
            if (a.Name != b.Name)
            {
                compareResult = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.NestingStrategyOneImageName, b.Name);
            }
            #endregion
        }

        /// <summary>
        /// SingleLine compares the same auto-layout settings as Auto and adds
        /// RelativePaperWidthUsageThreshold.
        /// </summary>
        private void CompareINestingStrategySingleLine(INestingStrategySingleLine a, INestingStrategySingleLine b, List<KeyValuePair<string, string>> differences, ref int compareResult)
        {
            #region compare INestingStrategySingleLine object

            // As in the Auto helper, this is where a description change is recorded for SingleLine
            // strategies, since the template level does not check Description.
            if (a.Description != b.Description)
            {
                compareResult = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.NestingStrategySingleLineDescription, b.Description);
            }
            if (a.FrameDistance != b.FrameDistance)
            {
                compareResult = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.NestingStrategySingleLineFrameDistance, b.FrameDistance.ToString());
            }
            if (a.ImageOrientation != b.ImageOrientation)
            {
                compareResult = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.NestingStrategySingleLineImageOrientation, b.ImageOrientation.ToString());
            }
            if (a.IsSingleImage != b.IsSingleImage)
            {
                compareResult = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.NestingStrategySingleLineIsSingleImage, b.IsSingleImage.ToString());
            }
            // The age flag, unit and value are again compared independently, so differing values
            // are listed even when the age limit is disabled on both sides.
            if (a.MaxImageAgeEnabled != b.MaxImageAgeEnabled)
            {
                compareResult = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.NestingStrategySingleLineMaxImageAgeEnabled, b.MaxImageAgeEnabled.ToString());
            }
            if (a.MaxImageAgeUnit != b.MaxImageAgeUnit)
            {
                compareResult = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.NestingStrategySingleLineMaxImageAgeUnit, b.MaxImageAgeUnit.ToString());
            }
            if (a.MaxImageAgeValue != b.MaxImageAgeValue)
            {
                compareResult = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.NestingStrategySingleLineMaxImageAgeValue, b.MaxImageAgeValue.ToString());

            }
            if (a.Name != b.Name)
            {
                compareResult = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.NestingStrategySingleLineName, b.Name);
            }
            // The one setting here that the Auto helper lacks; it is compared without regard to
            // the roll or sheet enabled flags.
            if (a.RelativePaperWidthUsageThreshold != b.RelativePaperWidthUsageThreshold)
            {
                compareResult = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.NestingStrategySingleLineRelativePaperWidthUsageThreshold, b.RelativePaperWidthUsageThreshold.ToString());

            }
            // As in Auto, roll and sheet values are compared even when their enabled flags are
            // false on both sides, so disabled settings still produce entries.
            if (a.RollMaxLength != b.RollMaxLength)
            {
                compareResult = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.NestingStrategySingleLineRollMaxLength, b.RollMaxLength.ToString());
            }
            if (a.RollMinPaperUsage != b.RollMinPaperUsage)
            {
                compareResult = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.NestingStrategySingleLineRollMinPaperUsage, b.RollMinPaperUsage.ToString());
            }
            if (a.RollSettingsEnabled != b.RollSettingsEnabled)
            {
                compareResult = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.NestingStrategySingleLineRollSettingsEnabled, b.RollSettingsEnabled.ToString());
            }
            if (a.SheetMinPaperUsage != b.SheetMinPaperUsage)
            {
                compareResult = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.NestingStrategySingleLineSheetMinPaperUsage, b.SheetMinPaperUsage.ToString());

            }
            if (a.SheetSettingsEnable != b.SheetSettingsEnable)
            {
                compareResult = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.NestingStrategySingleLineSheetSettingsEnable, b.SheetSettingsEnable.ToString());

            }
            // Last check of the last helper; control then returns to the listing overload's
            // switch, with compareresult possibly lowered to NotEqual.
            if (a.Unit != b.Unit)
            {
                compareResult = (int)QuarorioComparerConstantsEnums.QuarorioCompareResult.NotEqual;
                QuarorioComparerHelper.AddDifference(differences, QuarorioExportImportResourceInternal.NestingStrategySingleLineUnit, b.Unit.ToString());
            }

            #endregion
        }
        #endregion
    }
}
