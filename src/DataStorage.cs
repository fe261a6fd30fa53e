/*
 * Holds a data name, a block index and a unit, and each property reads and writes its own field
 * without checks.
 */
namespace CLMDevice
{
    /// <summary>
    /// Klasse DataStorage.
    /// </summary>
    public class DataStorage
    {
        private string _dataName;
        private int _blockIndex;
        private string _unit;

        /// <summary>
        /// Leaves both strings null and the index at zero until the properties are set.
        /// </summary>
        public DataStorage()
        {
        }

        /// <summary>
        /// Stores the values as given, including null or negative ones.
        /// </summary>
        public DataStorage(string dataName, int blockIndex, string unit)
        {
            _dataName = dataName;
            _blockIndex = blockIndex;
            _unit = unit;
        }

        public string DataName
        {
            get { return _dataName; }
            set { _dataName = value; }
        }

        public int BlockIndex
        {
            get { return _blockIndex; }
            set { _blockIndex = value; }
        }

        public string Unit
        {
            get { return _unit; }
            set { _unit = value; }
        }
    }
}
