/*
 * Models print-head nozzles in three levels. A channel has a colour name, a display colour string
 * and chips, a chip has columns, and a column holds four integers. Only Color and ColorRGB call
 * CallBack on change; the arrays and column values are plain stores.
 */
using KFPrinter.Common;

namespace Inner_Common
{
    public class NozzleChannel:NotifyHelper
    {
        #region fields

        private string _color;
        private string _colorRGB;
        private NozzleChip[] _nozzleChipList;
        #endregion

        #region Constructor
        /// <summary>
        /// With params, chips can be listed inline; passing none gives an empty array.
        /// </summary>
        public NozzleChannel(string color,int rgb,params NozzleChip[] nozzleChipList)
        {
            _color = color;
            _nozzleChipList = nozzleChipList;
            // Formats rgb as "#" plus at least six lowercase hex digits: 0xFF0000 gives "#ff0000"
            // and 255 gives "#0000ff", while a negative value gives eight digits. Assigned through
            // the property, so CallBack runs.
            ColorRGB = string.Format("#{0:x6}",rgb);
        }
        #endregion

        #region  Property
        public string Color
        {
            get { return _color; }
            set {
                if (_color != value)
                {
                    _color = value;
                    CallBack("Color");
                }
            }
        }

        public string ColorRGB
        {
            get { return _colorRGB; }
            set {
                if (_colorRGB != value)
                {
                    _colorRGB = value;
                    CallBack("ColorRGB");
                }
            }
        }
        public NozzleChip[] NozzleChipList { get => _nozzleChipList; set => _nozzleChipList = value; }
        #endregion

        #region
        /// <summary>
        /// Calls CallBack for Color without changing it, which the setter skips when the value is
        /// equal.
        /// </summary>
        public void FreshColor()
        {
            CallBack("Color");
        }
        #endregion
    }
    public class NozzleChip:NotifyHelper
    {
        #region fields
        private NozzleColumn[] _nozzleColumnList;
        #endregion

        public NozzleChip(params NozzleColumn[] nozzleColumnList)
        {
            _nozzleColumnList = nozzleColumnList;
        }

        #region Property
        public NozzleColumn[] NozzleColumnList { get => _nozzleColumnList; set => _nozzleColumnList = value; }
        #endregion
    }

    public class NozzleColumn:NotifyHelper
    {
        #region fields
        private int _columnNumber, _nozzleTotals, _startIndex, _indexSteps;
        #endregion

        public NozzleColumn(int columnNumber, int nozzleTotals, int startIndex, int indexSteps)
        {
            _columnNumber = columnNumber;
            _nozzleTotals = nozzleTotals;
            _startIndex = startIndex;
            _indexSteps = indexSteps;
        }

        #region Property
        public int ColumnNumber { get => _columnNumber; set => _columnNumber = value; }
        public int NozzleTotals { get => _nozzleTotals; set => _nozzleTotals = value; }
        public int StartIndex { get => _startIndex; set => _startIndex = value; }
        public int IndexSteps { get => _indexSteps; set => _indexSteps = value; }
        #endregion
    }
}
