/*
 * Turns file requests into ordered patch collections using the rule set read from the repository
 * XML. ProceedRequest picks the first rule with any matching filter and runs its actions in order
 * to produce patches. Those patches are wrapped in a PatchCollection that remembers which request
 * produced each one. Collections can be merged with Add, and ResolvePatchCollection then drops
 * every patch whose effect another patch already includes. It also moves that patch's requests
 * onto the surviving patch, so each request still knows which patches serve it.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;
using System.IO;
using System.Text.RegularExpressions;
using QUARORIO.CPTypes.FileLoadService;
using QUARORIO.CPTypes.Interfaces.FileLoadService;

namespace CPTools.Updates
{
    public class RepositoryProcessor
    {
        /// <summary>
        /// Relative name, resolved against the process's current directory by Path.GetFullPath in
        /// the constructor.
        /// </summary>
        private const string _defaultRepositoryFileName = "repository_V0.xml";
        private readonly RepositoryRuleset _ruleset;

        #region PatchCollection

        // Patches used to patch consumer's existing files.
        private class PatchCollection : IPatchCollection
        {
            // Patches must not be re-ordered so order is maintained with list.
            // Once this list is written then some applying some patches will render this list's order numbers obsolete.
            // Be careful how to use IndexOf(). It has to be valid when an Action evaluates it depending on the processes states.
            private List<IPatch> _patchesOrdered = new List<IPatch>();
            /// <summary>
            /// These two maps are the reverse of each other and must be updated together.
            /// GetAffectedRequests reads the first map, and RemoveEqualPatches rewrites both.
            /// </summary>
            private Dictionary<IPatch, List<FileRequest>> _requestsByPatch = new Dictionary<IPatch, List<FileRequest>>();
            private Dictionary<FileRequest, List<IPatch>> _patchesByRequest = new Dictionary<FileRequest, List<IPatch>>();

            public PatchCollection()
            {
            }

            /// <summary>
            /// If the same patch occurs twice in patches, adding it as a dictionary key throws
            /// ArgumentException.
            /// </summary>
            public PatchCollection(FileRequest request, IEnumerable<IPatch> patches)
            {
                _patchesOrdered.AddRange(patches);
                _patchesByRequest.Add(request, new List<IPatch>(patches));
                FileRequest[] requests = {request};
                // Each patch gets its own list copy, so a later AddRange for one patch does not
                // change the lists of other patches.
                _patchesOrdered.ForEach(x => _requestsByPatch.Add(x, new List<FileRequest>(requests)));
            }

            public void RemoveEqualPatches()
            {
                DoRemoveEqualPatches();
            }

            #region IPatchCollection

            public int PatchCount
            {
                get { return _patchesOrdered.Count; }
            }

            public IEnumerable<IPatch> PatchSequence
            {
                get { return _patchesOrdered; }
            }

            /// <summary>
            /// Throws KeyNotFoundException for a patch that is not in this collection or that was
            /// removed as superseded.
            /// </summary>
            public IEnumerable<FileRequest> GetAffectedRequests(IPatch patch)
            {
                return _requestsByPatch[patch];
            }

            /// <summary>
            /// Ignoring self-merge stops the lists from doubling. Only PatchCollection instances
            /// are accepted, because the merge reads their private maps.
            /// </summary>
            public void Add(IPatchCollection otherCollection)
            {
                if (this == otherCollection)
                {
                    return;
                }

                PatchCollection casted = otherCollection as PatchCollection;
                if (null == casted)
                {
                    throw new ArgumentException();
                }

                // Appends in order without removing duplicates; patches shared between requests
                // are merged later by RemoveEqualPatches.
                _patchesOrdered.AddRange(casted._patchesOrdered);

                foreach (KeyValuePair<IPatch, List<FileRequest>> kvp in casted._requestsByPatch)
                {
                    List<FileRequest> list;
                    if (_requestsByPatch.TryGetValue(kvp.Key, out list))
                    {
                        // If there are two different requests with different profile checksums but they result a patch e.g. PreferenceESkin.Cip3PPF we should download the same PPF twice
                        list.AddRange(kvp.Value);
                    }
                    else
                    {
                        _requestsByPatch.Add(kvp.Key, new List<FileRequest>(kvp.Value));
                    }
                }

                foreach (KeyValuePair<FileRequest, List<IPatch>> kvp in casted._patchesByRequest)
                {
                    List<IPatch> list;
                    if (_patchesByRequest.TryGetValue(kvp.Key, out list))
                    {
                        list.AddRange(kvp.Value);
                    }
                    else
                    {
                        _patchesByRequest.Add(kvp.Key, new List<IPatch>(kvp.Value));
                    }
                }
            }

            #endregion

            private void DoRemoveEqualPatches()
            {
                // Maps each superseded patch to the patch that replaces it.
                Dictionary<IPatch, IPatch> replacements = new Dictionary<IPatch, IPatch>();
                foreach (IPatch potentialSupersede in _patchesOrdered)
                {
                    if (!replacements.ContainsKey(potentialSupersede))
                    {
                        // We don't want to search those patches that are already replacements
                        // If patch "nested" into a currently processed (as "potential") patch is already a replacement
                        // it will inherit potential. Otherwise it needs to be a replacement.
                        List<IPatch> patchesToSearch = _patchesOrdered.FindAll(x => potentialSupersede.IncludesEffectOf(x));
                        foreach (IPatch patchToSearch in patchesToSearch)
                        {
                            IPatch currentlyProcessedReplacement;
                            if (replacements.TryGetValue(patchToSearch, out currentlyProcessedReplacement))
                            {
                                // A patch that is already replaced moves to the new candidate only
                                // when the candidate also covers the current replacement, so the
                                // widest patch wins.
                                if (potentialSupersede.IncludesEffectOf(currentlyProcessedReplacement))
                                {
                                    replacements[patchToSearch] = potentialSupersede;
                                }
                            }
                            else
                            {
                                replacements.Add(patchToSearch, potentialSupersede);
                            }
                        }
                    }
                }

                // Superseded patches leave the ordered list, while the surviving patches keep
                // their original relative order.
                _patchesOrdered.RemoveAll(x => replacements.ContainsKey(x));
                foreach (KeyValuePair<IPatch, IPatch> kvp in replacements)
                {
                    // Requests served by a superseded patch move to its replacement, so
                    // GetAffectedRequests still reports them.
                    _requestsByPatch[kvp.Value].AddRange(_requestsByPatch[kvp.Key]);
                    _requestsByPatch.Remove(kvp.Key);
                }

                // Entries are rewritten in place, so each request now points at the surviving
                // patches.
                foreach (List<IPatch> patchesByRequest in _patchesByRequest.Values)
                {
                    for (int index = 0; index < patchesByRequest.Count; ++index)
                    {
                        IPatch replacement;
                        if (replacements.TryGetValue(patchesByRequest[index], out replacement))
                        {
                            patchesByRequest[index] = replacement;
                        }
                    }
                }
            }
        }

        #endregion

        #region Construction

        public RepositoryProcessor() : this(_defaultRepositoryFileName)
        {
        }

        public RepositoryProcessor(string repositoryFileName)
        {
            using (
                XmlReader reader =
                    XmlReader.Create("file:///" + Path.GetFullPath(repositoryFileName)))
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof (RepositoryRuleset));
                _ruleset = (xmlSerializer.Deserialize(reader) as RepositoryRuleset);
            }
        }

        #endregion

        #region IRepositoryProcessorStrategy

        public IPatchCollection ProceedRequest(ProductContext context, FileRequest request)
        {
            // Rules and every rule's Filter must be non-null, because Array.Find and Array.Exists
            // throw ArgumentNullException on a null array.
            RepositoryRule rule = Array.Find(_ruleset.Rules,
                r => Array.Exists(r.Filter, x => x.Match(context, request)));

            if (null != rule)
            {
                List<IPatch> patches = new List<IPatch>();

                // Actions share one list in rule order, so patch order follows the order of the
                // actions in the XML; a null Action array throws here.
                foreach (RepositoryAction action in rule.Action)
                {
                    action.Execute(context, request, patches);
                }

                return new PatchCollection(request, patches);
            }

            // Null means no rule matched this request.
            return null;
        }

        /// <summary>
        /// Only collections created by this class are accepted; anything else throws
        /// ArgumentException.
        /// </summary>
        public void ResolvePatchCollection(IPatchCollection collection)
        {
            PatchCollection casted = collection as PatchCollection;
            if (null == casted)
            {
                throw new ArgumentException();
            }

            casted.RemoveEqualPatches();
        }

        #endregion
    }
}
