/*
 * Provides two pieces. The first is a key made of a printer type ID and a paper type ID, with
 * ordering, equality and hashing, so it can serve in sorted or hashed collections. The second is a
 * filter that narrows a list of calibration containers. It takes name-lookup pools at construction
 * and the full container list in Init. The caller then sets criteria and calls Update, which
 * rebuilds FilteredCaliContainers. Update applies the checks in a fixed order and drops a
 * container at the first one it fails. The private Filter helpers return true to mean "reject".
 */
using System;
using System.Collections.Generic;
using System.Linq;

using QUARORIO.CPTypes.System;

namespace QUARORIO.CP.CaliContainers
{
    public class PrinterPaperTypeHash : System.IComparable<PrinterPaperTypeHash>, System.IEquatable<PrinterPaperTypeHash>
    {
        public readonly Guid PaperTypeID;
        public readonly Guid PrinterTypeID;

        /// <summary>
        /// Both IDs must be non-empty; otherwise the constructor throws ArgumentException.
        /// </summary>
        public PrinterPaperTypeHash(Guid printerTypeID, Guid paperTypeID)
        {
            if(Guid.Empty == printerTypeID || Guid.Empty == paperTypeID)
                throw new System.ArgumentException();

            PrinterTypeID = printerTypeID;
            PaperTypeID = paperTypeID;
        }

        public PrinterPaperTypeHash(CaliContainer.Binding binding):
            this(binding.PrinterType,binding.PaperType)
        { }


        //Implements System.IComparable<PrinterPaperTypeHash>
        public int CompareTo(PrinterPaperTypeHash other)
        {
            // Orders by printer type first; the paper type decides only between equal printer
            // types.
            int iRet = PrinterTypeID.CompareTo(other.PrinterTypeID);
            if(iRet == 0)
            {
                iRet = PaperTypeID.CompareTo(other.PaperTypeID);
            }
            return iRet;

        }
        //Implements System.IEquatable

        public bool Equals(PrinterPaperTypeHash other)
        {
            // other must not be null. Two keys are equal only when both IDs match.
            if(PrinterTypeID.Equals(other.PrinterTypeID))
            {
                if(PaperTypeID.Equals(other.PaperTypeID))
                {
                    return true;
                }
            }
            return false;
        }

        public override bool Equals(object obj)
        {
            PrinterPaperTypeHash other = obj as PrinterPaperTypeHash;
            if(other == null)
            {
                // When the cast fails, obj is null or of an unrelated type, so reference equality
                // from object yields false.
                return base.Equals(obj);
            }

            return this.Equals(other);
        }

        public override int GetHashCode()
        {
            // XOR keeps equal keys on equal hashes. Swapped pairs such as (A,B) and (B,A) get the
            // same hash, but Equals still tells them apart.
            return PrinterTypeID.GetHashCode() ^ PaperTypeID.GetHashCode();
        }


    }

    public class CaliContainerFilter : ICaliContainerFilter
    {
        #region vars
        /// <summary>
        /// These initial values are overwritten by Reset, which Init always calls.
        /// </summary>
        bool _quarorioCaliSets = true;

        bool _filterActivationStatus = true;

        /// <summary>
        /// Null until Init is called; Update throws while it is null.
        /// </summary>
        List<CaliContainer> _allCaliContainers;
        /// <summary>
        /// The same list instance is cleared and refilled by every Update, so a reference obtained
        /// from FilteredCaliContainers sees each rebuild.
        /// </summary>
        List<CaliContainer> _filteredCaliContainers = new List<CaliContainer>();

        List<System.Guid> _includePaperTypes = new List<System.Guid>();
        List<System.Guid> _includePrinterTypes = new List<System.Guid>();
               
        IPaperPool _paperPool;
        IPrinterTypePool _printerTypePool;

        bool _noCompatiblePrinters;
        string _freeText;
        bool _filterQuarorioCaliSets;
        System.Guid _paperType;
        System.Guid _printerType;
        CPTypes.ActivationStatus _activationStatus;
        /// <summary>
        /// When non-empty, only containers in this list can pass. Init replaces it with an empty
        /// list; Reset leaves it untouched.
        /// </summary>
        List<CaliContainer> _includeCaliContainers;
        List<CaliContainer> _excludedCaliContainers;
        bool _filterFreeBindingText;

        #endregion

        #region public
        /// <summary>
        /// The pools are used only by the free-text check, to turn binding type IDs into names.
        /// </summary>
        public CaliContainerFilter(IPaperPool paperPool, IPrinterTypePool printerTypePool)
        {
            _paperPool = paperPool;

            _printerTypePool = printerTypePool;
        }

        /// <summary>
        /// The caller's list is stored by reference, so containers added to it later are seen by
        /// the next Update. Init must be called before Update.
        /// </summary>
        public void Init(List<CaliContainer> caliContainers)
        {
            _allCaliContainers = caliContainers;
            _includeCaliContainers = new List<CaliContainer>();

            this.Reset();
        }

        /// <summary>
        /// When true, FilterPositivePrinterType rejects every container, so Update yields an empty
        /// result. Reset does not clear this flag.
        /// </summary>
        public bool NoCompatiblePrinters
        {
            get { return _noCompatiblePrinters; }
            set { _noCompatiblePrinters = value; }
        }

        public string FreeText
        {
            get { return _freeText; }
            set { _freeText = value; }
        }

        public bool QuarorioCaliSets
        {
            get { return _quarorioCaliSets; }
            set { _quarorioCaliSets = value; }
        }

        public bool FilterQuarorioCaliSets
        {
            get { return _filterQuarorioCaliSets; }
            set{_filterQuarorioCaliSets = value;}
        }

        public Guid PaperType
        {
            get { return _paperType; }
            set { _paperType = value; }
        }

        public Guid PrinterType
        {
            get { return _printerType; }
            set { _printerType = value; }
        }

        public CPTypes.ActivationStatus ActivationStatus
        {
            get { return _activationStatus; }
            set { _activationStatus = value; }
        }

        public bool FilterActivationStatus
        {
            get { return _filterActivationStatus; }
            set { _filterActivationStatus = value; }
        }

        public List<CaliContainer> FilteredCaliContainers
        {
            get { return _filteredCaliContainers; }
        }

        public List<CaliContainer> IncludeCaliContainers
        {
            get { return _includeCaliContainers; }
            set { _includeCaliContainers = value; }
        }

        public List<CaliContainer> ExcludedCaliContainers
        {
            get { return _excludedCaliContainers; }
            set { _excludedCaliContainers = value; }
        }

        public List<System.Guid> IncludePaperTypes
        {
            get { return _includePaperTypes; }
            set { _includePaperTypes = value; }
        }

        public List<System.Guid> IncludePrinterTypes
        {
            get { return _includePrinterTypes; }
            set { _includePrinterTypes = value; }
        }        
        
        public bool FilterFreeBindingText
        {
            get { return _filterFreeBindingText; }
            set { _filterFreeBindingText = value; }
        }
        #endregion

        #region private
        /// <summary>
        /// An empty or null include list disables this check. Otherwise a container passes if any
        /// of its supported paper types is listed.
        /// </summary>
        private bool FilterPositivePaperType(CaliContainer container)
        {
            if(_includePaperTypes == null || _includePaperTypes.Count == 0)
            {
                return false;
            }


            foreach (Guid paperType in container.GetSupportedPaperTypes())
            {
                if(_includePaperTypes.Contains(paperType))
                {
                    return false;
                }
            }

            return true;
        }

        private bool FilterPositivePrinterType(CaliContainer container)
        {
            // Checked before the include list, so this flag overrides it.
            if(_noCompatiblePrinters)
            {
                return true;
            }
            if (_includePrinterTypes == null || _includePrinterTypes.Count == 0)
            {
                return false;
            }


            foreach (Guid printerType in container.GetSupportedPrinterTypes())
            {
                if (_includePrinterTypes.Contains(printerType))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Case-insensitive substring search in a fixed order: name, version and description, then
        /// each binding's paper and printer type names, and, when FilterFreeBindingText is set,
        /// each binding's name, hardware and settings. The first match keeps the container. An
        /// empty search text disables the check. For example, "glos" keeps a container with a
        /// binding to a paper type named "Gloss".
        /// </summary>
        private bool FilterFreeText(CaliContainer container)
        {
            if(String.IsNullOrEmpty(_freeText))
            {
                return false;
            }

            String freeTextLower = _freeText.ToLower();

            if(container.Name.ToLower().Contains(freeTextLower))
            {
                return false;
            }

            if (container.Version.ToLower().Contains(freeTextLower))
            {
                return false;
            }

            if (container.Description.ToLower().Contains(freeTextLower))
            {
                return false;
            }


            foreach (CaliContainer.Binding binding in container.Bindings)
            {
                // The names are looked up through the pools for every binding, so this check costs
                // more than the ID-based ones.
                String paperTypeName = _paperPool.GetPaperTypeName(binding.PaperType);

                if (paperTypeName.ToLower().Contains(freeTextLower))
                {
                    return false;
                }

                String printerTypeName = _printerTypePool.GetPrinterTypeName(binding.PrinterType);

                if (printerTypeName.ToLower().Contains(freeTextLower))
                {
                    return false;
                }

                if(_filterFreeBindingText)
                {
                    if(binding.Name.ToLower().Contains(freeTextLower))
                    {
                        return false;
                    }

                    if (binding.Hardware.ToLower().Contains(freeTextLower))
                    {
                        return false;
                    }

                    if (binding.Settings.ToLower().Contains(freeTextLower))
                    {
                        return false;
                    }
                }
            }


            return true;
        }


        #endregion

        #region ICaliContainerFilter Members

        /// <summary>
        /// Restores the defaults: only activated containers, no origin filter, no text search, and
        /// no printer or paper constraints. The include list and NoCompatiblePrinters are left
        /// unchanged.
        /// </summary>
        public void Reset()
        {
            _activationStatus = CPTypes.ActivationStatus.Activated;
            _excludedCaliContainers = new List<CaliContainer>();
            _filterActivationStatus = true;
            _filterQuarorioCaliSets = false;
            _freeText = String.Empty;
            _quarorioCaliSets = true;
            _includePaperTypes = new List<Guid>();
            _includePrinterTypes = new List<Guid>();
            _paperType = Guid.Empty;
            _printerType = Guid.Empty;
            _filterFreeBindingText = false;
        }

        /// <summary>
        /// Rebuilds the result from the full list in one pass. The cheap ID and flag checks run
        /// first. Free text runs last, so its name lookups are done only for containers that passed
        /// every other test.
        /// </summary>
        public void Update()
        {
            if(_allCaliContainers == null)
            {
                throw new ArgumentNullException("Filter is not initialized");
            }
            // The lock is on the list exposed by FilteredCaliContainers, so code that locks the
            // same list does not see it half-rebuilt.
            lock(_filteredCaliContainers)
            {
                _filteredCaliContainers.Clear();

                foreach (CaliContainer container in _allCaliContainers)
                {
                    if (_includeCaliContainers != null && _includeCaliContainers.Count > 0)
                    {
                        if (!_includeCaliContainers.Contains(container))
                        {
                            continue;
                        }
                    }

                    // Runs after the include check, so a container present in both lists is
                    // dropped.
                    if (_excludedCaliContainers != null && _excludedCaliContainers.Count > 0)
                    {
                        if (_excludedCaliContainers.Contains(container))
                        {
                            continue;
                        }
                    }

                    // With the defaults from Reset, only containers whose status is Activated
                    // pass.
                    if (_filterActivationStatus)
                    {
                        if (container.ActivationStatus != _activationStatus)
                        {
                            continue;
                        }
                    }

                    // Only active when FilterQuarorioCaliSets is true; QuarorioCaliSets then
                    // chooses which origin to keep.
                    if (_filterQuarorioCaliSets)
                    {
                        if (container.IsQUARORIOCaliContainer != _quarorioCaliSets)
                        {
                            continue;
                        }
                    }

                    // filter containers: printer type
                    if (_printerType != Guid.Empty)
                    {
                        if (!container.ContainsPrinterType(_printerType))
                        {
                            continue;
                        }
                    }

                    // filter containers: paper type
                    if (_paperType != Guid.Empty)
                    {
                        if (!container.ContainsPaperType(_paperType))
                        {
                            continue;
                        }
                    }

                    // These use the include lists, so a container passes when it shares at least
                    // one type with each non-empty list.
                    if (FilterPositivePrinterType(container))
                    {
                        continue;
                    }

                    if (FilterPositivePaperType(container))
                    {
                        continue;
                    }

                    if (FilterFreeText(container))
                    {
                        continue;
                    }

                    _filteredCaliContainers.Add(container);
                }
            }
        }

        #endregion
    }
}
