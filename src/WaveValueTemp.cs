/*
 * WaveInfoTemp holds 20 WaveValueTemp records and converts them to a WaveInfoEdit. Each
 * WaveValueTemp is a block of header bytes and fixed-size byte arrays with an XOR check value,
 * converted field by field to WaveValue. Both structs allocate their arrays only in the
 * constructor taking a string, because new WaveValueTemp() without an argument gives the
 * zero-filled default with every array null.
 */
using KFPrinter.Common;
using System.Diagnostics;

namespace Inner_Common
{
    /// <summary>
    /// 波形数据临时对象
    /// </summary>
    public struct WaveInfoTemp
    {
        public WaveValueTemp[] WaveDataList;
        public WaveInfoTemp(string s = "")
        {
            // The 20 elements are default structs whose arrays are null until entries are
            // assigned.
            WaveDataList = new WaveValueTemp[20];
        }
        /// <summary>
        /// Converts entry i of WaveDataList into index i of the new WaveInfoEdit's list, in order.
        /// </summary>
        public WaveInfoEdit ConvertToEdit()
        {
            WaveInfoEdit waveInfoEdit = new WaveInfoEdit("");
            int i = 0;
            foreach (var item in WaveDataList)
            {
                waveInfoEdit.WaveDataList[i++] = item.ConverterToWaveValue();
            }
            return waveInfoEdit;
        }
    }

    /// <summary>
    /// Arrays and WaveDescribe are reference types, so copying this struct copies references and
    /// both copies share the same byte arrays.
    /// </summary>
    public struct WaveValueTemp
    {
        #region 波形组头

        /// <summary>
        /// 喷头类型
        /// </summary>
        public byte HeadType;
        /// <summary>
        /// 喷头安装方向
        /// </summary>
        public byte HeadPos;
        /// <summary>
        /// 喷头喷孔列号
        /// </summary>
        public byte HeadHoleColumns;
        /// <summary>
        /// 喷头喷孔排号
        /// </summary>
        public byte HeadHoleRows;
        /// <summary>
        /// 波形个数
        /// </summary>
        public byte WaveNumber;
        #endregion

        #region 波形数据
        /// <summary>
        /// 配置字
        /// </summary>
        public byte[] ConfigurationWord;
        /// <summary>
        /// 点长轮询时间
        /// </summary>
        public byte[] DotContinueTime;
        /// <summary>
        /// 波形调节字
        /// </summary>
        public byte[] WaveAdjuest;
        /// <summary>
        /// 波形版本号
        /// </summary>
        public byte[] WaveVersion;
        /// <summary>
        /// 温度修正值
        /// </summary>
        public byte[] TemperatureRepair;
        /// <summary>
        /// 保留
        /// </summary>
        public byte[] Reserve;
        /// <summary>
        /// 波形数据长度
        /// </summary>
        public byte[] WaveDataLength;
        /// <summary>
        /// 温度对应波形
        /// </summary>
        public byte TemperatureToMap;
        /// <summary>
        /// 温压表数据
        /// </summary>
        public byte[] TemperaturePressureData;
        /// <summary>
        /// 二次变温控制方式
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte _temperatureControlType;

        /// <summary>
        /// 点长描述
        /// </summary>
        public byte[] DotDescribe;

        /// <summary>
        /// 波形使用说明
        /// </summary>
        public byte[] WaveData;
        #endregion

        /// <summary>
        /// Stays 0 until RefreshCheckValue is called.
        /// </summary>
        public byte CheckValue; // 检验值 - 这里不一定需要有值

        public byte TemperatureControlType { get => _temperatureControlType; set => _temperatureControlType = value; }

        #region Property
        public WaveDescribe WaveDescribe;
        #endregion
        /// <summary>
        /// Allocates 1244 array bytes, which with the seven single header and control bytes make up
        /// everything RefreshCheckValue folds in.
        /// </summary>
        public WaveValueTemp(string s = "")
        {
            HeadType = 0;
            HeadPos = 0;
            HeadHoleColumns = 0;
            HeadHoleRows = 0;
            WaveNumber = 0;
            ConfigurationWord = new byte[64];
            DotContinueTime = new byte[20];
            WaveAdjuest = new byte[20];
            WaveVersion = new byte[4];
            TemperatureRepair = new byte[10];
            Reserve = new byte[10];
            WaveDataLength = new byte[2];
            TemperatureToMap = 0;
            TemperaturePressureData = new byte[80];
            _temperatureControlType = 0;
            DotDescribe = new byte[10];
            WaveData = new byte[1024];
            CheckValue = 0;
            WaveDescribe = new WaveDescribe();
        }

        /// <summary>
        /// XOR checksum over all fields, starting from zero.
        /// </summary>
        public void RefreshCheckValue()
        {
            // Reset first so the previous check value is not folded into the new one. XOR is
            // order-independent, e.g. HeadType 0x12 and HeadPos 0x34 give 0x26, and zero bytes
            // leave it unchanged. CheckValue and WaveDescribe are not included. Any null array, as
            // in a default struct, makes the foreach throw.
            CheckValue = 0;
            CheckValue ^= HeadType;
            CheckValue ^= HeadPos;
            CheckValue ^= HeadHoleColumns;
            CheckValue ^= HeadHoleRows;
            CheckValue ^= WaveNumber;
            foreach (var item in ConfigurationWord)
            {
                CheckValue ^= item;
            }
            foreach (var item in DotContinueTime)
            {
                CheckValue ^= item;
            }
            foreach (var item in WaveAdjuest)
            {
                CheckValue ^= item;
            }
            foreach (var item in WaveVersion)
            {
                CheckValue ^= item;
            }
            foreach (var item in TemperatureRepair)
            {
                CheckValue ^= item;
            }
            foreach (var item in Reserve)
            {
                CheckValue ^= item;
            }
            foreach (var item in WaveDataLength)
            {
                CheckValue ^= item;
            }
            CheckValue ^= TemperatureToMap;
            foreach (var item in TemperaturePressureData)
            {
                CheckValue ^= item;
            }
            CheckValue ^= TemperatureControlType;
            foreach (var item in DotDescribe)
            {
                CheckValue ^= item;
            }
            foreach (var item in WaveData)
            {
                CheckValue ^= item;
            }
        }

        /// <summary>
        /// Passes CheckValue as it stands, without recomputing; call RefreshCheckValue first if the
        /// fields changed.
        /// </summary>
        public WaveValue ConverterToWaveValue()
        {
            return new WaveValue
            {
                HeadType = this.HeadType,
                HeadPos = this.HeadPos,
                HeadHoleColumns = this.HeadHoleColumns,
                HeadHoleRows = this.HeadHoleRows,
                WaveNumber = this.WaveNumber,
                ConfigurationWord = this.ConfigurationWord,
                DotContinueTime = this.DotContinueTime,
                WaveAdjuest = this.WaveAdjuest,
                WaveVersion = this.WaveVersion,
                TemperatureRepair = this.TemperatureRepair,
                Reserve = this.Reserve,
                WaveDataLength = this.WaveDataLength,
                TemperatureToMap = this.TemperatureToMap,
                TemperaturePressureData = this.TemperaturePressureData,
                TemperatureControlType = this.TemperatureControlType,
                DotDescribe = this.DotDescribe,
                WaveData = this.WaveData,
                CheckValue = this.CheckValue
            };
        }
    }
}
