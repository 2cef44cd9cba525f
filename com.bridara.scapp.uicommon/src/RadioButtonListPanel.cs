/*
 * Shows one radio button per key/value pair, with the value as its text and the key in its Tag,
 * and reports the key of the checked button through SelectedID.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace com.bridara.scapp.uicommon
{
    public class RadioButtonListPanel : Panel
    {
        private List<RadioButton> rbControls = new List<RadioButton>();
        public int SelectedID
        {
            get
            {
                // -1 means no button is checked, which includes an empty list.
                var rtnVal = -1;

                for (var i = 0; i < rbControls.Count; i++)
                {
                    if (rbControls[i].Checked)
                    {
                        // The unboxing cast works because drawChartDataList always stores an int
                        // key in Tag.
                        rtnVal = (int)rbControls[i].Tag;
                        break;
                    }
                }

                return rtnVal;
            }
        }

        public RadioButtonListPanel()
        {
            var chartDataInfos = new List<KeyValuePair<int, string>>();

            this.drawChartDataList(chartDataInfos);
        }

        public RadioButtonListPanel(List<KeyValuePair<int, string>> chartDataInfos)
        {
            this.drawChartDataList(chartDataInfos);
        }

        /// <summary>
        /// Clears any earlier buttons first, so it can be called again to rebuild the list.
        /// </summary>
        public void drawChartDataList(List<KeyValuePair<int, string>> chartDataInfos)
        {
            rbControls.Clear();
            this.Controls.Clear();

            for (int i = 0; i < chartDataInfos.Count; i++)
            {
                RadioButton rb = new RadioButton();

                rb.Text = chartDataInfos[i].Value;
                rb.Tag = chartDataInfos[i].Key;
                rb.Font = new Font(new FontFamily("Arial"), 17f);
                rb.Height = 30;
                rb.Dock = DockStyle.Top;

                rbControls.Add(rb);
                this.Controls.Add(rb);
                // Each new button moves to index 0; Top docking handles the highest index first,
                // so the buttons stack from top to bottom in list order.
                this.Controls.SetChildIndex(rb, 0);

                if (i == 0)
                {
                    rb.Select();
                }
            }
        }
    }
}
