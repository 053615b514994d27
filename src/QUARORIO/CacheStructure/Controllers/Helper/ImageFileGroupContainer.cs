/*
 * Groups the image files under a frame and builds ImageInfoAdditional for its images, keeping the
 * last result it built. CreateFromFrame walks the frame tree and collects the file paths of leaf
 * images and the pattern id of the first image that has children. It then passes them to
 * JobManager.GroupImagesForJobs to get the groups. If it finds no files, it returns a default
 * container that always yields ImageInfoAdditionalDefault. BuildImageInfoAdditional finds the
 * group for an image by comparing full file paths. It caches the result by image ID and
 * print-order flag, so repeated calls with the same pair return the same instance.
 */
using System;
using System.Collections.Generic;
using QUARORIO.Caching.Managers;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.CPInterop;
using QUARORIO.CPTypes.ColorDefinition;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Interfaces.Dialog;
using QUARORIO.XmlClasses.ImageCombinations;
using System.IO;

namespace QUARORIO.CacheStructure.Controllers.Helper
{
    using Frame = QUARORIO.Caching.JobElements.Frame;
    class ImageFileGroupContainer
    {
        /// <summary>
        /// These three fields form a cache that holds one entry; each new build replaces the
        /// previous entry.
        /// </summary>
        Guid _currentImageId;
        ImageInfoAdditional _currentImageInfo;
        bool _currentProcessPrintOrder;
        List<ImageFileGroup> _imageFileGroupList;

        public ImageFileGroupContainer(List<ImageFileGroup> imageFileGroupList)
        {
            _imageFileGroupList = imageFileGroupList;
        }

        public static ImageFileGroupContainer CreateFromFrame(Frame frame, String typesXml, IInterop interop)
        {
            Guid patternId = Guid.Empty;

            Dictionary<string, IPageSelectionInfo> fileNames = new Dictionary<string, IPageSelectionInfo>();
            CollectFiles(frame, ref fileNames, ref patternId);

            if (fileNames.Count == 0)
                return new ImageFileGroupContainerDefault();

            List<ImageFileGroup> imageFileGroups = new List<ImageFileGroup>();

            // The out argument replaces the empty list made above; the container holds whatever
            // list the grouping call produces.
            JobManager.GroupImagesForJobs(fileNames, patternId, typesXml, interop.HFTools, out imageFileGroups, true, null);

            return new ImageFileGroupContainer(imageFileGroups);
        }

        public virtual ImageInfoAdditional BuildImageInfoAdditional(Frame frame)
        {
            foreach(IJobElement imageElem in frame.ChildsList)
            {
                if (imageElem is ImageDef)
                {
                    var image = imageElem as ImageDef;
                    // Only direct children of the frame are searched. The first ImageDef found is
                    // built with print-order adjustment off.
                    return BuildImageInfoAdditional(image, false); // return 1st one
                }
            }
            return null; // Cannot find any
        }

        public virtual ImageInfoAdditional BuildImageInfoAdditional(ImageDef image, bool processPrintOrder)
        {
            if (image.ID == _currentImageId && processPrintOrder == _currentProcessPrintOrder)
                return _currentImageInfo;

            ImageFileGroup imageFileGroup = FindImageFileGroup(image);

            // If no group matches, the method returns null and leaves the cached entry as it was.
            if (imageFileGroup == null)
                return null;

            // The key is stored before the build runs, so even a null build result is cached. The
            // next call with the same key returns that null without building again.
            _currentImageId = image.ID;
            _currentProcessPrintOrder = processPrintOrder;
            _currentImageInfo = ImageInfoAdditional.BuildFromImageFileGroupList(imageFileGroup);

            if (_currentImageInfo != null)
            {
                // The adjustment changes the cached instance in place. Because the flag is part of
                // the key, a call with the other flag value builds a new, unadjusted instance.
                if (processPrintOrder && _currentImageInfo.HasPrintOrderValues())
                    _currentImageInfo.AdjustPrintOrder();
            }

            return _currentImageInfo;
        }

        private ImageFileGroup FindImageFileGroup(ImageDef imageRoot)
        {
            // A group with a single file (no SubImages) matches a root whose own path gives the
            // same full path. For every other case the root's ImageDef children are checked.
            // Against a group with SubImages, every child must appear among the sub-files. Against
            // a single-file group, any one child with the same path as the group's file is enough.
            return _imageFileGroupList.Find(imageFileGroup =>
            {
                if (imageFileGroup.ImageFilesGroup.files.file.SubImages == null && !string.IsNullOrEmpty(imageRoot.FilePathName))
                {
                    return Path.GetFullPath(imageRoot.FilePathName) ==
                                Path.GetFullPath(imageFileGroup.ImageFilesGroup.files.file.FileName);
                }

                bool found = true;
                foreach (IJobElement child in imageRoot.ReadOnlyChildsList)
                {
                    if (child is ImageDef)
                    {
                        ImageDef image = child as ImageDef;

                        if (imageFileGroup.ImageFilesGroup.files.file.SubImages != null)
                        {
                            found &= Array.Exists(imageFileGroup.ImageFilesGroup.files.file.SubImages.files,
                                file => Path.GetFullPath(image.FilePathName) == Path.GetFullPath(file.FileName));
                        }
                        else if (Path.GetFullPath(image.FilePathName) ==
                                 Path.GetFullPath(imageFileGroup.ImageFilesGroup.files.file.FileName))
                        {
                            return true;
                        }
                    }
                }

                // A group with SubImages also matches when the root has no ImageDef children,
                // because found starts as true. Example: a root with two children A and B matches
                // sub-files {A, B, C}, but it does not match {A, C}.
                return found && imageFileGroup.ImageFilesGroup.files.file.SubImages != null;
            });
        }

        static void CollectFiles(IJobElement rootNode, ref Dictionary<string, IPageSelectionInfo> fileNames, ref Guid patternId)
        {
            if (rootNode is ImageDef)
            {
                ImageDef image = rootNode as ImageDef;
                // Only leaf images add file names. A path seen twice is kept once.
                if (image.ChildsList.Count == 0)
                {
                    fileNames[image.FilePathName] = null;
                    return;
                }
                else if (patternId == Guid.Empty)
                    patternId = image.PatternId;
            }

            // Leaf images have already returned, so only containers and images with children
            // recurse from here.
            if (rootNode is IChilds)
            {
                foreach(IJobElement child in (rootNode as IChilds).ReadOnlyChildsList)
                {
                    CollectFiles(child, ref fileNames, ref patternId); // Recursive call through Childs list
                }
            }
        }
    }

    class ImageFileGroupContainerDefault : ImageFileGroupContainer
    {
        /// <summary>
        /// The group list is null here. Both overrides return defaults without searching it.
        /// </summary>
        public ImageFileGroupContainerDefault() : base(null) { }

        public override ImageInfoAdditional BuildImageInfoAdditional(Frame frame)
        {
            return new ImageInfoAdditionalDefault();
        }

        public override ImageInfoAdditional BuildImageInfoAdditional(ImageDef image, bool processPrintOrder)
        {
            return new ImageInfoAdditionalDefault();
        }
    }
}
