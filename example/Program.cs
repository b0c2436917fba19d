using Inner_Common;
using KFPrinter.Common;
using KFPrinter.Core;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;

namespace Example
{
    /// <summary>
    /// A small settings object: each keyed property is loaded from and saved to the profile store.
    /// </summary>
    public class PrinterSettings : ConfigHelper
    {
        private int m_Speed = 100;
        private float[] m_Voltages = { 21.5f, 22f };
        private string m_HeadName = "default head";
        private ObservableCollection<int> m_Channels = new ObservableCollection<int> { 1, 2, 3, 4 };

        [ConfigsKey("m_Speed")]
        public int Speed { get => m_Speed; set => BaseTypeTrySetProfile(value); }
        [ConfigsKey("m_Voltages")]
        public float[] Voltages => m_Voltages;
        [ConfigsKey("m_HeadName")]
        public string HeadName => m_HeadName;
        [ConfigsKey("m_Channels")]
        public ObservableCollection<int> Channels => m_Channels;
    }

    public static class Program
    {
        /// <summary>
        /// Usage: Example.exe PROFILE_FILE [SPEED]. Does the host's part: composes the settings,
        /// loads them (writing the defaults when an entry is missing) and sets the speed if given.
        /// </summary>
        public static void Main(string[] args)
        {
            var settings = new PrinterSettings();
            var container = new CompositionContainer();
            container.ComposeExportedValue<IServiceController>(new ServiceController(new SDKService(args[0])));
            container.ComposeExportedValue<ILanguage>(new Language());
            container.ComposeParts(settings);

            if (!settings.LoadConfigs())
                settings.WriteDefaultConfigs();
            Print(settings);

            if (args.Length > 1)
            {
                settings.Speed = int.Parse(args[1]);
                Print(settings);
            }
        }

        private static void Print(PrinterSettings settings)
        {
            Console.WriteLine($"Speed={settings.Speed} Voltages=[{string.Join(", ", settings.Voltages)}] HeadName={settings.HeadName} Channels=[{string.Join(", ", settings.Channels)}]");
        }
    }
}
