/*
 * Mutable container for a display range: a lower and an upper bound, one color each for below,
 * above and between them, and a flag for whether the range is shown. It only stores values;
 * nothing here checks that the minimum is below the maximum.
 */
using System.Drawing;

namespace CLMDevice
{
    public class ThresholdValue
    {
        private Color _minColor;
        private Color _maxColor;
        private Color _btwColor;
        private double _dMin;
        private double _dMax;
        private bool _isShow;
        /// <summary>
        /// Takes the max color before the min color, the reverse of the bounds' order, so arguments
        /// must be passed in that order.
        /// </summary>
        public ThresholdValue(Color maxColor,Color minColor,Color btwColor,double min,double max,bool isShow)
        {
            _maxColor = maxColor;
            _minColor = minColor;
            _btwColor = btwColor;

            _dMin = min;
            _dMax = max;
            _isShow = isShow;
        }

        public double MinValue
        {
            get{return _dMin;}
            set{_dMin = value;}
        }

        public double MaxValue
        {
            get{return _dMax;}
            set{ _dMax = value;}
        }

        public Color MinColor
        {
            get { return _minColor; }
            set { _minColor = value; }
        }
        public Color MaxColor
        {
            get { return _maxColor; }
            set { _maxColor = value; }
        }
        public Color BtwColor
        {
            get { return _btwColor; }
            set { _btwColor = value; }
        }

        public bool IsShow
        {
            get { return _isShow; }
            set { _isShow = value; }
        }
        
    }
}
