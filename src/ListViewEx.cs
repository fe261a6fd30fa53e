/*
 * ListView that turns on double buffering and does all painting in WM_PAINT without erasing the
 * background, which stops flicker when it redraws.
 */
using System.Windows.Forms;


namespace CLMDevice
{
    /// <summary>
    /// remove flickering from listview 
    /// </summary>
    public class ListViewEx : ListView
    {
        public ListViewEx()
        {
            SetStyle(ControlStyles.Opaque | ControlStyles.AllPaintingInWmPaint  | 
                     ControlStyles.DoubleBuffer | ControlStyles.OptimizedDoubleBuffer, true);
        }
    }
}
