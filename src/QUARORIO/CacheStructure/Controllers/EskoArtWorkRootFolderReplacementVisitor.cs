/*
 * Walks a job element tree and rewrites spot-colour channel definitions in place at every job
 * root, job, frame, image, strip, job strip and label node. A channel is changed only if it is a
 * spot colour that was found in the database and its database type is Eskoartwork or
 * Esko_SpotFolder. Its database path is replaced with the one given at construction, and so is its
 * gamut when a gamut file was given. Start dispatches the root through VisitChildPattern, and each
 * Visit method rewrites its node's channels before IterateChilds recurses into the children.
 */
using System;
using System.Collections.Generic;

using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.SpotColors;
using QUARORIO.CPTypes.Types;

namespace QUARORIO.CacheStructure.Controllers
{
    using Frame = QUARORIO.Caching.JobElements.Frame;
    using Job = QUARORIO.Caching.JobElements.Job;
    public class EskoArtWorkRootFolderReplacementVisitor : IVisitorLauncher<IJobElement>, IVisitor
    {
        #region Constructors
        /// <summary>
        /// Without a gamut file, _gamutFile stays empty, so only the database path of matching
        /// channels is replaced.
        /// </summary>
        public EskoArtWorkRootFolderReplacementVisitor(string newSpotDbPath, string spotSet, SpotDbType spotType)
        {
            this._newSpotDbPath = newSpotDbPath;
            this._spotSet = spotSet;
            this._spotType = spotType;
        }
        /// <summary>
        /// Chains to the three-argument constructor first, then stores the gamut file used as the
        /// replacement gamut.
        /// </summary>
        public EskoArtWorkRootFolderReplacementVisitor(string newSpotDbPath, string spotSet, SpotDbType spotType, string gamutFile):this(newSpotDbPath, spotSet, spotType)
        {
            this._gamutFile = gamutFile;
        }
        #endregion

        #region IVisitorLauncher Members

        public IQuarorioResult Start(IJobElement jobElement)
        {
            return VisitChildPattern.VisitChild(this, jobElement);
        }

        #endregion

        #region IVisitor Members

        public virtual IQuarorioResult VisitJobRoot(JobRoot jobRoot)
        {
            SearchAndReplaceInChannels(jobRoot.Channels);
            return IterateChilds(jobRoot);
        }
        public virtual IQuarorioResult VisitJob(Job job)
        {
            SearchAndReplaceInChannels(job.Channels);
            return IterateChilds(job);
        }
        public virtual IQuarorioResult VisitFrame(Frame frame)
        {
            SearchAndReplaceInChannels(frame.Channels);
            return IterateChilds(frame);
        }
        public virtual IQuarorioResult VisitImage(ImageDef image)
        {
            // Images carry background channels as well as their own channels, and both sets are
            // rewritten, background first.
            SearchAndReplaceInChannels(image.BackgroundChannels.Channels);
            SearchAndReplaceInChannels(image.Channels);
            return IterateChilds(image);
        }
        public virtual IQuarorioResult VisitStrip(QUARORIO.Caching.JobElements.Strip strip)
        {
            SearchAndReplaceInChannels(strip.Channels);
            return IterateChilds(strip);
        }
        public virtual IQuarorioResult VisitJobStrip(JobStrip jobStrip)
        {
            SearchAndReplaceInChannels(jobStrip.BackgroundChannels.Channels);
            SearchAndReplaceInChannels(jobStrip.Channels);
            return IterateChilds(jobStrip);
        }
        public virtual IQuarorioResult VisitLabel(Label label)
        {
            SearchAndReplaceInChannels(label.Channels);
            return IterateChilds(label);
        }
        #endregion
        #region private

        /// <summary>
        /// Elements that do not implement IChilds are leaves and yield success. Otherwise the
        /// children are dispatched in list order, and the first result that did not succeed is
        /// returned at once, so later siblings are not visited.
        /// </summary>
        protected IQuarorioResult IterateChilds(IJobElement jobElement)
        {
            if (jobElement is IChilds)
            {
                foreach (IJobElement job in (jobElement as IChilds).ReadOnlyChildsList)
                {
                    IQuarorioResult res = VisitChildPattern.VisitChild(this, job);

                    if (!res.Succeeded)
                        return res;
                }
            }
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// A null channel collection is a no-op. Channels with no colour definition, a non-spot
        /// type, no database match or another database type are left as they are.
        /// </summary>
        void SearchAndReplaceInChannels(IEnumerable<IChannel> channels)
        {
            if (channels == null)
                return;

            foreach (IChannel cha in channels)
            {
                if (cha.ColorDefinition != null && ChannelType.SpotColor == cha.ColorDefinition.ChannelColor && cha.ColorDefinition.FoundInDB)
                {
                    if (SpotDbType.Eskoartwork == cha.ColorDefinition.SpotColorDbType || SpotDbType.Esko_SpotFolder == cha.ColorDefinition.SpotColorDbType)                    
                    {
                        cha.ColorDefinition.SpotColorDbPath = this._newSpotDbPath;
                        // A null or empty gamut file keeps the channel's existing gamut.
                        if (!String.IsNullOrEmpty(this._gamutFile))
                            cha.ColorDefinition.SpotColorGamut = this._gamutFile;
                    }
                }
            }
        }
        #endregion

        #region privateMembers
        string _newSpotDbPath;
        string _spotSet;
        string _gamutFile = string.Empty;
        SpotDbType _spotType;
        #endregion
    }
}
