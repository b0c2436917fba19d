/*
 * Plain data describing a print scheme. Nothing here checks that HeadInfo holds PrintHeadNumber
 * entries or that the counts agree with each other.
 */
namespace Inner_Common
{
    /// <summary>
    /// 描述打印方案的基本信息
    /// </summary>
    public class PrintProjectInfo
    {
        public string PrintHeadType { get; set; }

        public int PrintHeadNumber { get; set; }

        //电压个数
        public int VoltageNumber { get; set; }

        //温度个数
        public int TemperatureNumber { get; set; }

        //波形个数 
        public int WaveformNumber { get; set; }

        // 这里一行对应的数据
        public int NozzleLineNumber { get; set; }

        // 一个芯片上的颜色种数
        public int OneHeadColorNumber { get; set; }

        public int Column { get; set; }

        public int Row { get; set; }

        public PrintHeadInfo[] HeadInfo { get; set; }
    }
}
