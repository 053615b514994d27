/*
 * Builds the grouped columns and the row source of a ValleTro table that compares target and
 * measured Lab values for the fulcrums of a profile. The constructor picks one of two modes with a
 * single test. In pre-linearisation mode the fulcrums come from the profile's linearisation
 * statistic and the ink columns from the output color space; in normal mode the fulcrums and inks
 * come from the profile grid. CreateColumns and CreateTableSource number their slots in the same
 * order (preview, index inks, color inks, target, current, deltas), so column indices and row
 * array positions must stay in step. The results are read through TableColumns and TableSource.
 */
using System;
using QUARORIO.BasicTypes.Definitions;
using QUARORIO.ColorManagement;
using static QUARORIO.ColorManagement.ColorSpaceDefinition;
using QUARORIO.ColorManagement.Profile;
using QUARORIO.Shared.Measurement;
namespace QUARORIO.MeasureStep
{
	/// <summary>
	/// MxcMeasurementResults contains the results of a measurement used by the QC and the CaliWizard to calibrate or qc a given printer
	/// </summary>
	internal class MxcMeasurementResults
	{
		/// <summary>
		/// Both fields are filled by the constructors and exposed through TableColumns and
		/// TableSource. The parameterless constructor leaves them null so a derived class can
		/// assign them itself, as MxcPrelinMeasurementResults does.
		/// </summary>
		protected ValleTro.Controls.Table.Elements.GroupCollection _columns;
		protected ValleTro.Controls.Table.Elements.ITableSource _tableSource;

		#region Constructors
		public MxcMeasurementResults()
		{
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="MxcMeasurementResults"/> class.
		/// </summary>
		/// <param name="profile">The profile.</param>
		/// <param name="thresholds">The thresholds.</param>
		/// <param name="mxcProfile">The mxc profile.</param>
		/// <param name="preLinCount">The pre lin count.</param>
		/// <param name="preLinResults">The pre lin results.</param>
		public MxcMeasurementResults(IProfile profile, IMeasureCondition thresholds, Profile mxcProfile, int preLinCount, t_labResult[] preLinResults)
		{
			// Pre-linearisation mode is chosen only when preLinCount is nonzero and preLinResults
			// is not null. CreateTableSource tests the same condition, so columns and rows agree
			// on the mode.
			_columns = CreateColumns(mxcProfile, ((preLinCount != 0) && (preLinResults != null)));
			_tableSource = CreateTableSource(profile, thresholds, mxcProfile, preLinCount, preLinResults);
		}
		#endregion

		#region Properties

		public ValleTro.Controls.Table.Elements.GroupCollection TableColumns
		{
			get { return _columns; }
			set { _columns = value; }
		}
		public ValleTro.Controls.Table.Elements.ITableSource TableSource
		{
			get { return _tableSource; }
			set { _tableSource = value; }
		}

		#endregion

		private ValleTro.Controls.Table.Elements.GroupCollection CreateColumns(Profile mxcProfile, bool forPreLin)
		{
			int colIndex = 0;
			bool addW = true;
			ValleTro.Controls.Table.Elements.GroupCollection cols = new ValleTro.Controls.Table.Elements.GroupCollection();
			ValleTro.Controls.Table.Elements.Group grp_header = new ValleTro.Controls.Table.Elements.Group();
			ValleTro.Controls.Table.Elements.Group grp_sec;
			ValleTro.Controls.Table.Elements.Column col;

			grp_header.ID = 0;
			grp_header.DisplayName = Properties.Resources.Color;

			col = new ValleTro.Controls.Table.Elements.Column(colIndex++, Properties.Resources.Preview);
			grp_header.Columns.Add(col);

			grp_sec = new ValleTro.Controls.Table.Elements.Group();
			grp_sec.ID = (object)1;
			grp_sec.DisplayName = Properties.Resources.Index;

			Inks[] inCurrentCS, inTargetCS;
			// In pre-linearisation mode both ink groups come from the profile's output color
			// space. Otherwise the index group shows the grid's input inks and the colors group
			// shows its output inks.
			if (forPreLin)
			{
				inCurrentCS = mxcProfile.OutCS.AllInks;
				inTargetCS = mxcProfile.OutCS.AllInks;
			}
			else
			{
				inCurrentCS = mxcProfile.Grid.InCS.AllInks;
				inTargetCS = mxcProfile.Grid.OutCS.AllInks;
			}
			// When pre-linearising an MX3_Lab output, or a profile that reports a white index, the
			// index group shrinks to a single Lab_Dev_W column. Unlike the other ink columns, this
			// one gets no BackColor.
			if (forPreLin &&
				((mxcProfile.OutCS.ColorSpaceType == ColorSpaceTypes.MX3_Lab) ||
				(mxcProfile.GetIndexOfWhite() >= 0)))
			{
				col = new ValleTro.Controls.Table.Elements.Column(colIndex++, InkName(Inks.Lab_Dev_W), InkColorOnDisplay(Inks.Lab_Dev_W, false));
				grp_sec.Columns.Add(col);
			}
			else
			{
				foreach (Inks ink in inCurrentCS)
				{
					col = new ValleTro.Controls.Table.Elements.Column(colIndex++, InkName(ink), InkColorOnDisplay(ink, false));
					col.BackColor = InkColorOnDisplay(ink, true);
					grp_sec.Columns.Add(col);
					if (ink == Inks.Y)
					{
						addW = false;
					}
				}
				// Outside pre-linearisation, an input ink set without Y still gets a Y column at
				// its end. The non-short-circuit & evaluates both operands, which changes nothing
				// here.
				if (!forPreLin & addW)
				{
					col = new ValleTro.Controls.Table.Elements.Column(colIndex++, InkName(Inks.Y), InkColorOnDisplay(Inks.Y, false));
					col.BackColor = InkColorOnDisplay(Inks.Y, true);
					grp_sec.Columns.Add(col);
				}
			}

			ValleTro.Controls.Table.Elements.Group grp_sec2 = new ValleTro.Controls.Table.Elements.Group();
			grp_sec2.ID = (object)2;
			grp_sec2.DisplayName = Properties.Resources.Colors;
			addW = true;

			// addW is recomputed for the target inks and stays true only if none of them is Y.
			foreach (Inks ink in inTargetCS)
			{
				if (ink == Inks.Y)
				{
					addW = false;
					break;
				}
			}

			// Columns follow the target ink order. When Y is missing and the mode is not
			// pre-linearisation, a Y column is inserted right after M, which shifts every later
			// column index up by one.
			foreach (Inks ink in inTargetCS)
			{
				col = new ValleTro.Controls.Table.Elements.Column(colIndex, InkName(ink), InkColorOnDisplay(ink, false));
				col.BackColor = InkColorOnDisplay(ink, true);
				grp_sec2.Columns.Add(col);
				colIndex++;
				//if current not addes, but target needs it, it is added here.
                if ((!forPreLin && (ink == Inks.M)) & addW)
				{
					col = new ValleTro.Controls.Table.Elements.Column(colIndex, InkName(Inks.Y), InkColorOnDisplay(Inks.Y, false));
					col.BackColor = InkColorOnDisplay(Inks.Y, true);
					grp_sec2.Columns.Add(col);
					colIndex++;
				}
			}

			ValleTro.Controls.Table.Elements.Group grp_ef = new ValleTro.Controls.Table.Elements.Group();
			grp_ef.ID = (object)3;
			grp_ef.DisplayName = Properties.Resources.TargetValues;
			ValleTro.Controls.Table.Elements.Column col_tar_l = new ValleTro.Controls.Table.Elements.Column((object)(colIndex++),
				Properties.Resources.Lab_L);
			ValleTro.Controls.Table.Elements.Column col_tar_a = new ValleTro.Controls.Table.Elements.Column((object)(colIndex++), Properties.Resources.Lab_A);
			ValleTro.Controls.Table.Elements.Column col_tar_b = new ValleTro.Controls.Table.Elements.Column((object)(colIndex++), Properties.Resources.Lab_B);
			grp_ef.Columns.Add(col_tar_l);
			grp_ef.Columns.Add(col_tar_a);
			grp_ef.Columns.Add(col_tar_b);

			ValleTro.Controls.Table.Elements.Group grp_cr = new ValleTro.Controls.Table.Elements.Group();
			grp_cr.ID = (object)4;
			grp_cr.DisplayName = Properties.Resources.CurrentValues;
			ValleTro.Controls.Table.Elements.Column col_cur_l = new ValleTro.Controls.Table.Elements.Column((object)(colIndex++),
				Properties.Resources.Lab_L);
			ValleTro.Controls.Table.Elements.Column col_cur_a = new ValleTro.Controls.Table.Elements.Column((object)(colIndex++), Properties.Resources.Lab_A);
			ValleTro.Controls.Table.Elements.Column col_cur_b = new ValleTro.Controls.Table.Elements.Column((object)(colIndex++), Properties.Resources.Lab_B);
			grp_cr.Columns.Add(col_cur_l);
			grp_cr.Columns.Add(col_cur_a);
			grp_cr.Columns.Add(col_cur_b);

			ValleTro.Controls.Table.Elements.Group grp_diff = new ValleTro.Controls.Table.Elements.Group();
			grp_diff.ID = (object)5;
			grp_diff.DisplayName = Properties.Resources.Comparasion;
			ValleTro.Controls.Table.Elements.Column col_kdiff = new ValleTro.Controls.Table.Elements.Column((object)(colIndex++),
				Properties.Resources.DeltaE);
			ValleTro.Controls.Table.Elements.Column col_ldiff = new ValleTro.Controls.Table.Elements.Column((object)(colIndex++), Properties.Resources.DeltaL);
			ValleTro.Controls.Table.Elements.Column col_adiff = new ValleTro.Controls.Table.Elements.Column((object)(colIndex++), Properties.Resources.DeltaA);
			ValleTro.Controls.Table.Elements.Column col_bdiff = new ValleTro.Controls.Table.Elements.Column((object)(colIndex++), Properties.Resources.DeltaB);
			grp_diff.Columns.Add(col_kdiff);
			grp_diff.Columns.Add(col_ldiff);
			grp_diff.Columns.Add(col_adiff);
			grp_diff.Columns.Add(col_bdiff);

			cols.Add(grp_header);
			cols.Add(grp_sec);
			cols.Add(grp_sec2);
			cols.Add(grp_ef);
			cols.Add(grp_cr);
			cols.Add(grp_diff);
			return cols;
		}

		/// <summary>
		/// Chooses the fulcrum list and the table source by mode, then adds one row per usable
		/// fulcrum in the layout built by CreateColumns.
		/// </summary>
		private ValleTro.Controls.Table.Elements.ITableSource CreateTableSource(IProfile profile, IMeasureCondition thresholds, Profile mxcProfile, int preLinCount, t_labResult[] preLinResults)
		{
			BaseTableSource table = null;
			Fulcrum[] fulcrums = new Fulcrum[0];
			// Exceptions from the cast, from GetLinStatistic or from reading the grid reach the
			// caller. The cast throws InvalidCastException if profile does not implement
			// IProfileAccess.
			try
			{
				//Prelineaer-Results
				if ((preLinCount != 0) && (preLinResults != null))
				{
					((IProfileAccess)profile).GetLinStatistic(preLinCount, preLinResults, ref fulcrums);
					// GetLinStatistic fills fulcrums through its ref parameter, and these rows go
					// into an MxcPrelinTableSource.
					table = new MxcPrelinTableSource(thresholds);
				}
				else
				{
					fulcrums = mxcProfile.Grid.AllFulcrums;
					table = new MxcTableSource(thresholds);
				}
			}
			catch (Exception error)
			{
				throw error;
			}

			// rowCount advances only when a row is added, so row keys stay contiguous from 0 even
			// when fulcrums are skipped.
			int rowCount = 0;
			foreach (Fulcrum f in fulcrums)
			{
				// Null fulcrums are skipped, as are fulcrums whose target or current Lab value is
				// not valid.
				if (!(f is null))
				{
					if (f.Target.IsValid())
					{
						if (f.Current.IsValid())
						{
							// The size covers the preview slot, every index and value component,
							// 10 fixed slots (three target, three current, four deltas) and 2
							// spare slots for the zeros that may be inserted below. Any spare slot
							// left unused stays null at the end of the row.
							object[] o = new object[1 + f.Index.Values.Length + f.Value.Values.Length + 10 + 2];
							int i = 1;
							for (int n = 0; n < f.Index.Values.Length; n++)
							{
								o[i++] = f.Index.Values[n];
							}

							// For a Lab_Dev5 index, a 0.0 is added after the index values and
							// takes one of the spare slots.
							if (f.Index.CS == ColorSpaceTypes.Lab_Dev5)
							{
								o[i++] = 0.0;
							}
							for (int n = 0; n < f.Value.Values.Length; n++)
							{
								o[i++] = f.Value.Values[n];
								// A 0.0 is inserted after the third value component unless the
								// value color space is one of the five listed; with fewer than
								// three components nothing is inserted. For example, three index
								// and three value components with both paddings fill slots 1-3
								// with the index, 4 with a zero, 5-7 with the values, 8 with a
								// zero, and the target starts at 9.
								if ((n == 2) &&
									(f.Value.CS != ColorSpaceTypes.Lab_Dev6) &&
									(f.Value.CS != ColorSpaceTypes.Lab_Dev7) &&
									(f.Value.CS != ColorSpaceTypes.MX3_Lab) &&
									(f.Value.CS != ColorSpaceTypes.Lab_Dev6W) &&
									(f.Value.CS != ColorSpaceTypes.Lab_Dev8))
								{
									o[i++] = 0.0;
								}
							}

							o[i++] = f.Target.L;
							o[i++] = f.Target.a;
							o[i++] = f.Target.b;
							o[i++] = f.Current.L;
							o[i++] = f.Current.a;
							o[i++] = f.Current.b;


							Double difL, difA, difB;
							difL = f.Current.L - f.Target.L;
							difA = f.Current.a - f.Target.a;
							difB = f.Current.b - f.Target.b;
							// This is the CIE76 ΔE, the Euclidean Lab distance. For example,
							// target (50, 10, -5) and current (52, 7, 1) give deltas 2, -3 and 6,
							// so ΔE = sqrt(4 + 9 + 36) = 7.
							o[i++] = Math.Sqrt(difL * difL + difA * difA + difB * difB);
							o[i++] = difL;
							o[i++] = difA;
							o[i++] = difB;

							table.Add(rowCount++, o);
						}
					}
				}
			}


			return table;

		}
	}
}
