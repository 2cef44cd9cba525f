/*
 * Keeps a series of doubles stored with a shared offset removed, so batchAdd can shift every point
 * by changing one number. Values enter only through the two insert overloads, since push_back
 * throws. The value-based insert keeps the list ascending, while the index-based insert places at
 * a position the caller gives. Each insert subtracts the current offset, updates the cached min,
 * max and two arrival-order flags, then places the value. deleteRange, makeClone and
 * onLoadPostProcess rebuild those caches from the list, and get, min, max and the nested
 * enumerator add the offset back on the way out.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System;

using com.bridara.scsdk;

namespace com.bridara.scapp.model
{
	public class SeriesDataInsertion : AbstractSeriesData
	{
		[XmlElement(ElementName="StartOffset", Order=21)]
		public double mStartOffset;

		/// <summary>
		/// Stored values have mStartOffset removed; get and the enumerator add it back.
		/// </summary>
		[XmlArray(Order=22, ElementName="Data")]
		public List<double> mDatas;

		/// <summary>
		/// mMin and mMax are in stored, offset-free units and start at the infinities so that the
		/// first insert sets both.
		/// </summary>
		[XmlIgnore]
		public double mMin;

		[XmlIgnore]
		public double mMax;

		/// <summary>
		/// The increase flag stays true only while each new value is at or above the running max,
		/// and the decrease flag only while each is at or below the running min.
		/// </summary>
		[XmlIgnore]
		private bool mIsIncrOnly;

		[XmlIgnore]
		private bool mIsDecrOnly;

		public SeriesDataInsertion()
		{
			mMin = double.PositiveInfinity;
			mMax = double.NegativeInfinity;
			mIsIncrOnly = true;
			mIsDecrOnly = true;
		}

		public SeriesDataInsertion(ScUnitInfo unitInfo, int digit, string title): base(unitInfo, digit, title, null, 0)
		{
			mDatas = new List<double>();
			mStartOffset = 0;
			mMin = double.PositiveInfinity;
			mMax = double.NegativeInfinity;
			mIsIncrOnly = true;
			mIsDecrOnly = true;
		}

		public override bool canAnalyze()
		{
			return true;
		}

		public override DataType getDataType()
		{
			return DataType.X_OR_Y_AXIS;
		}

		public override int getXYMinCount()
		{
			return mDatas.Count;
		}

		public override int getCount()
		{
			return mDatas.Count;
		}

		/// <summary>
		/// Bad requests are ignored rather than letting RemoveRange throw: with 5 items, start 3
		/// and length 3 reach 6 &gt; 5, so nothing is removed.
		/// </summary>
		public override void deleteRange(int start, int length)
		{
			if (start < 0 || length <= 0)
				return;

			if (getCount() < start + length)
				return;

			mDatas.RemoveRange(start, length);
			calculateMinMax();
		}

		public override double get(int index)
		{
			return mDatas[index] + mStartOffset;
		}

		public override string getTag(int index)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// An empty series reports 0 instead of the infinities held in mMin and mMax.
		/// </summary>
		public override double min()
		{
			if (0 < mDatas.Count)
				return mMin + mStartOffset;
			else
				return 0;
		}

		public override double max()
		{
			if (0 < mDatas.Count)
				return mMax + mStartOffset;
			else
				return 0;
		}

		public override bool isIncreseOrDecreaseOnly()
		{
			return mIsIncrOnly || mIsDecrOnly;
		}

		public override void push_back(double value)
		{
			throw new NotSupportedException();
		}

		public override void push_back(double value, string tag)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Returns true when a new element is added and false when an equal stored value is
		/// overwritten; insertedIndex is the position either way. Example: offset 10 and list [1,
		/// 4]; insert(13) stores 3 at index 1, giving [1, 3, 4].
		/// </summary>
		public bool insert(double value, out int insertedIndex)
		{
			//insert value 로 들어오는 값은 mStartOffset 적용 이전의 오리지널(?) 값임.
			//따라서 여기서 먼저 빼주고 nromal(원본) 값으로 만들어준다.
			value -= mStartOffset;

			// 검색용 min/max 따로 가지고 있음.
			if (value < mMax)
				mIsIncrOnly = false;

			if (mMin < value)
				mIsDecrOnly = false;

			mMin = Math.Min(mMin, value);
			mMax = Math.Max(mMax, value);

			int idx = findInsertPos(value);
			if (idx == mDatas.Count) // 맨마지막에 추가
			{
				mDatas.Add(value);
				insertedIndex = idx;
				return true;
			}

			double target = mDatas[idx];
			if (target != value) // NaN 으로 인해 다음 idx에 중복된게 있으면 추가하지 않는게 문제가 됨. 그래서 같은 value일때만 추가 처리하지 않는다.
			{
				mDatas.Insert(idx, value);
				insertedIndex = idx;
				return true;
			}
			else
			{
				mDatas[idx] = value;
				insertedIndex = idx;
				return false;
			}
		}

		/// <summary>
		/// A linear scan returns the first index whose stored value is at or above the new one,
		/// which keeps an ascending list ascending; the cost grows with the list length.
		/// </summary>
		private int findInsertPos(double value)
		{
			#region Naive Search
			int idx = 0;
			foreach (double v in mDatas)
			{
				if (value <= v) // 같을 경우 overwrite 하기 때문에 <= 으로 체크
					return idx;
				++idx;
			}
			#endregion
			return mDatas.Count; // if not found anything! then this is add position
		}

		/// <summary>
		/// Follows the caller's index: an index equal to Count appends, otherwise overWrite chooses
		/// between replacing and shifting in, with no ordering check.
		/// </summary>
		public void insert(int index, double value, bool overWrite)
		{
			// 검색용 min/max 따로 가지고 있음.
			value -= mStartOffset;

			if (value < mMax)
				mIsIncrOnly = false;

			if (mMin < value)
				mIsDecrOnly = false;

			mMin = Math.Min(mMin, value);
			mMax = Math.Max(mMax, value);

			if (index == mDatas.Count)
			{
				mDatas.Add(value);
				return;
			}

			if (overWrite)
			{
				mDatas[index] = value;
			}
			else
			{
				mDatas.Insert(index, value);
			}
		}


		/// <summary>
		/// Shifts every reported value, min and max without touching stored entries; mMin and mMax
		/// stay valid because they are offset-free.
		/// </summary>
		public override void batchAdd(double value)
		{
			mStartOffset += value;
		}

		public override bool canMerge(AbstractSeriesData obj)
		{
			if (obj == null)
				return false;

			SeriesDataInsertion rhs = obj as SeriesDataInsertion;
			if (rhs == null)
				return false;

			// same id 이면 가능
			if (rhs.mId == mId)
				return true;

			return false;
		}

		/// <summary>
		/// A matching mId counts as already merged and changes nothing; any other
		/// SeriesDataInsertion throws, so callers check canMerge first.
		/// </summary>
		public override void merge(AbstractSeriesData obj)
		{
			SeriesDataInsertion rhs = obj as SeriesDataInsertion;
			if (rhs == null)
				throw new InvalidOperationException("SeriesDataInsertion 끼리만 호출해야 한다!");

			if (rhs.mId == mId)
				return;

			throw new NotSupportedException("canMerge 에서 확인했으면, merge 할 수 없는 데이터로 이 함수가 호출되지는 않았을 텐데!");
		}

		/// <summary>
		/// Replays stored values in list order, so after a rebuild the two flags reflect list order
		/// rather than the original arrival order.
		/// </summary>
		private void calculateMinMax()
		{
			mMin = double.PositiveInfinity;
			mMax = double.NegativeInfinity;
			mIsIncrOnly = true;
			mIsDecrOnly = true;

			double val;
			foreach (double item in mDatas)
			{
				val = item;
				if (val < mMax)
					mIsIncrOnly = false;

				if (mMin < val)
					mIsDecrOnly = false;

				mMin = Math.Min(mMin, val);
				mMax = Math.Max(mMax, val);
			}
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
		/// Takes mStartOffset once at creation, so a later batchAdd does not change the values of
		/// an enumerator already in use, while it still reads the live list.
		/// </summary>
		private class Iterator : IEnumerator<double>
		{
			private readonly int mCount;

			private readonly int mStartIdx;

			private readonly double mStartOffset;

			private readonly List<double> mData;

			private int mCurIdx;

			public Iterator(SeriesDataInsertion dataStream)
			{
				mStartIdx = 0;
				mCount = dataStream.mDatas.Count;
				mStartOffset = dataStream.mStartOffset;
				mData = dataStream.mDatas;

				Reset();
			}
			public Iterator(SeriesDataInsertion dataStream, int startIndex, int count)
			{
				mStartIdx = startIndex;
				// mCount is an exclusive end index, not a length: 4 items with startIndex 2 and
				// count 5 give min(4, 7) = 4, so indices 2 and 3 are visited.
				mCount = Math.Min(dataStream.mDatas.Count, startIndex + count);
				mStartOffset = dataStream.mStartOffset;
				mData = dataStream.mDatas;

				Reset();
			}

			public double Current
			{
				get { return mData[mCurIdx] + mStartOffset; }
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
				// Starts one before the first index because MoveNext increments before it tests.
				mCurIdx = mStartIdx - 1;
			}

			public bool MoveNext()
			{
				++mCurIdx;
				return (mCount > mCurIdx);
			}
		}

		public override AbstractSeriesData makeClone()
		{
			// The constructor allocates a fresh list, so the clone copies values instead of
			// sharing storage.
			SeriesDataInsertion clone = new SeriesDataInsertion(mUnitInfo, mDigit, mTitle);

			clone.mStartOffset = mStartOffset;
			clone.mDatas.AddRange(mDatas);
			clone.calculateMinMax(); //혹시 모를 에러~

			return clone;
		}

		internal override void onLoadPostProcess(ScProject project)
		{
			base.onLoadPostProcess(project);
			// mMin, mMax and the flags are XmlIgnore, so after an XML load they would keep the
			// parameterless constructor's defaults until this rebuild.
			this.calculateMinMax();
		}

		public override int GetHashCode()
		{
			// The offset is scaled by 1e6 and truncated, so 0.5 contributes 500000.
			return mDatas.GetHashCode() * 17 + (int)(mStartOffset * 1000000);
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
				return false;

			SeriesDataInsertion other = obj as SeriesDataInsertion;
			if (other == null)
				return false;

			if (this.mStartOffset != other.mStartOffset)
				return false;

			return mDatas.Equals(other.mDatas);
		}

		public bool Equals(SeriesDataInsertion other)
		{
			if (other == null)
				return false;

			if (this.mStartOffset != other.mStartOffset)
				return false;

			return mDatas.Equals(other.mDatas);
		}
	}
}
