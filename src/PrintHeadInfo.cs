/*
 * Plain settable data for one head: its column and row, per-channel colour names, RGB values and
 * channel numbers, temperature and voltages. Nothing ties the array lengths together.
 */
namespace Inner_Common
{
    // 喷头基本信息
    public class PrintHeadInfo
    {
        // 喷头列
        public int Column { get; set; }

        // 喷头排 
        public int Row { get; set; }

        // 此喷头对应的墨水
        public string[] Color { get; set; }

        public int[] ColorRGB { get; set; }

        // 对应通道
        public int[] Channel { get; set; }

        // 喷头温度
        public float Temperature { get; set; }

        //实时电压
        public float[] Voltage { get; set; }
    }
}
