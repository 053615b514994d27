/*
 * Chart places the patches of a parsed template into a row-by-column grid and tracks which patches
 * to measure and which already have results. Init calls the base Parse and then ReadPatches, which
 * puts each patch at the row of its RefY in RowList and the column of its RefX in ColList. Callers
 * then choose patches with SetPatchesToMeasure, pass results through the SetMeasurement overloads
 * and read them back with GetMeasurementResults. Three shared counters track progress: selected
 * patches, measurements the patch accepted, and values set in total. Reset calls Reset on each
 * patch and zeroes the last two counters, but keeps the selection.
 */
using System;
using System.Collections.Generic;
using System.Collections;


namespace MeasureBase
{
	public class Chart : QUARORIOTemplateReaderBase
	{
		/// <summary>
		/// Cells without a patch stay null, and the array itself is null until Init has run
		/// ReadPatches, so every other member needs a successful Init first.
		/// </summary>
		Patch[,] _patches;

		private int _patchesMeasured;
		private int _patchesSet;

		private int _patchesToMeasure;

		public Patch this[int row, int col]
		{
			get
			{
				if(_patches.GetValue(row,col) != null)
				{
					return (Patch) _patches.GetValue(row,col);
				}
				else
				{
					return null;
				}
			}
		}

		public bool IsFinished
		{
			get
			{
				// With nothing selected this stays false, because HasResults needs at least one
				// accepted measurement.
				return HasResults && this._patchesMeasured == this.PatchesToMeasure;
			}
		}

		public bool HasResults
		{
			get
			{
				return this._patchesMeasured != 0;
			}
		}

		public int PatchesToMeasure
		{
			get
			{
				return this._patchesToMeasure;
			}
		}

		public int PatchesMeasured
		{
			get
			{
				return this._patchesMeasured;
			}
		}

		public int PatchesSet
		{
			get
			{
				return this._patchesSet;
			}
		}

		public Chart()
		{
		}

		public bool Init(string templateFileName)
		{
			if(!this.Parse(templateFileName))
			{
				return false;
			}
			
			ReadPatches();
			return true;
		}

		public bool PatchesToMeasureInRow(int row)
		{
			if(row < 0)
			{
				return false;
			}
			if(row >= this.NoOfRows)
			{
				return false;
			}
			for(int i = 0; i < this.NoOfColumns; i++)
			{
				Patch p = (Patch) _patches.GetValue(row,i);
				// Null cells are skipped; a row still has work if any selected patch in it is not
				// yet measured.
				if(p != null && p.ToMeasure && ! p.IsMeasured)
				{
					return true;
				}
			}
			return false;
		}

		public void SetPatchesToMeasure(CMYK[] toMeasure)
		{
			// Reset all patches
			IEnumerator enumerator = _patches.GetEnumerator();
			while(enumerator.MoveNext())
			{
				if(enumerator.Current != null)
				{
					((Patch)enumerator.Current).ToMeasure = false;
				}
			}
			// The count is zeroed together with the flags, so the selection below always counts
			// from zero.
			_patchesToMeasure = 0;
			
			// If nothing is specified use all patches
			if(toMeasure != null)
			{
				foreach(CMYK cmyk in toMeasure)
				{
					// A CMYK value with no matching patch adds nothing, and a repeated value is
					// counted once because SetPatchToMeasure first checks ToMeasure.
					SetPatchToMeasure(cmyk);
				}
			}
			else
			{
				IEnumerator patchEnumerator = _patches.GetEnumerator();
				while(patchEnumerator.MoveNext())
				{
					if(patchEnumerator.Current != null)
					{
						Patch patch = (Patch) patchEnumerator.Current;
						if(! patch.ToMeasure)
						{
							_patchesToMeasure++;
							patch.ToMeasure = true;		
						}
					}
				}
			}
		}

		private void SetPatchToMeasure(CMYK patch)
		{
			IEnumerator enumerator = _patches.GetEnumerator();
			while(enumerator.MoveNext())
			{
				if(enumerator.Current != null)
				{
					Patch p = (Patch) enumerator.Current;
					// Only the first patch with an equal Cmyk, in row-major order, is looked at:
					// if it is already selected the search stops, otherwise it is selected and the
					// method returns.
					if(p.Cmyk == patch)
					{
						if(p.ToMeasure)
						{
							// Patch has already been added
							break;
						}
						else
						{
							_patchesToMeasure++;
							p.ToMeasure = true;
							return;
						}
					}
				}
			}
		}

		public Patch[] GetMeasurementResults()
		{
			List<Patch> patchesResultList = new List<Patch>();

			IEnumerator patchEnumerator = _patches.GetEnumerator();
			while(patchEnumerator.MoveNext())
			{
				if(patchEnumerator.Current != null)
				{
					Patch patch = (Patch) patchEnumerator.Current;
					if (patch.ToMeasure && patch.IsMeasured)
					{
						patchesResultList.Add(patch);
					}
				}
			}

            // Null if no patch has been measured
            Patch[] patches = null;
            // Callers get null, not an empty array, when no selected patch has been measured.
            if (patchesResultList.Count > 0)
            {
                patches = patchesResultList.ToArray();
            }

			return patches;
		}

		public void SetMeasurement(int row, int col, Lab lab, Spectrum spectrum)
		{
			Patch patch = (Patch) _patches.GetValue(row,col);
			if(patch.SetMeasurement(lab,spectrum))
			{
				_patchesMeasured++;
				_patchesSet++;
			}
			else
			{
				// A value the patch did not accept still counts as set if that patch was not
				// selected for measurement.
				if(!patch.ToMeasure)
				{
					_patchesSet++;
				}
			}
		}

		public void SetMeasurement(int row, int col, Lab lab)
		{
			if(_patches.GetValue(row,col) != null)
			{
				Patch patch = (Patch) _patches.GetValue(row,col);
				if(patch.SetMeasurement(lab))
				{
					_patchesMeasured++;
					_patchesSet++;
				}
				else
				{
					if(!patch.ToMeasure)
					{
						_patchesSet++;
					}
				}
			}
		}

		public void SetMeasurement(int row, string strMeasuredRow)
		{
			strMeasuredRow = strMeasuredRow.TrimEnd('\n');
			strMeasuredRow = strMeasuredRow.TrimEnd('\r');
			// Inner carriage returns become spaces, so only commas and line feeds split the
			// fields.
			strMeasuredRow = strMeasuredRow.Replace('\r',' ');

			string delim = ",\n";
			char[] delimiters = delim.ToCharArray();
			string[] strResultRow = strMeasuredRow.Split(delimiters);
			
			System.Globalization.NumberFormatInfo cl = new System.Globalization.NumberFormatInfo();
			cl.NumberDecimalSeparator = ".";
			cl.NumberGroupSeparator = ",";

			// Each column takes an L, a, b triple, and integer division drops a trailing partial
			// triple. For example, "50.1,2.3,-4,60,1,2,7" splits into 7 fields, which gives 2
			// columns and ignores the last field.
			int length = strResultRow.GetLength(0) / 3;
			for(int col = 0; col < length; col++)
			{
				if(_patches.GetValue(row,col) != null)
				{
					double l = System.Convert.ToDouble(strResultRow[3*col],cl);
					double a = System.Convert.ToDouble(strResultRow[3*col+1],cl);
					double b = System.Convert.ToDouble(strResultRow[3*col+2],cl);

					Lab lab = new Lab(l,a,b);
					SetMeasurement(row, col, lab);
				}
			}
		}

		public void SetMeasurementLab(int row, Lab[] measuredRow)
		{
			if(row >= NoOfRows)
			{
				throw new ArgumentOutOfRangeException("row");
			}
			if(measuredRow == null)
			{
				throw new ArgumentNullException("measuredRow");
			}
			// The array must hold exactly one Lab value per column.
			if(measuredRow.GetLength(0) != NoOfColumns)
			{
				throw new ArgumentOutOfRangeException("measuredRow");
			}
			
			for(int col = 0; col < this.NoOfColumns; col++)
			{
                SetMeasurement(row, col, measuredRow[col]);
			}
		}

		public void Reset()
		{
			IEnumerator enumerator = _patches.GetEnumerator();
			while(enumerator.MoveNext())
			{
				if(enumerator.Current != null)
				{
					Patch patch = (Patch) enumerator.Current;
					patch.Reset();
				}
			}
			_patchesMeasured = 0;
			_patchesSet = 0;
		}

		private void ReadPatches()
		{
			_patches = new Patch[NoOfRows,NoOfColumns];
			
			foreach(Patch patch in PatchList) 
			{
                // Row and column come from the position of the patch's reference coordinates in
                // the base class's row and column lists.
                int patch_row = RowList.IndexOfKey(patch.RefY);
                int patch_col = ColList.IndexOfKey(patch.RefX);
                _patches.SetValue(patch, patch_row, patch_col);
            }
		}	

		private void ResetToMeasure()
		{
			Patch[,] ap = _patches;
            int iRowMax = ap.GetUpperBound(0);
            int iColMax = ap.GetUpperBound(1);
            for (int rr = ap.GetLowerBound(0); rr <= iRowMax; ++rr)
            {
                for (int vv = ap.GetLowerBound(1); vv <= iColMax; ++vv)
                {
                    Patch pt = ap[rr,vv];
                    // Every cell must hold a patch here, because there is no null check before the
                    // flag is cleared.
                    pt.ToMeasure = false;
                }
            }
			_patchesToMeasure = 0;
		}

		private void SetToMeasure()
		{
			Patch[,] ap = _patches;
            int iRowMax = ap.GetUpperBound(0);
            int iColMax = ap.GetUpperBound(1);
            for (int rr = ap.GetLowerBound(0); rr <= iRowMax; ++rr)
            {
                for (int vv = ap.GetLowerBound(1); vv <= iColMax; ++vv)
                {
                    Patch pt = ap[rr, vv];
                    pt.ToMeasure = true;
                    // The count rises once per cell, so a 3-by-4 grid gives 12.
                    _patchesToMeasure++;
                }
            }
		}
	}
}
