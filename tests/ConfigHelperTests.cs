/*
 * Tests ConfigHelper through TestSettings, which has one keyed property for each value shape it
 * stores, from bool and int up to nested collections of floats. Each test composes the settings
 * through MEF over a JSON profile file in its own temporary folder, seeded with text entries, and
 * then calls LoadConfigs, a property setter or WriteDefaultConfigs. The results are checked on the
 * object, in the profile file read back through a fresh store, in the PropertyChanged names
 * collected in _changed, and in Log.txt.
 */
using Inner_Common;
using KFPrinter.Common;
using KFPrinter.Core;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Text;
using Xunit;

namespace Inner_Common.Tests
{
    /// <summary>
    /// Every ConfigsKey names the public backing field beside it, so the tests can read fields such
    /// as m_Speed directly.
    /// </summary>
    public class TestSettings : ConfigHelper
    {
        public bool m_Flag;
        /// <summary>
        /// The 5 stays when the m_Speed entry is missing, and WriteDefaultConfigs stores it as "5".
        /// </summary>
        public int m_Speed = 5;
        public int m_InkingTime;
        public int[] m_Ints;
        public int[,] m_Grid;
        public int[][] m_Jagged;
        public float m_Ratio;
        public float[] m_Floats;
        public float[][] m_FloatRows;
        public string m_Name;
        public ObservableCollection<int> m_Channels = new ObservableCollection<int> { 1 };
        // Left unset: the constructor must not hook a collection that only LoadConfigs fills.
        public ObservableCollection<float> m_Levels;
        public ObservableCollection<ObservableCollection<int>> m_IntTable;
        public ObservableCollection<ObservableCollection<float>> m_FloatTable;

        [ConfigsKey("m_Flag")] public bool Flag => m_Flag;
        /// <summary>
        /// Speed, InkingTime and Name set through BaseTypeTrySetProfile, which the tests show
        /// storing the value, updating the field and raising one notification.
        /// </summary>
        [ConfigsKey("m_Speed")] public int Speed { get => m_Speed; set => BaseTypeTrySetProfile(value); }
        [ConfigsKey("m_InkingTime")] public int InkingTime { get => m_InkingTime; set => BaseTypeTrySetProfile(value); }
        [ConfigsKey("m_Ints")] public int[] Ints => m_Ints;
        [ConfigsKey("m_Grid")] public int[,] Grid => m_Grid;
        [ConfigsKey("m_Jagged")] public int[][] Jagged => m_Jagged;
        /// <summary>
        /// Ratio uses BaseTypeTrySetProfile2 instead, which the tests show writing the store while
        /// leaving the field and notifications untouched.
        /// </summary>
        [ConfigsKey("m_Ratio")] public float Ratio { get => m_Ratio; set => BaseTypeTrySetProfile2(value); }
        [ConfigsKey("m_Floats")] public float[] Floats => m_Floats;
        [ConfigsKey("m_FloatRows")] public float[][] FloatRows => m_FloatRows;
        [ConfigsKey("m_Name")] public string Name { get => m_Name; set => BaseTypeTrySetProfile(value); }
        [ConfigsKey("m_Channels")] public ObservableCollection<int> Channels => m_Channels;
        [ConfigsKey("m_Levels")] public ObservableCollection<float> Levels => m_Levels;
        [ConfigsKey("m_IntTable")] public ObservableCollection<ObservableCollection<int>> IntTable => m_IntTable;
        [ConfigsKey("m_FloatTable")] public ObservableCollection<ObservableCollection<float>> FloatTable => m_FloatTable;
    }

    public class ConfigHelperTests : IDisposable
    {
        private static readonly string LogPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log.txt");
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own folder and profile
        /// file.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        private readonly ILanguage _language = new Language();
        private readonly List<string> _changed = new List<string>();

        /// <summary>
        /// There is one JSON text per keyed property, 14 in all, so a full load raises 14
        /// notifications. Strings carry their quotes, and the two-dimensional m_Grid is written as
        /// nested arrays.
        /// </summary>
        private static readonly Dictionary<string, string> Stored = new Dictionary<string, string>
        {
            ["m_Flag"] = "true",
            ["m_Speed"] = "12",
            ["m_InkingTime"] = "2",
            ["m_Ints"] = "[1,2]",
            ["m_Grid"] = "[[1,2],[3,4]]",
            ["m_Jagged"] = "[[1],[2,3]]",
            ["m_Ratio"] = "0.5",
            ["m_Floats"] = "[1.5]",
            ["m_FloatRows"] = "[[2.5]]",
            ["m_Name"] = "\"head\"",
            ["m_Channels"] = "[7,8]",
            ["m_Levels"] = "[0.25]",
            ["m_IntTable"] = "[[1,2],[3]]",
            ["m_FloatTable"] = "[[0.5]]",
        };

        /// <summary>
        /// Deleting the shared log first means every log check sees only this test's lines.
        /// </summary>
        public ConfigHelperTests()
        {
            Directory.CreateDirectory(_dir);
            File.Delete(LogPath);
        }

        public void Dispose()
        {
            if (Directory.Exists(_dir))
                Directory.Delete(_dir, true);
        }

        private string ProfilePath => Path.Combine(_dir, "profile.json");

        /// <summary>
        /// Composes a settings object as the host does, over a store on the profile file that holds
        /// the given entries.
        /// </summary>
        private TestSettings Compose(IEnumerable<KeyValuePair<string, string>> entries)
        {
            // The seeding store writes the file entry by entry. The store handed to the settings
            // is made afterwards because SDKService reads the file only in its constructor.
            var seed = new SDKService(ProfilePath);
            foreach (var entry in entries)
                seed.SetProfile_SDK(entry.Key, entry.Value);

            var settings = new TestSettings();
            var container = new CompositionContainer();
            container.ComposeExportedValue<IServiceController>(new ServiceController(new SDKService(ProfilePath)));
            container.ComposeExportedValue(_language);
            container.ComposeParts(settings);
            // The handler is hooked after composition, so _changed holds only what the test's own
            // calls raise.
            settings.PropertyChanged += (s, e) => _changed.Add(e.PropertyName);
            return settings;
        }

        private string StoredText(string key)
        {
            var text = new StringBuilder();
            // A fresh store reads the file as it is now; a missing key appends nothing and gives
            // an empty string.
            new SDKService(ProfilePath).GetProfile_SDK(key, text);
            return text.ToString();
        }

        [Fact]
        public void LoadConfigs_FillsEveryKindOfPropertyAndNotifies()
        {
            var settings = Compose(Stored);

            Assert.True(settings.LoadConfigs());

            Assert.True(settings.Flag);
            Assert.Equal(12, settings.Speed);
            Assert.Equal(new[] { 1, 2 }, settings.Ints);
            Assert.Equal(4, settings.Grid[1, 1]);
            Assert.Equal(new[] { 2, 3 }, settings.Jagged[1]);
            Assert.Equal(0.5f, settings.Ratio);
            Assert.Equal(new[] { 1.5f }, settings.Floats);
            Assert.Equal(new[] { 2.5f }, settings.FloatRows[0]);
            Assert.Equal("head", settings.Name);
            Assert.Equal(new[] { 7, 8 }, settings.Channels);
            Assert.Equal(new[] { 0.25f }, settings.Levels);
            Assert.Equal(new[] { 3 }, settings.IntTable[1]);
            Assert.Equal(new[] { 0.5f }, settings.FloatTable[0]);
            Assert.Equal(Stored.Count, _changed.Count);
            Assert.Contains("FloatTable", _changed);
            // This also passes when Log.txt was never written, since the constructor deleted it.
            Assert.False(File.Exists(LogPath) && File.ReadAllText(LogPath).Contains("please add"));
        }

        [Fact]
        public void LoadConfigs_MissingOrNullEntryFailsAndLogsWhileTheOthersLoad()
        {
            // m_Name holds JSON null and m_Speed is gone, which gives one conversion failure and
            // one missing entry. The load reports false but still fills the other properties.
            var entries = new Dictionary<string, string>(Stored) { ["m_Name"] = "null" };
            entries.Remove("m_Speed");
            var settings = Compose(entries);

            Assert.False(settings.LoadConfigs());

            Assert.Equal(5, settings.Speed);
            Assert.Null(settings.Name);
            Assert.True(settings.Flag);
            Assert.Equal(new[] { 7, 8 }, settings.Channels);
            var log = File.ReadAllText(LogPath);
            // With Language's texts this reads "Error:Speed m_Speed parameter is missing!": the
            // property name, then the key, then the language text.
            Assert.Contains("Error:Speed m_Speed" + _language.MissingParameter + "!", log);
            Assert.Contains("Error:Name m_Name" + _language.ParameterConversionFailed + "!", log);
        }

        [Fact]
        public void BaseTypeTrySetProfile_WritesNewValuesOnly()
        {
            var settings = Compose(Stored);
            settings.LoadConfigs();
            _changed.Clear();

            settings.Speed = 30;
            Assert.Equal("30", StoredText("m_Speed"));
            Assert.Equal(30, settings.m_Speed);
            Assert.Equal(new[] { "Speed" }, _changed);

            // Any write would recreate the deleted file, so its absence after the next two sets
            // shows that neither wrote. Setting Speed to 30 again is no change.
            File.Delete(ProfilePath);
            settings.Speed = 30;
            settings.InkingTime = 2000;
            Assert.False(File.Exists(ProfilePath));
            // SDKService rewrites all its in-memory entries on each set, so this brings the file
            // back with 3000 under m_InkingTime.
            settings.InkingTime = 3000;
            Assert.Equal("3000", StoredText("m_InkingTime"));
        }

        [Fact]
        public void BaseTypeTrySetProfile_SetsANeverLoadedProperty()
        {
            // There is no load beforehand: the setter alone stores the JSON text with its quotes
            // and notifies.
            var settings = Compose(new Dictionary<string, string>());

            settings.Name = "new head";

            Assert.Equal("\"new head\"", StoredText("m_Name"));
            Assert.Equal("new head", settings.Name);
            Assert.Equal(new[] { "Name" }, _changed);
        }

        [Fact]
        public void BaseTypeTrySetProfile_RefusedWriteKeepsTheOldValueAndLogs()
        {
            var settings = Compose(Stored);
            settings.LoadConfigs();
            _changed.Clear();
            // With the folder gone, the store's file write throws and SetProfile_SDK returns
            // false. The helper then keeps 12, raises no notification and logs "Error:Speed config
            // failue!".
            Directory.Delete(_dir, true);

            settings.Speed = 30;

            Assert.Equal(12, settings.Speed);
            Assert.Empty(_changed);
            Assert.Contains("Error:Speed config failue!", File.ReadAllText(LogPath));
        }

        [Fact]
        public void BaseTypeTrySetProfile2_WritesTheStoreOnly()
        {
            var settings = Compose(Stored);
            settings.LoadConfigs();
            _changed.Clear();

            // The store gets "0.75" while the property still reads the loaded 0.5.
            settings.Ratio = 0.75f;

            Assert.Equal("0.75", StoredText("m_Ratio"));
            Assert.Equal(0.5f, settings.Ratio);
            Assert.Empty(_changed);
        }

        [Fact]
        public void WriteDefaultConfigs_WritesEveryKeyedPropertyAndThrowsOnARefusedWrite()
        {
            var settings = Compose(new Dictionary<string, string>());

            // From an empty store, every keyed property is written from its field, such as 5 for
            // m_Speed and [1] for m_Channels.
            settings.WriteDefaultConfigs();

            foreach (var key in Stored.Keys)
                Assert.NotEqual("", StoredText(key));
            Assert.Equal("5", StoredText("m_Speed"));
            Assert.Equal("[1]", StoredText("m_Channels"));

            // The refused write throws instead of returning false, and the message names Flag, the
            // first keyed property declared.
            Directory.Delete(_dir, true);
            var ex = Assert.Throws<Exception>(() => settings.WriteDefaultConfigs());
            Assert.Equal("Flag writting failue!", ex.Message);
        }
    }
}
