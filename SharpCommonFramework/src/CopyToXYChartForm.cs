/*
 * Asks the user which of a source view's chart data series becomes the X series when copying into
 * a destination view. The candidate ids come from the source view's addable list for the
 * destination. Apply stores the selected id. YSeriesDataIDs then returns every other candidate.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using com.bridara.scapp.model;
using com.bridara.scapp.uicommon;

namespace SharpCommonFramework
{
	public partial class CopyToXYChartForm : Form
	{
		ExperimentView mSrcView;
		ExperimentView mDstView;

		List<int> mChartDataIds;

		/// <summary>
		/// Stays -1 unless Apply runs with a selection.
		/// </summary>
		public int SelectedXSeriesDataID = -1;

		public List<int> YSeriesDataIDs
		{
			get
			{
				// Works on a copy, so mChartDataIds itself is left unchanged. For example, with
				// ids [3,5,8] and X = 5 it returns [3,8]. If X is -1 or not in the list, it
				// returns all ids.
				List<int> IDs = new List<int>();
				IDs.AddRange(mChartDataIds);

				int index = IDs.IndexOf(SelectedXSeriesDataID);
				if (-1 != index)
				{
					IDs.RemoveAt(index);
				}

				return IDs;
			}
		}

		public CopyToXYChartForm(ExperimentView srcView, ExperimentView dstView)
		{
			InitializeComponent();

			mSrcView = srcView;
			mDstView = dstView;

			initText();

			mChartDataIds = new List<int>();
			initRadioButtonListView();
		}

		void initText()
		{
			if (!StringRes.isInitialized()) { return; }

			label_form_title.Text = StringRes.get(StringRes.ID.STRID_ADD_DATA_2);
			label_form_title.Font = FrameworkSetting.DIALOG_FONT_TITLE;

			button_cancel.Text = StringRes.get(StringRes.ID.STRID_CANCEL);
			button_cancel.Font = FrameworkSetting.DIALOG_FONT_DESCRIPTION;

			button_apply.Text = StringRes.get(StringRes.ID.STRID_APPLY);
			button_apply.Font = FrameworkSetting.DIALOG_FONT_DESCRIPTION;

			label_title.Text = StringRes.get(StringRes.ID.STRID_DATA_TO_COPY);
			label_title.Font = FrameworkSetting.DIALOG_FONT_SUB_TITLE_1;
		}

		void initRadioButtonListView()
		{
			List<KeyValuePair<int, string>> list = mSrcView.getAddableChartDataIDList(mDstView);
			// With fewer than two candidates nothing is listed and mChartDataIds stays empty,
			// since X and at least one Y are needed.
			if (2 > list.Count) { return; }

			for (int i = 0; i < list.Count; i++) { mChartDataIds.Add(list[i].Key); }

			radioButtonListPanel.drawChartDataList(list);
		}

		void button_apply_Click(object sender, EventArgs e)
		{
			SelectedXSeriesDataID = radioButtonListPanel.SelectedID;
			// If nothing is selected, Apply gives Cancel rather than OK.
			if (-1 == SelectedXSeriesDataID)
			{
				DialogResult = DialogResult.Cancel;

				Close();
				return;
			}

			DialogResult = DialogResult.OK;
			Close();
		}

		void button_cancel_Click(object sender, EventArgs e)
		{
			// Clearing the ids makes YSeriesDataIDs empty after a cancel.
			mChartDataIds.Clear();

			DialogResult = DialogResult.Cancel;
			Close();
		}

		void radioButtonListPanel1_Paint(object sender, PaintEventArgs e)
		{
		}
	}
}
