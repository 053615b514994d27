/*
 * Specialises MxcMeasurementResults for linearisation results. Its table shows only the output
 * color space inks that are not NotCSInk, L, alpha, beta or Lab_Dev_W, and its rows always go into
 * an MxcPrelinTableSource. The constructor builds the columns and then the rows with the same
 * filter, so each usable ink gets one index column and one colors column, followed by target Lab,
 * current Lab and the four differences. Rows are read from the fulcrums returned by
 * GetLinStatistic, taking each component at its ink's position in AllInks. Without linearisation
 * input no fulcrums are fetched and the table stays empty.
 */
using System;
using QUARORIO.BasicTypes.Definitions;
using QUARORIO.ColorManagement;
using QUARORIO.ColorManagement.Profile;
using QUARORIO.Shared.Measurement;
namespace QUARORIO.MeasureStep
{
	/// <summary>
	/// mxcPrelinMeasurementResults contains the result of a linearisation measurement, used e.g. by the wizard for the pre-linearisation
	/// </summary>
	internal class MxcPrelinMeasurementResults : MxcMeasurementResults
	{
		#region Constructors
		/// <summary>
		/// The base class's parameterless constructor runs first and leaves both fields null. This
		/// constructor then fills them with this class's own private builders, since the base
		/// builders are private and cannot be called here.
		/// </summary>
		public MxcPrelinMeasurementResults(IProfile profile, IMeasureCondition thresholds, Profile mxcProfile, int preLinCount, t_labResult[] preLinResults)
		{
			_columns = CreateColumns(mxcProfile, ((preLinCount != 0) && (preLinResults != null)));
			_tableSource = CreateTableSource(profile, thresholds, mxcProfile, preLinCount, preLinResults);
		}
		#endregion

		/// <summary>
		/// Unlike the base version, both ink groups always come from the output color space of
		/// mxcProfile, whatever forPreLin is. Inks NotCSInk, L, alpha, beta and Lab_Dev_W are left
		/// out.
		/// </summary>
		private ValleTro.Controls.Table.Elements.GroupCollection CreateColumns(Profile mxcProfile, bool forPreLin)
		{
			int colIndex = 0;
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

			QUARORIO.ColorManagement.ColorSpaceDefinition.Inks[] inCurrentCS = mxcProfile.OutCS.AllInks;
			QUARORIO.ColorManagement.ColorSpaceDefinition.Inks[] inTargetCS = mxcProfile.OutCS.AllInks;

			foreach (QUARORIO.ColorManagement.ColorSpaceDefinition.Inks ink in inCurrentCS)
			{

				// This filter is repeated in CreateColumns and twice in CreateTableSource. Column
				// indices and row slots line up only if every copy stays identical.
				if (ink != QUARORIO.ColorManagement.ColorSpaceDefinition.Inks.NotCSInk &&

					ink != QUARORIO.ColorManagement.ColorSpaceDefinition.Inks.L &&
					ink != QUARORIO.ColorManagement.ColorSpaceDefinition.Inks.alpha &&
					ink != QUARORIO.ColorManagement.ColorSpaceDefinition.Inks.beta &&
					ink != QUARORIO.ColorManagement.ColorSpaceDefinition.Inks.Lab_Dev_W)
				{

					col = new ValleTro.Controls.Table.Elements.Column(colIndex++,
						QUARORIO.ColorManagement.ColorSpaceDefinition.InkName(ink),
						QUARORIO.ColorManagement.ColorSpaceDefinition.InkColorOnDisplay(ink, false));
					col.BackColor = QUARORIO.ColorManagement.ColorSpaceDefinition.InkColorOnDisplay(ink, true);
					grp_sec.Columns.Add(col);
				}
			}

			ValleTro.Controls.Table.Elements.Group grp_sec2 = new ValleTro.Controls.Table.Elements.Group();
			grp_sec2.ID = (object)2;
			grp_sec2.DisplayName = Properties.Resources.Colors;

			foreach (QUARORIO.ColorManagement.ColorSpaceDefinition.Inks ink in inTargetCS)
			{
				if (ink != QUARORIO.ColorManagement.ColorSpaceDefinition.Inks.NotCSInk &&
					ink != QUARORIO.ColorManagement.ColorSpaceDefinition.Inks.L &&
					ink != QUARORIO.ColorManagement.ColorSpaceDefinition.Inks.alpha &&
					ink != QUARORIO.ColorManagement.ColorSpaceDefinition.Inks.beta &&
					ink != QUARORIO.ColorManagement.ColorSpaceDefinition.Inks.Lab_Dev_W)
				{

					// Colors columns continue the numbering after the index columns, so with k
					// usable inks they take indices k+1 to 2k.
					col = new ValleTro.Controls.Table.Elements.Column(colIndex, QUARORIO.ColorManagement.ColorSpaceDefinition.InkName(ink),
						QUARORIO.ColorManagement.ColorSpaceDefinition.InkColorOnDisplay(ink, false));
					col.BackColor = QUARORIO.ColorManagement.ColorSpaceDefinition.InkColorOnDisplay(ink, true);
					grp_sec2.Columns.Add(col);
					colIndex++;
				}
			}

			// With k usable inks, the fixed groups start at 2k+1: target L/a/b, then current
			// L/a/b, then the four deltas, ending at 2k+10.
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
		/// Always uses an MxcPrelinTableSource. Fulcrums are fetched only when preLinCount is
		/// nonzero and preLinResults is not null; otherwise the array stays empty and the table has
		/// no rows.
		/// </summary>
		private ValleTro.Controls.Table.Elements.ITableSource CreateTableSource(IProfile profile, IMeasureCondition thresholds, Profile mxcProfile, int preLinCount, t_labResult[] preLinResults)
		{
			BaseTableSource table = new MxcPrelinTableSource(thresholds);
			Fulcrum[] fulcrums = new Fulcrum[0];
			// Exceptions from the cast or from GetLinStatistic reach the caller. The cast throws
			// InvalidCastException if profile does not implement IProfileAccess.
			try
			{
				//Prelineaer-Results
				if ((preLinCount != 0) && (preLinResults != null))
				{
					((IProfileAccess)profile).GetLinStatistic(preLinCount, preLinResults, ref fulcrums);
				}

			}
			catch (Exception error)
			{
				throw error;
			}

			// Counts the inks that pass the same filter as the columns, to size each row.
			QUARORIO.ColorManagement.ColorSpaceDefinition.Inks[] inCurrentCS = mxcProfile.OutCS.AllInks;
			int inUsableCount = 0;
			foreach (QUARORIO.ColorManagement.ColorSpaceDefinition.Inks ink in inCurrentCS)
			{
				if (ink != QUARORIO.ColorManagement.ColorSpaceDefinition.Inks.NotCSInk &&
					ink != QUARORIO.ColorManagement.ColorSpaceDefinition.Inks.L &&
					ink != QUARORIO.ColorManagement.ColorSpaceDefinition.Inks.alpha &&
					ink != QUARORIO.ColorManagement.ColorSpaceDefinition.Inks.beta &&
					ink != QUARORIO.ColorManagement.ColorSpaceDefinition.Inks.Lab_Dev_W)
				{
					inUsableCount++;
				}
			}

			// Each row has one preview slot, an index slot and a value slot per usable ink, and 10
			// fixed slots. For example, four usable inks give 19 slots: 0 preview, 1-4 index, 5-8
			// colors, 9-11 target, 12-14 current and 15-18 deltas, matching the column indices.
			int colCount = 1 + 2*inUsableCount + 10;

			// rowCount advances only when a row is added, so row keys stay contiguous from 0.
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
							object[] o = new object[colCount];
							int i = 1;
							// n is the ink's position in AllInks and advances for every ink,
							// including filtered ones, so each component is read from the same
							// position as its ink. Index.Values and Value.Values must therefore
							// have an entry at each usable ink's position, or the read throws.
							int n = 0;
							foreach (QUARORIO.ColorManagement.ColorSpaceDefinition.Inks ink in inCurrentCS)
							{
								if (ink != QUARORIO.ColorManagement.ColorSpaceDefinition.Inks.NotCSInk &&
									ink != QUARORIO.ColorManagement.ColorSpaceDefinition.Inks.L &&
									ink != QUARORIO.ColorManagement.ColorSpaceDefinition.Inks.alpha &&
									ink != QUARORIO.ColorManagement.ColorSpaceDefinition.Inks.beta &&
									ink != QUARORIO.ColorManagement.ColorSpaceDefinition.Inks.Lab_Dev_W)
								{

									o[i++] = f.Index.Values[n];
								}
								n++;
							}
							// n is reset so the value components are read at the same ink
							// positions as the index components.
							n = 0;

							foreach (QUARORIO.ColorManagement.ColorSpaceDefinition.Inks ink in inCurrentCS)
							{
								if (ink != QUARORIO.ColorManagement.ColorSpaceDefinition.Inks.NotCSInk &&
									ink != QUARORIO.ColorManagement.ColorSpaceDefinition.Inks.L &&
									ink != QUARORIO.ColorManagement.ColorSpaceDefinition.Inks.alpha &&
									ink != QUARORIO.ColorManagement.ColorSpaceDefinition.Inks.beta &&
									ink != QUARORIO.ColorManagement.ColorSpaceDefinition.Inks.Lab_Dev_W)
								{

									o[i++] = f.Value.Values[n];
								}
								n++;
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
							// This is the Euclidean Lab distance, as in the base class. For
							// example, deltas 1, 2 and -2 give ΔE = sqrt(1 + 4 + 4) = 3.
							o[i++] = Math.Sqrt(difL * difL + difA * difA + difB * difB);
							o[i++] = difL;
							o[i++] = difA;
							o[i++] = difB;

							// The row goes into the table under the next contiguous key.
							table.Add(rowCount++, o);
						}
					}
				}
			}



			return table;

		}
	}
}
