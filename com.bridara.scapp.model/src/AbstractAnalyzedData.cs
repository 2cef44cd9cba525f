/*
 * Base for series produced by analysis over an index range that can be read but not edited through
 * this type: every mutation and tag lookup throws NotSupportedException, and the series reports
 * itself as analyzed and analyzable. Subclasses supply get, getCount and the analyze type. The
 * nested enumerator walks values by calling back into get, either over the full count or over a
 * clamped index window.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System;

using com.bridara.scsdk;

namespace com.bridara.scapp.model
{
	[XmlRoot()]
	public abstract class AbstractAnalyzedData : AbstractSeriesData
	{
		/// <summary>
		/// Start and end of the analyzed range, serialized after the base fields through XmlElement
		/// Order 31 and 32.
		/// </summary>
		[XmlElement(ElementName="StartIndex", Order=31)]
		public int mStartIndex;

		[XmlElement(ElementName="EndIndex", Order=32)]
		public int mEndIndex;

		public abstract ANALYZE_TYPE getAnalyzeType();

		public abstract void changeXData(AbstractSeriesData newXData);

		public AbstractAnalyzedData()
		{}

		public AbstractAnalyzedData(int sp, int ep, ScUnitInfo unitInfo, int digit, string title, string unitName, double autoRangeMargin)
			: base(unitInfo, digit, title, unitName, autoRangeMargin)
		{
			mStartIndex = sp;
			mEndIndex = ep;
		}

		public override bool canAnalyze()
		{
			return true;
		}

		public override DataType getDataType()
		{
			return DataType.X_OR_Y_AXIS;
		}

		/// <summary>
		/// Callers check this before calcByX; the base returns false and calcByX throws, so only a
		/// subclass overriding both can evaluate at an arbitrary x.
		/// </summary>
		public virtual bool supportCalcByX()
		{
			return false;
		}


		public virtual double calcByX(double x)
		{
			throw new NotSupportedException();
		}

		public override string getTag(int index)
		{
			throw new NotSupportedException();
		}

		public override bool isAnalyzed()
		{
			return true;
		}

		public override void deleteRange(int start, int length)
		{
			throw new NotSupportedException();
		}

		public override void push_back(double value)
		{
			throw new NotSupportedException();
		}

		public override void push_back(double value, string tag)
		{
			throw new NotSupportedException();
		}

		public override void batchAdd(double value)
		{
			throw new NotSupportedException();
		}

		public override void merge(AbstractSeriesData other)
		{
			throw new NotSupportedException();
		}

		public override IEnumerator<double> iterator()
		{
			return new Iterator(this);
		}

		public override IEnumerator<double> iterator(int startIndex, int count)
		{
			return new Iterator(this, startIndex, count);
		}

		/// <summary>
		/// Reads each value lazily through the outer object's get, so a value changed after
		/// creation shows up when the walk reaches it.
		/// </summary>
		private class Iterator : IEnumerator<double>
		{
			private readonly AbstractAnalyzedData mOutter;

			private int mCurrentIndex;

			private readonly int mEndIndex;

			private double mCurValue;

			public Iterator(AbstractAnalyzedData dataStream)
			{
				mOutter = dataStream;
				// The end bound is exclusive; with no explicit range the walk covers indices 0 up
				// to getCount.
				mEndIndex = dataStream.getCount();

				Reset();
			}

			public Iterator(AbstractAnalyzedData dataStream, int startIndex, int count)
			{
				mOutter = dataStream;
				mCurrentIndex = startIndex;
				// Clamps the window to getXYMinCount: startIndex 3 with count 10 over 8 points
				// gives an end of 8, so indices 3 to 7 are visited.
				mEndIndex = Math.Min(startIndex + count, dataStream.getXYMinCount());

				mCurValue = 0;
			}

			public double Current
			{
				get { return mCurValue; }
			}

			object System.Collections.IEnumerator.Current
			{
				get { return this.Current; }
			}

			void IDisposable.Dispose()
			{
			}

			public void Reset()
			{
				mCurrentIndex = 0;
				mCurValue = 0;
			}

			private bool hasNext()
			{
				return mCurrentIndex < mEndIndex;
			}

			/// <summary>
			/// Current stays 0 until the first successful MoveNext, and after the end it keeps the
			/// last value read.
			/// </summary>
			public bool MoveNext()
			{
				if (!hasNext())
				{
					return false;
				}

				mCurValue = mOutter.get(mCurrentIndex);
				++mCurrentIndex;

				return true;
			}
		}
	}
}
