/*
 * Defines the repository rule model that XmlSerializer reads from XML: rules that pair filters
 * with actions. Each action adds Patch objects to a shared list for one FileRequest.
 * DeliverRequestedFile uses the request's own path on both sides of the patch. DeliverFile lets
 * regex remappings change the source path and the installation path separately. RemapString holds
 * one From/To regex substitution, and RepositoryRule carries the attributes that let derived
 * action types be deserialized.
 */
using System;
using QUARORIO.CPTypes.FileLoadService;
using System.IO;
using System.Xml.Serialization;
using System.Text.RegularExpressions;
using System.Collections.Generic;

namespace CPTools.Updates
{
    // Base for actions defined in the XML
    public class RepositoryAction
    {
        // Each action when executed generates output in the form of patches that applied against consumer's existing
        // files will patch them so instead of a file requested is placed right at the distribution file's location from
        // repository. Other action may cause installing new files or may combine two files (say embedding a profile to
        // a new PDF) into one output file. Result collection is used by the processor. Each time a sequence of actions
        // start executing an empty collection is created and consequtevily the actions started with it. Each action can
        // add one or more patches to the collection.
        internal virtual void Execute(ProductContext context, FileRequest request, IList<IPatch> resultCollection)
        {
        }
    }

    public class DeliverRequestedFile : RepositoryAction
    {
        // Creates a single patch that after applying causes to install the file requested replacing existing versions of the file
        // (if any) at the requested locations.
        internal override void Execute(ProductContext context, FileRequest request, IList<IPatch> resultCollection)
        {
            // Path.Combine with an empty RelativePath yields just the name, so a request for a
            // bare file name works too.
            Patch patch = new Patch(Path.Combine(request.RelativePath, request.Name), Path.Combine(request.RelativePath, request.Name));
            resultCollection.Add(patch);
        }
    }

    public class RemapString
    {
        public string From { get; set; }
        public string To { get; set; }

        /// <summary>
        /// Leaves the input unchanged unless both From and To are non-empty, so a half-configured
        /// remap has no effect.
        /// </summary>
        public string Remap(string input)
        {
            string result = input;
            if (!string.IsNullOrEmpty(From) && !string.IsNullOrEmpty(To))
            {
                // From is a .NET regular expression and every match is replaced; To may use group
                // references such as $1. For example, From "^Old" and To "New" turn "OldProfiles"
                // into "NewProfiles".
                Regex pattern = new Regex(From);
                result = pattern.Replace(input, To);
            }

            return result;

        }
    }

    public class DeliverFile : RepositoryAction
    {
        public RemapString RemapPath { get; set; }
        public RemapString RemapFileName { get; set; }
        public RemapString RemapInstallationPath { get; set; }
        public RemapString RemapInstallationFileName { get; set; }

        // Creates a single patch that after application causes to install the file at requested location(s) according to the rules applied.
        // Rules are:
        // - Input path (or resuest's one if input one is not defined) is remapped
        // - Input file name (or request's one if input one is not defined) is remapped
        // - Installation path (or request's one if not defined) is remapped
        // - Installation file name (or request's one if not defined) is remapped
        internal override void Execute(ProductContext context, FileRequest request, IList<IPatch> resultCollection)
        {
            // The source parts and the installation parts below both start from the request and
            // are remapped independently, so a missing remap keeps the request's value.
            string relativePath = request.RelativePath;
            string fileName = request.Name;

            if (null != RemapPath)
            {
                relativePath = RemapPath.Remap(relativePath);
            }

            if (null != RemapFileName)
            {
                fileName = RemapFileName.Remap(fileName);
            }

            string relativeInstallationPath = request.RelativePath;
            string installationFileName = request.Name;

            if (null != RemapInstallationPath)
            {
                relativeInstallationPath = RemapInstallationPath.Remap(relativeInstallationPath);
            }

            if (null != RemapInstallationFileName)
            {
                installationFileName = RemapInstallationFileName.Remap(installationFileName);
            }

            // The first argument is built from the installation parts and the second from the
            // remapped source parts, which matches the order used by DeliverRequestedFile.
            Patch patch = new Patch(Path.Combine(relativeInstallationPath, installationFileName), Path.Combine(relativePath, fileName));
            resultCollection.Add(patch);
        }
    }

    /// <summary>
    /// XmlInclude lets XmlSerializer accept these derived types in the Action array, written as
    /// Action elements carrying xsi:type. An untyped Action element becomes a base
    /// RepositoryAction, which adds no patches.
    /// </summary>
    [XmlInclude(typeof(DeliverRequestedFile))]
    [XmlInclude(typeof(DeliverFile))]
    // Repository rule that defines what actions needs to be executed when having the set of filters provided by the rule are matching
    // a certain request coming from a consumer.
    public class RepositoryRule
    {
        // Filters should narrow  set of patching cases until there is a single match only.
        // If none matches the patching process will stop. If more than one matches then the first one in the list of 
        // matched rules will be used.
        [XmlElement]
        public RepositoryFilter[] Filter { get; set; }

        // Each action should apply a certain function to the patching process.
        // See action types.
        [XmlElement]
        public RepositoryAction[] Action { get; set; }
    }

    // Root element of the Repository definition.
    // Filters in single rule are related each other by logical OR operator.
    // The first rule in the set whose filters match a request is used.
    // Filters are not expressed as a separate tag in the XML.
    public class RepositoryRuleset
    {
        /// <summary>
        /// [XmlElement] on the array means each rule is a Rules element directly under the root,
        /// with no wrapper element; Filter and Action entries follow the same pattern inside a
        /// rule.
        /// </summary>
        [XmlElement]
        public RepositoryRule[] Rules { get; set; }
    }
}
