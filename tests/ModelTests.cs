/*
 * Checks model classes in Inner_Common: NozzleChannel's colour text and its notification, the
 * check byte of WaveValueTemp, the conversion of a WaveInfoTemp to its edit form, and WaveInfo's
 * SelectedIndex notification.
 */
using Inner_Common;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xunit;

namespace Inner_Common.Tests
{
    public class ModelTests
    {
        [Fact]
        public void NozzleChannel_ShowsRgbAsHexColour_AndFreshColorNotifiesColor()
        {
            // ColorRGB is '#' followed by six lowercase hex digits, and 0x0000FF keeps its leading
            // zeros as #0000ff.
            Assert.Equal("#ff0000", new NozzleChannel("Red", 0xFF0000).ColorRGB);
            var blue = new NozzleChannel("Blue", 0x0000FF);
            Assert.Equal("#0000ff", blue.ColorRGB);

            var changed = new List<string>();
            blue.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            // FreshColor raises exactly one notification, for Color.
            blue.FreshColor();
            Assert.Equal(new[] { "Color" }, changed);
        }

        [Fact]
        public void RefreshCheckValue_FoldsEachFieldOnceFromZero()
        {
            // The five bytes set here share no bits, so both adding and XOR give
            // 0x01+0x02+0x10+0x04+0x40 = 0x57.
            var wave = new WaveValueTemp("") { HeadType = 0x01, TemperatureControlType = 0x02 };
            wave.WaveData[5] = 0x10;
            wave.DotDescribe[0] = 0x04;
            wave.TemperaturePressureData[79] = 0x40;

            wave.RefreshCheckValue();
            Assert.Equal(0x57, wave.CheckValue);
            // A second call still gives 0x57, so the fold starts from zero rather than including
            // the previous CheckValue.
            wave.RefreshCheckValue();
            Assert.Equal(0x57, wave.CheckValue);
        }

        [Fact]
        public void ConvertToEdit_Gives20WaveValuesWithTheRecordsValues()
        {
            var info = new WaveInfoTemp("");
            for (int i = 0; i < info.WaveDataList.Length; i++)
            {
                // Each record gets its own HeadType, CheckValue and DotDescribe[2], so the asserts
                // catch swapped or shared records.
                info.WaveDataList[i] = new WaveValueTemp("") { HeadType = (byte)i, WaveNumber = 3, TemperatureControlType = 1, CheckValue = (byte)(i + 100) };
                info.WaveDataList[i].DotDescribe[2] = (byte)i;
            }

            var edit = info.ConvertToEdit();

            Assert.Equal(20, edit.WaveDataList.Length);
            Assert.Equal(Enumerable.Range(0, 20).Select(i => (byte)i), edit.WaveDataList.Select(w => w.HeadType));
            Assert.Equal(Enumerable.Range(0, 20).Select(i => (byte)(i + 100)), edit.WaveDataList.Select(w => w.CheckValue));
            Assert.All(edit.WaveDataList, w => Assert.Equal(3, w.WaveNumber));
            Assert.All(edit.WaveDataList, w => Assert.Equal(1, w.TemperatureControlType));
            Assert.Equal(19, edit.WaveDataList[19].DotDescribe[2]);
            // The edit record's WaveData holds 1024 bytes.
            Assert.Equal(1024, edit.WaveDataList[0].WaveData.Length);
        }

        [Fact]
        public void WaveInfo_SelectedIndexNotifiesOnChangeOnly()
        {
            var info = new WaveInfo(new ObservableCollection<string> { "wave 1", "wave 2" });
            var changed = new List<string>();
            info.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            info.SelectedIndex = 1;
            // Setting the same index again must not raise a second notification.
            info.SelectedIndex = 1;

            Assert.Equal(1, info.SelectedIndex);
            Assert.Equal(new[] { "SelectedIndex" }, changed);
        }
    }
}
