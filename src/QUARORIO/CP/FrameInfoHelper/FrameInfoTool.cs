/*
 * Builds the per-image rows of a frame information view from a list of images and optional state
 * descriptions. PrepareData first uses MakeFileGroups to group page numbers by image ID. It then
 * creates one FrameItem per image, holding the image's state (Waiting when none is given), a
 * display name, child entries for a page or for child files, and a running number that tells apart
 * images sharing a display name. The returned dictionary is keyed by each item's ParentId.
 */
namespace QUARORIO.CP.FrameInfoHelper
{
    using QUARORIO.BasicTypes.States;
    using QUARORIO.Caching.Interfaces;
    using QUARORIO.CPTypes.FrameInfoHelper;
    using QUARORIO.CPTypes.Interfaces.Dialog;
    using QUARORIO.Localized.Resources.Properties;
    using QUARORIO.Tools;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;

    public class FrameInfoTool
    {
        #region Public methods

        /// <summary>
        /// A null stateInfos is treated as empty, so every image then gets Waiting with an empty
        /// message.
        /// </summary>
        public static Dictionary<Guid, FrameItem> PrepareData(IList<IImage> images, Dictionary<Guid, IStateInfoDescription> stateInfos)
        {
            Dictionary<Guid, FrameItem> items = new Dictionary<Guid, FrameItem>();
            Dictionary<Guid, List<string>> dict = MakeFileGroups(images);

            if (stateInfos == null)
                stateInfos = new Dictionary<Guid, IStateInfoDescription>();

            foreach (IImage image in images)
            {
                ImageStatus status = ImageStatus.Waiting;
                string stateMessage = string.Empty;

                if (stateInfos != null && stateInfos.Count > 0 && stateInfos.ContainsKey(image.ID))
                {
                    status = stateInfos[image.ID].State;
                    stateMessage = stateInfos[image.ID].StateMessage;
                }

                FrameItem item = new FrameItem(image.ID, status, stateMessage);
                // Unnamed images show the localized image title; otherwise the file name without
                // its extension is used, e.g. plan.tif becomes plan.
                if (string.IsNullOrEmpty(image.Name))
                    item.ParentName = Resources.Dialogs_Image_Title;
                else
                    item.ParentName = Path.GetFileNameWithoutExtension(image.Name);

                // A single page entry is added only for multi-page sources, and only when the
                // image's ID occurs more than once in the list or occurs once with no children.
                // The entry uses the full file name and the page number passed through
                // IncrementPageNumber.
                if ((dict[image.ID].Count > 1) || (dict[image.ID].Count == 1 && image.ReadOnlyChildsList.Count == 0))
                {
                    if (image.SourceImageDescription.IsMultiPage)
                    {
                        string childName = Path.GetFileName(image.FilePathName);
                        string pageNumber = QuarorioImagePageNumberHelper.IncrementPageNumber(image.PageNumber);
                        ChildItem childItem = new ChildItem(childName, pageNumber, ImageStatus.Waiting);
                        item.Children.Add(childItem);
                    }
                }
                else if (image.ReadOnlyChildsList.Count > 0)
                {
                    // Otherwise each child file becomes an entry without a page number. A child
                    // whose base name equals the parent name, ignoring case, keeps its extension,
                    // so plan.pdf under parent plan is shown as plan.pdf.
                    for (int i = 0, count = image.ReadOnlyChildsList.Count; i < count; i++)
                    {
                        string fileName = Path.GetFileNameWithoutExtension(image.ReadOnlyChildsList[i].FilePathName);
                        if (string.Compare(fileName, item.ParentName, true, CultureInfo.InvariantCulture) == 0)
                            fileName = Path.GetFileName(image.ReadOnlyChildsList[i].FilePathName);

                        ChildItem childItem = new ChildItem(fileName, string.Empty, ImageStatus.Waiting);
                        item.Children.Add(childItem);
                    }
                }

                if (!string.IsNullOrEmpty(item.ParentName))
                {
                    // The number ends as 1 plus the count of earlier items with the same display
                    // name, compared case-sensitively, so the second image named plan gets 2 and
                    // the third gets 3. Without a match, ImageNumber is left as the constructor
                    // set it.
                    int i = 1;
                    foreach (FrameItem fi in items.Values)
                    {
                        if (fi.ParentName == item.ParentName)
                        {
                            item.ImageNumber = ++i;
                        }
                    }
                }

                items.Add(item.ParentId, item);
            }

            return items;
        }

        #endregion Public methods

        #region Private methods

        /// <summary>
        /// Maps each image ID to the page numbers of all list entries with that ID, in list order.
        /// PrepareData uses the size of each list to choose between a page entry and child-file
        /// entries.
        /// </summary>
        private static Dictionary<Guid, List<string>> MakeFileGroups(IList<IImage> images)
        {
            Dictionary<Guid, List<string>> result = new Dictionary<Guid, List<string>>();
            for (int i = 0, count = images.Count; i < count; i++)
            {
                IImage item = images[i];
                if (!result.ContainsKey(item.ID))
                {
                    List<string> list = new List<string>();
                    list.Add(item.PageNumber);

                    result[item.ID] = list;
                }
                else
                {
                    result[item.ID].Add(item.PageNumber);
                }
            }

            return result;
        }

        #endregion Private methods
    }
}
