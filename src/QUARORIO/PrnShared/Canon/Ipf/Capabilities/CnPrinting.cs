/*
 * Builds printing capabilities by merging a printer model's papers and print modes with those of a
 * media library named by the subclass. Papers and print modes list the model's entries first and
 * the media entries after them. Print modes are then sorted with CnSort.Default and filtered for
 * some papers. Processing data comes from a manufacturer table when one matches, and otherwise
 * from the media library.
 */
using System;
using System.Collections.Generic;
using System.IO;

using PrnTypes = QUARORIO.CPTypes.Printer;
using QUARORIO.PrnShared.Printer;
using QUARORIO.PrnShared;
using QUARORIO.PrnShared.Canon.Api;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Properties;
using QUARORIO.PrnShared.Common;


namespace QUARORIO.PrnShared.Canon.Ipf.Capabilities
{
	public abstract class CnPrinting : Printer.Printing, ICnPrinting
	{
		/// <summary>
		/// Created in the constructor and replaced by SetMediaLib; Papers, GetPrintmodes and
		/// GetProcessingData all read the current instance.
		/// </summary>
		private CnMediaLib _mediaLib;
		public abstract double MinPaperLength { get; }
		
	    public abstract string MediaLibName { get; }

		private Dictionary<Guid, int> _printModeMap = new Dictionary<Guid, int>();

		public CnPrinting() :
			base(new Guid(Properties.ExternalFiles.PrnConfigCn))
		{
			_mediaLib = new CnMediaLib(MediaLibName);
		}

		/// <summary>
		/// Returns null here, so callers must handle null unless a subclass overrides this.
		/// </summary>
		public virtual ICapSize[] BorderlessSizes
		{
			get
            {
                return null;
            }
		}

		/// <summary>
		/// Only paper Id, quality and optimized level select a table, so modes that differ just in
		/// channel count or pass mode share one. A found table is read from files under the current
		/// media library path; without one, the media library produces the data.
		/// </summary>
		public ICnData GetProcessingData(ICnPaper paper, ICnPrintMode printMode)
		{
			ICnTable table = FindTable(paper, printMode);
			if (table != null)
			{
				return new CnTablesExternal(table, _mediaLib.MediaLibPath);
			}
			return _mediaLib.GetProcessingData(paper, printMode);
		}

		/// <summary>
		/// Duplicates are not removed: 3 model papers and 2 media papers give 5 entries, with the
		/// media papers at indexes 3 and 4.
		/// </summary>
		public override ICapPaper[] Papers
		{
			get
			{
				ICapPaper[] models = base.Papers;
				ICapPaper[] media = _mediaLib.Papers;
				ICapPaper[] all = new ICapPaper[models.Length + media.Length];
				models.CopyTo(all, 0);
				media.CopyTo(all, models.Length);
				return all;
			}
		}
		public void SetMediaLib(CnMediaLib mediaLib)
		{
			_mediaLib = mediaLib;
		}

		/// <summary>
		/// Returns each matching quarorio mode once, keyed by Id, even when several RGB modes match
		/// it. Order follows the dictionary's values, so callers sort afterwards.
		/// </summary>
		public ICapPrintmode[] FindCompatibleQuarorioModes(ICapPrintmode[] quarorioModes, ICapPrintmode[] rgbModes)
		{
			Dictionary<Guid, ICapPrintmode> modeList = new Dictionary<Guid, ICapPrintmode>();
			
			Array.ForEach(rgbModes, rgbCapMode => 
			{
                ICnPrintMode rgbMode = rgbCapMode as ICnPrintMode;
                Array.ForEach(Array.FindAll(quarorioModes, quarorioCapMode =>
                    {
                        ICnPrintMode quarorioMode = quarorioCapMode as ICnPrintMode;
                        // Optimized level, quality and channel count must be equal. The pass mode
                        // matches if the RGB mode is 8-pass or the quarorio mode is 1-pass or
                        // 1-pass SF. The casts assume every element is an ICnPrintMode.
                        return (quarorioCapMode.QuarorioPrintMode && quarorioMode.OptimizedLevel == rgbMode.OptimizedLevel &&
                             quarorioMode.Quality == rgbMode.Quality && quarorioMode.ChannelCount == rgbMode.ChannelCount && 
                             (rgbMode.PassMode == PrnTypes.PassMode.Pass8 || quarorioMode.PassMode == PrnTypes.PassMode.Pass1 || quarorioMode.PassMode == PrnTypes.PassMode.Pass1SF));
                    }), mode =>
                    {
                        if (!modeList.ContainsKey(mode.Id))
                        {
                            modeList.Add(mode.Id, mode);
                        }
                    });
			});
			ICapPrintmode[] modes = new ICapPrintmode[modeList.Count];
			modeList.Values.CopyTo(modes, 0);
			return modes;
		 }

		protected override Type ManufacturerType
		{
			get { return typeof(CnManufacturer); }
		}

		protected ICnTable[] Tables
		{
			get
			{
				// The as-cast relies on Manufacturer being the CnManufacturer named by
				// ManufacturerType; any other type makes the Tables access throw.
				ICnTable[] tables = (Manufacturer as CnManufacturer).Tables;
				return tables;
			}
		}

		/// <summary>
		/// Does not call the base; it only sets the shared default channel config.
		/// </summary>
		protected override void FinishDeserialization()
		{
			SetDefaultChannelConfig();
		}

	    /// <summary>
	    /// Model modes first, media modes after, sorted with CnSort.Default. If the model lists no
	    /// modes for the paper but the media library does, compatible quarorio modes are derived
	    /// from the media modes under the default filter.
	    /// </summary>
	    protected override ICapPrintmode[] GetPrintmodes(string paperName)
		{
		    ICapPrintmode[] modes = base.GetPrintmodes(paperName);
            // These media modes use the overridable filter, but the fallback below always uses
            // CnFilter.Default. A subclass filter therefore changes which modes are appended, not
            // the set the quarorio modes are derived from.
            ICapPrintmode[] mediaModes = _mediaLib.GetPrintmodes(paperName, PrintModeDefaultFilter);

			// Example: the model lists no modes for the paper and the media library returns two.
			// Modes then holds the compatible quarorio modes from PrintModes, and the two media
			// modes are still appended after them.
			if ((mediaModes.Length > 0) && (modes.Length == 0))
			{
				ICapPrintmode[] mediaModes4print = _mediaLib.GetPrintmodes(paperName, CnMediaLib.CnFilter.Default);
				modes = FindCompatibleQuarorioModes(PrintModes, mediaModes4print);
			}

			ICapPrintmode[] all = new ICapPrintmode[modes.Length + mediaModes.Length];
			modes.CopyTo(all, 0);
			mediaModes.CopyTo(all, modes.Length);
			Array.Sort(all, CnSort.Default);

			// The four named papers are matched case-insensitively under the invariant culture.
			// For them, Pass1 modes are removed after sorting, while Pass1SF modes stay.
			if (string.Compare(paperName, "Canon Matt Coated Paper 140g", StringComparison.InvariantCultureIgnoreCase) == 0 ||
                string.Compare(paperName, "Canon Matt Coated Paper 180g", StringComparison.InvariantCultureIgnoreCase) == 0 ||
                string.Compare(paperName, "Canon Matte Coated Paper 90gsm", StringComparison.InvariantCultureIgnoreCase) == 0 ||
                string.Compare(paperName, "Canon Matte Coated Paper 170gsm", StringComparison.InvariantCultureIgnoreCase) == 0)
			{ 
				return Array.FindAll(all, quarorioCapMode => ((quarorioCapMode as ICnPrintMode).PassMode != PrnTypes.PassMode.Pass1) ); 
			}

			return all;
		}

        protected virtual Predicate<ICapPrintmode> PrintModeDefaultFilter
        {
            get { return CnMediaLib.CnFilter.Default; }
        }

		/// <summary>
		/// Maps each paper name to indexes into Model.PrintModes, not to Ids, so the lists only
		/// hold while that array keeps its order.
		/// </summary>
		protected override Dictionary<string, List<int>> InitPapersAndPrintModes()
		{
			var papersAndPrintMode = new Dictionary<string, List<int>>();
			PaperPrintModes[] paperPrintModes = Model.PaperPrintModes;

			for (int idx = 0; idx < paperPrintModes.Length; idx++)
			{
				PaperPrintModes papersAndPrintModes = paperPrintModes[idx];
#pragma warning disable CS0253 // possible unintended reference comparison; right hand side needs cast
				Paper paper = Array.Find(Model.Papers, p => p.Id == papersAndPrintModes.PaperId);
#pragma warning restore CS0253 // possible unintended reference comparison; right hand side needs cast

				List<int> indexList = new List<int>();
				Array.ForEach(papersAndPrintModes.PrintModeIds, g =>
					{
						// Print modes are found by OriginalId. An Id with no match is skipped, and
						// a repeated Id adds its index twice.
						int index = Array.FindIndex(Model.PrintModes, pm => ((CnPrintMode)pm).OriginalId == g);
						if (index >= 0)
						{
							indexList.Add(index);
						}
					});
				// Array.Find gives null when no model paper has the Id, and then reading Name
				// throws. Add also throws if two entries name the same paper.
				papersAndPrintMode.Add(paper.Name, indexList);
			}
			return papersAndPrintMode;
		}

		/// <summary>
		/// Array.Find returns the first matching table, or null when none matches.
		/// </summary>
		private ICnTable FindTable(ICnPaper paper, ICnPrintMode printMode)
		{
			return Array.Find(Tables, t =>
				t.PaperId == paper.Id &&
				t.Quality == printMode.Quality &&
				t.OptimizedLevel == printMode.OptimizedLevel);
		}

		private ICnTable FindTable(ICnTable table)
		{
			if (table == null) 
			{
				return null;
			}
			
			return Array.Find(Tables, t =>
				t.PaperId == table.PaperId &&
				t.Quality == table.Quality &&
				t.OptimizedLevel == table.OptimizedLevel);
		}

        /// <summary>
        /// The first non-empty ChannelConfig found for each output channel count is kept, in
        /// Model.PrintModes order; the SortedDictionary keeps the counts in ascending order.
        /// </summary>
        private void SetDefaultChannelConfig()
        {
            SortedDictionary<int, string> dictChannelConfigsDefaultPerChannelConfig = new SortedDictionary<int, string>();
            foreach (PrintMode pm in Model.PrintModes)
            {
                CnPrintMode cnPm = pm as CnPrintMode;
                if (!dictChannelConfigsDefaultPerChannelConfig.ContainsKey(cnPm.OutputChannels) &&
                    !string.IsNullOrEmpty(cnPm.ChannelConfig))
                {
                    dictChannelConfigsDefaultPerChannelConfig.Add(cnPm.OutputChannels, cnPm.ChannelConfig);
                }
            }
            string defaultChanelConfig = string.Empty;
            // The 4-channel config wins when present. Otherwise the loop keeps the last value,
            // which belongs to the highest count: configs for 2 and 6 channels give the 6-channel
            // one. With no configs at all, TryGetValue leaves null, and null is stored.
            if (!dictChannelConfigsDefaultPerChannelConfig.TryGetValue(4, out defaultChanelConfig))
            {
                //else do NOT replace the value with the null values
                foreach (string cc in dictChannelConfigsDefaultPerChannelConfig.Values)
                {
                    if (!string.IsNullOrEmpty(cc)) 
                    {
                        defaultChanelConfig = cc;
                    }
                }
            }
            // DefaultChannelConfig is static, so each deserialized instance overwrites the value
            // that all print modes share.
            CnPrintMode.DefaultChannelConfig = defaultChanelConfig;
        }

		public class CnTablesExternal : ICnData
		{
			private ICnTable _table;
			private string _path;
			
			public CnTablesExternal(ICnTable table, string basePath)
			{
				_table = table;
				_path = basePath;
			}

			public System.Collections.Generic.IList<byte[]> TableList
			{
				get
				{
					if (_table == null) 
					{
						return new List<byte[]>(0);
					}
					// Paths are built by plain concatenation, so the base path must already end
					// with a separator. The order is fixed: TableInGamma, TableCsc, TableOutGamma,
					// TableRes, TableEd, TableIndex. Every get reads all six files again.
					List<byte[]> tableList = new List<byte[]>(6);
					List<string> files = new List<string>(6);
					files.Insert(0, _path + _table.TableInGamma);
					files.Insert(1, _path + _table.TableCsc);
					files.Insert(2, _path + _table.TableOutGamma);
					files.Insert(3, _path + _table.TableRes);
					files.Insert(4, _path + _table.TableEd);
					files.Insert(5, _path + _table.TableIndex);
					ReadTables(files, ref tableList);
					return tableList;
				}
			}

			protected void ReadTables(List<string> files, ref List<byte[]> tableList)
			{
				int idx = 0;
				foreach (string file in files)
				{
					// Inserting at the running index appends, so the byte arrays follow the file
					// order. If any file cannot be read, ReadAllBytes throws and the getter
					// returns nothing.
					tableList.Insert(idx++, File.ReadAllBytes(file));
				}
			}
		}

		public static class CnSort
		{
			/// <summary>
			/// Quarorio modes first, then more output channels, higher pass mode value, higher
			/// optimized level, and finally the name.
			/// </summary>
			public static int Default(ICapPrintmode left, ICapPrintmode right)
			{
				ICnPrintMode cnLeft = left as ICnPrintMode;
				ICnPrintMode cnRight = right as ICnPrintMode;

				if (cnLeft.QuarorioPrintMode != cnRight.QuarorioPrintMode)
					return (cnLeft.QuarorioPrintMode) ? -1 : 1;
				if (cnLeft.ChannelCount != cnRight.ChannelCount)
					return cnRight.ChannelCount.OutputChannels - cnLeft.ChannelCount.OutputChannels;
				if (cnLeft.PassMode != cnRight.PassMode)
					return cnRight.PassMode - cnLeft.PassMode;
				if (cnLeft.OptimizedLevel != cnRight.OptimizedLevel)
					return (ushort)cnRight.OptimizedLevel - (ushort)cnLeft.OptimizedLevel;
				// String.Compare here compares by the current culture.
				return String.Compare(left.Name, right.Name);
			}
		}
    }
}
