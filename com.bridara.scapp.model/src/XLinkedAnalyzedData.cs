using System;
using System.Xml.Serialization;
using com.bridara.common;
using com.bridara.scsdk;

namespace com.bridara.scapp.model
{
	/// <summary>
	/// An analysis result that has one value for each point of the X series it was made on
	/// (value i belongs to mXData.get(i)). The X series is saved by its id and looked up again
	/// after loading.
	/// </summary>
	public abstract class XLinkedAnalyzedData : AbstractAnalyzedData
	{
		[XmlIgnore]
		public AbstractSeriesData mXData;

		[XmlIgnore]
		private int mXDataId;

		[XmlElement(ElementName = "XDataID", Order = 41)]
		public int XDataID
		{
			get { return mXData != null ? mXData.mId : mXDataId; }
			set { mXDataId = value; }
		}

		public XLinkedAnalyzedData()
		{
		}

		public XLinkedAnalyzedData(AbstractSeriesData xData, int sp, int ep, ScUnitInfo unitInfo, int digit, string title, string unitName, double autoRangeMargin)
			: base(sp, ep, unitInfo, digit, title, unitName, autoRangeMargin)
		{
			mXData = xData;
		}

		public override int getCount()
		{
			return mXData != null ? mXData.getCount() : 0;
		}

		public override int getXYMinCount()
		{
			return getCount();
		}

		/// <summary>The points min and max look at: all of them here.</summary>
		protected virtual int rangeStart() { return 0; }
		protected virtual int rangeEnd() { return getCount() - 1; }

		public override double min()
		{
			double ret = double.PositiveInfinity;
			for (int i = rangeStart(); i <= rangeEnd(); i++)
				ret = Math.Min(ret, get(i));
			return double.IsInfinity(ret) ? 0 : ret;
		}

		public override double max()
		{
			double ret = double.NegativeInfinity;
			for (int i = rangeStart(); i <= rangeEnd(); i++)
				ret = Math.Max(ret, get(i));
			return double.IsInfinity(ret) ? 0 : ret;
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

		public override void changeXData(AbstractSeriesData newXData)
		{
			mXData = newXData;
		}

		/// <summary>A copy with its own id and no references; subclasses copy their arrays.</summary>
		public override AbstractSeriesData makeClone()
		{
			XLinkedAnalyzedData copy = (XLinkedAnalyzedData)MemberwiseClone();
			copy.mId = SystemUtil.uniqueId();
			copy.setRefCount(0);
			copy.copyArrays();
			return copy;
		}

		protected abstract void copyArrays();

		internal override void onLoadPostProcess(ScProject project)
		{
			base.onLoadPostProcess(project);
			mXData = project.getSeriesData(mXDataId);
		}

		// The values a list-based result was handed, saved exactly (Base64 of doubles).
		internal static string encode(double[] values)
		{
			byte[] bytes = new byte[values.Length * 8];
			Buffer.BlockCopy(values, 0, bytes, 0, bytes.Length);
			return Convert.ToBase64String(bytes);
		}

		internal static double[] decode(string text)
		{
			byte[] bytes = Convert.FromBase64String(text ?? "");
			double[] values = new double[bytes.Length / 8];
			Buffer.BlockCopy(bytes, 0, values, 0, values.Length * 8);
			return values;
		}
	}

	/// <summary>
	/// Integral, derivative and energy results: Analyzer hands the values; value k belongs to X
	/// index mValueOffset + k. Before and after them the first and last value hold.
	/// </summary>
	public abstract class ListAnalyzedData : XLinkedAnalyzedData
	{
		[XmlIgnore]
		public double[] mValues = new double[0];

		[XmlElement(ElementName = "Values", Order = 51)]
		public string Values
		{
			get { return encode(mValues); }
			set { mValues = decode(value); }
		}

		public ListAnalyzedData()
		{
		}

		public ListAnalyzedData(AbstractSeriesData xData, int sp, int ep, ScUnitInfo unitInfo, int digit, string title, string unitName, DoubleBlockedArrayList values, double autoRangeMargin)
			: base(xData, sp, ep, unitInfo, digit, title, unitName, autoRangeMargin)
		{
			mValues = values.toArray();
		}

		/// <summary>X index of the first value: the range start, or 0 for whole-series results.</summary>
		protected virtual int valueOffset()
		{
			return mStartIndex;
		}

		public override double get(int index)
		{
			if (mValues.Length == 0)
				return 0;
			int k = Math.Max(0, Math.Min(mValues.Length - 1, index - valueOffset()));
			return mValues[k];
		}

		protected override void copyArrays()
		{
			mValues = (double[])mValues.Clone();
		}
	}

	public class SeriesData_Integral : ListAnalyzedData
	{
		public SeriesData_Integral()
		{
		}

		public SeriesData_Integral(AbstractSeriesData xData, int sp, int ep, ScUnitInfo unitInfo, int digit, string title, string unitName, DoubleBlockedArrayList values, double autoRangeMargin)
			: base(xData, sp, ep, unitInfo, digit, title, unitName, values, autoRangeMargin)
		{
		}

		public override ANALYZE_TYPE getAnalyzeType()
		{
			return ANALYZE_TYPE.INTEGRAL_N1;
		}
	}

	public class SeriesData_Integral_Accumulate : ListAnalyzedData
	{
		public SeriesData_Integral_Accumulate()
		{
		}

		public SeriesData_Integral_Accumulate(AbstractSeriesData xData, int sp, int ep, ScUnitInfo unitInfo, int digit, string title, string unitName, DoubleBlockedArrayList values, double autoRangeMargin)
			: base(xData, sp, ep, unitInfo, digit, title, unitName, values, autoRangeMargin)
		{
		}

		public override ANALYZE_TYPE getAnalyzeType()
		{
			return ANALYZE_TYPE.INTEGRAL_N2;
		}
	}

	/// <summary>Backward differences over the whole series (value i at X index i).</summary>
	public class SeriesData_Derivative : ListAnalyzedData
	{
		public SeriesData_Derivative()
		{
		}

		public SeriesData_Derivative(AbstractSeriesData xData, int sp, int ep, ScUnitInfo unitInfo, int digit, string title, string unitName, DoubleBlockedArrayList values, double autoRangeMargin)
			: base(xData, sp, ep, unitInfo, digit, title, unitName, values, autoRangeMargin)
		{
		}

		protected override int valueOffset()
		{
			return 0;
		}

		public override ANALYZE_TYPE getAnalyzeType()
		{
			return ANALYZE_TYPE.DERIVATEVE_N1;
		}
	}

	/// <summary>Potential, kinetic or mechanical energy over the whole series.</summary>
	public class SeriesData_LawOfEnergy : ListAnalyzedData
	{
		[XmlElement(ElementName = "AnalyzeType", Order = 52)]
		public ANALYZE_TYPE mType;

		public SeriesData_LawOfEnergy()
		{
		}

		public SeriesData_LawOfEnergy(AbstractSeriesData xData, int sp, int ep, ScUnitInfo unitInfo, int digit, string title, string unitName, ANALYZE_TYPE type, DoubleBlockedArrayList values, double autoRangeMargin)
			: base(xData, sp, ep, unitInfo, digit, title, unitName, values, autoRangeMargin)
		{
			mType = type;
		}

		protected override int valueOffset()
		{
			return 0;
		}

		public override ANALYZE_TYPE getAnalyzeType()
		{
			return mType;
		}
	}
}
