/*
 * Front end for label and report output. Init stores a processor that renders output and a spooler
 * that delivers it. ConfigLabel and ConfigReport store one configuration for each kind of output,
 * and the print methods combine these. Every print call first passes IsReady, which checks
 * initialisation, then configuration, then non-empty results. Failure is reported through a bool
 * and a message instead of a thrown exception, and exceptions from rendering or delivery are
 * caught and turned into that message. Report printing and previews share DeliverReport; the
 * preview only substitutes a configuration that points at a fresh file.
 */
using System;
using System.Drawing;
using System.IO;
using LROutputManager.Configuration;
using LROutputManager.Interfaces;

namespace LROutputManager
{
    /// <summary>
    /// Renders labels and reports with its processor and hands them to its spooler, each to the
    /// target last configured for it.
    /// </summary>
    public class OutputManager : ILROutputManager
    {
        /// <summary>
        /// Null until Init runs; IsReady rejects every print call until both the processor and the
        /// spooler are set.
        /// </summary>
        private ILROutputProcessor _processor;
        private ILRSpooler _spooler;
        private LRConfiguration _labelConfiguration;
        private LRConfiguration _reportConfiguration;

        public void Init(ILROutputProcessor processor, ILRSpooler spooler)
        {
            _processor = processor;
            _spooler = spooler;
        }

        public bool ConfigLabel(LRConfiguration configuration, out string errorMessage)
        {
            // A rejected configuration leaves the previously stored one in place, because the
            // field is assigned only on success.
            return Configure(configuration, ref _labelConfiguration, out errorMessage);
        }

        public bool ConfigReport(LRConfiguration configuration, out string errorMessage)
        {
            return Configure(configuration, ref _reportConfiguration, out errorMessage);
        }

        public bool PrintLabel(string resultsXml, bool overwrite, out string errorMessage)
        {
            if (!IsReady(_labelConfiguration, resultsXml, out errorMessage))
            {
                return false;
            }

            try
            {
                // The bitmap is disposed as soon as DeliverImage returns, so the spooler must be
                // done with it by then.
                using (Bitmap label = _processor.RenderLabel(resultsXml, _labelConfiguration))
                {
                    return _spooler.DeliverImage(label, _labelConfiguration.Target, overwrite, out errorMessage);
                }
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
                return false;
            }
        }

        public bool PrintReport(string resultsXml, bool overwrite, out string errorMessage)
        {
            string filePath;
            // The written file's path is discarded here; only the preview needs it.
            return DeliverReport(resultsXml, _reportConfiguration, overwrite, out filePath, out errorMessage);
        }

        /// <summary>
        /// Writes the report as an HTML file into a new folder of its own inside the configured
        /// folder (or the temp folder when the target is no folder) and returns its path. Callers
        /// delete the preview's whole folder afterwards.
        /// </summary>
        public bool CreateReportPreview(string resultsXml, out string previewHtmlFilePath, out string errorMessage)
        {
            previewHtmlFilePath = string.Empty;
            if (_reportConfiguration == null)
            {
                errorMessage = "The report is not configured.";
                return false;
            }

            string folder = _reportConfiguration.Target.Destination;
            // A destination that is not an existing folder, such as a printer name or a file path,
            // falls back to the temp folder.
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
            {
                folder = Path.GetTempPath();
            }
            // One GUID names a new subfolder and a second one names the file in it, giving
            // <folder>\<guid1>\<guid2>.html. SpoolerHelper creates the missing subfolder before it
            // writes.
            folder = Path.Combine(folder, Guid.NewGuid().ToString());
            LRConfiguration previewConfiguration = new LRConfiguration(_reportConfiguration.LogoFilePath,
                new Target.LRTarget(_reportConfiguration.Target.TargetType, Path.Combine(folder, Guid.NewGuid() + ".html")));
            // Overwrite is true because the file name is new in any case.
            return DeliverReport(resultsXml, previewConfiguration, true, out previewHtmlFilePath, out errorMessage);
        }

        private bool DeliverReport(string resultsXml, LRConfiguration configuration, bool overwrite, out string filePath, out string errorMessage)
        {
            filePath = string.Empty;
            if (!IsReady(configuration, resultsXml, out errorMessage))
            {
                return false;
            }

            try
            {
                string html = _processor.RenderReportHtml(resultsXml, configuration);
                // filePath is whatever the spooler reports, and stays empty when the report is
                // printed.
                return _spooler.DeliverHtml(html, configuration.Target, overwrite, out filePath, out errorMessage);
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
                return false;
            }
        }

        private static bool Configure(LRConfiguration configuration, ref LRConfiguration field, out string errorMessage)
        {
            errorMessage = string.Empty;
            // A target without a destination is refused, since the spooler chooses file, folder or
            // printer from the destination string alone.
            if (configuration == null || configuration.Target == null || string.IsNullOrEmpty(configuration.Target.Destination))
            {
                errorMessage = "No output target given.";
                return false;
            }

            field = configuration;
            return true;
        }

        /// <summary>
        /// The checks run in order and the first failure sets the message; an empty message means
        /// ready.
        /// </summary>
        private bool IsReady(LRConfiguration configuration, string resultsXml, out string errorMessage)
        {
            errorMessage = string.Empty;
            if (_processor == null || _spooler == null)
            {
                errorMessage = "The output manager is not initialised.";
            }
            else if (configuration == null)
            {
                errorMessage = "The output is not configured.";
            }
            else if (string.IsNullOrEmpty(resultsXml))
            {
                errorMessage = "There are no results to print.";
            }
            return errorMessage.Length == 0;
        }
    }
}
