/*
 * Plain holder for a wave count and two double values, with no logic.
 */
namespace Inner_Common
{
    public class WaveDescribe
    {
        #region Property
        public int WaveCount { get; set; }
        public double A_T { get; set; }
        public double A_V { get; set; }
        #endregion
    }
}
