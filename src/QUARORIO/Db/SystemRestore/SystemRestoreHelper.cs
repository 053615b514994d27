/*
 * Empties the tables holding jobs, hotfolders, printers, papers, calibration, standards, tiling
 * patterns and other entries through one IDbModify, in a fixed sequence of Delete calls. Some
 * tables are cleared completely, others only for rows matching a condition on Creator, UserDefined
 * or Type, and several deletes come prebuilt from ExtraDAL. A Delete result below zero stops the
 * sequence and returns false; earlier deletes are not reversed by this method. Zero deleted rows
 * count as success, so running it on an already empty database returns true.
 */
using System;

using QUARORIO.CPTypes.DB;

namespace QUARORIO.Db.SystemRestore
{
    // Takes the accessor from the SingleTransactionAccess
    // and removes all dynamic contents from the db.
    public class SystemRestoreHelper
    {
        //
        // CleanDBForRestore (accessor)
        // Static method to clean all dynamic entries from the Db. Keep Volatile settings etc.
        //
        // Here are also some calls that will be made during install installation or an update.
        // They should be no harm for the general working of them.
        // 
        //
        //  returns true if all went ok false if not.
        public static bool CleanDBForRestore(IDbModify accessor)
        {
            // Delete all data that needn't to be restored.
            // QUARORIO Activity
            var quarorioActivity = new QUARORIOTable("FileImage");
            // Only a negative count is treated as failure; each following step is reached only
            // when all earlier ones returned zero or more.
            if (accessor.Delete(quarorioActivity) < 0)
                return false;

            var frames = new QUARORIOTable("Frame");
            if (accessor.Delete(frames) < 0)
                return false;

            var jobstate = new QUARORIOTable("JobState");
            if (accessor.Delete(jobstate) < 0)
                return false;

            var jobs = new QUARORIOTable("Job");
            if (accessor.Delete(jobs) < 0)
                return false;

            var workflows = new QUARORIOTable("Workflow");
            if (accessor.Delete(workflows) < 0)
                return false;

            // Hotfolders
            var hotFolder = new QUARORIOTable("Hotfolder");
            if (accessor.Delete(hotFolder) < 0)
                return false;

            // Templates
            var templates = new QUARORIOTable("Templates");
            // Templates are deleted only for rows matched by this Type condition; how the trailing
            // false flag shapes the match is decided by QUARORIOTable.
            templates.AddStringCondition("Type", "NestingTemplate",
                Comparasion.equal, false);
            if (accessor.Delete(templates) < 0)
                return false;

            // Calibration

            // CaliElements
            if (accessor.Delete(ExtraDAL.GetDeleteSpotColorDetailsCaliContainer(accessor.Adaption)) < 0)
                return false;

            // SpotColorDetails
            var spotColorDetail = new QUARORIOTable("SpotColorDetails");
            // SpotColorDetails, like PrinterCaliContainer, StandardDetails and PaperType below, is
            // filtered by its Creator compared with Guid.Empty instead of being cleared whole.
            spotColorDetail.AddGuidCondition("Creator", Guid.Empty, Comparasion.equal, false);
            if (accessor.Delete(spotColorDetail) < 0)
                return false;

            // ExtraDAL builds this delete; unlike the calibration deletes around it, it takes no
            // Adaption argument.
            if (accessor.Delete(ExtraDAL.GetDeleteSpotColor()) < 0)
                return false;

            // These ExtraDAL deletes run ahead of the filtered PrinterCaliContainer and
            // StandardDetails deletes; changing the order changes which tables are reached when a
            // step fails.
            if (accessor.Delete(ExtraDAL.GetDeleteStandardDetailsCaliContainers(accessor.Adaption)) < 0)
                return false;

            if (accessor.Delete(ExtraDAL.GetDeletePrinterCalicontainerDetails(accessor.Adaption)) < 0)
                return false;

            if (accessor.Delete(ExtraDAL.GetDeletePrinterCalicontainerBindings(accessor.Adaption)) < 0)
                return false;

            // PrinterCaliContainer
            var pcontainer = new QUARORIOTable("PrinterCaliContainer");
            pcontainer.AddGuidCondition("Creator", Guid.Empty, Comparasion.equal, false);
            if (accessor.Delete(pcontainer) < 0)
                return false;

            // StandardDetails
            var sd = new QUARORIOTable("StandardDetails");
            sd.AddGuidCondition("Creator", Guid.Empty, Comparasion.equal, false);
            if (accessor.Delete(sd) < 0)
                return false;

            if (accessor.Delete(ExtraDAL.GetDeleteStandard()) < 0)
                return false;

            if (accessor.Delete(ExtraDAL.GetDeleteStandardProofControl()) < 0)
                return false;

            // PrinterCali, like PrintStatus, PrinterPaper and Printer after it, is cleared without
            // any condition.
            var pcali = new QUARORIOTable("PrinterCali");
            if (accessor.Delete(pcali) < 0)
                return false;


            var printerStatus = new QUARORIOTable("PrintStatus");
            if (accessor.Delete(printerStatus) < 0)
                return false;

            // Printer
            var printerPaper = new QUARORIOTable("PrinterPaper");
            if (accessor.Delete(printerPaper) < 0)
                return false;

            var printer = new QUARORIOTable("Printer");
            if (accessor.Delete(printer) < 0)
                return false;

            // The printer type paper and paper size type deletes from ExtraDAL run before the
            // filtered PaperType and PaperSize deletes.
            if (accessor.Delete(ExtraDAL.GetDeletePrinterTypePaper(accessor.Adaption)) < 0)
                return false;

            if (accessor.Delete(ExtraDAL.GetDeletePaperSizeType(accessor.Adaption)) < 0)
                return false;

            if (accessor.Delete(ExtraDAL.GetDeletePaperSizeTypeForSize()) < 0)
                return false;

            var paperTypes = new QUARORIOTable("PaperType");
            paperTypes.AddGuidCondition("Creator", Guid.Empty, Comparasion.equal, false);
            if (accessor.Delete(paperTypes) < 0)
                return false;

            var paperSizes = new QUARORIOTable("PaperSize");
            // Only PaperSize rows matched by this UserDefined condition with the value 1 are
            // targeted; Pattern, Strip and LabelTemplate use the same condition.
            paperSizes.AddNumericCondition("UserDefined", 1, Comparasion.equal, false);
            if (accessor.Delete(paperSizes) < 0)
                return false;

            // Tiling tables
            // Tiling -> pattern part property
            if (accessor.Delete(ExtraDAL.GetDeletePatternProperty()) < 0)
                return false;

            // Two separate pattern property deletes run before the pattern part and pattern
            // deletes.
            if (accessor.Delete(ExtraDAL.GetDeletePatternProperty2()) < 0)
                return false;

            // Tiling -> pattern part
            if (accessor.Delete(ExtraDAL.GetDeletePatternPart()) < 0)
                return false;

            // Tiling -> pattern
            var patterns = new QUARORIOTable("Pattern");
            patterns.AddNumericCondition("UserDefined", 1, Comparasion.equal, false);
            if (accessor.Delete(patterns) < 0)
                return false;

            var colorconversionpolicy = new QUARORIOTable("ColorConversionPolicy");
            if (accessor.Delete(colorconversionpolicy) < 0)
                return false;

            var strips = new QUARORIOTable("Strip");
            strips.AddNumericCondition("UserDefined", 1, Comparasion.equal, false);
            if (accessor.Delete(strips) < 0)
                return false;

            // ChannelMappingRuleDetails is deleted before ChannelMappingRule, and
            // SmartHotfolderRuleDetail before SmartHotfolderRule, so each details table is emptied
            // first.
            var removedSeparationList = new QUARORIOTable("ChannelMappingRuleDetails");
            if (accessor.Delete(removedSeparationList) < 0)
                return false;

            var removedSeparationRules = new QUARORIOTable("ChannelMappingRule");
            if (accessor.Delete(removedSeparationRules) < 0)
                return false;

            var remoteSites = new QUARORIOTable("RemoteSite");
            if (accessor.Delete(remoteSites) < 0)
                return false;

            // SmartHotfolderRuleDetail
            var smartHotfolderRuleDetail = new QUARORIOTable("SmartHotfolderRuleDetail");
            if (accessor.Delete(smartHotfolderRuleDetail) < 0)
                return false;

            // SmartHotfolderRule
            var smartHotfolderRule = new QUARORIOTable("SmartHotfolderRule");
            if (accessor.Delete(smartHotfolderRule) < 0)
                return false;

            var labelTemplates = new QUARORIOTable("LabelTemplate");
            labelTemplates.AddNumericCondition("UserDefined", 1, Comparasion.equal, false);
            if (accessor.Delete(labelTemplates) < 0)
                return false;

            // Reached only after every Delete returned zero or more.
            return true;
        }
    }
} // end of namespace QUARORIO.Db.SystemRestore
