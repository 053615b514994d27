/*
 * Defines one row of a job grid: ten attributed properties describe the visible columns, and
 * GetPropertyValueByName returns a cell value for a column key. The JobName cell is computed from
 * the parent job's item list rather than read directly. A collapsed header row joins the image
 * names of its sibling items into one line. An expanded sub-item row shows its own image name with
 * an occurrence number when that name repeats. Each call rebuilds the occurrence counts from
 * scratch, so ParentJob and its JobItems must be set before the JobName value is requested.
 */
using QUARORIO.ColorProof.JobGridView;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace QUARORIO.CP.GUIElements.JobGridView
{
    /// <summary>
    /// Holds plain column data plus links to neighbouring rows and the owning job; only the JobName
    /// lookup reads state beyond its own fields.
    /// </summary>
    internal class JobGridViewJobItem : IJobItem
    {
        /// <summary>
        /// Yields "name (n)", where n is how many times that name has been seen so far in the item
        /// list.
        /// </summary>
        private const string FORMAT_MULTIPAGE = "{0} ({1})";
        /// <summary>
        /// Appended after a 36-character cut, so a shortened name is 39 characters long.
        /// </summary>
        private const string SUFFIX_MAX_LENGHT = "...";
        /// <summary>
        /// Placed between the job name and each image name on a collapsed header row.
        /// </summary>
        private const string SEPARATOR_IMAGES = " / ";

        private string _jobId;
        private string _jobName;
        private string _jobType;
        private string _nesting;
        private string _printer;
        private string _width;
        private string _height;
        private DateTime _created;
        private int? _priority;
        private int? _copies;
        private Guid _itemId;
        private JobItemType _itemType;
        private bool _selected;
        /// <summary>
        /// Neighbouring rows, stored as given; nothing in this class reads or updates them.
        /// </summary>
        private IJobItem _prevItem;
        private IJobItem _nextItem;
        private bool _isLastDisplayedItem;
        /// <summary>
        /// Required by GetJobNameOrImageName and the helpers it calls, which read its Collapsed
        /// flag and JobItems list.
        /// </summary>
        private IJob _parentJob;

        /// <summary>
        /// Column metadata: a key, a display position (1 to 10 across the properties), a comparer
        /// type used for sorting, the cell alignment and a flag left false on every column.
        /// </summary>
        [JobGridColumnPropertyAtribute("JobID", 1, typeof(QUARORIO.ColorProof.JobGridView.JobStringColumnComparer), DataGridViewContentAlignment.MiddleLeft, false)]
        public string JobId
        {
            get { return _jobId; }
            set { _jobId = value; }
        }

        [JobGridColumnPropertyAtribute("JobName", 2, typeof(QUARORIO.ColorProof.JobGridView.JobStringColumnComparer), DataGridViewContentAlignment.MiddleLeft, false)]
        public string JobName
        {
            get 
            {
                return _jobName;
            }
            set { _jobName = value; }
        }

        [JobGridColumnPropertyAtribute("JobType", 3, typeof(QUARORIO.ColorProof.JobGridView.JobStringColumnComparer), DataGridViewContentAlignment.MiddleLeft, false)]
        public string JobType
        {
            get { return _jobType; }
            set { _jobType = value; }
        }

        [JobGridColumnPropertyAtribute("Nesting", 4, typeof(QUARORIO.ColorProof.JobGridView.JobStringColumnComparer), DataGridViewContentAlignment.MiddleCenter, false)]
        public string Nesting
        {
            get { return _nesting; }
            set { _nesting = value; }
        }

        [JobGridColumnPropertyAtribute("Printer", 5, typeof(QUARORIO.ColorProof.JobGridView.JobStringColumnComparer), DataGridViewContentAlignment.MiddleCenter, false)]
        public string Printer
        {
            get { return _printer; }
            set { _printer = value; }
        }

        [JobGridColumnPropertyAtribute("Width", 6, typeof(QUARORIO.ColorProof.JobGridView.JobStringColumnComparer), DataGridViewContentAlignment.MiddleRight, false)]
        public string Width
        {
            get { return _width; }
            set { _width = value; }
        }

        [JobGridColumnPropertyAtribute("Height", 7, typeof(QUARORIO.ColorProof.JobGridView.JobStringColumnComparer), DataGridViewContentAlignment.MiddleRight, false)]
        public string Height
        {
            get { return _height; }
            set { _height = value; }
        }

        /// <summary>
        /// The only column that uses the date comparer; the value is returned boxed as a DateTime.
        /// </summary>
        [JobGridColumnPropertyAtribute("Created", 8, typeof(QUARORIO.ColorProof.JobGridView.JobDateTimeColumnComparer), DataGridViewContentAlignment.MiddleRight, false)]
        public DateTime Created
        {
            get { return _created; }
            set { _created = value; }
        }

        /// <summary>
        /// Nullable, so an unset priority comes back from GetPropertyValueByName as null, because a
        /// boxed empty int? is null.
        /// </summary>
        [JobGridColumnPropertyAtribute("Priority", 9, typeof(QUARORIO.ColorProof.JobGridView.JobIntColumnComparer), DataGridViewContentAlignment.MiddleCenter, false)]
        public int? Priority
        {
            get { return _priority; }
            set { _priority = value; }
        }

        [JobGridColumnPropertyAtribute("Copies", 10, typeof(QUARORIO.ColorProof.JobGridView.JobIntColumnComparer), DataGridViewContentAlignment.MiddleCenter, false)]
        public int? Copies
        {
            get { return _copies; }
            set { _copies = value; }
        }

        /// <summary>
        /// The properties from here down carry no column attribute and are not reachable through
        /// GetPropertyValueByName.
        /// </summary>
        public Guid ItemID
        {
            get { return _itemId; }
            set { _itemId = value; }
        }

        public JobItemType ItemType
        {
            get { return _itemType; }
            set { _itemType = value; }
        }


        public bool Selected
        {
            get { return _selected; }
            set { _selected = value; }
        }

        public IJobItem PrevItem
        {
            get { return _prevItem; }
            set { _prevItem = value; }
        }

        public IJobItem NextItem
        {
            get { return _nextItem; }
            set { _nextItem = value; }
        }

        public bool IsLastDisplayedItem
        {
            get { return _isLastDisplayedItem; }
            set { _isLastDisplayedItem = value; }
        }

        public IJob ParentJob
        {
            get { return _parentJob; }
            set { _parentJob = value; }
        }

        /// <summary>
        /// Maps a column key to its value with an exact, case-sensitive string match; only JobName
        /// is computed, and the other keys return the backing field directly.
        /// </summary>
        public Object GetPropertyValueByName(string propertyName)
        {
            switch (propertyName)
            {
                case "JobId":
                    return _jobId;
                case "JobName":
                    return GetJobNameOrImageName();
                // Gives the same value as the JobType key.
                case "AutoPlacement":
                    return _jobType;
                case "Nesting":
                    return _nesting;
                case "Printer":
                    return _printer;
                case "Width":
                    return _width;
                case "Height":
                    return _height;
                case "Created":
                    return _created;
                case "Priority":
                    return _priority;
                case "Copies":
                    return _copies;
                case "JobType":
                    return _jobType;
                // An unknown key yields null rather than an exception.
                default:
                    return null;
                   
            }
        }

        /// <summary>
        /// Returns the text for the JobName cell; when neither branch applies (a header on an
        /// expanded job, a sub-item on a collapsed job, or a job with two or fewer items) it
        /// returns _jobName unchanged.
        /// </summary>
        private string GetJobNameOrImageName()
        {
            var resultJobName = _jobName;
            var allImageNames = new Dictionary<string, int>();
            // Collapsed header: lists every non-empty name from index 2 onward. With job "J" and
            // items[2..4] named A, A, B, the result is "J / A (1) / A (2) / B".
            if(_parentJob.Collapsed && _itemType == JobItemType.Header && _parentJob.JobItems.Count > 2)
            {
                try
                {
                    //generate display image names as X/Y/Z/M.
                    for (var i = 2; i < _parentJob.JobItems.Count; i++)
                    {
                        if (!string.IsNullOrEmpty(_parentJob.JobItems[i].JobName))
                        {
                            // Counting happens before formatting, so each repeated name shows its
                            // running count at that point in the list.
                            AddImageNameAndCalculateTimeUsed(allImageNames, _parentJob.JobItems[i].JobName);
                            var imageToAdd = FormatImageNameToAdd(allImageNames, _parentJob.JobItems[i].JobName);
                            resultJobName = resultJobName + SEPARATOR_IMAGES + imageToAdd;
                        }


                    }
                }
                catch (Exception ex)
                {
                    // Any failure while building the text drops the partial result and falls back
                    // to the plain job name.
                    global::BasicTools.Logging.Logging.Log(ex);
                    resultJobName = _jobName;
                }
                return resultJobName;
            }
            //return image name
            else if (!_parentJob.Collapsed && _itemType == JobItemType.SubItem && _parentJob.JobItems.Count > 2)
            {
                // Expanded sub-item: counts names from index 2 up to this row, so a third-listed A
                // after two earlier A entries shows "A (3)".
                try
                {
                    //generate display image name
                    for (var i = 2; i < _parentJob.JobItems.Count; i++)
                    {
                        if (!string.IsNullOrEmpty(_parentJob.JobItems[i].JobName))
                        {
                            AddImageNameAndCalculateTimeUsed(allImageNames, _parentJob.JobItems[i].JobName); //usefull when multiple pages 
                            // Reference comparison finds this exact row; the break stops counting
                            // here, so the number reflects the row's position rather than the
                            // total.
                            if (_parentJob.JobItems[i] == this)
                            {
                                resultJobName = FormatImageName(_parentJob.JobItems[i].JobName, allImageNames);
                                break;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    global::BasicTools.Logging.Logging.Log(ex);
                    resultJobName = _jobName;
                }
                return resultJobName;
            }
            return resultJobName;
           
        }

        private string FormatImageName(string imageName, Dictionary<string, int> allImageNamesAndTimesUsed)
        {
            // Adds the running count only when the name occurs more than once in the parent job's
            // items.
            if (IsImageNameRepeated(imageName))
            {
                imageName = string.Format(FORMAT_MULTIPAGE, imageName, allImageNamesAndTimesUsed[imageName]);
            }
            return imageName;
        }

        private string FormatImageNameToAdd(Dictionary<string, int> allImageNamesAndTimesUsed, string imageName)
        {
            string imageNameToAdd = imageName;
            // Shortens names only when the job has more than three items; a 40-character name is
            // cut to 36 characters plus the suffix.
            if (_parentJob.JobItems.Count > 3)
            {
                if (imageNameToAdd.Length >= 40)
                {
                    imageNameToAdd = imageNameToAdd.Substring(0, 36) + SUFFIX_MAX_LENGHT;
                }
            }
            // The repetition check uses the original name, so a truncated name still gets its
            // count.
            if (IsImageNameRepeated(imageName))
            {
                imageNameToAdd = string.Format(FORMAT_MULTIPAGE, imageNameToAdd, allImageNamesAndTimesUsed[imageName]);
            }
            return imageNameToAdd;
        }

        /// <summary>
        /// Increments the count for a name, starting it at 1; null or empty names are not counted.
        /// </summary>
        private void AddImageNameAndCalculateTimeUsed(Dictionary<string, int> allImageNamesAndTimesUsed, string imageName)
        {
            if (string.IsNullOrEmpty(imageName))
            {
                return;
            }
            if (allImageNamesAndTimesUsed.ContainsKey(imageName))
            {
                allImageNamesAndTimesUsed[imageName] += 1;
            }
            else
            {
                allImageNamesAndTimesUsed.Add(imageName, 1);
            }
        }

        /// <summary>
        /// Scans all of the parent's items, including indices 0 and 1, so a match on either of them
        /// also counts as a repeat.
        /// </summary>
        private bool IsImageNameRepeated(string jobImageNameToAdd)
        {
            int timesImageNameUsed = 0;
            foreach (var imageItem in _parentJob.JobItems)
            {
                if (imageItem.JobName == jobImageNameToAdd)
                {
                    timesImageNameUsed++;
                }
            }

            return timesImageNameUsed > 1;
        }

        /// <summary>
        /// Returns an empty string, so anything that formats this row through ToString shows no
        /// text.
        /// </summary>
        public override string ToString()
        {
            return String.Empty;
        }
    }
}
