/*
 * Defines the event-argument types the separate chart window uses to report captures, deletions,
 * analysis requests and property changes, plus the code that paints a chart and the overlay that
 * takes its input. ChartRenderer builds legend, axis and graph renderers from an ExperimentView in
 * initialize(); it must run before draw, move, zoom or scale calls, since those use the renderers
 * it creates. draw() lays out background, time stamp, title, description, legend and axes from the
 * top down, and stores the space left as the graph area. ChartSelectAreaPanel is a transparent
 * overlay that forwards mouse and touch input to a ChartSelectionRenderer and raises events from
 * its delete and analyze buttons. It drives two-finger zoom through the parent panel's axis
 * renderer, so setSelectionRenderer must be called before input arrives.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using com.bridara.scapp.model;
using com.bridara.scapp.uicommon;
using com.bridara.common;

namespace com.bridara.scapp.chart {
	//차트 화면을 새 창으로 분리했기 때문에 공유해야하는 event들을 모으는 클래스
	public class ChartScreenCaptureEventArgs : EventArgs {
		private Bitmap mChartBitmap;
		private Bitmap mTableBitmap;
		public ChartScreenCaptureEventArgs(Bitmap chartImg, Bitmap tableImg) {
			mChartBitmap = chartImg;
			mTableBitmap = tableImg;
		}
		/// <summary>
		/// The constructor keeps the given bitmaps by reference and this finalizer disposes them,
		/// so a handler that keeps ChartImage or TableImage must not use them after this object is
		/// collected.
		/// </summary>
		~ChartScreenCaptureEventArgs() {
			mChartBitmap.Dispose();
			mChartBitmap = null;
			// TableImage is optional and may be null, hence the check.
			if (mTableBitmap != null) {
				mTableBitmap.Dispose();
				mTableBitmap = null;
			}
		}
		public Bitmap ChartImage {
			get {
				return mChartBitmap;
			}
		}
		public Bitmap TableImage {
			get {
				return mTableBitmap;
			}
		}
	}
	//차트의 X범위 데이터를 삭제하도록 하는 이벤트 ARGs
	public class ChartDataRangeDeleteEventArgs : EventArgs {
		private int mViewId;
		private double mX1;
		private double mX2;
		public ChartDataRangeDeleteEventArgs(int viewId, double x1, double x2) {
			mViewId = viewId;
			mX1 = x1;
			mX2 = x2;
		}
		public int ViewId {
			get {  return mViewId;  }
		}
		public double X1 {
			get {  return mX1;  }
		}
		public double X2 {
			get {  return mX2;  }
		}
	}
	//차트의 개별 ChartData를 삭제하도록 하는 이벤트 ARGS
	public class ChartDataDeleteEventArgs : EventArgs {
		private int mViewId;
		/// <summary>
		/// Holds every ChartData id to delete; the ChartDataId property returns the whole array.
		/// </summary>
		private int[] mChartDataIds;
		public ChartDataDeleteEventArgs(int viewId, int[] chartDataIds) {
			mViewId = viewId;
			mChartDataIds = chartDataIds;
		}
		public int ViewId {
			get { return mViewId; }
		}
		public int[] ChartDataId {
			get { return mChartDataIds; }
		}
	}
	//차트 Science Presentation코드 실행 이벤트 ARGS;
	public class ChartScienceEventArgs : EventArgs {
		private int mViewId;
		public ChartScienceEventArgs(int viewId) {
			mViewId = viewId;
		}
		public int ViewId {
			get {  return mViewId;  }
		}
	}
	//차트의 삭제 여부를 묻는 이벤트 ARGs
	public class ChartDeleteEventArgs : EventArgs {
		private int mViewId;
		/// <summary>
		/// Tells the handler whether to confirm with the user before deleting the chart.
		/// </summary>
		private bool mAskToUser;
		public ChartDeleteEventArgs(int viewId, bool askToUser) {
			mViewId = viewId;
			mAskToUser = askToUser;
		}
		public int ViewId {
			get {  return mViewId;  }
		}
		public bool AskTouser {
			get {  return mAskToUser;  }
		}
	}
	//차트의 Data Analysis 실행을 요청하는 이벤트
	public class ChartDataAnalyzeEventArgs : EventArgs {
		/// <summary>
		/// All fields are readonly and set once in the constructor; AnalyzeParam is stored as an
		/// array reference, so its elements can still change.
		/// </summary>
		public readonly int ViewId;
		public readonly int ChartDataId;		
		public readonly ANALYZE_TYPE Type;
		public readonly ANALYZE_CONVERSION_TYPE SubType;
		public readonly double[] AnalyzeParam;
		public readonly string AnalyzeDataTitle;
		public readonly string AnalyzeUnitName;
		/// <summary>
		/// X1 and X2 bound the x range the analysis covers.
		/// </summary>
		public readonly double X1;
		public readonly double X2;

		public ChartDataAnalyzeEventArgs(int viewId, int chartDataId, 
				ANALYZE_TYPE analyzeType, ANALYZE_CONVERSION_TYPE alayzeSubType, double[] analyzeParam, string analyzeDataTitle, string analyzeUnitName, 
				double x1, double x2) {
			ViewId = viewId;
			ChartDataId = chartDataId;
			Type = analyzeType;
			SubType = alayzeSubType;
			AnalyzeParam = analyzeParam;
			AnalyzeDataTitle = analyzeDataTitle;
			AnalyzeUnitName = analyzeUnitName;
			X1 = x1;
			X2 = x2;
		}
	}

	//DataAnalysis등 Data수정으로 차트를 갱신을 요청함을 알림 
	public class ChartDataChangeEventArgs : EventArgs {
		/// <summary>
		/// Carries no data; raising the event is the whole signal.
		/// </summary>
		public ChartDataChangeEventArgs() {}
	}
	//차트 속성 변경을 알림
	public class ChartPropertyChangeEventArgs : EventArgs {
		public readonly int ViewId;
		public ChartPropertyChangeEventArgs(int viewId) {
			ViewId = viewId;
		}
	}

	//ExperimentView의 Data를 바탕으로 그래프 렌더링
	public class ChartRenderer {
		private const string TAG = "ChartRenderer";
		private ExperimentView mView;
		/// <summary>
		/// Internal so ChartSelectAreaPanel can reach mAxisRenderer through its parent panel for
		/// touch zoom.
		/// </summary>
		internal LegendRenderer mLegendRenderer;
		internal AxisRenderer mAxisRenderer;
		private AbstractGraphRenderer mGraphRenderer;
		/**Graph의 AxisRect 영역*/
		internal Rectangle mGraphAreaRect;

		public ChartRenderer(ExperimentView view) {
			mView = view;
		}

		/// <summary>
		/// An empty view gets an empty legend and an axis renderer with only ChartAxis.EmptyXAxis
		/// and no Y axes. The axis renderer must exist before the graph renderer is wired, because
		/// the graph renderer takes its X axis and each Y axis item from it.
		/// </summary>
		public void initialize(float drawLineThicknessFactor, bool forceAutoScale) {
			// Axis 렌더러 생성
			if(!mView.isEmpty()) {
				mLegendRenderer = new LegendRenderer();
				foreach(ChartDataTable table in mView.mTables)
					mLegendRenderer.addRange(table.mYDatas);

				mAxisRenderer = new AxisRenderer(forceAutoScale, mView.mCreateTime, mView.mDisplayXAxisAsDateTime);
				mAxisRenderer.setXAxis(mView.mAxisSet.mXAxis);
				// Only bar graphs pass true, reversing the ascending order of each Y axis.
				bool reverseAscendingFlag = ChartType.BarGraph == mView.mChartType;
				foreach(ChartAxis axis in mView.mAxisSet.mYAxies)
					mAxisRenderer.addYAxis(axis, reverseAscendingFlag);
			} else {
				mLegendRenderer = new LegendRenderer();
				mAxisRenderer = new AxisRenderer(forceAutoScale, mView.mCreateTime, mView.mDisplayXAxisAsDateTime);
				mAxisRenderer.setXAxis(ChartAxis.EmptyXAxis);
			}

			switch(mView.mChartType) {
				case ChartType.ScatteredGraph:
				case ChartType.ConnectedGraph:
				case ChartType.InterpolateMomentum:
					mGraphRenderer = new LineGraphRenderer(mView, drawLineThicknessFactor);
					break;
				case ChartType.BarGraph:
					mGraphRenderer = new BarGraphRenderer(mView);
					break;
				default:
					// Any new ChartType value must get a case here, or initialize() throws.
					throw new NotImplementedException("ChartType Enum 이 변경되면 여기도 수정해야 합니다.!!");
			}
			//뷰 X Areas 등록
			mGraphRenderer.setXAxis(mAxisRenderer.mXAxis);

			//뷰의 Y Areas 등록 List Enumrate
			foreach(AxisRenderer.AxisItem yAxisItem in mAxisRenderer.mYAxies)
				mGraphRenderer.addYAxis(yAxisItem);
		}

		/** 차트 이동*/
		public bool moveChart(int dx, int dy) {
			// Panning works only for the three line-style chart types; a bar graph returns false
			// and nothing moves.
			if(mView.mChartType != ChartType.ScatteredGraph
				&& mView.mChartType != ChartType.ConnectedGraph
				&& mView.mChartType != ChartType.InterpolateMomentum) {
				return false;
			}
			mAxisRenderer.moveChart(dx, dy);
			return true;
		}
		/** 지정한 영역으로 확대*/
		public bool zoomChart(Rectangle zoomRect) {
			// Unlike the other overload, this one accepts every chart type and always returns
			// true.
			mAxisRenderer.zoomChart(zoomRect);
			return true;
		}
		/** 지정한 중심에서 scale 만큼 확대*/
		public bool zoomChart(Point centerPos, float scale) {
			if(mView.mChartType != ChartType.ScatteredGraph
				&& mView.mChartType != ChartType.ConnectedGraph
				&& mView.mChartType != ChartType.InterpolateMomentum) {
				return false;
			}

			Log.d(TAG, string.Format("centerPos = {0}, scale = {1}, graphRect = {2}",
				centerPos.ToString(), scale, mGraphAreaRect.ToString()));

			// centerPos is relative to the graph area; the offset moves it into the space
			// mGraphAreaRect is in. Example: graph rect (50,40,400,300), center (200,150), scale 2
			// gives center (250,190), size 200x150, zoomRect (150,115,200,150).
			centerPos.X += mGraphAreaRect.X;
			centerPos.Y += mGraphAreaRect.Y;
			// A scale above 1 yields a rectangle smaller than the graph area; a scale below 1
			// yields a larger one.
			int newWidth = (int)Math.Round(mGraphAreaRect.Width / scale);
			int newHeight = (int)Math.Round(mGraphAreaRect.Height / scale);

			Rectangle zoomRect = new Rectangle(
				centerPos.X - newWidth / 2, centerPos.Y - newHeight / 2, newWidth, newHeight);
			mAxisRenderer.zoomChart(zoomRect);
			return true;
		}

		public void setYAxiesCustomScale() {
			mAxisRenderer.setYAxiesCustomScale();
		}
		/** Custom Scale로 */
		public bool setCustomScale() {
			return mAxisRenderer.setAutoFitScale();
		}
		/** Auto Fit Scale to Entired DAta Range */
		public bool setAutoFitScale() {
			return mAxisRenderer.setAutoFitScale();
		}
		/** Scale X / Y*/
		public bool setXYSameScale() {
			return mAxisRenderer.setXYSameScale();
		}
		/** 차트에서 데이터가 밀집된 경우 확인을 위해 반환 갯수 증가*/
		public bool getXYValueByScreenPos(Point p, int distance, 
				out int chartDataId, out int dataIndex, ref PointD valueSet) {
			// Converts the screen X to an x-axis value first, then the graph renderer searches
			// within distance pixels of p, fills chartDataId, dataIndex and valueSet, and its
			// result is returned.
			double xAxisValue;
			mAxisRenderer.getXAxisValueByScreenPos(p.X, out xAxisValue);
			return mGraphRenderer.findEstimatePos(p, xAxisValue, distance, out chartDataId, out dataIndex, ref valueSet);
		}
		public void draw(Graphics g, Rectangle drawRect, bool forceRepaint, bool forceAutoRange) {
			// draw_background must run first because it shrinks drawRect by ref; what is left
			// becomes the graph area, and the null filter draws every ChartData.
			draw_background(g, ref drawRect);
			mGraphAreaRect = drawRect;
			mGraphRenderer.draw(g, drawRect, null, forceRepaint, forceAutoRange);
		}
		private void draw_background(Graphics g, ref Rectangle drawRect) {
			// Clears to opaque white, draws a border 5 px short on the right and bottom, then
			// insets a 10 px margin. Example: a 600x400 rect gets a 595x395 border and content
			// (10,10,575,375).
			g.Clear(Color.FromArgb(unchecked((int)0xFFFFFFFF)));

			drawRect.Width -= 5;
			drawRect.Height -= 5;
			g.DrawRectangle(Pens.LightGray, drawRect);
			drawRect.X += 10;
			drawRect.Y += 10;
			drawRect.Width -= 20;
			drawRect.Height -= 20;
			//날짜/시간 표시for Stage 2
			if(mView.mTimeDisplayOpt != ExperimentView.TimeDisplayOpt.None) {
				string timeStr = null;
				switch(mView.mTimeDisplayOpt) {
					case ExperimentView.TimeDisplayOpt.OnlyDate:
						timeStr = mView.mCreateTime.ToShortDateString();
						break;
					case ExperimentView.TimeDisplayOpt.OnlyTime:
						timeStr = mView.mCreateTime.ToString();
						break;
					// Any other option throws, so a new TimeDisplayOpt value needs a case here.
					default:
						throw new NotImplementedException("종류가 추가되면 여기도 수정해주세요!");
				}
				if(timeStr != null) {
					Point pos = new Point(drawRect.Right, drawRect.Bottom);
					GraphicsHelper.drawString(g, timeStr, ChartSetting.CHART_FONT_DATA,
						ChartSetting.CHART_FONT_DATA_BRUSH, pos, Alignment.Right | Alignment.Bottom, Rotate.None);
				}
			}

			// Title 그리기
			bool titleDrawFlag = false;
			// A non-empty title is centered at the top and moves the remaining area down by its
			// drawn height.
			if(mView.mTitle != null && 0 < mView.mTitle.Length) {
				string renderString = mView.mTitle;
				Point pos = new Point(drawRect.X + drawRect.Width / 2, drawRect.Y);
				Size size = GraphicsHelper.drawString(g, renderString, ChartSetting.DIALOG_FONT_TITLE,
					ChartSetting.CHART_FONT_TITLE_BRUSH, pos, Alignment.Center | Alignment.Top, Rotate.None);

				drawRect.Y += size.Height;
				drawRect.Height -= size.Height;
				titleDrawFlag = true;
			}

			// Description 그리기
			if(mView.mDescription != null && 0 < mView.mDescription.Length) {
				// The description is right-aligned at the current top of the area, below the title
				// when one was drawn.
				if(titleDrawFlag) {
					Point pos = new Point(drawRect.Right, drawRect.Y);
					Size size = GraphicsHelper.drawString(g, mView.mDescription,ChartSetting.CHART_FONT_DATA,
						ChartSetting.CHART_FONT_DATA_BRUSH, pos, Alignment.Right | Alignment.Top, Rotate.None);

					drawRect.Y += size.Height;
				}
				else {
					Point pos = new Point(drawRect.Right, drawRect.Top);
					Size size = GraphicsHelper.drawString(g, mView.mDescription, ChartSetting.CHART_FONT_DATA,
						ChartSetting.CHART_FONT_DATA_BRUSH, pos, Alignment.Right | Alignment.Top, Rotate.None);

					drawRect.Y += size.Height;
					drawRect.Height -= size.Height;
				}
			}

			// The legend is drawn only for a non-empty view not set to hide it; the height of the
			// rectangle it used is taken off the top.
			if(!mView.isEmpty() && !mView.mHideLegend) {
				//legend 그리기
				Rectangle usedRect = mLegendRenderer.draw(g, drawRect);
				drawRect.Y += usedRect.Height;
				drawRect.Height -= usedRect.Height;
			}
			// drawRect is passed by ref, so whatever the axis renderer leaves in it is the
			// rectangle draw() stores and hands to the graph renderer.
			if(!mView.isEmpty()) {
				//axis 그리기
				mAxisRenderer.draw(g, mView.mChartType, ref drawRect);
			}
		}
		/**
		 * 각 chartDataId 별로 해당 데이터만 그린 thumbnail 을 만들어 반환합니다.
		 * */
		public Dictionary<int, Bitmap> drawEachDistanctDataThumbnail(List<int> chartDataIdFilter, int width, int height) {
			if(mView.isEmpty() || chartDataIdFilter.Count <=0) {
				return new Dictionary<int, Bitmap>();
			}
			Bitmap bgThumb = new Bitmap(width * 4, height * 4);
			Rectangle drawRect = new Rectangle(0, 0, bgThumb.Width, bgThumb.Height);
			using(Graphics bgThumbG = Graphics.FromImage(bgThumb)) {
				// The background is laid out once and reused for every thumbnail, and drawRect
				// keeps the graph area it leaves.
				draw_background(bgThumbG, ref drawRect);
			}
			Bitmap chartThumb = new Bitmap(bgThumb.Width, bgThumb.Height);
			var chartDataIdFiltered = new Dictionary<int, Bitmap>();
			var filteringArray = new List<int>();
			// A one-element filter list reused for each match; element 0 is replaced by the
			// current id.
			filteringArray.Add(0);
			foreach(ChartDataTable dataTable in mView.mTables) {
				foreach(ChartData data in dataTable.mYDatas) {
					int id = data.mId;
					if(chartDataIdFilter.Contains(id)) {
						filteringArray[0] = id;
						using (Graphics chartThumbG = Graphics.FromImage(chartThumb)) {
							// Copying the background first wipes the previous thumbnail's graph
							// from the shared chartThumb.
							chartThumbG.DrawImageUnscaled(bgThumb, 0, 0);
							mGraphRenderer.draw(chartThumbG, drawRect, filteringArray, true, true);
						}
						Bitmap scaledImage = new Bitmap(chartThumb, width, height);
						chartDataIdFiltered.Add(id, scaledImage);
					}
				}
			}
			// Only the intermediate bitmaps are disposed; the scaled copies in the dictionary
			// survive.
			bgThumb.Dispose();
			chartThumb.Dispose();
			return chartDataIdFiltered;
		}
	}

	//차트의 상호작용(선택 영역, 터치 줌)을 처리하는 투명 패널, 내부적으로 더블 버퍼링 사용
	public class ChartSelectAreaPanel : Panel {
		/// <summary>
		/// TIME_LIMIT is the minimum gap in milliseconds between pinch-zoom updates; PIXEL_LIMIT is
		/// the ratio at which a two-finger start is snapped to purely vertical or horizontal.
		/// </summary>
		private const long TIME_LIMIT = 100L;
		private const int PIXEL_LIMIT = 3;

		internal ChartSelectionRenderer mSelectRenderer;
		internal ImageButton mDeleteBtn;
		internal ImageButton mAnalyzeBtn;
		internal ChartRenderPanel mParentPanel;

		internal event ChartDataRangeDeleteEventHandler DataRangeDeleted;
		internal event ChartDataAnalyzeEventHandler AnalysedDataAdded;

		/// <summary>
		/// True only on Windows 8 or later with mouse-in-pointer enabled; mTouchPoints exists only
		/// then.
		/// </summary>
		private bool mUseMultiTouch;
		//windows pointer API
		private Dictionary<int, Point> mTouchPoints;
		private long mLastMultiTouchProcessed;

		public ChartSelectAreaPanel() {
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

			if(SystemUtil.osVersionIsMoreThanWin8()) {
				mUseMultiTouch = SystemUtil.IsMouseInPointerEnabled();
			}
			if(mUseMultiTouch) {
				mTouchPoints = new Dictionary<int, Point>();
			}

			BackColor = Color.Transparent;

			// Both buttons start hidden, since createConfirmButton sets Visible to false; their
			// clicks raise DataRangeDeleted and AnalysedDataAdded.
			mDeleteBtn = createConfirmButton();
			mDeleteBtn.Image = Properties.Resources.confirm_button_delete;
			mDeleteBtn.ImageOver = null;
			mDeleteBtn.ImagePressed = Properties.Resources.confirm_button_delete_pressed;
			mDeleteBtn.Name = "btn_Delete";
			mDeleteBtn.Click += DeleteButton_Click;

			mAnalyzeBtn = createConfirmButton();
			mAnalyzeBtn.Image = Properties.Resources.confirm_button_delete;
			mAnalyzeBtn.ImageOver = null;
			mAnalyzeBtn.ImagePressed = Properties.Resources.confirm_button_delete_pressed;
			mAnalyzeBtn.Name = "btn_Analyze";
			mAnalyzeBtn.Click += AnalyzeButton_Click;

			MouseDown += ChartSelectAreaPanel_MouseDown;
			MouseMove += ChartSelectAreaPanel_MouseMove;
			MouseUp += ChartSelectAreaPanel_MouseUp;
		}

		/// <summary>
		/// Builds a flat, hidden 64x64 button and adds it to this panel's Controls.
		/// </summary>
		private ImageButton createConfirmButton() {
			var button = new ImageButton();
			button.BackColor = System.Drawing.Color.Transparent;
			// Alpha 0 makes the border color fully transparent.
			button.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
			button.FlatAppearance.BorderSize = 0;
			button.FlatAppearance.CheckedBackColor = System.Drawing.Color.Transparent;
			button.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			button.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			button.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			button.Location = new System.Drawing.Point(0, 0);
			button.Size = new System.Drawing.Size(64, 64);
			button.TabIndex = 11;
			button.TabStop = false;
			button.UseVisualStyleBackColor = false;
			button.Visible = false;
			button.Cursor = Cursors.Default;

			Controls.Add(button);
			return button;
		}

		public void setSelectionRenderer(ChartSelectionRenderer renderer, ChartRenderPanel parentPanel) {
			mSelectRenderer = renderer;
			mParentPanel = parentPanel;
		}
		/// <summary>
		/// Works only after setSelectionRenderer has set mParentPanel.
		/// </summary>
		public ExperimentView getView() {
			return mParentPanel.mView;
		}

		private void ChartSelectAreaPanel_MouseDown(object sender, MouseEventArgs e) {
			// Adding this panel's Location turns panel-local coordinates into the parent's
			// coordinate space, the same space the touch path uses.
			var newArgs = new MouseEventArgs(e.Button, e.Clicks, e.X + this.Location.X, e.Y + this.Location.Y, e.Delta);
			handleMouseDown(newArgs);
		}

		private void ChartSelectAreaPanel_MouseMove(object sender, MouseEventArgs e) {
			var newArgs = new MouseEventArgs(e.Button, e.Clicks, e.X + this.Location.X, e.Y + this.Location.Y, e.Delta);
			handleMouseMove(newArgs);
		}

		private void ChartSelectAreaPanel_MouseUp(object sender, MouseEventArgs e) {
			var newArgs = new MouseEventArgs(e.Button, e.Clicks, e.X + this.Location.X, e.Y + this.Location.Y, e.Delta);
			handleMouseUp(newArgs);
		}

		/// <summary>
		/// Until setSelectionRenderer is called, mouse input is ignored.
		/// </summary>
		private void handleMouseDown(MouseEventArgs e) {
			if(mSelectRenderer != null) {
				mSelectRenderer.onMouseDown(e);
			}
		}
		private void handleMouseMove(MouseEventArgs e) {
			if(mSelectRenderer != null) {
				mSelectRenderer.onMouseMove(e);
			}
		}
		private void handleMouseUp(MouseEventArgs e) {
			if(mSelectRenderer != null) {
				mSelectRenderer.onMouseUp(e);
			}
		}

		void DeleteButton_Click(object sender, EventArgs e) {
			if(mSelectRenderer != null) {
				// A null result means there is nothing to delete, so no event is raised.
				var delData = mSelectRenderer.onDeleteButtonClick();
				if(delData != null) {
					DataRangeDeleted?.Invoke(this, delData);
				}
			}
		}

		/// <summary>
		/// Internal so it can be triggered without a button click; a null result raises nothing.
		/// </summary>
		internal void AnalyzeButton_Click(object sender, EventArgs e) {
			if(mSelectRenderer != null) {
				ChartDataAnalyzeEventArgs analysisData = mSelectRenderer.onAnalyzeButtonClick();
				if(analysisData != null) {
					AnalysedDataAdded?.Invoke(this, analysisData);
				}
			}
		}

		#region WIN32 MULTITOUCH화면에서 관련 메시지 처리
		[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand)]
		protected override void WndProc(ref Message m) {
			switch(m.Msg) {
				case Win32.WM_POINTERDOWN:
				case Win32.WM_POINTERUP:
				case Win32.WM_POINTERUPDATE:
				case Win32.WM_POINTERLEAVE:
					// Without multitouch, pointer messages are dropped here and never reach
					// base.WndProc.
					if(!mUseMultiTouch)
						return;

					int pointerId = Win32.GET_POINTER_ID(m.WParam);
					Win32.POINTER_INFO tinfo = new Win32.POINTER_INFO();
					// A failed GetPointerInfo goes to CheckLastError before tinfo is used.
					if(!Win32.GetPointerInfo(pointerId, ref tinfo))
						Win32.CheckLastError();
					switch(m.Msg) {
						case Win32.WM_POINTERDOWN:
							// Only the primary pointer takes mouse capture, and only its release
							// gives it up.
							if((tinfo.PointerFlags & Win32.POINTER_FLAGS.PRIMARY) != 0)
								this.Capture = true;
							Point touchPoint = this.PointToClient(tinfo.PtPixelLocation.ToPoint());
							touchPoint.X += Location.X;
							touchPoint.Y += Location.Y;
							// Only two pointers are tracked; a third is ignored. When the second
							// arrives, points[0] is snapped to a vertical or horizontal line.
							// Example: (100,50) and (110,200) give xDist 10 and yDist 150; 30 <
							// 150, so points[0] becomes (110,50).
							if(mTouchPoints.Count < 2) {
								mTouchPoints[pointerId] = touchPoint;
								if(mTouchPoints.Count == 2) {
									var points = new List<Point>(mTouchPoints.Values);
									int xDist = Math.Abs(points[0].X - points[1].X);
									int yDist = Math.Abs(points[0].Y - points[1].Y);
									if(xDist * PIXEL_LIMIT < yDist) {
										points[0] = new Point(points[1].X, points[0].Y);
									}
									if(yDist * PIXEL_LIMIT < xDist) {
										points[0] = new Point(points[0].X, points[1].Y);
									}
									mParentPanel.mRenderer.mAxisRenderer.startTouchZoom(points);
									mLastMultiTouchProcessed = SystemUtil.currentTimeMillis();
								}
							}
							// A single touch is replayed as a left mouse down; once two are down,
							// the selection gets no mouse events.
							if(mTouchPoints.Count == 1) {
								var e = new MouseEventArgs(MouseButtons.Left, 
									clicks: 1, x: touchPoint.X, y: touchPoint.Y, delta: 0);
								handleMouseDown(e);
							}
							break;
						case Win32.WM_POINTERUP:
							if((tinfo.PointerFlags & Win32.POINTER_FLAGS.PRIMARY) != 0)
								this.Capture = false;
							// When the only tracked pointer lifts, it is replayed as a mouse up;
							// endTouchZoom runs whenever fewer than two remain.
							if(mTouchPoints.ContainsKey(pointerId)) {
								if(mTouchPoints.Count == 1) {
									Point releasePoint = this.PointToClient(tinfo.PtPixelLocation.ToPoint());
									releasePoint.X += Location.X;
									releasePoint.Y += Location.Y;
									var e = new MouseEventArgs(MouseButtons.Left, clicks: 1, 
										x: releasePoint.X, y: releasePoint.Y, delta: 0);
									handleMouseUp(e);
								}
								mTouchPoints.Remove(pointerId);
								if(mTouchPoints.Count < 2)
									mParentPanel.mRenderer.mAxisRenderer.endTouchZoom();
							}
							break;
						case Win32.WM_POINTERUPDATE:
							if(mTouchPoints.ContainsKey(pointerId)) {
								Point movePoint = this.PointToClient(tinfo.PtPixelLocation.ToPoint());
								movePoint.X += Location.X;
								movePoint.Y += Location.Y;
								Point prevPoint = mTouchPoints[pointerId];
								// Unchanged positions are ignored, so a stationary finger triggers
								// neither zoom nor mouse move.
								if(!movePoint.Equals(prevPoint)) {
									mTouchPoints[pointerId] = movePoint;

									long now = SystemUtil.currentTimeMillis();
									// Zoom updates are throttled. Example: with the last update at
									// 1000 ms and now 1050, 1100 < 1050 is false and the update is
									// skipped, but the new position is already stored for the next
									// one.
									if(mTouchPoints.Count == 2 && mLastMultiTouchProcessed + TIME_LIMIT < now) {
										var points = new List<Point>(mTouchPoints.Values);
										mParentPanel.mRenderer.mAxisRenderer.updateTouchZoom(points);
										mParentPanel.RedrawAll();
										mLastMultiTouchProcessed = now;
									}
									if(mTouchPoints.Count == 1) {
										var e = new MouseEventArgs(MouseButtons.Left,
											clicks: 1, x: movePoint.X, y: movePoint.Y, delta: 0);
										handleMouseMove(e);
									}
								}
							}
							break;
						// Leaving clears every pointer and ends the zoom without replaying a mouse
						// up.
						case Win32.WM_POINTERLEAVE:
							this.Capture = false;
							mTouchPoints.Clear();
							mParentPanel.mRenderer.mAxisRenderer.endTouchZoom();
							break;
					}
					// Pointer messages are marked handled and returned without calling
					// base.WndProc.
					m.Result = IntPtr.Zero;
					return;
			}
			base.WndProc(ref m);
		}
		#endregion
	}
}
