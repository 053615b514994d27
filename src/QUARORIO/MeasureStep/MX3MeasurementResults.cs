/*
 * Turns an array of t_Statistic records from an MX3 measurement into a grouped table for display.
 * There are six column groups: preview, index CMYK, color CMYK, target Lab, current Lab and
 * comparison. Together they hold 19 columns with IDs 0 to 18. Each record with both a nonzero
 * target and a nonzero current Lab becomes one row. The two-argument constructor builds columns
 * and rows at once, while the parameterless one leaves both null until the properties are set.
 * Each row's object array positions match the column IDs, so CreateColumns and CreateTableSource
 * must change together.
 */
using System;
using ValleTro.Controls.Table.Elements;
using QUARORIO.CPTypes;
using System.Windows.Forms;
using System.Drawing;
using QUARORIO.Shared.Measurement;

//for MX3 files

namespace QUARORIO.MeasureStep
{
    /// <summary>
    /// Holds the column layout and the data source that a table control binds to.
    /// </summary>
    class MX3MeasurementResults
    {
        public MX3MeasurementResults()
        {
        }

        /// <summary>
        /// pStatisticData must be non-null because its Length is read; thresholds is passed
        /// straight to MX3TableSource.
        /// </summary>
        public MX3MeasurementResults(t_Statistic[] pStatisticData, IMeasureCondition thresholds)
        {
            _columns = CreateColumns();
            _tableSource = CreateTableSource(pStatisticData, thresholds);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1721:PropertyNamesShouldNotMatchGetMethods")]
        public GroupCollection TableColumns
        {
            get
            {
                return _columns;
            }
            set
            {
                _columns = value;
            }
        }

        public ITableSource TableSource
        {
            get
            {
                return _tableSource;
            }
            set
            {
                _tableSource = value;
            }
        }

        protected GroupCollection _columns;

        protected ITableSource _tableSource;

        #region private methods
        /// <summary>
        /// Creates the columns.
        /// </summary>
        /// <returns></returns>
        private GroupCollection CreateColumns()
        {
            // Column IDs run from 0 to 18 across the groups, and each must equal the index of its
            // value in the row arrays built by CreateTableSource.
            GroupCollection gc = new GroupCollection();
            Group group = new Group();
            group.ID = 0;        //"Color";
            group.DisplayName = global::QUARORIO.MeasureStep.Properties.Resources.Color;
            Column columnPreview = new Column(0, global::QUARORIO.MeasureStep.Properties.Resources.Preview);
            group.Columns.Add(columnPreview);

            Group gl2 = new Group();
            gl2.ID = 1;         //"Index";
            gl2.DisplayName = global::QUARORIO.MeasureStep.Properties.Resources.Index;
            // Each ink column pairs a header color with a light background and black text; the
            // Black column uses Gray as its header color.
            Column c = new Column(1, global::QUARORIO.MeasureStep.Properties.Resources.Cyan, Color.Cyan);
            c.BackColor = Color.LightCyan;
            c.ForeColor = Color.Black;
            Column d = new Column(2, global::QUARORIO.MeasureStep.Properties.Resources.Magenta, Color.Magenta);
            d.BackColor = Color.FromArgb(255, 255, 224, 255);
            d.ForeColor = Color.Black;
            Column yc = new Column(3, global::QUARORIO.MeasureStep.Properties.Resources.Yellow, Color.Yellow);
            yc.BackColor = Color.LightYellow;
            yc.ForeColor = Color.Black;
            Column bc = new Column(4, global::QUARORIO.MeasureStep.Properties.Resources.Black, Color.Gray);
            bc.BackColor = Color.LightGray;
            bc.ForeColor = Color.Black;
            gl2.Columns.Add(c);
            gl2.Columns.Add(d);
            gl2.Columns.Add(yc);
            gl2.Columns.Add(bc);

            // This group repeats the four inks as IDs 5 to 8, which are filled from the col_
            // fields rather than the i_ fields.
            Group gl3 = new Group();
            gl3.ID = 2;         //"Colors";
            gl3.DisplayName = global::QUARORIO.MeasureStep.Properties.Resources.Colors;
            Column cc3 = new Column(5, global::QUARORIO.MeasureStep.Properties.Resources.Cyan, Color.Cyan);
            cc3.BackColor = Color.LightCyan;
            cc3.ForeColor = Color.Black;
            Column dc3 = new Column(6, global::QUARORIO.MeasureStep.Properties.Resources.Magenta, Color.Magenta);
            dc3.BackColor = Color.FromArgb(255, 255, 224, 255);
            dc3.ForeColor = Color.Black;
            Column ycc3 = new Column(7, global::QUARORIO.MeasureStep.Properties.Resources.Yellow, Color.Yellow);
            ycc3.BackColor = Color.LightYellow;
            ycc3.ForeColor = Color.Black;
            Column bcc3 = new Column(8, global::QUARORIO.MeasureStep.Properties.Resources.Black, Color.Gray);
            bcc3.BackColor = Color.LightGray;
            bcc3.ForeColor = Color.Black;
            gl3.Columns.Add(cc3);
            gl3.Columns.Add(dc3);
            gl3.Columns.Add(ycc3);
            gl3.Columns.Add(bcc3);

            Group gtv = new Group();
            gtv.ID = 3;         //"TargetValues";
            gtv.DisplayName = global::QUARORIO.MeasureStep.Properties.Resources.TargetValues;
            Column tl = new Column(9, global::QUARORIO.MeasureStep.Properties.Resources.Lab_L);
            Column ta = new Column(10, global::QUARORIO.MeasureStep.Properties.Resources.Lab_A);
            Column tb = new Column(11, global::QUARORIO.MeasureStep.Properties.Resources.Lab_B);
            gtv.Columns.Add(tl);
            gtv.Columns.Add(ta);
            gtv.Columns.Add(tb);

            Group gcv = new Group();
            gcv.ID = 4;         //"CurrentValues";
            gcv.DisplayName = global::QUARORIO.MeasureStep.Properties.Resources.CurrentValues;
            Column cl = new Column(12, global::QUARORIO.MeasureStep.Properties.Resources.Lab_L);
            Column ca = new Column(13, global::QUARORIO.MeasureStep.Properties.Resources.Lab_A);
            Column cb = new Column(14, global::QUARORIO.MeasureStep.Properties.Resources.Lab_B);
            gcv.Columns.Add(cl);
            gcv.Columns.Add(ca);
            gcv.Columns.Add(cb);

            Group gr = new Group();
            gr.ID = 5;          //"Comparasion";
            gr.DisplayName = global::QUARORIO.MeasureStep.Properties.Resources.Comparasion;
            Column de = new Column(15, global::QUARORIO.MeasureStep.Properties.Resources.DeltaE);
            Column dl = new Column(16, global::QUARORIO.MeasureStep.Properties.Resources.DeltaL);
            Column da = new Column(17, global::QUARORIO.MeasureStep.Properties.Resources.DeltaA);
            Column db = new Column(18, global::QUARORIO.MeasureStep.Properties.Resources.DeltaB);
            gr.Columns.Add(de);
            gr.Columns.Add(dl);
            gr.Columns.Add(da);
            gr.Columns.Add(db);

            // Groups are added in ID order, so each group's position in the collection equals its
            // ID.
            gc.Add(group);
            gc.Add(gl2);
            gc.Add(gl3);
            gc.Add(gtv);
            gc.Add(gcv);
            gc.Add(gr);

            return gc;
        }

        /// <summary>
        /// Creates the table source.
        /// </summary>
        /// <returns></returns>
        private ITableSource CreateTableSource(t_Statistic[] pStatisticData, IMeasureCondition thresholds)
        {
            // The source receives the full record count, even though rows are added only for some
            // records.
            MX3TableSource ts = new MX3TableSource(thresholds, pStatisticData.Length);

            for (int i = 0; i < pStatisticData.Length; ++i)
            {

                // Slot 0 (preview) stays null, slots 1 to 8 take the index and color CMYK values,
                // and slots 9 to 18 start null and are filled below.
                object[] objs = { 
                                        null,
                                        pStatisticData[i].i_c, pStatisticData[i].i_m, pStatisticData[i].i_y, pStatisticData[i].i_k, 
                                        pStatisticData[i].col_c, pStatisticData[i].col_m, pStatisticData[i].col_y, pStatisticData[i].col_k,
                                        null, null, null,
                                        null, null, null,
                                        null, null, null, null
                                    };

                // A target of exactly (0, 0, 0) counts as missing. Because ts.Add sits inside both
                // checks, such a record produces no row at all.
                if (0 != pStatisticData[i].tar_l || 0 != pStatisticData[i].tar_a || 0 != pStatisticData[i].tar_b)
                {
                    objs[9] = pStatisticData[i].tar_l;
                    objs[10] = pStatisticData[i].tar_a;
                    objs[11] = pStatisticData[i].tar_b;

                    // Current values of exactly (0, 0, 0) also count as missing, so a record with
                    // a target but no measurement is dropped as well.
                    if (0 != pStatisticData[i].cur_l || 0 != pStatisticData[i].cur_a || 0 != pStatisticData[i].cur_b)
                    {
                        objs[12] = pStatisticData[i].cur_l;
                        objs[13] = pStatisticData[i].cur_a;
                        objs[14] = pStatisticData[i].cur_b;

                        // Deltas are current minus target, so a negative deltaL means the measured
                        // patch is darker than its target.
                        double deltaL = pStatisticData[i].cur_l - pStatisticData[i].tar_l;
                        double deltaA = pStatisticData[i].cur_a - pStatisticData[i].tar_a;
                        double deltaB = pStatisticData[i].cur_b - pStatisticData[i].tar_b;

                        // DeltaE is the Euclidean distance in Lab. For example, target (50, 0, 0)
                        // and current (52, 3, -6) give deltas 2, 3 and -6, and a DeltaE of sqrt(4
                        // + 9 + 36) = 7.
                        objs[15] = Math.Sqrt(deltaL * deltaL + deltaA * deltaA + deltaB * deltaB);
                        objs[16] = deltaL;
                        objs[17] = deltaA;
                        objs[18] = deltaB;

                        // Rows are keyed by the record index i, so skipped records leave gaps; for
                        // example, the keys are 0, 2 and 3 when record 1 has no target.
                        ts.Add(i, objs);
                    }
                }

             }
             return ts;
        }
    }
        #endregion
}
