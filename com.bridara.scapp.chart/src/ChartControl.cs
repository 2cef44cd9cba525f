/*
 * Hosts a chart panel and a table beside it under a toolbar, and passes user actions on them to
 * the parent as events. The constructor tags each mode button with a ToolbarType so that one
 * CheckedChanged handler can pass the mode to chartRenderPanel. The panel may refuse a mode, and a
 * refusal re-checks the last accepted button. setView stores the ExperimentView, and refreshView
 * pushes it to both the panel and tableChartControl. setView must therefore come before the drop,
 * settings and science actions, which read mView.mId. The measuring flag and whether the view has
 * data decide which buttons are shown and enabled, recomputed in refreshToolButtons.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using com.bridara.scapp.model;
using com.bridara.scapp.uicommon;
using System.Drawing;

namespace com.bridara.scapp.chart
{
    public partial class ChartControl : UserControl
    {
        /// <summary>
        /// Button whose mode chartRenderPanel last accepted; it is re-checked to roll back when a
        /// newly chosen mode is refused.
        /// </summary>
        private ImageRadioButton mCurToolbarButton;
        /// <summary>
        /// Mode last accepted by chartRenderPanel; refreshView re-applies it so that a newly set
        /// view keeps the current tool.
        /// </summary>
        private ToolbarType mCurToolbarType;

        /// <summary>
        /// View shown by this control; it stays null until setView and is read by refreshView,
        /// refreshToolButtons and every handler that sends mView.mId.
        /// </summary>
        private ExperimentView mView;
        /// <summary>
        /// Set only through MeasureRunning; while true, the tag, analyze, erase, drop, setting and
        /// scon buttons are disabled.
        /// </summary>
        private bool mMeasureRunning;

        #region Event handling

        /// <summary>
        /// Backing delegates for the events below; each raise site checks for null, so an event
        /// with no subscriber is simply skipped.
        /// </summary>
        private ChartScreenCaptureEventHandler mScreenCaptured;
        private ChartDataDeleteEventHandler mChartDataDelete;
        private ChartDeleteEventHandler mChartDelete;
        private ChartDataChangeEventHandler mChartDataChange;
        private ChartPropertyChangeEventHandler mChartPropertyChange;
        private ChartScienceOnHandler mChartSconHandler;

        public event ChartScreenCaptureEventHandler ChartScreenCaptured { add { mScreenCaptured += value; } remove { mScreenCaptured -= value; } }
        public event ChartDataDeleteEventHandler ChartDataDelete { add { mChartDataDelete += value; } remove { mChartDataDelete -= value; } }
        public event ChartDeleteEventHandler ChartDelete { add { mChartDelete += value; } remove { mChartDelete -= value; } }
        public event ChartDataChangeEventHandler ChartDataChange { add { mChartDataChange += value; } remove { mChartDataChange -= value; } }
        public event ChartPropertyChangeEventHandler ChartPropertyChange { add { mChartPropertyChange += value; } remove { mChartPropertyChange -= value; } }
        public event ChartScienceOnHandler mChartScienconhandler { add { mChartSconHandler += value; } remove { mChartSconHandler -= value; } }

        // from selection panel
        public event System.Windows.Forms.DragEventHandler ChartDataDragEnter { add { chartRenderPanel.mSelectPanel.DragEnter += value; } remove { chartRenderPanel.mSelectPanel.DragEnter -= value; } }
        /// <summary>
        /// These add and remove accessors attach handlers straight to the selection panel inside
        /// chartRenderPanel, so the sender subscribers receive is that panel, not this control.
        /// </summary>
        public event System.Windows.Forms.DragEventHandler ChartDataDragDrop { add { chartRenderPanel.mSelectPanel.DragDrop += value; } remove { chartRenderPanel.mSelectPanel.DragDrop -= value; } }
        public event ChartDataRangeDeleteEventHandler ChartDataRangeDelete { add { chartRenderPanel.mSelectPanel.DataRangeDeleted += value; } remove { chartRenderPanel.mSelectPanel.DataRangeDeleted -= value; } }
        public event ChartDataAnalyzeEventHandler AnalyzeChartData { add { chartRenderPanel.mSelectPanel.AnalysedDataAdded += value; } remove { chartRenderPanel.mSelectPanel.AnalysedDataAdded -= value; } }

        #endregion

        // public method

        public ChartControl()
        {
            // Must run first, because the buttons and panels wired below are created here.
            this.InitializeComponent();

            //툴팁 설정
            this.initText();

            // event sinking
            this.btn_Pointer.CheckedChanged += new EventHandler(toolbarBtn_CheckedChanged);
            // The Tag carries the mode that toolbarBtn_CheckedChanged unboxes back to ToolbarType;
            // a mode button wired to that handler without a Tag would throw there.
            this.btn_Pointer.Tag = ToolbarType.Point;
            this.btn_Hand.CheckedChanged += new EventHandler(toolbarBtn_CheckedChanged);
            this.btn_Hand.Tag = ToolbarType.Hand;
            this.btn_ZoomIn.CheckedChanged += new EventHandler(toolbarBtn_CheckedChanged);
            this.btn_ZoomIn.Tag = ToolbarType.ZoomIn;
            this.btn_erase.CheckedChanged += new EventHandler(this.toolbarBtn_CheckedChanged);
            this.btn_erase.Tag = ToolbarType.Delete;
            this.btn_Analyze.CheckedChanged += new EventHandler(this.toolbarBtn_CheckedChanged);
            this.btn_Analyze.Tag = ToolbarType.Analyze;
            this.btn_Tag.CheckedChanged += new EventHandler(this.toolbarBtn_CheckedChanged);
            this.btn_Tag.Tag = ToolbarType.Tag;
            // Action buttons use Click rather than CheckedChanged because they do not hold a mode.
            this.btn_AutoFit.Click += new EventHandler(this.AutoFit_Click);
            this.btn_ZoomSame.Click += new EventHandler(this.ZoomSame_Click);
            this.btn_GraphCapture.Click += new EventHandler(this.GraphCapture_Click);
            this.btn_dropChart.Click += new EventHandler(this.DropChart_Click);
            // The table button toggles, so its checked state, not a click, drives the table's
            // visibility.
            this.btn_table.CheckedChanged += new EventHandler(this.TableVisible_CheckedChanged);
            this.btn_setting.Click += new EventHandler(this.Setting_Click);

            // initial toolbox
            this.mCurToolbarButton = this.btn_Pointer;
            // Checking the pointer raises CheckedChanged, which sends Point to chartRenderPanel
            // before any view is set; mCurToolbarButton is assigned first so that a refusal still
            // has a button to roll back to.
            this.btn_Pointer.Checked = true;
        }


        private void initText() 
        {
            // Without loaded string resources no tooltips are attached at all.
            if (!StringRes.isInitialized())
                return;

            // One ToolTip instance serves every button, each text looked up from StringRes by its
            // numeric key.
            ToolTip toolTip = new ToolTip();

            toolTip.SetToolTip(this.btn_Pointer, StringRes.get(-1108047464));
            toolTip.SetToolTip(this.btn_Hand, StringRes.get(2005834175));
            toolTip.SetToolTip(this.btn_ZoomIn, StringRes.get(2006060619));
            toolTip.SetToolTip(this.btn_erase, StringRes.get(-2019102960));
            toolTip.SetToolTip(this.btn_Analyze, StringRes.get(24178908));
            toolTip.SetToolTip(this.btn_table, StringRes.get(137695629));
            toolTip.SetToolTip(this.btn_GraphCapture, StringRes.get(-1381242954));
            toolTip.SetToolTip(this.btn_ZoomSame, StringRes.get(1028901073));
            toolTip.SetToolTip(this.btn_AutoFit, StringRes.get(1090088066));
            toolTip.SetToolTip(this.btn_Tag, StringRes.get(-1406685150));
            toolTip.SetToolTip(this.btn_dropChart, StringRes.get(-267095604));
            toolTip.SetToolTip(this.btn_setting, StringRes.get(-1658663896));
        }

        private void toolbarBtn_CheckedChanged(object sender, EventArgs e)
        {
            ImageRadioButton btn = sender as ImageRadioButton;
            if (btn == null)
            {
                return;
            }

            // a radio button can be both On and Off and the event generates for both cases.
            // we need only the case it's On.
            if (btn.Checked == true)
            {
                // Unboxes the mode the constructor stored in Tag.
                ToolbarType type = (ToolbarType)btn.Tag;
                this.setToolbarType(type, btn);
            }
        }

        /// <summary>
        /// Goes through the same CheckedChanged path, so the panel can still refuse the switch and
        /// the previous button is then restored.
        /// </summary>
        public void setToolbarAsPointer()
        {
            this.btn_Pointer.Checked = true;
        }

        private void setToolbarType(ToolbarType type, ImageRadioButton button)
        {
            // The panel decides whether the mode is allowed; only on success are the type and
            // button recorded. On refusal, re-checking the previous button fires CheckedChanged
            // for it, which sends the old mode to the panel once more.
            if (this.chartRenderPanel.setToolbarType(type))
            {
                this.mCurToolbarType = type;
                this.mCurToolbarButton = button;
            }
            else
            {
                // rollback toobar mode
                this.mCurToolbarButton.Checked = true;
            }
        }

        private void AutoFit_Click(object sender, EventArgs args)
        {
            // Selection is cleared before rescaling, as in the same-scale action below.
            this.chartRenderPanel.clearSelection(true);
            this.chartRenderPanel.setAutoFitScale();
        }

        private void ZoomSame_Click(object sender, EventArgs args)
        {
            this.chartRenderPanel.clearSelection(true);
            this.chartRenderPanel.setXYSameScale();
        }

        private void GraphCapture_Click(object sender, EventArgs args)
        {
            // With no subscriber nothing is captured at all.
            if (this.mScreenCaptured != null)
            {
                // get bitmap from chart panel
                // if the table is visible, get the bitmap from table ui too
                Bitmap graph = this.chartRenderPanel.setCapture();
                // The table bitmap stays null while the table is hidden, so receivers of the event
                // can get a null table image.
                Bitmap table = null;
                if(this.tableChartControl.Visible)
                    table = this.tableChartControl.setCapture();

                // raise screen capture event to parent
                this.mScreenCaptured(this, new ChartScreenCaptureEventArgs(graph, table));
            }
        }

        private void DropChart_Click(object sender, EventArgs args)
        {
            if (this.mChartDelete != null)
            {
                // The second argument is true on this toolbar path and false when the settings
                // dialog asks to delete the chart.
                this.mChartDelete(this, new ChartDeleteEventArgs(this.mView.mId, true));
            }
        }

        private void TableVisible_CheckedChanged(object sender, EventArgs args)
        {
            // table button was turned on
            if (this.btn_table.Checked == true)
            {
                // Order: auto-size check, then show, then size and scroll are recalculated once
                // the table is visible.
                this.tableChartControl.checkAutoSize();
                this.tableChartControl.Visible = true;
                this.tableChartControl.calculateTableSize();
                this.tableChartControl.updateScroll(true);
            }

            // table button was turned off
            else
            {
                this.tableChartControl.Visible = false;
            }
        }

        private void Setting_Click(object sender, EventArgs args)
        {
            // The dialog is built on mView and shown modally over the parent form; nothing is
            // raised unless it closes with OK.
            ChartSettingDialog dlg = new ChartSettingDialog(mView);
            DialogResult dr = dlg.ShowDialog(this.ParentForm);
            if (DialogResult.OK == dr)
            {
                // Deletions are reported only when the list is non-empty. NeedDeleteChart turns
                // them into a delete of the whole chart; otherwise the listed ints go out as an
                // array with the view id.
                List<int> lst = dlg.DeleteChartDatas;
                if (0 < lst.Count)
                {
                    if (dlg.NeedDeleteChart)
                    {
                        if (this.mChartDelete != null)
                        {
                            this.mChartDelete(this, new ChartDeleteEventArgs(this.mView.mId, false));
                        }
                    }
                    else
                    {
                        if (this.mChartDataDelete != null)
                        {
                            this.mChartDataDelete(this, new ChartDataDeleteEventArgs(this.mView.mId, lst.ToArray()));
                        }
                    }
                }
                // Raised on every OK, whether or not anything was deleted.
                if (this.mChartPropertyChange != null)
                {
                    this.mChartPropertyChange(this, new ChartPropertyChangeEventArgs(this.mView.mId));
                }
            }
        }

        #region method

        public void setView(ExperimentView view)
        {
            // refreshView runs at once, so the view must be ready for both the panel and the
            // table.
            this.mView = view;
            this.refreshView();
        }

        public void refreshView()
        {
            // order is important because the view must be updated first
            // to judge if it's a short view or not
            this.chartRenderPanel.setView(this.mView, this);
            // Re-applies the current mode to the new view; the boolean result is ignored here, so
            // no rollback of the toolbar happens on this path.
            this.chartRenderPanel.setToolbarType(this.mCurToolbarType);
            this.chartRenderPanel.refreshThumbnail();
            this.tableChartControl.setView(this.mView);
            // The panel receives the table only after the table has been given its view.
            this.chartRenderPanel.setTableChart(this.tableChartControl);
            this.refreshToolButtons();
        }

        private void refreshToolButtons()
        {
            // system checkbox button
            this.btn_table.Visible = !this.mView.isEmpty();

            // tool buttons by chart type
            bool hasData = !(this.mView.isEmpty());
            // Hand, same-scale, tag, analyze and erase are shown only for the three graph chart
            // types; every other chart type hides them.
            bool isGraphChart = ((ChartType.XY_GRAPH == mView.mChartType) || (ChartType.DUAL_GRAPH == mView.mChartType) || (ChartType.TRIPLE_GRAPH == mView.mChartType));
            this.btn_Hand.Visible = isGraphChart;
            this.btn_ZoomSame.Visible = isGraphChart;
            this.btn_Tag.Visible = isGraphChart;
            this.btn_Analyze.Visible = isGraphChart;
            this.btn_erase.Visible = isGraphChart;

            // tool buttons by data
            this.btn_Hand.Enabled = hasData;
            // This value is replaced by the same-unit test at the end of the method, so hasData
            // alone does not decide this button's final state.
            this.btn_ZoomSame.Enabled = hasData;
            this.btn_ZoomIn.Enabled = hasData;
            this.btn_AutoFit.Enabled = hasData;

            // Tag, analyze and erase need data and no running measurement; for example, with data
            // present but a measurement running, all three are disabled.
            this.btn_Tag.Enabled = hasData && !this.mMeasureRunning;
            this.btn_Analyze.Enabled = hasData && !this.mMeasureRunning;
            this.btn_erase.Enabled = hasData && !this.mMeasureRunning;

            // tool buttons by measuring
            this.btn_dropChart.Enabled = !this.mMeasureRunning;
            this.btn_setting.Enabled = !this.mMeasureRunning;
            // btn_scon follows the same rule of data present and no measurement running.
            this.btn_scon.Enabled = hasData && !this.mMeasureRunning;

            // same scale only for charts with the same unit on X and Y
            this.btn_ZoomSame.Enabled = this.mView.isSameUnitXYChart();
        }

        /// <summary>
        /// Write-only; the flag goes to the chart panel and to the table content even while the
        /// table is hidden.
        /// </summary>
        public bool Resizing
        {
            set {
                this.chartRenderPanel.Resizing = value;
                this.tableChartControl.mContent.Resizing = value; // 숨김창에 spread는 함께 적용해주어야 함
            }
        }

        /// <summary>
        /// Redraws the chart and selection, optionally the thumbnail, then Refresh repaints the
        /// panel at once; the table is resized and rescrolled only if it is visible.
        /// </summary>
        public void RedrawAll(bool forceRepaint, bool includeThumbnail)
        {
            this.chartRenderPanel.RedrawChart(forceRepaint);
            this.chartRenderPanel.RedrawSelection();
            if (includeThumbnail)
            {
                this.chartRenderPanel.refreshThumbnail();
            }
            this.chartRenderPanel.Refresh();
            if (this.tableChartControl.Visible)
            {
                this.tableChartControl.calculateTableSize();
                this.tableChartControl.updateScroll(true);
            }
        }

        public Bitmap getChartThumbnail()
        {
            return this.chartRenderPanel.getChartThumbnail();
        }

        public ExperimentView getView()
        {
            return this.mView;
        }

        public void setAxisCustomRange()
        {
            this.chartRenderPanel.moveChart(0, 0);
        }

        /// <summary>
        /// Write-only; stores the flag, passes it to both panels, then recomputes the buttons,
        /// which reads mView, so a view must already be set.
        /// </summary>
        public bool MeasureRunning
        {
            set
            {
                this.mMeasureRunning = value;
                this.chartRenderPanel.MeasureRunning = value;
                this.tableChartControl.MeasureRunning = value;
                this.refreshToolButtons();
            }
        }

        /// <summary>
        /// Reads and writes AllowDrop on the selection panel, the same control whose DragEnter and
        /// DragDrop events are forwarded above.
        /// </summary>
        public bool ChartDataAllowDrop
        {
            get
            {
                return chartRenderPanel.mSelectPanel.AllowDrop;
            }

            set
            {
                chartRenderPanel.mSelectPanel.AllowDrop = value;
            }
        }

        #endregion

        #region public member functions

        /// <summary>
        /// Public way to report a data change; the event arguments carry no details, only the
        /// sender identifies the chart.
        /// </summary>
        public void setNeedToSave()
        {
            if (this.mChartDataChange != null)
            {
                this.mChartDataChange(this, new ChartDataChangeEventArgs());
            }
        }

        #endregion

        private void btn_setting_Click(object sender, EventArgs e)
        {

        }

        private void imageButton_scon_Click(object sender, EventArgs e)
        {
            // raise Chart Science ON  event to parent
            if (this.mChartSconHandler != null)
            {
                // Sends the current view id, so mView must be set before this button is used.
                this.mChartSconHandler(this, new ChartScienceEventArgs(mView.mId));
            }
        }
    }
}
