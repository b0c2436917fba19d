/*
 * Holds the editable form of waveform data: a WaveInfoEdit owns a fixed array of 20 WaveValue
 * slots, and each WaveValue carries one record's single-byte header fields and byte-array blocks
 * as plain settable properties, with no checks or notifications.
 */
namespace Inner_Common
{
    /// <summary>
    /// Editable waveform group: the 20 entries made from a WaveInfoTemp.
    /// </summary>
    public class WaveInfoEdit
    {
        public WaveValue[] WaveDataList;

        public WaveInfoEdit(string s = "")
        {
            // The 20 slots start as null, so each must be given a WaveValue before its fields are
            // read.
            WaveDataList = new WaveValue[20];
        }
    }

    /// <summary>
    /// Editable waveform record with the fields of WaveValueTemp.
    /// </summary>
    public class WaveValue
    {
        #region Property
        public byte HeadType { get; set; }
        public byte HeadPos { get; set; }
        public byte HeadHoleColumns { get; set; }
        public byte HeadHoleRows { get; set; }
        public byte WaveNumber { get; set; }
        /// <summary>
        /// Array properties start null and take any length; nothing here sizes them.
        /// </summary>
        public byte[] ConfigurationWord { get; set; }
        public byte[] DotContinueTime { get; set; }
        public byte[] WaveAdjuest { get; set; }
        public byte[] WaveVersion { get; set; }
        public byte[] TemperatureRepair { get; set; }
        public byte[] Reserve { get; set; }
        public byte[] WaveDataLength { get; set; }
        public byte TemperatureToMap { get; set; }
        public byte[] TemperaturePressureData { get; set; }
        public byte TemperatureControlType { get; set; }
        public byte[] DotDescribe { get; set; }
        public byte[] WaveData { get; set; }
        public byte CheckValue { get; set; }
        #endregion
    }
}
