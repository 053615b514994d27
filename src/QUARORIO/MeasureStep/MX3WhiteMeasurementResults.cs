/*
 * Turns an array of white-patch statistics into the column layout and row data of a ValleTro
 * table. The constructor builds the grouped columns first and then the rows, and stores them in
 * the inherited _columns and _tableSource fields. Each row copies one statistic's index value,
 * color value, target Lab and current Lab, then appends the Lab differences and their ΔE. The rows
 * go into an MX3WhiteTableSource, which is given the thresholds and the row count.
 */
using System;
using System.Drawing;
using QUARORIO.Shared.Measurement;
namespace QUARORIO.MeasureStep
{
	/// <summary>
	/// Summary description for mx3WhiteMeasurementResults.
	/// </summary>
	internal class MX3WhiteMeasurementResults : MX3MeasurementResults
	{
		#region Constructors
		public MX3WhiteMeasurementResults(t_Statistic[] stats, IMeasureCondition thresholds)
		{
			// Columns are built before rows. Both follow the same fixed 13-slot layout, numbered 0
			// to 12, so a change to one must be made in the other as well.
			_columns = CreateColumns();
			_tableSource = CreateTableSource(stats, thresholds);
		}
		#endregion Constructors

		#region Methods
		/// <summary>
		/// Builds six groups in display order: preview, index, colors, target Lab, current Lab and
		/// comparison. colIndex runs from 0 to 12 across them, and each column's index is the row
		/// slot it shows. Preview is 0, the two White columns are 1 and 2, target L/a/b are 3 to 5,
		/// current L/a/b are 6 to 8 and the four deltas are 9 to 12.
		/// </summary>
		private ValleTro.Controls.Table.Elements.GroupCollection CreateColumns()
		{
			ValleTro.Controls.Table.Elements.GroupCollection cols = new ValleTro.Controls.Table.Elements.GroupCollection();
			ValleTro.Controls.Table.Elements.Group grp_header = new ValleTro.Controls.Table.Elements.Group();
			ValleTro.Controls.Table.Elements.Group grp_sec;
			ValleTro.Controls.Table.Elements.Column col;

			grp_header.ID = 0;
			grp_header.DisplayName = Properties.Resources.Color;

			int colIndex = 0;
			col = new ValleTro.Controls.Table.Elements.Column(colIndex++, Properties.Resources.Preview);
			grp_header.Columns.Add(col);

			//Index analog to inktypes
			grp_sec = new ValleTro.Controls.Table.Elements.Group();
			grp_sec.ID = (object)1;
			grp_sec.DisplayName = Properties.Resources.Index;

			col = new ValleTro.Controls.Table.Elements.Column(colIndex++, Properties.Resources.White, Color.White);
			col.BackColor = Color.White;
			col.ForeColor = Color.Black;
			grp_sec.Columns.Add(col);


			ValleTro.Controls.Table.Elements.Group grp_sec2 = new ValleTro.Controls.Table.Elements.Group();
			grp_sec2.ID = (object)2;
			grp_sec2.DisplayName = Properties.Resources.Colors;

			col = new ValleTro.Controls.Table.Elements.Column(colIndex++, Properties.Resources.White, Color.White);
			col.BackColor = Color.White;
			col.ForeColor = Color.Black;
			grp_sec2.Columns.Add(col);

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
		/// Makes one row per statistic entry, keyed by its array position. An empty array gives a
		/// table with no rows, and a null array throws when Length is read.
		/// </summary>
		private ValleTro.Controls.Table.Elements.ITableSource CreateTableSource(t_Statistic[] statisticData, IMeasureCondition thresholds)
		{
			BaseTableSource table = new MX3WhiteTableSource(thresholds, statisticData.Length);
			for (int i = 0; i < statisticData.Length; i++)
			{
				// Slot 0 stays null because column 0 is the preview column. Slots 1 to 12 follow
				// the column indices set in CreateColumns.
				object[] o = new object[13];
				o[1] = statisticData[i].i_k;
				o[2] = statisticData[i].col_k;
				o[3] = statisticData[i].tar_l;
				o[4] = statisticData[i].tar_a;
				o[5] = statisticData[i].tar_b;
				o[6] = statisticData[i].cur_l;
				o[7] = statisticData[i].cur_a;
				o[8] = statisticData[i].cur_b;

				//calc difference result
				Double difL, difA, difB;
				// Each delta is current minus target, so a positive difL means the measured patch
				// is lighter than its target.
				difL = statisticData[i].cur_l - statisticData[i].tar_l;
				difA = statisticData[i].cur_a - statisticData[i].tar_a;
				difB = statisticData[i].cur_b - statisticData[i].tar_b;

				// This is the Euclidean distance in Lab, the CIE76 color difference. For example,
				// target (95, 0, 2) and current (93, 1, 0) give deltas -2, 1 and -2, so ΔE =
				// sqrt(4 + 1 + 4) = 3.
				o[9] = Math.Sqrt(difL * difL + difA * difA + difB * difB);
				o[10] = difL;
				o[11] = difA;
				o[12] = difB;

				table.Add(i, o);
			}
			return table;
		}
		#endregion Methods
	}
}
