/*
 * Wraps proof-control settings for dialog combo boxes and grids. The backing and filter items pair
 * an index with an enum value and a label looked up once when the item is built. GuiComboItem and
 * NamedComboItem show their name through ToString and carry an id and a tag.
 * ProofControlStandardHelper extends StandardProofControl so that changing the file path raises
 * ItemChanged. IsSame compares its filter, backing, priority and file with another helper.
 */
using System;
using System.IO;

using BasicTools.FileHash;
using BasicTools.FilePaths;
using QUARORIO.Controls;
using QUARORIO.CP.Standard;
using QUARORIO.CPTypes.Types;

namespace QUARORIO.CP.Dialogs
{
    internal class BackingComboItem
    {
        private int _backingIndex;

        private StandardProofControlBacking _backing;

        private string _displayBackingText;

        public BackingComboItem(int backingIndex, StandardProofControlBacking backing)
        {
            _backingIndex = backingIndex;
            _backing = backing;
            // The label is looked up by the enum member's name and stored, so it does not change
            // after construction.
            _displayBackingText = QUARORIO.Tools.Attributes.QUARORIOPropertyItemCollection.GetLabelForEnum(typeof(QUARORIO.CPTypes.Types.StandardProofControlBacking), backing.ToString());
        }

        public int BackingIndex => _backingIndex;

        public StandardProofControlBacking Backing => _backing;

        public string DisplayBackingText => _displayBackingText;
    }

    internal class FilterComboItem
    {
        private int _filterIndex;

        private StandardProofControlFilter _filter;

        private string _displayFilterText;

        public FilterComboItem(int filterIndex, StandardProofControlFilter filter)
        {
            _filterIndex = filterIndex;
            _filter = filter;
            _displayFilterText = QUARORIO.Tools.Attributes.QUARORIOPropertyItemCollection.GetLabelForEnum(typeof(QUARORIO.CPTypes.Types.StandardProofControlFilter), filter.ToString());
        }

        public int FilterIndex => _filterIndex;

        public StandardProofControlFilter Filter => _filter;

        public string DisplayFilterText => _displayFilterText;
    }

    public class GuiComboItem
    {
        private string _name;
        private Guid _id;
        private object _tag;

        /// <summary>
        /// The element itself becomes the Tag, so callers can get back the full element from a
        /// selected item.
        /// </summary>
        public GuiComboItem(GUIControlingElement element)
        {
            _name = element.name;
            _id = element.id;
            _tag = element;
        }

        /// <summary>
        /// Tag stays null here until it is set through the property.
        /// </summary>
        public GuiComboItem(string name, Guid id)
        {
            _id = id;
            _name = name;
        }

        public string Name => _name;

        public Guid ID => _id;

        public object Tag
        {
            set { _tag = value; }
            get { return _tag; }
        }

        public override string ToString()
        {
            return _name;
        }
    }

    class ProofControlStandardHelper : StandardProofControl, IDataGridItemChanged
    {
        /// <summary>
        /// This is static readonly rather than const because its value comes from a resource at run
        /// time.
        /// </summary>
        public static readonly string DefaultMxnControlStrip = Localized.Resources.Properties.Resources.None;

        public event DataGridViewListChangedDelegate ItemChanged;
        public const string DefaultMxControlStrip = "Ugra/Fogra Media Wedge CMYK V3.0";

        public ProofControlStandardHelper(StandardProofControl std)
            : base(std.ID, std.Priority, std.Filter, std.Backing, std.FilePathName)
        {
        }

        public ProofControlStandardHelper(Guid id, int priority, StandardProofControlFilter filter,
            StandardProofControlBacking backing, string proofStandardFilePath)
            : base(id, priority, filter, backing, proofStandardFilePath)
        {
        }

        /// <summary>
        /// The event fires only when the value actually differs, so setting the same path twice
        /// raises no notification.
        /// </summary>
        public string ProofStandardFilePath
        {
            get { return _filePathName; }
            set
            {
                if (_filePathName != value)
                {
                    _filePathName = value;
                    item_ChangedNotify();
                }
            }
        }

        public string ProofStandardFileName
        {
            get
            {
                // The bare file name is returned only when the path is non-empty, the file exists
                // and FilePathsHelper.IsHidden reports its folder as hidden. Otherwise the full
                // stored path is returned, which may be null or empty.
                if (!string.IsNullOrEmpty(_filePathName) && File.Exists(ProofStandardFilePath) &&
                    FilePathsHelper.IsHidden(new DirectoryInfo(Path.GetDirectoryName(_filePathName))))
                {
                    return Path.GetFileName(_filePathName);
                }

                return _filePathName;
            }
            // Like ProofStandardFilePath, this writes _filePathName, so assigning a bare name
            // replaces the stored full path.
            set
            {
                if (_filePathName != value)
                {
                    _filePathName = value;
                    item_ChangedNotify();
                }
            }

        }

        /// <summary>
        /// This is a no-op when nothing is subscribed. Subscribers get this helper as the sender
        /// and -1 as the second argument.
        /// </summary>
        private void item_ChangedNotify()
        {
            if (ItemChanged != null)
            {
                ItemChanged(this, -1);
            }
        }


        /// <summary>
        /// A null argument gives false. Otherwise filter, backing and priority must be equal, and
        /// the two paths must pass QuarorioFileHashTool.AreEqual. The id is not compared.
        /// </summary>
        public bool IsSame(ProofControlStandardHelper proofControlStandardHelper)
        {
            if (proofControlStandardHelper == null)
            {
                return false;
            }

            if (_filter == proofControlStandardHelper.Filter &&
                _backing == proofControlStandardHelper.Backing &&
                _priority == proofControlStandardHelper.Priority &&
                QuarorioFileHashTool.AreEqual(_filePathName, proofControlStandardHelper.ProofStandardFilePath))
                return true;

            return false;
        }
    }

    /// <summary>
    /// Unlike GuiComboItem, the name and id here can be changed after construction.
    /// </summary>
    public class NamedComboItem
    {
        private string name = string.Empty;
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        private Guid id = Guid.Empty;
        public Guid ID
        {
            get { return id; }
            set { id = value; }
        }

        private object tag;
        public object Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        public NamedComboItem(string strName, Guid gID)
        {
            name = strName;
            id = gID;
        }

        public override string ToString()
        {
            return name;
        }
    }
}
