namespace QUARORIO.MeasureStep
{
    /// <summary>
    /// The statistics of one step of a measured spot colour ramp as the measuring engine reports
    /// them: the target Lab (tar_*), the measured Lab (cur_*) and the step's index (tint) i_x.
    /// </summary>
    public struct t_StatisticEx
    {
        public double i_x;
        public double tar_l;
        public double tar_a;
        public double tar_b;
        public double cur_l;
        public double cur_a;
        public double cur_b;
    }
}
