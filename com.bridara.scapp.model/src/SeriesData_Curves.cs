using System;
using System.Xml.Serialization;
using com.bridara.scsdk;

namespace com.bridara.scapp.model
{
	/// <summary>
	/// A fitted curve: value i is the curve at mXData.get(i); calcByX gives it at any x.
	/// </summary>
	public abstract class CurveAnalyzedData : XLinkedAnalyzedData
	{
		public CurveAnalyzedData()
		{
		}

		public CurveAnalyzedData(AbstractSeriesData xData, int sp, int ep, ScUnitInfo unitInfo, int digit, string title, string unitName, double autoRangeMargin)
			: base(xData, sp, ep, unitInfo, digit, title, unitName, autoRangeMargin)
		{
		}

		public override bool supportCalcByX()
		{
			return true;
		}

		public override double get(int index)
		{
			return calcByX(mXData.get(index));
		}

		// Outside the analysed range the curve is extrapolated; the axes follow the fitted part.
		protected override int rangeStart() { return Math.Max(0, mStartIndex); }
		protected override int rangeEnd() { return Math.Min(getCount() - 1, mEndIndex); }

		protected override void copyArrays()
		{
		}

		// The fits read a zero x (and y) as 1e-10; the curve does the same.
		protected static double nonZero(double v)
		{
			return 0 == v ? 1.0E-10 : v;
		}
	}

	/// <summary>
	/// y = sum of mCoefficients[k] * x^k. Two coefficients are the linear fit, three the quadratic.
	/// </summary>
	public class SeriesData_Polynomial : CurveAnalyzedData
	{
		[XmlArray(ElementName = "Coefficients", Order = 61)]
		public double[] mCoefficients;

		[XmlArray(ElementName = "StandardErrors", Order = 62)]
		public double[] mStandardErrors;

		public SeriesData_Polynomial()
		{
		}

		/// <summary>Linear fit y = a*x + b.</summary>
		public SeriesData_Polynomial(AbstractSeriesData xData, int sp, int ep, ScUnitInfo unitInfo, int digit, string title, string unitName, double a, double b, double autoRangeMargin)
			: base(xData, sp, ep, unitInfo, digit, title, unitName, autoRangeMargin)
		{
			mCoefficients = new double[] { b, a };
			mStandardErrors = new double[4];
		}

		/// <summary>Fit of the given order; coefficients[k] belongs to x^k.</summary>
		public SeriesData_Polynomial(AbstractSeriesData xData, int sp, int ep, ScUnitInfo unitInfo, int digit, string title, string unitName, int order, double[] coefficients, double autoRangeMargin)
			: base(xData, sp, ep, unitInfo, digit, title, unitName, autoRangeMargin)
		{
			mCoefficients = new double[order + 1];
			Array.Copy(coefficients, mCoefficients, order + 1);
			mStandardErrors = new double[4];
		}

		public override ANALYZE_TYPE getAnalyzeType()
		{
			switch (mCoefficients.Length)
			{
				case 2: return ANALYZE_TYPE.LINEAR;
				case 3: return ANALYZE_TYPE.QUADRATIC;
				default: return ANALYZE_TYPE.POLYNOMIAL;
			}
		}

		public override double calcByX(double x)
		{
			double y = 0;
			for (int k = mCoefficients.Length - 1; 0 <= k; k--)
				y = y * x + mCoefficients[k];
			return y;
		}

		protected override void copyArrays()
		{
			mCoefficients = (double[])mCoefficients.Clone();
			mStandardErrors = (double[])mStandardErrors.Clone();
		}
	}

	/// <summary>
	/// Exponential fits, coefficients kept last-first as shown (highest index first):
	/// EXP_AB: y = A*e^(K*x), [K, A]; EXP_ABC: y = A*e^(B*(x - x1)) + C, [C, B, A];
	/// EXP_ABCD: y = A*e^(B*x - D) + C, [C, D, B, A]. Battery charge/discharge use the ABC form.
	/// </summary>
	public class SeriesData_Exponential : CurveAnalyzedData
	{
		[XmlElement(ElementName = "AnalyzeType", Order = 61)]
		public ANALYZE_TYPE mType;

		[XmlArray(ElementName = "Coefficients", Order = 62)]
		public double[] mCoefficients;

		[XmlArray(ElementName = "StandardErrors", Order = 63)]
		public double[] mStandardErrors;

		[XmlElement(ElementName = "X1", Order = 64)]
		public double mX1;

		public SeriesData_Exponential()
		{
		}

		public SeriesData_Exponential(AbstractSeriesData xData, int sp, int ep, ScUnitInfo unitInfo, int digit, string title, string unitName, double a, double k, double autoRangeMargin)
			: base(xData, sp, ep, unitInfo, digit, title, unitName, autoRangeMargin)
		{
			mType = ANALYZE_TYPE.EXP_AB;
			mCoefficients = new double[] { k, a };
			mStandardErrors = new double[3];
		}

		public SeriesData_Exponential(AbstractSeriesData xData, int sp, int ep, ScUnitInfo unitInfo, int digit, string title, string unitName, double a, double b, double c, double x1, double autoRangeMargin)
			: base(xData, sp, ep, unitInfo, digit, title, unitName, autoRangeMargin)
		{
			mType = ANALYZE_TYPE.EXP_ABC;
			mCoefficients = new double[] { c, b, a };
			mStandardErrors = new double[2];
			mX1 = x1;
		}

		public SeriesData_Exponential(AbstractSeriesData xData, int sp, int ep, ScUnitInfo unitInfo, int digit, string title, string unitName, double a, double b, double d, double c, double x1, double autoRangeMargin)
			: base(xData, sp, ep, unitInfo, digit, title, unitName, autoRangeMargin)
		{
			mType = ANALYZE_TYPE.EXP_ABCD;
			mCoefficients = new double[] { c, d, b, a };
			mStandardErrors = new double[2];
			mX1 = x1;
		}

		public void setBatteryCharge()
		{
			mType = ANALYZE_TYPE.BATTERY_EXP_CHARGE;
		}

		public void setBatteryDischarge()
		{
			mType = ANALYZE_TYPE.BATTERY_EXP_DISCHARGE;
		}

		public override ANALYZE_TYPE getAnalyzeType()
		{
			return mType;
		}

		public override double calcByX(double x)
		{
			double[] c = mCoefficients;
			switch (c.Length)
			{
				case 2: return c[1] * Math.Exp(c[0] * x);
				case 3: return c[2] * Math.Exp(c[1] * (x - mX1)) + c[0];
				default: return c[3] * Math.Exp(c[2] * x - c[1]) + c[0];
			}
		}

		protected override void copyArrays()
		{
			mCoefficients = (double[])mCoefficients.Clone();
			mStandardErrors = (double[])mStandardErrors.Clone();
		}
	}

	/// <summary>y = mA + mB * ln(x)</summary>
	public class SeriesData_Logarithmic : CurveAnalyzedData
	{
		[XmlElement(ElementName = "A", Order = 61)]
		public double mA;
		[XmlElement(ElementName = "B", Order = 62)]
		public double mB;
		[XmlElement(ElementName = "RSquare", Order = 63)]
		public double mRSquare;
		[XmlElement(ElementName = "RMSE", Order = 64)]
		public double mRMSE;

		public SeriesData_Logarithmic()
		{
		}

		public SeriesData_Logarithmic(AbstractSeriesData xData, int sp, int ep, ScUnitInfo unitInfo, int digit, string title, string unitName, double a, double b, double autoRangeMargin)
			: base(xData, sp, ep, unitInfo, digit, title, unitName, autoRangeMargin)
		{
			mA = a;
			mB = b;
		}

		public override ANALYZE_TYPE getAnalyzeType()
		{
			return ANALYZE_TYPE.LOG;
		}

		public override double calcByX(double x)
		{
			return mA + mB * Math.Log(nonZero(x));
		}
	}

	/// <summary>y = mA * x^mB</summary>
	public class SeriesData_Power : CurveAnalyzedData
	{
		[XmlElement(ElementName = "A", Order = 61)]
		public double mA;
		[XmlElement(ElementName = "B", Order = 62)]
		public double mB;
		[XmlElement(ElementName = "SE_A", Order = 63)]
		public double mSE_A;
		[XmlElement(ElementName = "SE_B", Order = 64)]
		public double mSE_B;
		[XmlElement(ElementName = "RSquare", Order = 65)]
		public double mRSquare;

		public SeriesData_Power()
		{
		}

		public SeriesData_Power(AbstractSeriesData xData, int sp, int ep, ScUnitInfo unitInfo, int digit, string title, string unitName, double a, double b, double autoRangeMargin)
			: base(xData, sp, ep, unitInfo, digit, title, unitName, autoRangeMargin)
		{
			mA = a;
			mB = b;
		}

		public override ANALYZE_TYPE getAnalyzeType()
		{
			return ANALYZE_TYPE.POWER;
		}

		public override double calcByX(double x)
		{
			return mA * Math.Pow(nonZero(x), mB);
		}
	}

	/// <summary>
	/// Damped oscillation: mCoefficients = [natural frequency, frequency], decay mBeta, angular
	/// frequency mOmega, phase mPhase; y = e^(-mBeta*t) * cos(mOmega*t + mPhase), t from the
	/// first X of the range.
	/// </summary>
	public class SeriesData_Oscillationn : CurveAnalyzedData
	{
		[XmlArray(ElementName = "Coefficients", Order = 61)]
		public double[] mCoefficients;
		[XmlElement(ElementName = "Beta", Order = 62)]
		public double mBeta;
		[XmlElement(ElementName = "Omega", Order = 63)]
		public double mOmega;
		[XmlElement(ElementName = "Phase", Order = 64)]
		public double mPhase;
		[XmlElement(ElementName = "Rmse", Order = 65)]
		public double mRmse;

		public SeriesData_Oscillationn()
		{
		}

		public SeriesData_Oscillationn(AbstractSeriesData xData, int sp, int ep, ScUnitInfo unitInfo, int digit, string title, string unitName, double naturalFrequency, double frequency, double autoRangeMargin, double beta, double omega, double phase)
			: base(xData, sp, ep, unitInfo, digit, title, unitName, autoRangeMargin)
		{
			mCoefficients = new double[] { naturalFrequency, frequency };
			mBeta = beta;
			mOmega = omega;
			mPhase = phase;
		}

		public override ANALYZE_TYPE getAnalyzeType()
		{
			return ANALYZE_TYPE.OSC;
		}

		public override double calcByX(double x)
		{
			double t = x - mXData.get(mStartIndex);
			return Math.Exp(-mBeta * t) * Math.Cos(mOmega * t + mPhase);
		}

		protected override void copyArrays()
		{
			mCoefficients = (double[])mCoefficients.Clone();
		}
	}

	/// <summary>Statistics of the range; drawn as the mean.</summary>
	public class SeriesData_Statistics : XLinkedAnalyzedData
	{
		[XmlElement(ElementName = "Mean", Order = 61)] public double mMean;
		[XmlElement(ElementName = "Min", Order = 62)] public double mMin;
		[XmlElement(ElementName = "Max", Order = 63)] public double mMax;
		[XmlElement(ElementName = "MinIndex", Order = 64)] public int mMinIndex;
		[XmlElement(ElementName = "MaxIndex", Order = 65)] public int mMaxIndex;
		[XmlElement(ElementName = "Delta", Order = 66)] public double mDelta;
		[XmlElement(ElementName = "STD", Order = 67)] public double mSTD;
		[XmlElement(ElementName = "SD", Order = 68)] public double mSD;
		[XmlElement(ElementName = "RMS", Order = 69)] public double mRMS;
		[XmlElement(ElementName = "ModeValue", Order = 70)] public double mModeValue;
		[XmlElement(ElementName = "ModeCount", Order = 71)] public int mModeCount;
		[XmlElement(ElementName = "Dispersion", Order = 72)] public double mDispersion;
		[XmlElement(ElementName = "StandardDeviation", Order = 73)] public double mStandardDeviation;
		[XmlElement(ElementName = "RMSE", Order = 74)] public double mRMSE;
		[XmlElement(ElementName = "Median", Order = 75)] public double mMedian;

		public SeriesData_Statistics()
		{
		}

		public SeriesData_Statistics(AbstractSeriesData xData, int sp, int ep, ScUnitInfo unitInfo, int digit, string title, string unitName, double autoRangeMargin)
			: base(xData, sp, ep, unitInfo, digit, title, unitName, autoRangeMargin)
		{
		}

		public override ANALYZE_TYPE getAnalyzeType()
		{
			return ANALYZE_TYPE.STATISTICS;
		}

		public override double get(int index)
		{
			return mMean;
		}

		protected override void copyArrays()
		{
		}
	}
}
