/*
 * Wraps one series of measured or analyzed data for display, with its color, brush, line and point
 * style, tags, visibility, and links to its axis and X series. It adds and removes references on
 * the underlying data. When the data is shared and has to change, for an X swap or a range
 * deletion, it first clones the data so other holders keep the old copy. Only mDataId is saved;
 * onLoadPostProcess looks the data up in ScProject and rebuilds the brush.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using com.bridara.common;

namespace com.bridara.scapp.model
{
    [XmlRoot]
    public class ChartData
    {
        /// <summary>
        /// Values 0 to 8 are the saved styles and Line is an alias of None. LineAndCircle is set
        /// one past TriangleWithoutLine, so the four line styles run from 9 to 12.
        /// </summary>
        public enum PointType
        {
            None,
            Circle,
            Diamond,
            Rectangle,
            Triangle,
			CircleWithoutLine,
			DiamondWithoutLine,
			RectangleWithoutLine,
			TriangleWithoutLine,
            // names the chart part uses: a line alone, or a line with marks
            [XmlIgnore] Line = None,
            LineAndCircle = TriangleWithoutLine + 1,
            LineAndDiamond,
            LineAndRectangle,
            LineAndTriangle,
        }
        
        /// <summary>
        /// Comes from SystemUtil.uniqueId, and axes and tables find series by this id.
        /// </summary>
        [XmlElement(ElementName = "ID", Order = 2)]
        public int mId;
        [XmlElement(ElementName = "LineThickness", Order = 4)]
        public int mLineThickness;
        [XmlElement(ElementName = "PointType", Order = 1)]
        public PointType mPointType;
        [XmlElement(ElementName = "ShowValueLabel", Order = 6)]
        public bool mShowValueLabel;
        [XmlElement(ElementName = "LabelDigit", Order = 3)]
        public int mLabelDigit;
        /// <summary>
        /// Id of the underlying data, used to look it up again after load or after a swap.
        /// </summary>
        [XmlElement(ElementName = "DataID", Order = 5)]
        public int mDataId;
        [XmlElement(ElementName = "Visible", Order = 8)]
        public bool mVisible;
        [XmlArray(ElementName = "Tags", Order = 9)]
        public List<DataTag> mTags;

        /// <summary>
        /// These internal fields are not public, so the XML serializer does not save them; they are
        /// restored after load.
        /// </summary>
        internal System.Drawing.Color mColor;
        internal AbstractSeriesData mData;
        internal ChartAxis mAxis;
        internal ChartData mXData;      // X인 데이터의 경우 null이 된다.

        /// <summary>
        /// Built in the constructor and in onLoadPostProcess; setColor keeps it matched to mColor.
        /// </summary>
        [XmlIgnore]
        public System.Drawing.SolidBrush mSolidBrush;

        [XmlElement(Order = 7)]
        public String ColorString 
		{
			get { return Helper.colorToString(mColor); }
			set { mColor = Helper.stringToColor(value); }
		}

        public ChartData()
        {
        }

        /// <summary>
        /// Takes a reference on data, so each instance must be balanced by removeRef, as changeData
        /// does.
        /// </summary>
        public ChartData(AbstractSeriesData data, System.Drawing.Color color, ChartData xData)
        {
			mId = SystemUtil.uniqueId();
            mData = data;
			mDataId = data.mId;
            mColor = color;
            mSolidBrush = new System.Drawing.SolidBrush(mColor);
            mLineThickness = 2;
            mPointType = ChartData.PointType.None;
            mShowValueLabel = false;
            mLabelDigit = data.mDigit;
            mVisible = true;
            mTags = new List<DataTag>();
            mXData = xData;
			mData.addRef();
        }

        public bool isUnitEqual(ChartData other)
        {
            return mData.isUnitEqual(other.mData);
        }

        /// <summary>
        /// Integral, accumulated integral and derivative results cannot share an axis, so canAdd
        /// keeps them off one.
        /// </summary>
        public bool canShareAxis()
        {
			if (mData is SeriesData_Integral)
				return false;
			if (mData is SeriesData_Integral_Accumulate)
				return false;
			if (mData is SeriesData_Derivative)
				return false;
			return true;
        }

        /// <summary>
        /// Both merge methods hand the work to the underlying data.
        /// </summary>
        public bool canMerge(ChartData other)
        {
            return this.mData.canMerge(other.mData);
        }

        public void merge(ChartData other)
        {
            this.mData.merge(other.mData);
        }

        /// <summary>
        /// True when there is no linked X series, as with a table's own X series.
        /// </summary>
        public bool isXData()
        {
            return (null == this.mXData);
        }

        public ChartData getXData()
        {
            return mXData;
        }

        public AbstractSeriesData Data
        {
            get
            {
                return this.mData;
            }
        }

        public bool getApproximateValue(double value, ApproximateOption option, out double realValue, out int index, int seriesIndex = 0)
        {
            return this.mData.getApproximateValueIndex(value, option, out realValue, out index, seriesIndex);
        }

        /// <summary>
        /// 해당값이 이 CharData에서 어떤 범위에 속해 있는지를 리턴
        /// </summary>
        /// <param name="value">비교할 값</param>
        /// <returns>0이면 범위 내, 1이면 큰 범위, -1이면 작은 범위</returns>
        public int containValue(double value)
        {
            // Example: for data from 2 to 8, 1 gives -1 and 9 gives 1, while 2 and 8 give 0
            // because both ends count as inside.
            if (value < mData.min())
                return -1;
            if (mData.max() < value)
                return 1;
            return 0;
        }

        /// <summary>
        /// Only analyzed data that supports calcByX can answer. A NaN or infinite result returns
        /// false and leaves realValue unchanged.
        /// </summary>
        public bool calculatableByX(double xValue, ref double realValue)
        {
            if (false == this.mData.isAnalyzed())
                return false;
            var analyzedData = (AbstractAnalyzedData)this.mData;
            if (false == analyzedData.supportCalcByX())
                return false;
            double result = analyzedData.calcByX(xValue);
            if (double.IsNaN(result) || double.IsInfinity(result))
                return false;
            realValue = result;
            return true;
            
        }

		internal void changeData(AbstractSeriesData newData, ScProject project)
        {
			// Shared data only loses this reference, while data held by this series alone is
			// removed from the project container. The new data then gets a reference, and the id
			// and label digit follow it.
			if (false == this.mData.isSingleRefData())
				this.mData.removeRef();
			else
				project.__removeDataFromContainer(this.mData);
			newData.addRef();
            this.mData = newData;
			this.mDataId = newData.mId;
			this.mLabelDigit = newData.mDigit;
        }

        /// <summary>
        /// Unanalyzed series are left as they are. Shared analyzed data is cloned, the reference
        /// moves to the clone, and the clone is registered so the other holders keep their X data.
        /// </summary>
        internal void changeXDataIfAnalyzed(AbstractSeriesData newXData, ScProject project)
        {
            if (false == this.mData.isAnalyzed())
                return;
            if (false == this.mData.isSingleRefData())
            {
                var clonedData = this.mData.makeClone();
                this.mData.removeRef();
                clonedData.addRef();
                this.mData = clonedData;
                this.mDataId = clonedData.mId;
                project.__addDataToContainer(this.mData);
            }
            var analyzedData = (AbstractAnalyzedData)this.mData;
            analyzedData.changeXData(newXData);
        }

		internal void deleteDataRange(int startIdx, int endIdx, double startValue, double endValue, ScProject project, bool isXdata)
		{
			Log.d("deleteData", "deleteDataRange isXdata : " + isXdata);

			if (false == this.mData.isSingleRefData())
			{
				var clonedData = this.mData.makeClone();
				this.mData.removeRef();
				clonedData.addRef();
				this.mData = clonedData;
				this.mDataId = clonedData.mId;
				project.__addDataToContainer(this.mData);
			}

			// Example: with 10 points, start 3 and end 5 gives true, while start 0 gives false.
			bool isMiddleDataDeletion = 0 < startIdx && endIdx < this.mData.getCount();
			Log.d("deleteData", "isMiddleDataDeletion : " + isMiddleDataDeletion);

			bool isStartDataDeletion = 0 == startIdx;

			// Analyzed data, and auto-increment data with a middle cut, are turned into plain
			// SeriesData before the deletion. X data is never converted.
			bool shouldCopyData = this.mData.isAnalyzed();
			if (!shouldCopyData)
			{
				if (this.mData is SeriesDataAutoIncr)
				{
					if (isMiddleDataDeletion)
					{
						shouldCopyData = true;
						Log.d("deleteData", "mData is SeriesDataAutoIncr && isMiddleDataDeletion : true");
					}
				}
			} 

			if (shouldCopyData && !isXdata)
			{
				var convertedSData = SeriesData.convertToSeriesData(this.mData);
                convertedSData.addRef();
				project.__addDataToContainer(convertedSData);
				// The old data leaves the container only when this series was its sole holder.
				if (this.mData.isSingleRefData())
					project.__removeDataFromContainer(this.mData);
				this.mData = convertedSData;
				this.mDataId = convertedSData.mId;
			}

			// Tags before startValue are kept. When the cut begins at index 0, tags after endValue
			// are kept and shifted left. Example: startValue 0 and endValue 10 move a tag at 15 to
			// 5 and drop a tag at 5. Cuts that do not start at 0 drop every tag from startValue
			// on.
			List<DataTag> remainTags = new List<DataTag>();
			
			foreach (var tag in this.mTags) 
			{
				if(tag.mX < startValue)
				{
					remainTags.Add(tag);
					continue;
				}

				if(isStartDataDeletion && endValue < tag.mX ) 
				{
					tag.mX -= (endValue-startValue);
					remainTags.Add(tag);
				}
			}

			this.mTags = remainTags;

			Log.d("deleteData", "mData GetType : " + this.mData.GetType());

			// endIdx is inclusive; start 3 and end 5 delete three points.
			this.mData.deleteRange(startIdx, endIdx - startIdx + 1);
        }

        /// <summary>
        /// The copy shares mData, and the constructor adds a reference for it. It gets a new id,
        /// deep copies of the tags, and a label digit taken from the data.
        /// </summary>
        internal ChartData makeClone()
        {
            ChartData copy = new ChartData(mData, mColor, mXData);
            copy.mLineThickness = mLineThickness;
            copy.mPointType = mPointType;
            copy.mShowValueLabel = mShowValueLabel;
            copy.mVisible = mVisible;
            foreach (DataTag tag in mTags)
                copy.mTags.Add(tag.makeClone());
            return copy;
        }

        public void addTag(DataTag tag)
        {
            mTags.Add(tag);
        }

        /// <summary>
        /// mSolidBrush must already exist, from the constructor or from onLoadPostProcess.
        /// </summary>
        public void setColor(System.Drawing.Color color)
        {
            mColor = color;
            mSolidBrush.Color = color;
        }

		/// <summary>
		/// Looks the data up again without adding a reference, unlike onLoadPostProcess.
		/// </summary>
		internal void validateDataLink(ScProject project)
		{
			mData = project.getSeriesData(mDataId);
		}

        /// <summary>
        /// Takes a reference only when the lookup finds data. The brush is built from the mColor
        /// that ColorString restored.
        /// </summary>
        internal void onLoadPostProcess(ScProject project)
        {
            mData = project.getSeriesData(mDataId);
            if (mData != null)
                mData.addRef();
            mSolidBrush = new System.Drawing.SolidBrush(mColor);
        }
    }
}
