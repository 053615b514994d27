/*
 * Describes a printer type as a flat record: the sheet, roll and borderless groups each pair a
 * bool flag with nullable float sizes or margins, and there is also a copies flag, a unit Guid,
 * installation data and two child sets. No code here links a flag to its values, so a false
 * HasSheet does not clear the sheet fields, and the floats stay null until they are set. Some
 * properties carry generator attributes that name a use case and, for UseValue4UseCase, a quoted
 * literal; the getters still return only the stored fields. ToString is the only behaviour.
 */
using System;
using System.Collections.Generic;
using DBBraraNex5_0_0.GeneratorAttributes;

namespace DBBraraNex5_0_0
{
    public class DBPrinterType : IDBPrinterType, IGetID
    {
        /// <summary>
        /// Backing field for the virtual ID, which derived types may override; it starts as
        /// Guid.Empty.
        /// </summary>
        private Guid _iD;
        public virtual Guid ID { get => _iD; set => _iD = value; }

        private string _name;
        public string Name { get { return _name; } set { _name = value; } }

        private bool _hasSheet;
        public bool HasSheet { get { return _hasSheet; } set { _hasSheet = value; } }

        /// <summary>
        /// Sheet limits and margins are nullable, so an unset value is null rather than 0, and
        /// readers check HasValue before using them.
        /// </summary>
        private float? _sheetMaxWidth;
        public float? SheetMaxWidth { get { return _sheetMaxWidth; } set { _sheetMaxWidth = value; } }

        private float? _sheetMaxHeight;
        public float? SheetMaxHeight { get { return _sheetMaxHeight; } set { _sheetMaxHeight = value; } }

        private float? _sheetMarginLeft;
        public float? SheetMarginLeft { get { return _sheetMarginLeft; } set { _sheetMarginLeft = value; } }

        private float? _sheetMarginRight;
        public float? SheetMarginRight { get { return _sheetMarginRight; } set { _sheetMarginRight = value; } }

        private float? _sheetMarginTop;
        public float? SheetMarginTop { get { return _sheetMarginTop; } set { _sheetMarginTop = value; } }

        private float? _sheetMarginBottom;
        public float? SheetMarginBottom { get { return _sheetMarginBottom; } set { _sheetMarginBottom = value; } }

        /// <summary>
        /// The roll group mirrors the sheet group but has a default height instead of a maximum
        /// height.
        /// </summary>
        private bool _hasRoll;
        public bool HasRoll { get { return _hasRoll; } set { _hasRoll = value; } }

        private float? _rollMaxWidth;
        public float? RollMaxWidth { get { return _rollMaxWidth; } set { _rollMaxWidth = value; } }

        private float? _rollDefaultHeight;
        public float? RollDefaultHeight { get { return _rollDefaultHeight; } set { _rollDefaultHeight = value; } }

        private float? _rollMarginLeft;
        public float? RollMarginLeft { get { return _rollMarginLeft; } set { _rollMarginLeft = value; } }

        private float? _rollMarginRight;
        public float? RollMarginRight { get { return _rollMarginRight; } set { _rollMarginRight = value; } }

        private float? _rollMarginTop;
        public float? RollMarginTop { get { return _rollMarginTop; } set { _rollMarginTop = value; } }

        private float? _rollMarginBottom;
        public float? RollMarginBottom { get { return _rollMarginBottom; } set { _rollMarginBottom = value; } }

        /// <summary>
        /// Horizontal borderless has only left and right margins and vertical borderless only top
        /// and bottom, each under its own flag.
        /// </summary>
        private bool _hasHorizontalBorderless;
        public bool HasHorizontalBorderless { get { return _hasHorizontalBorderless; } set { _hasHorizontalBorderless = value; } }

        private float? _borderlessMarginLeft;
        public float? BorderlessMarginLeft { get { return _borderlessMarginLeft; } set { _borderlessMarginLeft = value; } }

        private float? _borderlessMarginRight;
        public float? BorderlessMarginRight { get { return _borderlessMarginRight; } set { _borderlessMarginRight = value; } }

        private bool _hasVerticalBorderless;
        public bool HasVerticalBorderless { get { return _hasVerticalBorderless; } set { _hasVerticalBorderless = value; } }

        private float? _borderlessMarginTop;
        public float? BorderlessMarginTop { get { return _borderlessMarginTop; } set { _borderlessMarginTop = value; } }

        private float? _borderlessMarginBottom;
        public float? BorderlessMarginBottom { get { return _borderlessMarginBottom; } set { _borderlessMarginBottom = value; } }

        private bool _hasCopies;
        public bool HasCopies { get { return _hasCopies; } set { _hasCopies = value; } }

        /// <summary>
        /// Stored as a bare Guid, not as an object reference, so nothing here loads or checks the
        /// unit it points to.
        /// </summary>
        private Guid _unitGuid;
        public Guid UnitGuid { get { return _unitGuid; } set { _unitGuid = value; } }

        private string _installationVersion;
        /// <summary>
        /// The attribute pairs the UpdateManager_InsertScriptGeneration use case with the literal
        /// 'REPLACEME_INSVER'; the property itself returns only the stored field.
        /// </summary>
        [UseValue4UseCase("UpdateManager_InsertScriptGeneration", "'REPLACEME_INSVER'")]
        public string InstallationVersion { get { return _installationVersion; } set { _installationVersion = value; } }
        private DateTime? _installationDate;
        /// <summary>
        /// InstallationDate is tagged to be ignored as a column in that same use case, while
        /// InstallationVersion above gets a fixed literal in it.
        /// </summary>
        [IgnoreColumn4UseCase("UpdateManager_InsertScriptGeneration")]
        public DateTime? InstallationDate { get { return _installationDate; } set { _installationDate = value; } }
        private string _activationStatus;
        /// <summary>
        /// ActivationStatus is tagged both to be ignored under DuplicateCompare and to take the
        /// literal 'Deactivated' in insert-script generation.
        /// </summary>
        [IgnoreColumn4UseCase("DuplicateCompare"), UseValue4UseCase("UpdateManager_InsertScriptGeneration", "'Deactivated'")]
        public string ActivationStatus { get { return _activationStatus; } set { _activationStatus = value; } }

        /// <summary>
        /// Both sets start as empty HashSets, so they are non-null until someone assigns null.
        /// DBPrinterTypePaper does not override Equals or GetHashCode, so this set compares papers
        /// by reference, and two instances with the same ID are both kept.
        /// </summary>
        ISet<DBPrinterTypePaper> _printerTypePapers = new HashSet<DBPrinterTypePaper>();
        public ISet<DBPrinterTypePaper> PrinterTypePapers { get => _printerTypePapers; set => _printerTypePapers = value; }
        ISet<DBPrinterCaliContainer> _printerCaliContainers = new HashSet<DBPrinterCaliContainer>();
        public ISet<DBPrinterCaliContainer> PrinterCaliContainers { get => _printerCaliContainers; set => _printerCaliContainers = value; }

        /// <summary>
        /// Joins the runtime type name, ID and Name with spaces; a null Name is concatenated as
        /// empty, so a new instance prints "DBBraraNex5_0_0.DBPrinterType" followed by Guid.Empty
        /// and a trailing space.
        /// </summary>
        public override string ToString()
        {
            return this.GetType().ToString() + " " + _iD.ToString() + " " + _name;
        }
        
    }
}
