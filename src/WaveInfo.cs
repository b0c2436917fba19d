/*
 * View model pairing a list of wave description strings with a selected index. The index starts at
 * -1 for no selection, and SelectedIndex calls CallBack only on a real change.
 */
using KFPrinter.Common;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;

namespace Inner_Common
{
    public class WaveInfo : NotifyHelper
    {
        #region 命令
        public DelegateCommand Command_WaveLoad { get; private set; }
        #endregion

        /// <summary>
        /// Public, so writes straight to this field bypass CallBack.
        /// </summary>
        public int _selectedIndex = -1;
        public WaveInfo(ObservableCollection<string> items)
        {
            WaveDescri = items;
            Command_WaveLoad = new DelegateCommand(Command_WaveLoadExecuted);
        }

        public int SelectedIndex { get => _selectedIndex; set {
                if (_selectedIndex!=value)
                {
                    _selectedIndex = value;
                    CallBack();
                }
            } }
        public ObservableCollection<string> WaveDescri { get; set; }

        /// <summary>
        /// Empty, so Command_WaveLoad currently does nothing.
        /// </summary>
        private void Command_WaveLoadExecuted(object obj)
        {
        }
    }
}
