/*
 * Wraps a track bar and a label in a user control; whenever the bar's value changes, the handler
 * copies it to the label text and Tag, then raises ZoomValueChanged for listeners.
 */
using System;
using System.Windows.Forms;

namespace CustomControls
{
    public partial class ProgressBar : UserControl
    {
        public delegate void ZoomValueChangedEventHandler(object sender, EventArgs e);
        public event ZoomValueChangedEventHandler ZoomValueChanged;

        public ProgressBar()
        {
            InitializeComponent();
            // Runs after InitializeComponent sets 100, so the bar starts at 128, and the change
            // fires the ValueChanged handler.
            trackBarRatio.Value = 128;
            lblZoomRatio.Text = trackBarRatio.Value.ToString();
        }

        /// <summary>
        /// 指定された値を表示する
        /// </summary>
        public bool Setvalue(int value)
        {
            // Values outside 0 to 250 make TrackBar throw ArgumentOutOfRangeException.
            trackBarRatio.Value = value;
            lblZoomRatio.Text = trackBarRatio.Value.ToString();
            return true;
        }


        private void trackBarRatio_ValueChanged(object sender, EventArgs e)
        {
            int zoom = trackBarRatio.Value;
            lblZoomRatio.Text = zoom.ToString();
            Tag = zoom;
            if (ZoomValueChanged != null)
            {
                ZoomValueChanged(this, e);
            }
        }

        private void btnZoomReset_Click(object sender, EventArgs e)
        {
            trackBarRatio.Value = 100;
        }
    }
}
