using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using com.bridara.common;
using com.bridara.scsdk;

namespace com.bridara.scapp.model
{
	/// <summary>
	/// A converted series (X or Y data conversion): the values Analyzer pushes, one for each point.
	/// </summary>
	public class AnalyzedSeriesData : AbstractAnalyzedData
	{
		[XmlElement(ElementName = "AnalyzeType", Order = 41)]
		public ANALYZE_TYPE mType;

		[XmlElement(ElementName = "IsUerInputData", Order = 42)]
		public bool mIsUerInputData;

		[XmlIgnore]
		private DoubleBlockedArrayList mDatas = new DoubleBlockedArrayList();

		[XmlElement(ElementName = "Values", Order = 43)]
		public string Values
		{
			get { return XLinkedAnalyzedData.encode(mDatas.toArray()); }
			set { mDatas.clear(); mDatas.push_back(XLinkedAnalyzedData.decode(value)); }
		}

		public AnalyzedSeriesData()
		{
		}

		public AnalyzedSeriesData(int sp, int ep, ScUnitInfo unitInfo, int digit, string title, string unitName, bool isUserInputData, double autoRangeMargin, ANALYZE_TYPE type)
			: base(sp, ep, unitInfo, digit, title, unitName, autoRangeMargin)
		{
			mIsUerInputData = isUserInputData;
			mType = type;
		}

		public override ANALYZE_TYPE getAnalyzeType()
		{
			return mType;
		}

		// The values stand on their own; a new X changes nothing here.
		public override void changeXData(AbstractSeriesData newXData)
		{
		}

		public override void push_back(double value)
		{
			mDatas.push_back(value);
		}

		// A converted X series loses the points a range delete removes, like the Y series beside it.
		public override void deleteRange(int start, int length)
		{
			mDatas.deleteRange(start, length);
		}

		public override int getCount()
		{
			return mDatas.size();
		}

		public override int getXYMinCount()
		{
			return mDatas.size();
		}

		public override double get(int index)
		{
			return mDatas.get(index);
		}

		public override double min()
		{
			double ret = 0 < getCount() ? double.MaxValue : 0;
			for (int i = 0; i < getCount(); i++)
				ret = Math.Min(ret, get(i));
			return ret;
		}

		public override double max()
		{
			double ret = 0 < getCount() ? double.MinValue : 0;
			for (int i = 0; i < getCount(); i++)
				ret = Math.Max(ret, get(i));
			return ret;
		}

		public override bool isIncreseOrDecreaseOnly()
		{
			bool incr = true, decr = true;
			for (int i = 1; i < getCount(); i++)
			{
				if (get(i) < get(i - 1)) incr = false;
				if (get(i - 1) < get(i)) decr = false;
			}
			return incr || decr;
		}

		public override bool canMerge(AbstractSeriesData other)
		{
			return other != null && other.mId == mId;
		}

		public override void merge(AbstractSeriesData other)
		{
			if (other == null || other.mId != mId)
				throw new NotSupportedException();
		}

		public override AbstractSeriesData makeClone()
		{
			AnalyzedSeriesData copy = new AnalyzedSeriesData(mStartIndex, mEndIndex, mUnitInfo, mDigit, mTitle, mCustomUnitText, mIsUerInputData, mAutoRangeMargin, mType);
			mDatas.arrayCopy(copy.mDatas);
			return copy;
		}
	}
}
