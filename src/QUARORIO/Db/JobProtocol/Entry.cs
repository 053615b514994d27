/*
 * Holds one job protocol record for XML serialization: a print status and an array of operation
 * results, written as a "Results" element with one "OperationResult" child per item.
 */
using System;

using QUARORIO.CPTypes;

using BasicTools;
using BasicTools.Logging;
using QUARORIO.Tools.QuarorioResult;
using System.Xml;
using System.Runtime.InteropServices;

namespace QUARORIO.Db.JobProtocol
{
	[ComVisible(false)]
	[Serializable]
	public class Entry
	{
		private PrintStatus _state;
		
		public PrintStatus State
		{
			get => _state;
			set => _state = value;
		}

		private OperationResult[] _results;

		[System.Xml.Serialization.XmlArray("Results")]
		[System.Xml.Serialization.XmlArrayItem(Type = typeof(OperationResult), ElementName = "OperationResult")]
		public OperationResult[] OperationResults
		{
			get => _results;
			set => _results = value;

		}
	}
}
