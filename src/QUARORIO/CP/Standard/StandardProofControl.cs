/*
 * Describes one proof control standard: an ID, priority, filter, backing, the path of its standard
 * file, and the patches read from that file. A caller sets the path, then calls
 * FillPatchesFromFile, which loads the file through StandardProofControlWrapper, replaces Patches
 * when the file yields any, and records the outcome in IsStandardFileValid. Validate checks
 * identity, backing and that the file exists. The two static comparisons differ: AreSame compares
 * backing, filter and patch contents, while AreEqual compares backing, filter, ID, priority and
 * the files through a hash tool.
 */
using System;
using System.IO;
using System.Collections.Generic;

using QUARORIO.Tools.XML;
using QUARORIO.BasicTypes.Interfaces;
using QUARORIO.CPTypes.Types;

using BasicTools.FileHash;

namespace QUARORIO.CP.Standard
{
	[QUARORIOXmlSerializable(NodeName = "ProofControlStandard")]
	public class StandardProofControl : IValidate, ICloneable
	{
		#region members
		protected Guid _id;
		protected StandardProofControlFilter _filter;
		protected StandardProofControlBacking _backing;
		protected List<PatchOfStandard> _patches;
	    protected bool _isStandardFileValid;
        protected int _priority;
        protected string _filePathName;
        #endregion

		#region Constructors

        /// <summary>
        /// Chains to the five-argument constructor, so the new instance gets the same ID, priority,
        /// filter, backing and path, an empty patch list and IsStandardFileValid set to false.
        /// </summary>
        public StandardProofControl(StandardProofControl std)
            : this(std.ID, std.Priority, std.Filter, std.Backing, std.FilePathName)
        {  }

		public StandardProofControl()
		{
            // new Guid() equals Guid.Empty, so Validate returns false for this instance until ID
            // is assigned.
            _id = new Guid();
            _priority = -1;
            _filter = StandardProofControlFilter.NotDefined;
            _backing = StandardProofControlBacking.NotDefined;
            _isStandardFileValid = false;
            _filePathName = string.Empty;
			_patches = new List<PatchOfStandard>();
		}


		public StandardProofControl(Guid id, int priority, StandardProofControlFilter filter, StandardProofControlBacking backing, string filePathName)
		{
			_id = id;
            _priority = priority;
			_filter = filter;
			_backing = backing;
            _isStandardFileValid = false;
            _filePathName = filePathName;
			_patches = new List<PatchOfStandard>();
		}
		#endregion 

		#region Public Properties

		[QUARORIOXmlSerializeProperty(NodeName = "ID")]
		public Guid ID
		{
			get { return _id; }
			set { _id = value; }
		}
        [QUARORIOXmlSerializeProperty(NodeName = "Filter")]
        public StandardProofControlFilter Filter
		{
			get { return _filter; }
			set { _filter = value; }
		}
        [QUARORIOXmlSerializeProperty(NodeName = "Backing")]
        public StandardProofControlBacking Backing
        {
            get { return _backing; }
            set { _backing = value; }
        }
        [QUARORIOXmlSerializeProperty(NodeName = "FilePathName")]
        public string FilePathName
        {
            get { return _filePathName; }
            set { _filePathName = value; }
        }
        [QUARORIOXmlSerializeProperty(NodeName = "Priority")]
        public int Priority
        {
            get { return _priority; }
            set { _priority = value; }
        }

        public List<PatchOfStandard> Patches
        {
            get { return _patches; }
            set { _patches = value; }
        }
        public bool IsStandardFileValid
        {
            get { return _isStandardFileValid; }
            set { _isStandardFileValid = value; }
        }

		#endregion 

		#region IValidate Members

		public bool Validate()
		{
			// Checks run in order and stop at the first failure; Filter and Priority are never
			// examined, and the file test reflects the disk only at the moment of the call.
			if (_id == Guid.Empty) return false;
			if (_backing == StandardProofControlBacking.NotDefined) return false;
			if (!File.Exists(_filePathName)) return false;

			return true;
		}
        #endregion

        #region ICloneable Members

        public object Clone()
        {
            return new StandardProofControl
			{
				ID = _id,
				Priority = _priority,
				Filter = _filter,
				Backing = _backing,	
                FilePathName = _filePathName,
                IsStandardFileValid = _isStandardFileValid,
				Patches = _patches
            };
        }

        /// <summary>
        /// Returns the message produced by LoadStandard; checkChk is passed to it unchanged.
        /// </summary>
        public string FillPatchesFromFile(bool checkChk)
        {
            // Reset first, so a failed load or a file with no patches leaves the flag false.
            IsStandardFileValid = false;
            string errMessage = string.Empty;
            StandardProofControlWrapper standardWrapper = new StandardProofControlWrapper();
            if (!standardWrapper.LoadStandard(_filePathName,out errMessage, checkChk))
            {
                return errMessage;
            }
            // When the load succeeds but yields zero patches, the existing Patches are left as
            // they were.
            if (standardWrapper.Patches.Count > 0 )
            {
                IsStandardFileValid = true;
                Patches.Clear();
                Patches.AddRange(standardWrapper.Patches);
            }
            return errMessage;
        }

        public static bool AreSame(StandardProofControl proofControlStandard, StandardProofControl proofControlStandardCompare)
        {
	        if (proofControlStandard.ID == proofControlStandardCompare.ID)
	        {
		        return false;
	        }

	        if (ReferenceEquals(proofControlStandard, proofControlStandardCompare))
	        {
		        return false;
	        }

	        // Each remaining check returns false at the first mismatch in backing, filter or
	        // patches.
	        if (proofControlStandard.Backing != proofControlStandardCompare.Backing)
	        {
		        return false;
	        }

	        if (proofControlStandard.Filter != proofControlStandardCompare.Filter)
	        {
		        return false;
	        }

	        if (AreStandardPatchesTheSame(proofControlStandard.Patches, proofControlStandardCompare.Patches) == false)
	        {
		        return false;
	        }

	        return true;
        }

        /// <summary>
        /// Compares the lists position by position, so the same patches in a different order count
        /// as different; ink uses Equals and L, a and b must match exactly; two empty lists count
        /// as the same.
        /// </summary>
        private static bool AreStandardPatchesTheSame(List<PatchOfStandard> patchesList, List<PatchOfStandard> patchesToCompareList)
        {
	        bool areTheSame = true;

	        if (patchesList.Count == patchesToCompareList.Count)
	        {
		        for (int index = 0; index < patchesList.Count; index++)
		        {
			        if (!patchesList[index].Ink.Equals(patchesToCompareList[index].Ink) ||
				        patchesList[index].Target.L != patchesToCompareList[index].Target.L ||
				        patchesList[index].Target.a != patchesToCompareList[index].Target.a ||
				        patchesList[index].Target.b != patchesToCompareList[index].Target.b)
			        {
				        areTheSame = false;
				        break;
			        }
		        }
	        }
	        else
	        {
		        areTheSame = false;
	        }

	        return areTheSame;
        }

		/// <summary>
		/// Requires all five fields to match; the standard files are compared through
		/// QuarorioFileHashTool.AreEqual on the two paths, and Patches are not compared.
		/// </summary>
		public static bool AreEqual(StandardProofControl a, StandardProofControl b)
		{
			bool equal = false;

			if (a.Backing == b.Backing)
			{
				if (a.Filter == b.Filter)
				{
					if (a.ID == b.ID)
					{
						if (a.Priority == b.Priority)
						{
							if (QuarorioFileHashTool.AreEqual(a.FilePathName, b.FilePathName))
							{
								equal = true;
							}
						}
					}
				}
			}

			return equal;
		}

		#endregion
	}
}
