/*
 * Builds the column layout and row data for a results table of white linearization points taken
 * from a profile's linearization statistics. The constructor fills the inherited column and
 * table-source fields. Each row holds the point's index and value, its target and measured Lab,
 * and their differences. Column ids 0 to 12 match the positions in each row's value array.
 */
using System;
using QUARORIO.BasicTypes.Definitions;
using QUARORIO.ColorManagement;
using QUARORIO.ColorManagement.Profile;
using QUARORIO.Shared.Measurement;
using ValleTro.Controls.Table.Elements;
using System.Drawing;


namespace QUARORIO.MeasureStep
{
    class MxcWhiteMeasurementResults : MxcMeasurementResults
    {
        /// <summary>
        /// The flag handed to CreateColumns is true only when preLinCount is nonzero and
        /// preLinResults is non-null; the count and results go on unchanged to the statistics call.
        /// </summary>
        public MxcWhiteMeasurementResults(IProfile profile, IMeasureCondition thresholds, ColorManagement.Profile.Profile mxcProfile, int preLinCount, t_labResult[] preLinResults)
        {
            _columns = CreateColumns(mxcProfile, preLinCount != 0 && (preLinResults != null));
            _tableSource = CreateTableSource(profile, thresholds, mxcProfile, preLinCount, preLinResults);
        }

        /// <summary>
        /// Returns six groups holding thirteen columns: preview, index, value, three target Lab,
        /// three current Lab, and delta E with its three channel deltas.
        /// </summary>
        private GroupCollection CreateColumns(ColorManagement.Profile.Profile mxcProfile, bool forPreLin)
        {
            GroupCollection retVal = new GroupCollection();

            // Define groups of columns
            Group colorGroup = new Group();
            colorGroup.ID = 0;
            colorGroup.DisplayName = Properties.Resources.Color;
            // Column id 0 is the preview; rows leave slot 0 of their value array unset.
            Column colorPreview = new Column((object)0, Properties.Resources.Preview);
            colorGroup.Columns.Add(colorPreview);

            Group indexGroup = new Group();
            indexGroup.ID = 1;
            indexGroup.DisplayName = Properties.Resources.Index;
            // The index and value columns are drawn in black on a white background.
            Column index = new Column((object)1, Properties.Resources.White, Color.White);
            index.BackColor = Color.White;
            index.ForeColor = Color.Black;
            indexGroup.Columns.Add(index);

            Group colorsGroup = new Group();
            colorsGroup.ID = 2;
            colorsGroup.DisplayName = Properties.Resources.Colors;
            Column value = new Column((object)2, Properties.Resources.White, Color.White);
            value.BackColor = Color.White;
            value.ForeColor = Color.Black;
            colorsGroup.Columns.Add(value);

            Group targetGroup = new Group();
            targetGroup.ID = 3;
            targetGroup.DisplayName = Properties.Resources.TargetValues;
            Column targetL = new Column((object)3, Properties.Resources.Lab_L);
            Column targetA = new Column((object)4, Properties.Resources.Lab_A);
            Column targetB = new Column((object)5, Properties.Resources.Lab_B);
            targetGroup.Columns.Add(targetL);
            targetGroup.Columns.Add(targetA);
            targetGroup.Columns.Add(targetB);

            Group currentGroup = new Group();
            currentGroup.ID = 4;
            currentGroup.DisplayName = Properties.Resources.CurrentValues;
            Column currentL = new Column((object)6, Properties.Resources.Lab_L);
            Column currentA = new Column((object)7, Properties.Resources.Lab_A);
            Column currentB = new Column((object)8, Properties.Resources.Lab_B);
            currentGroup.Columns.Add(currentL);
            currentGroup.Columns.Add(currentA);
            currentGroup.Columns.Add(currentB);

            Group compasionGroup = new Group();
            compasionGroup.ID = 5;
            compasionGroup.DisplayName = Properties.Resources.Comparasion;
            // Ids 9 to 12 receive delta E followed by the L, a and b differences, in that order in
            // each row.
            Column deltaE   = new Column((object)9, Properties.Resources.DeltaE);
            Column deltaL   = new Column((object)10, Properties.Resources.DeltaL);
            Column deltaA   = new Column((object)11, Properties.Resources.DeltaA);
            Column deltaB   = new Column((object)12, Properties.Resources.DeltaB);
            compasionGroup.Columns.Add(deltaE);
            compasionGroup.Columns.Add(deltaL);
            compasionGroup.Columns.Add(deltaA);
            compasionGroup.Columns.Add(deltaB);

            retVal.Add(colorGroup);
            retVal.Add(indexGroup);
            retVal.Add(colorsGroup);
            retVal.Add(targetGroup);
            retVal.Add(currentGroup);
            retVal.Add(compasionGroup);

            return retVal;
        }

        /// <summary>
        /// Asks the profile for its linearization statistics and turns each usable point into one
        /// row. The profile must implement IProfileAccess, or the cast throws an
        /// InvalidCastException.
        /// </summary>
        private ITableSource CreateTableSource(IProfile profile, IMeasureCondition thresholds, ColorManagement.Profile.Profile mxcProfile, int preLinCount, t_labResult[] preLinResults)
        {
            BaseTableSource source = new MxcPrelinTableSource(thresholds);

            // If the statistics call leaves this array empty, the table gets no rows.
            Fulcrum[] linStat = new Fulcrum[0];
            try
            {
                ((IProfileAccess)profile).GetLinStatistic(preLinCount, preLinResults, ref linStat);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            // Counts only rows actually added, so skipped points leave no gaps in row numbers.
            int rowIndex = 0;
            foreach (Fulcrum item in linStat)
            {                
                if (item != null)
                {
                    // A point becomes a row only if it is non-null and both its target and current
                    // Lab values are valid; any other point is skipped without notice.
                    if (item.Target.IsValid())
                    {
                        if (item.Current.IsValid())
                        {
                            object[] objValues = new object[13];
                            int counter = 1;
                            // Only the first channel of the index and value vectors is shown;
                            // counter starts at 1, so these land in columns 1 and 2.
                            objValues[counter++] = item.Index.Values[0];
                            objValues[counter++] = item.Value.Values[0];
                            objValues[counter++] = item.Target.L;
                            objValues[counter++] = item.Target.a;
                            objValues[counter++] = item.Target.b;
                            objValues[counter++] = item.Current.L;
                            objValues[counter++] = item.Current.a;
                            objValues[counter++] = item.Current.b;
                            // Differences are current minus target, so a positive delta means the
                            // measurement lies above the target in that channel.
                            double deltaL = item.Current.L - item.Target.L;
                            double deltaA = item.Current.a - item.Target.a;
                            double deltaB = item.Current.b - item.Target.b;
                            // Delta E is the Euclidean distance in Lab: for target (50, 0, 0) and
                            // current (53, 4, 0) the deltas are 3, 4 and 0, giving 5.
                            objValues[counter++] = Math.Sqrt(deltaL * deltaL + deltaA * deltaA + deltaB * deltaB);
                            objValues[counter++] = deltaL;
                            objValues[counter++] = deltaA;
                            objValues[counter++] = deltaB;

                            source.Add(rowIndex++, objValues);
                        }
                    }
                }
            }

            return source;
        }
    }
}
