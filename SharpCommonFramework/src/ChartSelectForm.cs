/*
 * Lets the user pick one of the given experiment views and produce an image file from it, or pick
 * an existing image file instead. The constructor renders a thumbnail of every view into the image
 * list box. Apply or a double-click renders the chosen view again at a larger size and saves it as
 * a PNG to the temporary path. "From File" takes the chosen file's path unchanged. In both cases
 * the path goes into mResultFile and the dialog closes with OK. Cancel leaves mResultFile null.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using com.bridara.scapp.chart;
using com.bridara.scapp.model;
using com.bridara.scapp.uicommon;
using com.bridara.scapp.uicommon.colorpalette;

namespace SharpCommonFramework
{
	public partial class ChartSelectForm : Form
	{
		/// <summary>
		/// Thumbnails shown by the list box; this form creates them and disposes them all in
		/// OnClosing.
		/// </summary>
		List<Bitmap> mThumbnails;
		/// <summary>
		/// Null until a chart is saved or a file is picked. Callers should read it only when the
		/// dialog result is OK.
		/// </summary>
		public string mResultFile = null;

		List<ExperimentView> mViewList;
		string mFromFileInitDirectory;
		string mTmpFileName;
		/// <summary>
		/// Target size for the saved chart; the rendered PNG is 1.5 times this size.
		/// </summary>
		Size mImageSize;

		public ChartSelectForm(List<ExperimentView> views, string fromFileInitDirectory, string tmpFileName, Size imageSize)
		{
			InitializeComponent();

			mViewList = views;
			mFromFileInitDirectory = fromFileInitDirectory;
			mTmpFileName = tmpFileName;
			mImageSize = imageSize;

			// Apply stays disabled until the list fires its first selection change.
			button_apply.Enabled = false;

			mThumbnails = new List<Bitmap>();

			initText();
			// Needs the list box's ImageSize from the designer, so it must run after
			// InitializeComponent.
			initDataThumbnail();

			this.MouseDown += new MouseEventHandler(FormDrag_MouseDown);
		}

		void initText()
		{
			if (!StringRes.isInitialized()) { return; }

			label_form_title.Text = StringRes.get(StringRes.ID.STRID_CHART_SELECT);
			label_form_title.Font = FrameworkSetting.DIALOG_FONT_TITLE;

			button_cancel.Text = StringRes.get(StringRes.ID.STRID_CANCEL);
			button_cancel.Font = FrameworkSetting.DIALOG_FONT_DESCRIPTION;

			button_apply.Text = StringRes.get(StringRes.ID.STRID_APPLY);
			button_apply.Font = FrameworkSetting.DIALOG_FONT_DESCRIPTION;

			label_sub_title.Text = StringRes.get(StringRes.ID.STRID_CHART_SELECT_DESC);
			label_sub_title.Font = FrameworkSetting.DIALOG_FONT_SUB_TITLE_1;

			button_from_file.Text = StringRes.get(StringRes.ID.STRID_FROM_FILE);
			button_from_file.Font = FrameworkSetting.DIALOG_FONT_DESCRIPTION;

			imageListBox.Font = FrameworkSetting.DIALOG_FONT_CONTENT;
			imageListBox.FontDetail = FrameworkSetting.DIALOG_FONT_DESCRIPTION;
		}

		void initDataThumbnail()
		{
			Size size = imageListBox.ImageSize;
			// Each view is drawn at twice the thumbnail size, 500x350 for the designer's 250x175,
			// and then scaled down. One scratch bitmap is shared by all views.
			Bitmap bmpRender = new Bitmap(size.Width * 2, imageListBox.ImageSize.Height * 2);
			Rectangle rect = new Rectangle(0, 0, bmpRender.Width, bmpRender.Height);
			using (Graphics g2 = Graphics.FromImage(bmpRender))
			{
				foreach (ExperimentView viewModel in mViewList)
				{
					ChartRenderer renderer = new ChartRenderer(viewModel);
					renderer.initialize(2, false);
					renderer.draw(g2, rect, false, true);

					Size size2 = imageListBox.ImageSize;
					Bitmap thumbnail = new Bitmap(size2.Width, imageListBox.ImageSize.Height);
					using (Graphics g3 = Graphics.FromImage(thumbnail))
					{
						g3.DrawImage(bmpRender, 0, 0, thumbnail.Width, thumbnail.Height);
						g3.Flush();
					}

					mThumbnails.Add(thumbnail);
					// The item id is the view's mId, which getView later uses to find the view
					// again.
					imageListBox.Items.Add(new ImageListBoxItem(viewModel.mId, viewModel.mTitle, "", thumbnail));
				}
			}

			bmpRender.Dispose();
			bmpRender = null;

			imageListBox.Refresh();
		}

		void FormDrag_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				Point p = e.Location;
				// Only left presses inside the top padding band start a drag, which is 25 px high
				// with the designer's padding.
				if (0 <= p.X && p.X <= this.Width)
				{
					// Drag Top Bar
					if (0 <= p.Y && p.Y <= this.Padding.Top)
					{
						Util.ReleaseCapture();
						Util.SendMessage(this.Handle, 0xA1, 0x2, 0);
					}
				}
			}
		}

		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			base.OnClosing(e);

			// Thumbnails are disposed here, not in Dispose, so the list must not be used after
			// closing.
			foreach (Bitmap bmp in mThumbnails)
			{
				bmp.Dispose();
			}
			mThumbnails.Clear();
			mThumbnails = null;
		}

		void button_apply_Click(object sender, EventArgs e)
		{
			if (imageListBox.SelectedItem == null) { return; }

			ImageListBoxItem i = imageListBox.SelectedItem as ImageListBoxItem;
			if (i != null) { useThisChart(i); }
		}

		void imageListBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			button_apply.Enabled = true;
		}

		void imageListBox_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			int index = imageListBox.IndexFromPoint(e.Location);

			if (-1 != index)
			{
				ImageListBoxItem i = imageListBox.Items[index] as ImageListBoxItem;
				if (i != null) { useThisChart(i); }
			}
		}

		void useThisChart(ImageListBoxItem item)
		{
			if (null == item) { return; }

			ExperimentView view = getView(item.Id);
			if (null == view) { return; }

			// For a 400x300 image size this gives Round(600) x Round(450) = 600x450 pixels.
			Bitmap bmpRender = new Bitmap((int)Math.Round(mImageSize.Width * 1.5), (int)Math.Round(mImageSize.Height * 1.5));
			Rectangle rect = new Rectangle(0, 0, bmpRender.Width, bmpRender.Height);
			using (Graphics g = Graphics.FromImage(bmpRender))
			{
				ChartRenderer renderer = new ChartRenderer(view);
				renderer.initialize(2, false);
				renderer.draw(g, rect, false, true);
			}
			// Overwrites whatever is already at the temporary path; a failed save throws before
			// mResultFile is set.
			bmpRender.Save(mTmpFileName, ImageFormat.Png);

			bmpRender.Dispose();
			bmpRender = null;

			mResultFile = mTmpFileName;

			imageListBox.Dispose();

			DialogResult = DialogResult.OK;

			Close();
		}

		ExperimentView getView(int viewId)
		{
			// Linear search for the first view with a matching id; returns null if none matches,
			// and useThisChart then does nothing.
			ExperimentView viewResult = null;
			foreach (ExperimentView view in mViewList)
			{
				if (viewId == view.mId)
				{
					viewResult = view;
					break;
				}
			}

			return viewResult;
		}

		void button_cancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;

			Close();
		}

		void button_from_file_Click(object sender, EventArgs e)
		{
			OpenFileDialog openFileDlg = new OpenFileDialog();
			openFileDlg.Filter = "Image File|*.png;*.jpg";
			openFileDlg.Title = StringRes.get(StringRes.ID.STRID_FROM_FILE);
			openFileDlg.AddExtension = true;
			openFileDlg.CheckFileExists = true;
			openFileDlg.CheckPathExists = true;
			openFileDlg.RestoreDirectory = false;
			openFileDlg.InitialDirectory = mFromFileInitDirectory;

			DialogResult result = openFileDlg.ShowDialog();
			if (DialogResult.OK == result)
			{
				// The picked file's own path is returned; nothing is copied to the temporary path.
				mResultFile = openFileDlg.FileName;

				DialogResult = DialogResult.OK;

				Close();
			}
		}
	}
}
