/*
 * Keeps one ChartControl per ExperimentView. createChart wires a control's events, stores it in
 * mChartDic under the view id and adds its thumbnail, and invalidateChartSizeAndVisible shares the
 * chart panel's height among the visible views. Chart events change mProject first, then refresh
 * the affected control and the thumbnails. Dropping a thumbnail on a chart copies series from the
 * dragged view into the target view, and a chart delete request is posted as CHART_DELETE.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using com.bridara.scsdk;
using com.bridara.scapp.chart;
using System.Drawing;
using com.bridara.common;
using com.bridara.scapp.model;
using com.bridara.scapp.uicommon;
using System.Drawing.Imaging;
using System.IO;
using SharpCommonFramework;

namespace com.bridara.scapp
{
    public partial class MainForm : Form, DeviceStateListener, DataListener
    {
        #region Chart 영역
        /// <summary>
        /// Creates the control hidden; the caller or the next layout pass makes it visible from
        /// view.mVisible. Tag becomes Chart_N from the incremented counter, so the first chart
        /// after a clear is Chart_1. The thumbnail is taken after setView so it shows the view's
        /// data, and its selection follows mVisible.
        /// </summary>
        private ChartControl createChart(ExperimentView view)
        {
            ChartControl chartCtrl = new ChartControl();
            // Every chart docks to the bottom of the panel; invalidateChartSizeAndVisible sets the
            // heights.
            chartCtrl.Dock = DockStyle.Bottom;

            chartCtrl.ChartDataAllowDrop = true;
            chartCtrl.ChartDataDragEnter += chartCtrl_DragEnter;
            chartCtrl.ChartDataDragDrop += chartCtrl_DragDrop;

            chartCtrl.Visible = false;
            chartCtrl.ChartScreenCaptured += ChartScreenCapturedHandler;
            chartCtrl.AnalyzeChartData += ChartDataAnalyzeHandler;
            chartCtrl.ChartDataRangeDelete += ChartDataRangeDeleteHandler;
            chartCtrl.ChartDataDelete += ChartDataDeleteHandler;
            chartCtrl.ChartDelete += ChartDeleteHandler;
            chartCtrl.ChartDataChange += ChartDataChagneHandler;
            chartCtrl.ChartPropertyChange += ChartPropertyChangeHandler;
            chartCtrl.mChartScienconhandler += ChartScienceOnHandler;
            chartCtrl.Tag =string.Format("Chart_{0}", ++mChartIdx);

		    centerPanel_Experiment.panel_Chart.Controls.Add(chartCtrl);
            // Dictionary.Add throws if this view id already has a chart.
            mChartDic.Add(view.mId, chartCtrl);

            //
            chartCtrl.setView(view);
            Bitmap newThumbnail = chartCtrl.getChartThumbnail();
            this.centerPanel_Experiment.imageListView_thumb.Items.Add(new ImageListBoxItem(view.mId, view.mTitle, null, newThumbnail));
            this.centerPanel_Experiment.imageListView_thumb.SetItemSelection(view.mId, view.mVisible);

            return chartCtrl;
        }
        private void deleteChart(int viewId)
        {
            ChartControl chart = mChartDic[viewId];
            if (chart == null)
                return;
            centerPanel_Experiment.panel_Chart.Controls.Remove(chart);
            mChartDic.Remove(viewId);
            centerPanel_Experiment.imageListView_thumb.RemoveItem(viewId);
        }

        /// <summary>
        /// Saves the captured chart as a PNG in the screenshots folder, named project_Tag.png. If
        /// that name exists it tries (2) up to (99), so a taken P_Chart_1.png gives
        /// P_Chart_1(2).png. A table image, when present, goes beside it with _table before the
        /// extension, as in P_Chart_1(2)_table.png. A toast links to the chart file.
        /// </summary>
        private void ChartScreenCapturedHandler(object sender, ChartScreenCaptureEventArgs e)
        {
            ChartControl chartCtrl = (ChartControl)sender;
            if (chartCtrl == null)
                return;
            FileInfo outputFile = null;
            string filepath = string.Format(@"{0}\{1}_{2}.png", Program.APP_DIR.MY_SCREENSHOTS.FullName, mProject.getName(), chartCtrl.Tag.ToString());
            outputFile = new FileInfo(filepath);
            if (outputFile.Exists)
            {
                for (int i = 2; i < 100; i++)
                {
                    filepath = string.Format(@"{0}\{1}_{2}({3}).png", Program.APP_DIR.MY_SCREENSHOTS.FullName, mProject.getName(), chartCtrl.Tag.ToString(), i);
                    outputFile = new FileInfo(filepath);
                    if (!outputFile.Exists)
                        break;
                }
            }
            e.ChartImage.Save(outputFile.FullName, ImageFormat.Png);

            if (outputFile != null && e.TableImage != null)
            {
                // Full path without the extension, so _table can be inserted before it.
                string tableImageFilePath = outputFile.DirectoryName + "\\" + outputFile.Name.Substring(0, outputFile.Name.Length - outputFile.Extension.Length);
                tableImageFilePath = tableImageFilePath + "_table" + outputFile.Extension;
                e.TableImage.Save(new FileInfo(tableImageFilePath).FullName, ImageFormat.Png);
            }

            Toast okToast = Toast.makeText(string.Format(StringRes.GetString(1293200181), outputFile.Name), 7000, Toast.MsgType.SUCCESS);
            okToast.setFileLinkText(StringRes.GetString(-858622469), outputFile.FullName);
            okToast.show();
        }

        /// <summary>
        /// OK/No dialog with custom button labels for the chart data delete confirmation; returns
        /// the raw result.
        /// </summary>
        private DialogResult chartdeletecomfirmbox()
        {
            string chartcomfirmdeletetitle = StringRes.GetString(1874001599);
            string chartcomfirmdeletemessage = StringRes.GetString(-1863838040);
            string[] ButtonNames = { StringRes.GetString(-1062620551), StringRes.GetString(-1138031539) };
            InputDialog dlg = new InputDialog(chartcomfirmdeletetitle, InputType.MESSAGE, chartcomfirmdeletemessage, InputDialogButtons.OKNo, null, ButtonNames);
            dlg.fitToScreenCenter();
            dlg.ShowInTaskbar = true;
            return dlg.ShowDialog();

        }
        /// <summary>
        /// Removes the X range X1 to X2 from the view only on OK, but the chart is rebuilt and the
        /// buttons refreshed either way.
        /// </summary>
        private void ChartDataRangeDeleteHandler(object sender, ChartDataRangeDeleteEventArgs e)
        {
            DialogResult dialogresult = chartdeletecomfirmbox();
            if (dialogresult == DialogResult.OK)
            {
                mProject.DeleteChartDataRange(e.ViewId, e.X1, e.X2);
            }
            

            //재생성
            ChartControl chart = mChartDic[e.ViewId];
            chart.RedrawAll(true, true);

            this.centerPanel_Experiment.imageListView_thumb.Refresh();

            this.uiUpdate_menuButtonsAndLayout();
        }

        /// <summary>
        /// Deletes each listed series from the view without asking, then refreshes the chart and
        /// the thumbnails.
        /// </summary>
        private void ChartDataDeleteHandler(object sender, ChartDataDeleteEventArgs e)
        {
            foreach (int id in e.ChartDataId)
            {

                mProject.DeleteChartData(e.ViewId, id);
            }

            //재생성
            ChartControl chart = mChartDic[e.ViewId];
            chart.refreshView();

            this.centerPanel_Experiment.imageListView_thumb.Refresh();
        }

        /// <summary>
        /// Runs the requested analysis on the view's data. InvalidAnalyzeDataSourceException ids 1
        /// to 8 each map to a message, with id 1 formatted from the first element of
        /// ExceptionParam; any other id throws NotImplementedException out of the handler. After
        /// success or a shown error, the chart's tool returns to the pointer and the view is
        /// refreshed.
        /// </summary>
        private void ChartDataAnalyzeHandler(object sender, ChartDataAnalyzeEventArgs e)
        {
            try
            {
                this.mProject.AnalyzeChartData(e.ViewId, e.ChartDataId, e.Type, e.SubType, e.AnalyzeParam, e.AnalyzeDataTitle, e.AnalyzeUnitName, e.X1, e.X2);
            }
            catch (InvalidAnalyzeDataSourceException ex)
            {
                string title = StringRes.GetString(-162563598);
                string msg;
                switch (ex.ExceptionID)
                {
                    case 1:
                        msg = string.Format(StringRes.GetString(-1798036089), ((Object[])ex.ExceptionParam)[0]);
                        break;
                    case 2:
                        msg = StringRes.GetString(-409146483);
                        break;
                    case 3:
                        msg = StringRes.GetString(78159628);
                        break;
                    case 4:
                        msg = StringRes.GetString(78159629);
                        break;
                    case 5:
                        msg = StringRes.GetString(-1682953214);
                        break;
                    case 6:
                        msg = StringRes.GetString(-1591792872);
                        break;
                    case 7:
                        msg = StringRes.GetString(-268347261);
                        break;
                    case 8:
                        msg = StringRes.GetString(-2032177537);
                        break;
                    default:
                        throw new NotImplementedException("예외 종류가 늘어나면, 여기도 수정해주세요!");
                }

                InputDialog chartview_InputErrorDialog = new InputDialog(title, InputType.NONE, msg, InputDialogButtons.OKOnly);
                chartview_InputErrorDialog.ShowDialog();
            }


            ChartControl chart = mChartDic[e.ViewId];
            chart.setToolbarAsPointer();
            chart.refreshView();
            this.uiUpdate_menuButtonsAndLayout();
        }
        /// <summary>
        /// Copies the possibly renamed title to the thumbnail before refreshing.
        /// </summary>
        private void ChartPropertyChangeHandler(object sender, ChartPropertyChangeEventArgs e)
        {
            ExperimentView view = mProject.getView(e.ViewId);
            this.centerPanel_Experiment.imageListView_thumb.SetTitle(e.ViewId, view.mTitle);
            ChartControl chart = mChartDic[e.ViewId];
            chart.refreshView();

            this.centerPanel_Experiment.imageListView_thumb.Refresh();
        }

        /// <summary>
        /// Forgets all charts and restarts the Chart_N counter at 0, then empties the chart panel
        /// and the thumbnail list. The project's views are not touched.
        /// </summary>
        private void clearAllChartAndThumbnail()
        {
            mChartDic.Clear();
            mChartIdx = 0;

            this.centerPanel_Experiment.panel_Chart.Controls.Clear();
            this.centerPanel_Experiment.imageListView_thumb.ClearAllItem();
        }

        /// <summary>
        /// The project marks only viewId visible, the thumbnail selection is made to match, and the
        /// layout is redone.
        /// </summary>
        private void hideAllChartButShowOne(int viewId)
        {
            mProject.hideAllViewButShowOne(viewId);

            this.centerPanel_Experiment.imageListView_thumb.ClearItemSelection();
            this.centerPanel_Experiment.imageListView_thumb.SetItemSelection(viewId, true);

            invalidateChartSizeAndVisible();
        }

        /// <summary>
        /// Unknown ids are ignored.
        /// </summary>
        private void setChartVisiblity(int viewId, Boolean show)
        {
            ExperimentView view = mProject.getView(viewId);
            if (view != null)
            {
                view.mVisible = show;
                invalidateChartSizeAndVisible();
            }
        }

        /// <summary>
        /// Shares the chart panel's height equally among the visible charts using integer division.
        /// Example: a 500 px panel with 3 visible charts gives 166 px each, 498 in total; 4 charts
        /// in 600 px give 150 each. The count comes from mProject while visibility is read from
        /// each control's view, and hidden charts are made invisible.
        /// </summary>
        private void invalidateChartSizeAndVisible()
        {
            int chartCount = mProject.getVisibleChartCount();
            float height;
            if (0 < chartCount)
            {
                height = (this.centerPanel_Experiment.panel_Chart.Height / chartCount);
            }
            else
            {
                height = 100;
            }

            int yStart = 0;
            int yThrough = 0;
            int yIdx = 0;
            foreach (KeyValuePair<int,ChartControl> pair in mChartDic)
            {
                ChartControl chart = pair.Value;
                if (chart.getView().mVisible)
                {
                    chart.SuspendLayout();
                    // Each chart spans from where the previous one ended to height times its
                    // position, so the heights add up to the running total.
                    yThrough = (int)(height * (yIdx + 1));
                    chart.Height = (yThrough - yStart);
                    chart.Visible = true;
                    yStart = yThrough;
                    yIdx++;
                    chart.ResumeLayout(true);
                }
                else
                {
                   chart.Visible = false;
              }
            }
        }
        #endregion

        #region Chart Thumbnail Drag & Drop
        /// <summary>
        /// Accepts a drop only when the drag carries a view id under TAG_DRAG_AND_DROP, that id is
        /// not the target's own view, and the view exists and is not empty; the effect is then
        /// Copy.
        /// </summary>
        private void chartCtrl_DragEnter(object sender, DragEventArgs e)
        {
            ChartSelectAreaPanel chart = (ChartSelectAreaPanel)sender;
            if (e.Data.GetDataPresent(TAG_DRAG_AND_DROP) && (int)e.Data.GetData(TAG_DRAG_AND_DROP) != chart.getView().mId)
            {
                int viewId = (int)e.Data.GetData(TAG_DRAG_AND_DROP);
                ExperimentView view = mProject.getView(viewId);
                if (view != null && !view.isEmpty())
                {
                    e.Effect = DragDropEffects.Copy;
                }
                else
                {
                    e.Effect = DragDropEffects.None;
                }
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Copies series from the dragged view into the target chart's view. Line, Bar and FFTPlot
        /// targets ask which Y series to add; an XY_Line target asks for one X series and the Y
        /// series. Other chart types throw. Nothing changes when the dialog is not confirmed.
        /// </summary>
        private void chartCtrl_DragDrop(object sender, DragEventArgs e)
        {
            ChartSelectAreaPanel chart = (ChartSelectAreaPanel)sender;
            ExperimentView view = chart.getView();
            int viewId = (int)e.Data.GetData(TAG_DRAG_AND_DROP);
            ExperimentView dragView = mProject.getView(viewId);
            if (dragView != null)
            {
                switch (view.mChartType) //드래그하고 놓는곳
                {
                    case ChartType.Line:
                    case ChartType.Bar:
                    case ChartType.FFTPlot:
                        {
                            // AddDataToView
                            ChartYDataAddForm dlg = new ChartYDataAddForm(dragView, view);
                            if (DialogResult.OK == dlg.ShowDialog(this))
                            {
                                foreach (int i in dlg.SelectedItems)
                                {
                                    this.mProject.AddDataToView(viewId, i, view.mId);
                                }
                                ChartControl ctrl = mChartDic[view.mId];
                                ctrl.refreshView();
                                this.uiUpdate_menuButtonsAndLayout();
                            }
                        }
                        break;
                    case ChartType.XY_Line:
                        {
                            // AddDataToView
                            
                            CopyToXYChartForm dlg = new CopyToXYChartForm(dragView, view);
                            if (DialogResult.OK == dlg.ShowDialog(this))
                            {
                                List<int> seriesDataIds = dlg.YSeriesDataIDs;
                                int xSeriesDataId = dlg.SelectedXSeriesDataID;
                                this.mProject.AddDataToView(viewId, xSeriesDataId, seriesDataIds, view.mId);
                                ChartControl ctrl = mChartDic[view.mId];
                                ctrl.refreshView();
                                this.uiUpdate_menuButtonsAndLayout();
                            }
                        }
                        break;
                    default:
                        throw new NotImplementedException("차트 종류가 늘어나면, 여기도 수정해주세요!");
                }
            }
        }
        #endregion

        #region Chart Science On Blue Tooth
        /// <summary>
        /// Opens the interface dialog for the view named in the event.
        /// </summary>
        private void ChartScienceOnHandler(object sender, ChartScienceEventArgs e)
        {

            ScienceOnInterfaceDlg dlg = new ScienceOnInterfaceDlg(mProject.getView(e.ViewId));
            DialogResult dlgresult  = dlg.ShowDialog(this.ParentForm);
        }
        #endregion

     /// <summary>
     /// Asks for confirmation when the event requests it, then posts CHART_DELETE with BeginInvoke,
     /// so the control is removed only after this handler and the chart's event have returned.
     /// </summary>
     private void ChartDeleteHandler(object sender, ChartDeleteEventArgs e)
        {

            if (e.AskTouser)
            {
                InputDialog dlg = new InputDialog(StringRes.GetString(236349513), InputType.MESSAGE, StringRes.GetString(481582720), InputDialogButtons.OKNo);
                DialogResult result = dlg.ShowDialog();
                if (DialogResult.OK == result)
                {
                    UserCmd cmd = new UserCmd(UserCmd.Type.CHART_DELETE, new object[] { e.ViewId });
                    this.callAsyncMainMessageHandler(cmd);
                }
            }
            else
            {
                UserCmd cmd = new UserCmd(UserCmd.Type.CHART_DELETE, new object[] { e.ViewId });
                this.callAsyncMainMessageHandler(cmd);
            }
        }
        /// <summary>
        /// Any edit to chart data marks the project unsaved.
        /// </summary>
        private void ChartDataChagneHandler(object sender, ChartDataChangeEventArgs e)
        {
            mProject.mNeedToSave = true;
        }
        #region Chart Graph를 리드로잉해주는 부분
        /// <summary>
        /// Redraws only the live chart; forceRepaint is passed on as the first argument.
        /// </summary>
        private void repaintChart(bool forceRepaint)
        {
            if (null != this.mCurrentChartCtrl)
            {
                this.mCurrentChartCtrl.RedrawAll(forceRepaint, false);
            }
        }
        #endregion
    }
}
