/*
 * Holds one calibration profile in a field, which Open loads and SaveAs writes back. Callers can
 * fill it with measured patches, copy linearisation data from another profile, run calibration
 * calculations and get colour-difference statistics. Each patch is a labResult with C, M, Y and
 * Black coverage plus measured Lightness, ChromaA and ChromaB. SetCurrentValues writes patches
 * into the profile's grid or black table, while getDeltaE and getLinStatistic pass them through
 * analyze, which builds Akima curves from the gamut ramps and hands each single-ink patch's
 * interpolated target to an IPatchProcessor. The isCs helpers decide from the output colour space
 * which ink tables take part. Open must run before the members that read the profile field, and
 * the COM-visible subclass converts _labResult arrays and forwards to the base methods.
 */
using System;
using System.Runtime.InteropServices;
using QUARORIO.GalvaFen.CalculateCalibrationLib;

namespace cp_mxc
{
    public partial class CalculateCalibrationManaged : ICalculateLinearisationManaged
    {

        /// <summary>
        /// The working profile that nearly every member reads or changes; it stays null until Open
        /// runs, and each Open replaces it with the newly read profile.
        /// </summary>
        QUARORIO.ColorManagement.Profile.Profile calibration;

        public CalculateCalibrationManaged()
        {

        }

        /// <summary>
        /// Reads the whole profile from fName and replaces the held one, so edits made to the
        /// previous profile are lost unless SaveAs ran first.
        /// </summary>
        public virtual void Open(string fName)
        {
            QUARORIO.ColorManagement.Profile.ProfileSerializer pserializer = new QUARORIO.ColorManagement.Profile.ProfileSerializer();
            calibration = pserializer.ReadProfile(fName);
        }

        /// <summary>
        /// Returns the held profile, or null if Open has not run yet.
        /// </summary>
        public virtual QUARORIO.ColorManagement.Profile.Profile GetProfile()
        {
            return calibration;
        }

        /// <summary>
        /// Writes the held profile, including any changes made by the set and calculation methods,
        /// to fName.
        /// </summary>
        public virtual void SaveAs(string fName)
        {
            QUARORIO.ColorManagement.Profile.ProfileSerializer pserializer = new QUARORIO.ColorManagement.Profile.ProfileSerializer();
            pserializer.SaveProfile(fName, calibration);
        }

        /// <summary>
        /// Clears the current-measure values in the grid first, so grid nodes that get no patch in
        /// this call keep no value from an earlier call. The loop runs over items.Length, and every
        /// patch is sorted into one of three cases by its rounded coverage.
        /// </summary>
        public virtual void SetCurrentValues(int nCount, labResult[] items)
        {
            new QUARORIO.ColorManagement.Profile.ProfileModifier(calibration).ResetMeasureValuesInGrid(QUARORIO.ColorManagement.Fulcrum.MeasureType.CurrMeasure);

            for (int i = 0; i < items.Length; i++)
            {
                // An ArgumentException from any step for one patch drops only that patch, and the
                // loop goes on with the next one.
                try
                {
                    int[] ind;
                    // Coverage is rounded to a whole number before the zero test, and Math.Round
                    // rounds halves to even. For example, Cyan 0.5 rounds to 0 and counts as no
                    // ink, while Cyan 0.6 rounds to 1.
                    if (Math.Round(items[i].Cyan) == 0.0 && Math.Round(items[i].Magenta) == 0.0 && Math.Round(items[i].Yellow) == 0.0 && Math.Round(items[i].Black) == 0.0)
                    {
                        // The no-ink patch is written to the origin of the three-index grid and to
                        // entry 0 of the one-index black table, so both tables share the same
                        // starting measurement.
                        ind = new int[3] { 0, 0, 0 };
                        calibration.Grid[ind][QUARORIO.ColorManagement.Fulcrum.Measures.L] = items[i].Lightness;
                        calibration.Grid[ind][QUARORIO.ColorManagement.Fulcrum.Measures.a] = items[i].ChromaA;
                        calibration.Grid[ind][QUARORIO.ColorManagement.Fulcrum.Measures.b] = items[i].ChromaB;

                        ind = new int[1] { 0 };
                        calibration.CalBlack[ind][QUARORIO.ColorManagement.Fulcrum.Measures.L] = items[i].Lightness;
                        calibration.CalBlack[ind][QUARORIO.ColorManagement.Fulcrum.Measures.a] = items[i].ChromaA;
                        calibration.CalBlack[ind][QUARORIO.ColorManagement.Fulcrum.Measures.b] = items[i].ChromaB;
                    }
                    else if (Math.Round(items[i].Black) == 0.0)
                    {
                        // Black rounds to zero but some of C, M or Y does not, so the patch is
                        // located in the grid by its unrounded C, M and Y values. A null index
                        // means GetIndex found no node, and the patch is not recorded.
                        double[] colors = new double[3] { items[i].Cyan, items[i].Magenta, items[i].Yellow };
                        ind = calibration.Grid.GetIndex(colors);

                        if (ind != null)
                        {
                            calibration.Grid[ind][QUARORIO.ColorManagement.Fulcrum.Measures.L] = items[i].Lightness;
                            calibration.Grid[ind][QUARORIO.ColorManagement.Fulcrum.Measures.a] = items[i].ChromaA;
                            calibration.Grid[ind][QUARORIO.ColorManagement.Fulcrum.Measures.b] = items[i].ChromaB;
                        }
                    }
                    else
                    {
                        // Any patch whose Black rounds to non-zero is placed in the black table by
                        // Black alone, and its C, M and Y are ignored. For example, C 50 with K 50
                        // is stored at the K 50 entry.
                        double[] colors = new double[1] { items[i].Black };
                        ind = calibration.CalBlack.GetIndex(colors);

                        if (ind != null)
                        {
                            calibration.CalBlack[ind][QUARORIO.ColorManagement.Fulcrum.Measures.L] = items[i].Lightness;
                            calibration.CalBlack[ind][QUARORIO.ColorManagement.Fulcrum.Measures.a] = items[i].ChromaA;
                            calibration.CalBlack[ind][QUARORIO.ColorManagement.Fulcrum.Measures.b] = items[i].ChromaB;
                        }
                    }
                }
                catch (ArgumentException)
                {
                }
            }
        }

        /// <summary>
        /// Works from the current values that SetCurrentValues stored, so that call should come
        /// first. Both calculations run on one calculator built over the held profile, in the order
        /// shown.
        /// </summary>
        public virtual void CalcFromCurrentValues()
        {
            QUARORIO.ColorManagement.Profile.CalibrationCalculator calc = new QUARORIO.ColorManagement.Profile.CalibrationCalculator(calibration);

            // conversion from RGB to QUARORIO.ColorManagement Space is strange then RGB, -> calculate C & M Correction only.
            //  and do Black Correction Lightness Only
            calc.FromCurrentsStaticRGB();
            calc.BlackFromCurrentsLightnessOnly();
        }

        /// <summary>
        /// The ref arguments are passed on as out arguments to Deltas, so whatever the caller put
        /// in them is overwritten.
        /// </summary>
        public virtual void GetDeltaE(ref double aveColor, ref double maxColor, ref double aveBlack, ref double maxBlack)
        {
            QUARORIO.ColorManagement.Profile.CalibrationCalculator calc = new QUARORIO.ColorManagement.Profile.CalibrationCalculator(calibration);
            calc.Deltas(out aveColor, out maxColor, out aveBlack, out maxBlack);
        }

        /// <summary>
        /// Returns false at the first fulcrum whose target L, a and b are all exactly 0, and true
        /// otherwise, including when there are no fulcrums. For example, a target of (0, 0, 0)
        /// gives false, while (0, 0.1, 0) passes.
        /// </summary>
        public virtual bool ValidTargetValuesExist()
        {
            foreach (QUARORIO.ColorManagement.Fulcrum fulcrum in calibration.LinCorr.AllFulcrums)
            {
                if (fulcrum.Target.L == 0.0 && fulcrum.Target.a == 0.0 && fulcrum.Target.b == 0.0)
                {
                    return false;
                }
            }

            return true;
        }

        /**
          calculate avgdL maxdL
        */
        public virtual void getDeltaL(int inkType, int nCount, labResult[] pResults, ref double avgdL, ref double maxdL)
        {
            // Works only when inkType is K; for any other ink the ref outputs keep the values the
            // caller passed in.
            if (inkType == (int)QUARORIO.ColorManagement.ColorSpaceDefinition.Inks.K)
            {
                // j counts the fulcrums that add to the average, and the divisor at the end is
                // this count.
                int i, j = 0;
                avgdL = 0;
                maxdL = 0;
                labResult[] results;
                int index = 0;
                int l = 0;
                // The first pass only counts the black patches, so the arrays can be sized
                // exactly. This test uses exact zeros, not rounded ones as SetCurrentValues does,
                // and the no-ink patch also qualifies, so it adds the curve point at x = 0.
                for (i = 0; i < nCount; i++)
                {
                    // Black patches are taken as those with Cyan, Magenta and Yellow at 0.
                    if (pResults[i].Cyan == 0 && pResults[i].Magenta == 0 && pResults[i].Yellow == 0)
                    {
                        l++;
                    }
                }
                results = new labResult[l];

                double[] x = new double[l];
                QUARORIO.ColorManagement.Lab[] lab = new QUARORIO.ColorManagement.Lab[l];

                index = 0;
                for (i = 0; i < nCount; i++)
                {
                    if (pResults[i].Cyan == 0 && pResults[i].Magenta == 0 && pResults[i].Yellow == 0)
                    {
                        results[index] = pResults[i];
                        // Stores coverage as is. For example, Black 80 gives x = 80. Array.Sort
                        // then orders the results by x ascending, which the Akima curve needs.
                        x[index++] = pResults[i].Black;
                    }
                }
                // Array.Sort with a keys array reorders results in step with x, so each Black
                // value stays paired with its own measurement.
                Array.Sort(x, results);

                for (i = 0; i < index; i++)
                {
                    lab[i] = new QUARORIO.ColorManagement.Lab(results[i].Lightness, results[i].ChromaA, results[i].ChromaB);
                }

                QUARORIO.ColorManagement.Interpolation.AkimaLab akima = new QUARORIO.ColorManagement.Interpolation.AkimaLab(x, lab);

                foreach (QUARORIO.ColorManagement.Fulcrum akimaPoint in calibration.LinCorr.AllFulcrums)
                {
                    // Each fulcrum's first index value is used as the Black coverage at which the
                    // curve is evaluated. The result overwrites that fulcrum's Current, so this
                    // call changes the fulcrums held by LinCorr as well as filling the outputs.
                    QUARORIO.ColorManagement.Lab currLab = akima.f(akimaPoint.Index.Values[0]);
                    akimaPoint.Current = currLab;
                }

                // calculate avg it
                foreach (QUARORIO.ColorManagement.Fulcrum akimaPoint in calibration.LinCorr.AllFulcrums)
                {
                    QUARORIO.ColorManagement.Lab targetLab = akimaPoint.Target;
                    // Only fulcrums with both a valid target and a valid current contribute; any
                    // others are left out of both the count and the maximum.
                    if (targetLab.IsValid())
                    {
                        QUARORIO.ColorManagement.Lab currentLab = akimaPoint.Current;
                        if (currentLab.IsValid())
                        {
                            // The absolute delL is taken, so deviations in either direction raise
                            // the average. For example, delL values of 1.0 and -3.0 give avgdL 2.0
                            // and maxdL 3.0.
                            double de = Math.Abs(akimaPoint[QUARORIO.ColorManagement.Fulcrum.Measures.delL]);
                            j++;
                            avgdL += de;
                            if (de > maxdL)
                            {
                                maxdL = de;
                            }
                        }
                    }
                }

                // When no fulcrum contributes, avgdL stays 0 and no division by zero happens.
                if (j != 0)
                {
                    avgdL /= j;
                }
            }
        }

        /**
          - copy CorrectionLinear from fName to current profile.
        */
        public virtual void setBaseLin(string fName)
        {
            // The other profile is read only as a source; nothing is written back to fName.
            QUARORIO.ColorManagement.Profile.ProfileSerializer pserializer = new QUARORIO.ColorManagement.Profile.ProfileSerializer();
            QUARORIO.ColorManagement.Profile.Profile origProf = pserializer.ReadProfile(fName);

            // copy linearisation from original profile -> saved profile
            calibration.LinCorr = origProf.LinCorr;
            // The gamut tests below run after LinCorr has been replaced. isCsV reads
            // LinCorr.OutCS, so it now tests the copied table, while the other four tests read the
            // held profile's own OutCS.
            calibration.OutCurves = origProf.OutCurves;

            // take linearise tables
            if (isCsR())
            {
                calibration.GamutCMYR = origProf.GamutCMYR;
            }
            if (isCsO())
            {
                calibration.GamutCMYO = origProf.GamutCMYO;
            }
            if (isCsG())
            {
                calibration.GamutCMYG = origProf.GamutCMYG;
            }
            if (isCsB())
            {
                calibration.GamutCMYB = origProf.GamutCMYB;
            }
            if (isCsV())
            {
                calibration.GamutCMYV = origProf.GamutCMYV;
            }
        }

        /// <summary>
        /// For every fulcrum i, sets the Current value of each active ink to Index[i], the
        /// fulcrum's own index position. For example, Index[i] = 40 writes 40 to each active ink.
        /// With an HiFiVII space, both the R and the O entries get the value while G does not.
        /// </summary>
        public virtual void setRGBLinear()
        {
            // correct EXPLICIT all given Linearisation points
            for (int i = 0; i < calibration.LinCorr.AllFulcrums.Length; i++)
            {
                if (isCsR())
                {
                    // The value is read again in each branch, but it is the same Index[i] for
                    // every ink of this fulcrum.
                    double valR = calibration.LinCorr.Index[i];
                    calibration.LinCorr.AllFulcrums[i].Current[QUARORIO.ColorManagement.ColorSpaceDefinition.Inks.R] = valR;
                }
                if (isCsO())
                {
                    double valO = calibration.LinCorr.Index[i];
                    calibration.LinCorr.AllFulcrums[i].Current[QUARORIO.ColorManagement.ColorSpaceDefinition.Inks.O] = valO;
                }
                if (isCsG())
                {
                    double valG = calibration.LinCorr.Index[i];
                    calibration.LinCorr.AllFulcrums[i].Current[QUARORIO.ColorManagement.ColorSpaceDefinition.Inks.G] = valG;
                }
                if (isCsB())
                {
                    double valB = calibration.LinCorr.Index[i];
                    calibration.LinCorr.AllFulcrums[i].Current[QUARORIO.ColorManagement.ColorSpaceDefinition.Inks.B] = valB;
                }
                if (isCsV())
                {
                    double valV = calibration.LinCorr.Index[i];
                    calibration.LinCorr.AllFulcrums[i].Current[QUARORIO.ColorManagement.ColorSpaceDefinition.Inks.V] = valV;
                }
            }
        }



        /// <summary>
        /// Runs only when GetIndexOfWhite returns a non-negative channel index; a negative result
        /// leaves the profile unchanged.
        /// </summary>
        public virtual void setWhiteLinear()
        {
            int index_new = calibration.GetIndexOfWhite();
            if (index_new >= 0)
            {
                for (int i = 0; i < calibration.LinCorr.AllFulcrums.Length; ++i)
                {
                    // Sets that extra channel of each fulcrum to the fulcrum's index value, in the
                    // same way setRGBLinear does for the ink channels.
                    calibration.LinCorr.SetExtraChannelValue(index_new, i, calibration.LinCorr.Index[i]);
                }
            }
        }

        /** Calc Delta E with given Linearisation
        */
        public virtual void getPrelinPartStatistic(int inkType, int nCount, labResult[] pResults, ref QUARORIO.ColorManagement.Fulcrum[] statistic)
        {
            // For K, the output is simply the profile's own fulcrums, copied one by one into the
            // caller's array. For any other ink, the measured patches are analysed by
            // getLinStatistic.
            if (inkType == (int)QUARORIO.ColorManagement.ColorSpaceDefinition.Inks.K)
            {
                QUARORIO.ColorManagement.Fulcrum[] list;
                QUARORIO.ColorManagement.Fulcrum[] allFulcrums = calibration.LinCorr.AllFulcrums;
                // Array.Resize also accepts a null array and then creates a new one, so the caller
                // may pass null. After this the length always equals the number of fulcrums.
                Array.Resize(ref statistic, allFulcrums.GetLength(0));

                list = calibration.LinCorr.AllFulcrums;
                for (int i = 0; i < list.Length; i++)
                {
                    statistic[i] = list[i];
                }
            }
            else
            {
                getLinStatistic(nCount, pResults, ref statistic);
            }
        }

        public virtual void getLinStatistic(int nCount, labResult[] pResults, ref QUARORIO.ColorManagement.Fulcrum[] statistic)
        {
            QUARORIO.ColorManagement.ColorSpaceDefinition.Inks realC;
            QUARORIO.ColorManagement.ColorSpaceDefinition.Inks realM;
            QUARORIO.ColorManagement.ColorSpaceDefinition.Inks realY;

            QUARORIO.ColorManagement.ColorSpaceDefinition realCS = calibration.LinCorr.OutCS;
            QUARORIO.ColorManagement.ColorSpaceDefinition usedCS = calibration.LinCorr.InCS;

            // Decides which output ink each measured channel stands for. An RGB space gives C to
            // R, M to G and Y to B. An HiFiVII space gives C to O, M to R and Y to K, unless isCsV
            // holds. A CMYO space gives C to O, M to G and Y to K.
            if (isCsR() && !isCsO())
            {
                realC = QUARORIO.ColorManagement.ColorSpaceDefinition.Inks.R;
            }
            else
            {
                realC = QUARORIO.ColorManagement.ColorSpaceDefinition.Inks.O;
            }

            if (isCsR() && isCsO())
            {
                realM = QUARORIO.ColorManagement.ColorSpaceDefinition.Inks.R;
            }
            else
            {
                realM = QUARORIO.ColorManagement.ColorSpaceDefinition.Inks.G;
            }

            if (isCsB())
            {
                realY = QUARORIO.ColorManagement.ColorSpaceDefinition.Inks.B;
            }
            else if (isCsV())
            {
                realY = QUARORIO.ColorManagement.ColorSpaceDefinition.Inks.V;
            }
            else
            {
                // K works as a marker for "no ink for this channel": StatisticContainer skips
                // every channel mapped to K.
                realY = QUARORIO.ColorManagement.ColorSpaceDefinition.Inks.K;
            }

            // The container is sized for nCount patches, but GetResult trims it down to the number
            // that analyze actually passed on.
            StatisticContainer ctrain = new StatisticContainer(nCount, calibration.LinCorr, realC, realM, realY);
            analyze(nCount, pResults, ctrain);
            statistic = ctrain.GetResult();
        }

        public virtual void getDeltaE(int nCount, labResult[] pResults, ref double avgdE, ref double maxdE)
        {
            // The calculator has one slot for each of nCount patches, and analyze fills them in
            // the order it accepts patches.
            DeltaCalculator calculator = new DeltaCalculator(nCount);
            analyze(nCount, pResults, calculator);
            calculator.GetResult(out avgdE, out maxdE);
        }

        /// <summary>
        /// Leaves all the work to the calibration calculator, which acts on the held profile.
        /// </summary>
        public virtual void RemovePaperTint()
        {
            var calc = new QUARORIO.ColorManagement.Profile.CalibrationCalculator(calibration);
            calc.RemovePaperTone();
        }

        /// <summary>
        /// Separates the patch selection and target lookup in analyze from what is done with each
        /// target and measurement pair. DeltaCalculator and StatisticContainer each implement it.
        /// </summary>
        private interface IPatchProcessor
        {
            void Process(QUARORIO.ColorManagement.Lab target, labResult result);
        }

       

        /// <summary>
        /// Builds one Akima curve per active ink from the profile's gamut ramp, then checks every
        /// patch up to nCount. Only patches with exactly one of C, M or Y above zero, the other two
        /// exactly zero and a coverage on a fulcrum index are passed to the processor; Black is not
        /// checked.
        /// </summary>
        private void analyze(int nCount, labResult[] pResults, IPatchProcessor processor)
        {
            int xStepsR = 0;
            int xStepsO = 0;
            int xStepsG = 0;
            int xStepsB = 0;
            int xStepsV = 0;

            if (isCsR())
            {
                xStepsR = calibration.GamutCMYR.InkSteps.Length;
            }
            if (isCsO())
            {
                xStepsO = calibration.GamutCMYO.InkSteps.Length;
            }
            if (isCsG())
            {
                xStepsG = calibration.GamutCMYG.InkSteps.Length;
            }
            if (isCsB())
            {
                xStepsB = calibration.GamutCMYB.InkSteps.Length;
            }
            if (isCsV())
            {
                xStepsV = calibration.GamutCMYV.InkSteps.Length;
            }

            // Inks that are not active keep a step count of 0, so their arrays and curves are
            // built empty; the patch routing below never evaluates them for the spaces that isCs
            // reports.
            QUARORIO.ColorManagement.Lab[] mLabR = new QUARORIO.ColorManagement.Lab[xStepsR];
            QUARORIO.ColorManagement.Lab[] mLabO = new QUARORIO.ColorManagement.Lab[xStepsO];
            QUARORIO.ColorManagement.Lab[] mLabG = new QUARORIO.ColorManagement.Lab[xStepsG];
            QUARORIO.ColorManagement.Lab[] mLabB = new QUARORIO.ColorManagement.Lab[xStepsB];
            QUARORIO.ColorManagement.Lab[] mLabV = new QUARORIO.ColorManagement.Lab[xStepsV];

            double[] xR = new double[xStepsR];
            double[] xO = new double[xStepsO];
            double[] xG = new double[xStepsG];
            double[] xB = new double[xStepsB];
            double[] xV = new double[xStepsV];

            if (isCsR())
            {
                // The ramp steps are spread evenly over 0 to 100 coverage. For example, 5 steps
                // give a step of 25 and x values of 0, 25, 50, 75 and 100.
                double step = 100.0 / (xStepsR - 1);
                for (int i = 0; i < xStepsR; ++i)
                {
                    xR[i] = i * step;
                    // The first three gamut indices stay at 0, so the ramp runs only along the
                    // fourth axis.
                    mLabR[i] = calibration.GamutCMYR[0, 0, 0, i];
                }
            }

            if (isCsO())
            {
                double step = 100.0 / (xStepsO - 1);
                for (int i = 0; i < xStepsO; ++i)
                {
                    xO[i] = i * step;
                    mLabO[i] = calibration.GamutCMYO[0, 0, 0, i];
                }
            }

            if (isCsG())
            {
                double step = 100.0 / (xStepsG - 1);
                for (int i = 0; i < xStepsG; ++i)
                {
                    xG[i] = i * step;
                    mLabG[i] = calibration.GamutCMYG[0, 0, 0, i];
                }
            }

            if (isCsB())
            {
                double step = 100.0 / (xStepsB - 1);
                for (int i = 0; i < xStepsB; ++i)
                {
                    xB[i] = i * step;
                    mLabB[i] = calibration.GamutCMYB[0, 0, 0, i];
                }
            }

            if (isCsV())
            {
                double step = 100.0 / (xStepsV - 1);
                for (int i = 0; i < xStepsV; ++i)
                {
                    xV[i] = i * step;
                    mLabV[i] = calibration.GamutCMYV[0, 0, 0, i];
                }
            }

            QUARORIO.ColorManagement.Interpolation.AkimaLab LabRed = new QUARORIO.ColorManagement.Interpolation.AkimaLab(xR, mLabR);
            QUARORIO.ColorManagement.Interpolation.AkimaLab LabOrange = new QUARORIO.ColorManagement.Interpolation.AkimaLab(xO, mLabO);
            QUARORIO.ColorManagement.Interpolation.AkimaLab LabGreen = new QUARORIO.ColorManagement.Interpolation.AkimaLab(xG, mLabG);
            QUARORIO.ColorManagement.Interpolation.AkimaLab LabBlue = new QUARORIO.ColorManagement.Interpolation.AkimaLab(xB, mLabB);
            QUARORIO.ColorManagement.Interpolation.AkimaLab LabViolet = new QUARORIO.ColorManagement.Interpolation.AkimaLab(xV, mLabV);


            for (int i = 0; i < nCount; ++i)
            {
                QUARORIO.ColorManagement.Lab target = new QUARORIO.ColorManagement.Lab();

                // A cyan-only patch uses the LabRed curve when isCsR holds and isCsO does not,
                // which is the RGB case. Otherwise it uses LabOrange.
                if (pResults[i].Cyan > 0 && pResults[i].Magenta == 0 && pResults[i].Yellow == 0)
                {
                    if (!isCorrLinIndex(pResults[i].Cyan))
                    {
                        continue;
                    }

                    if (isCsR() && !isCsO())
                    {
                        target = LabRed.f(pResults[i].Cyan);
                    }
                    else
                    {
                        target = LabOrange.f(pResults[i].Cyan);
                    }
                }
                else if (pResults[i].Magenta > 0 && pResults[i].Cyan == 0 && pResults[i].Yellow == 0)
                {
                    if (!isCorrLinIndex(pResults[i].Magenta))
                    {
                        continue;
                    }

                    if (isCsR() && isCsO())
                    {
                        target = LabRed.f(pResults[i].Magenta);
                    }
                    else
                    {
                        target = LabGreen.f(pResults[i].Magenta);
                    }
                }
                else if (isCsB() && pResults[i].Yellow > 0 && pResults[i].Cyan == 0 && pResults[i].Magenta == 0)
                {
                    if (!isCorrLinIndex(pResults[i].Yellow))
                    {
                        continue;
                    }

                    target = LabBlue.f(pResults[i].Yellow);
                }
                else if (isCsV() && pResults[i].Yellow > 0 && pResults[i].Cyan == 0 && pResults[i].Magenta == 0)
                {
                    if (!isCorrLinIndex(pResults[i].Yellow))
                    {
                        continue;
                    }

                    target = LabViolet.f(pResults[i].Yellow);
                }
                else
                {
                    // Patches with two or more of C, M and Y, or with none of them, are skipped
                    // without calling the processor.
                    continue;
                }

                processor.Process(target, pResults[i]);
            }
        }

        /// <summary>
        /// Records one colour difference per accepted patch, in order. The array is sized nCount,
        /// so slots beyond the number of accepted patches stay 0.
        /// </summary>
        private class DeltaCalculator : IPatchProcessor
        {
            private double[] deltaE;
            private int nCount;
            private int currItem;

            public DeltaCalculator(int nCount)
            {
                this.nCount = nCount;
                deltaE = new double[nCount];
                currItem = 0;
            }

            public virtual void Process(QUARORIO.ColorManagement.Lab target, labResult result)
            {
                QUARORIO.ColorManagement.Lab c = new QUARORIO.ColorManagement.Lab(result.Lightness, result.ChromaA, result.ChromaB);
                // Compares the target taken from the curve with the measured Lab of the same
                // patch.
                double de = QUARORIO.ColorManagement.Lab.DeltaE(target, c);
                deltaE[currItem] = de;
                ++currItem;
            }

            /// <summary>
            /// Zero entries do not count toward the average, while the maximum starts at 0. For
            /// example, stored values 2, 0 and 4 give avgdE 3 and maxdE 4.
            /// </summary>
            public void GetResult(out double avgdE, out double maxdE)
            {
                maxdE = 0;
                avgdE = 0;
                int pcount = 0;

                for (int i = 0; i < nCount; ++i)
                {
                    double de = deltaE[i];

                    // check on 0 or unused measurements
                    if (de != 0)
                    {
                        avgdE += de;
                        ++pcount;
                    }

                    if (de > maxdE)
                    {
                        maxdE = de;
                    }
                }

                // With no non-zero entries, avgdE stays 0 and no division happens.
                if (pcount != 0)
                {
                    avgdE /= pcount;
                }
            }
        }

        /// <summary>
        /// Turns each accepted patch into a new fulcrum holding its channel coverage, the measured
        /// Lab as Current, the curve target as Target, and the linearisation value for each mapped
        /// ink.
        /// </summary>
        private class StatisticContainer : IPatchProcessor
        {
            private QUARORIO.ColorManagement.Fulcrum[] statistic;
            private QUARORIO.ColorManagement.ColorSpaceDefinition outCS;
            private QUARORIO.ColorManagement.ColorSpaceDefinition.Inks realC;
            private QUARORIO.ColorManagement.ColorSpaceDefinition.Inks realM;
            private QUARORIO.ColorManagement.ColorSpaceDefinition.Inks realY;
            private QUARORIO.ColorManagement.Profile.Table linCorr;
            private int nCount;
            private int currItem;

            public StatisticContainer(int nCount, QUARORIO.ColorManagement.Profile.Table linCorr,
                QUARORIO.ColorManagement.ColorSpaceDefinition.Inks realC,
                QUARORIO.ColorManagement.ColorSpaceDefinition.Inks realM,
                QUARORIO.ColorManagement.ColorSpaceDefinition.Inks realY)
            {
                this.nCount = nCount;
                statistic = new QUARORIO.ColorManagement.Fulcrum[nCount];
                this.realC = realC;
                this.realM = realM;
                this.realY = realY;
                outCS = linCorr.OutCS;
                this.linCorr = linCorr;
                currItem = 0;
            }

            public virtual void Process(QUARORIO.ColorManagement.Lab target, labResult result)
            {
                // Each measured coverage goes into the output channel of the ink it maps to, and
                // channels mapped to K stay 0. For example, with the RGB mapping, Cyan 40 sets the
                // R channel to 40.
                double[] channels = new double[outCS.Channels];
                if (realC != QUARORIO.ColorManagement.ColorSpaceDefinition.Inks.K) channels[outCS.Ink2ChannelNo(realC)] = result.Cyan;
                if (realM != QUARORIO.ColorManagement.ColorSpaceDefinition.Inks.K) channels[outCS.Ink2ChannelNo(realM)] = result.Magenta;
                if (realY != QUARORIO.ColorManagement.ColorSpaceDefinition.Inks.K) channels[outCS.Ink2ChannelNo(realY)] = result.Yellow;

                QUARORIO.ColorManagement.Fulcrum fulcrum = new QUARORIO.ColorManagement.Fulcrum(outCS, outCS, channels);

                QUARORIO.ColorManagement.Lab measured = new QUARORIO.ColorManagement.Lab(result.Lightness, result.ChromaA, result.ChromaB);
                fulcrum.Current = measured;
                fulcrum.Target = target;

                double[] point_to_find = new double[1];
                // point_to_find is reused for all three lookups, and each one sets element 0
                // before use. Because analyze passes only single-ink patches, the two other mapped
                // inks are looked up at coverage 0.
                if (realC != QUARORIO.ColorManagement.ColorSpaceDefinition.Inks.K)
                {
                    point_to_find[0] = result.Cyan;
                    fulcrum.Value[realC] = linCorr[point_to_find][realC];
                }
                if (realM != QUARORIO.ColorManagement.ColorSpaceDefinition.Inks.K)
                {
                    point_to_find[0] = result.Magenta;
                    fulcrum.Value[realM] = linCorr[point_to_find][realM];
                }
                if (realY != QUARORIO.ColorManagement.ColorSpaceDefinition.Inks.K)
                {
                    point_to_find[0] = result.Yellow;
                    fulcrum.Value[realY] = linCorr[point_to_find][realY];
                }

                statistic[currItem] = fulcrum;
                ++currItem;
            }

            public QUARORIO.ColorManagement.Fulcrum[] GetResult()
            {
                // Trims the array to the patches actually processed, so no null slots are
                // returned. For example, with nCount 20 and 6 accepted patches, the result has
                // length 6.
                Array.Resize<QUARORIO.ColorManagement.Fulcrum>(ref statistic, currItem);
                return statistic;
            }
        }

        private bool isCsR()
        {
            // True for the HiFiVII and RGB output spaces.
            if (calibration.OutCS.ColorSpaceType == QUARORIO.ColorManagement.ColorSpaceDefinition.ColorSpaceTypes.HiFiVII
                || calibration.OutCS.ColorSpaceType == QUARORIO.ColorManagement.ColorSpaceDefinition.ColorSpaceTypes.RGB)
            {
                return true;
            }
            return false;
        }

        private bool isCsO()
        {
            // True for the CMYO, HiFiVII and HiFiVI output spaces.
            if (calibration.OutCS.ColorSpaceType == QUARORIO.ColorManagement.ColorSpaceDefinition.ColorSpaceTypes.CMYO
                || calibration.OutCS.ColorSpaceType == QUARORIO.ColorManagement.ColorSpaceDefinition.ColorSpaceTypes.HiFiVII
                || calibration.OutCS.ColorSpaceType == QUARORIO.ColorManagement.ColorSpaceDefinition.ColorSpaceTypes.HiFiVI)
            {
                return true;
            }
            return false;
        }

        private bool isCsG()
        {
            // True for every output space except HiFiVII.
            if (calibration.OutCS.ColorSpaceType != QUARORIO.ColorManagement.ColorSpaceDefinition.ColorSpaceTypes.HiFiVII)
            {
                return true;
            }
            return false;
        }

        private bool isCsB()
        {
            // True only for the RGB output space.
            if (calibration.OutCS.ColorSpaceType == QUARORIO.ColorManagement.ColorSpaceDefinition.ColorSpaceTypes.RGB)
            {
                return true;
            }
            return false;
        }

        private bool isCsV()
        {
            // Unlike the other four tests, this one reads the output space of LinCorr rather than
            // the profile's own OutCS.
            if (calibration.LinCorr.OutCS.ColorSpaceType == QUARORIO.ColorManagement.ColorSpaceDefinition.ColorSpaceTypes.HiFiVI)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Looks for a fulcrum index equal to v after rounding both to two decimals. For example,
        /// 39.996 matches index 40, while 40.01 does not. The loop bound comes from AllFulcrums, so
        /// Index needs at least that many entries.
        /// </summary>
        private bool isCorrLinIndex(double v)
        {
            for (int i = 0; i < calibration.LinCorr.AllFulcrums.Length; i++)
            {
                if (Math.Round(v, 2) == Math.Round(calibration.LinCorr.Index[i], 2))
                {
                    return true;
                }
            }
            return false;
        }


        
    }


    /// <summary>
    /// Exposed to COM under a fixed Guid. With ClassInterfaceType.None, COM clients reach it only
    /// through the interfaces it implements, and each entry point here converts the COM structs
    /// before calling the base logic.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("74CFB759-34EA-453b-9ADF-AA19DCF35308")]
    public class CalculateCalibration : CalculateCalibrationManaged, ICalculateCalibration
    {
        /// <summary>
        /// Copies element by element into a new array of the same length; the caller's array is
        /// left unchanged.
        /// </summary>
        private static labResult[] Cast(_labResult[] x)
        {
            labResult[] result = new labResult[x.Length];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = Cast(x[i]);
            }
            return result;
        }

        private static labResult Cast(_labResult x)
        {
            // Starts from default so the struct is fully initialised, then copies all seven fields
            // across one by one.
            labResult result = default(labResult);
            result.Cyan = x.Cyan;
            result.Magenta = x.Magenta;
            result.Yellow = x.Yellow;
            result.Black = x.Black;
            result.Lightness = x.Lightness;
            result.ChromaA = x.ChromaA;
            result.ChromaB = x.ChromaB;
            return result;
        }

        /// <summary>
        /// This overload takes _labResult[], so it sits alongside the base method rather than
        /// replacing it. nCount is passed through unchanged.
        /// </summary>
        public virtual void SetCurrentValues(int nCount, _labResult[] pResults)
        {
            base.SetCurrentValues(nCount, Cast(pResults));
        }

        /// <summary>
        /// Converts the array and forwards inkType and nCount unchanged to the base CalcLinForInk.
        /// </summary>
        public virtual void CalcLinForInk(int inkType, int nCount, _labResult[] pResults)
        {
            base.CalcLinForInk(inkType, nCount, Cast(pResults));
        }
    }
}
