using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using com.bridara.common;
using com.bridara.scsdk;

namespace com.bridara.scapp.model {

	/// <summary>
	/// AbstractSeriesData 중에서
	/// 기본적인 성질 두가지가 일정 값만큼 이동하면서 정해지는 구조의 데이터 클래스
	/// 
	/// X = mStartOffset + iterator::getCount() * IncreaseValue;
	/// Y = mStartOffset + iterator::getCount() * IncreaseValue;
	/// 
	/// 항상 mData. 길이만큼 가변적인 자료를 가진다.
	/// mData[0] 이 startOffset 에 해당하고, 정해진 만큼이 증가 또는 감소 한다.
	/// 
	/// DataType.X_AXIS_ONLY 으로만 이뤄진다.
	/// </summary>
	public class SeriesDataAutoIncr : AbstractSeriesData {

		/// <summary>
		/// Values are never stored: element i is mStartOffset + i * mIncr, and mCount says how many
		/// exist. Example: offset 10, incr 0.5, count 4 gives 10, 10.5, 11, 11.5.
		/// </summary>
		[XmlElement(ElementName = "StartOffset", Order = 11)]
		public double mStartOffset;

		[XmlElement(ElementName = "Incr", Order = 12)]
		public double mIncr;

		[XmlElement(ElementName = "Count", Order = 13)]
		public int mCount;



		/// <summary>
		/// Serializer 용 생성자.
		/// </summary>
		public SeriesDataAutoIncr() {
		}


		/// <summary>
		/// 주로 사용되는 생성자.
		/// 
		/// autoRangeMargin = 0;
		/// ArrayListSize = (end-start)/inc + 1
		/// </summary>
		/// <param name="title"></param>
		/// <param name="startOffset">: 첫번째 값</param>
		/// <param name="inc">: 중가치</param>
		/// <param name="max"></param>
		public SeriesDataAutoIncr(ScUnitInfo unitInfo, int digit, string titie, double startOffset, double incr)
			: base(unitInfo, digit, titie, null, 0) {
			this.mCount = 0;
			this.mStartOffset = startOffset;
			this.mIncr = incr;
		}


		/// <summary>
		/// 분석이 가능한 데이터 인가?
		/// </summary>
		/// <returns></returns>
		public override bool canAnalyze() {
			return true;
		}

		/// <summary>
		/// 데이터 자체, 문자, ...
		/// </summary>
		/// <returns></returns>
		public override DataType getDataType() {
			return DataType.X_AXIS_ONLY;
		}


		public override int getXYMinCount() {
			return this.mCount;
		}

		/// <summary>
		/// 개수를 확인한다.
		/// XMin, YMin에 대해 알고싶을 때에도 개수 확인을 한다.
		/// </summary>
		/// <returns></returns>
		public override int getCount() {
			return this.mCount;
		}


		/// <summary>
		/// Data Array 특정 부분 삭제
		/// </summary>
		/// <param name="start">삭제 시작 인덱스 값</param>
		/// <param name="length">삭제 개수 값</param>
		public override void deleteRange(int start, int length) {
			// Any range inside the series only shortens the count, so deleting from the middle or
			// the front actually removes the tail values. Out-of-range or empty ranges do nothing.
			if (start < 0 || length <= 0 || getCount() < start + length) {
				return;
			}
			this.mCount -= length;
		}


		/// <summary>
		/// 값을 구한다.
		/// inherit겠끔 하여 자료구조에 따라 효율적으로 값을 계산하여 리턴.
		/// </summary>
		/// <returns></returns>
		public override double get(int index) {
			if (index < 0 || mCount <= index) {
				throw new System.IndexOutOfRangeException();
			}
			return __calc(index);
		}




		/// <summary>
		/// DataType.X_AXIS_ONLY인 경우에 주로 사용된다.
		/// 값이 아닌 태그(String)을 가져온다!
		/// 번호에 대한 약속이 설정되어 있으니 참조할 것!
		/// non-negative integer 범위를 101개 이상 중복없이 설정한다면..
		/// 101 -> "3sigma over" 와 같이 지정할 수 있다.
		/// 첫번째 값이 100이 되지 않도록 한다!!
		/// 첫번째는 101부터 시작
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public override String getTag(int index) {
			throw new System.NotSupportedException();
		}


		/// <summary>
		/// XMin, YMin 개념에 대해
		/// 값의 최소값을 구한다.
		/// XMax, YMax도 각각의 개념에 대해 구해질 수 있다. (get(int)를 재활용 !)
		/// </summary>
		/// <returns></returns>
		public override double min() {
			if (this.mCount == 0) {
				return 0;
			}
			// With a negative step the last element is smallest, so min and max swap ends. Both
			// return 0 when empty.
			if (this.mIncr < 0) {
				return get(this.mCount - 1);
			} else {
				return get(0);
			}
		}


		/// <summary>
		/// XMin, YMin 개념에 대해
		/// 값의 최대값을 구한다.
		/// XMax, YMax도 각각의 개념에 대해 구해질 수 있다. (get(int)를 재활용 !)
		/// </summary>
		/// <returns></returns>
		public override double max() {
			if (this.mCount == 0) {
				return 0;
			}
			if (this.mIncr < 0) {
				return get(0);
			} else {
				return get(this.mCount - 1);
			}
		}

		/// <summary>
		/// 증가 혹은, 감소만으로만 이루어 졌는지 확인한다.
		/// -inf -> +inf 까지 진행되는 값은 일단 제외
		/// </summary>
		/// <returns></returns>
		public override bool isIncreseOrDecreaseOnly() {
			// Evenly stepped values are monotonic for any nonzero step; a zero step gives repeated
			// values.
			return this.mIncr != 0;
		}


		/// <summary>
		/// 임의의 위치, 첫번째요소, 두번째 요소 형태로 지정하여 푸쉬하는것이 아닌,
		/// 항상 끝부분에만 값을 넣을 수 있다! (C++ 스타일)
		/// 
		/// DataType.X_AXIS_ONLY인 경우, 처리가 안될 수 있다.
		/// </summary>
		/// <param name="value"></param>
		public override void push_back(double value) {
			// The value is ignored; every push just extends the sequence by one step.
			this.mCount++;
		}


		/// <summary>
		/// DataType.X_AXIS_ONLY인 경우에 주로 사용된다.
		/// 
		/// ConvertType 규약을 보고 그대로 읽어서 적용해야 한다!
		/// </summary>
		/// <param name="index"></param>
		/// <param name="tag"></param>
		public override void push_back(double value, String tag) {
			throw new System.NotSupportedException();
		}

		/// <summary>
		/// 다른 데이터값 배열에 특정한 값을 전체에 대해 일괄 더한다.
		/// 원례 개념은 다수의 값이 필요하지만, 이는 이벤트의 진행에 따는 Time TCV 나 Language 등의 변경 사항 발생시 재표시시 주로 사용된다.
		/// 이경우 오프셋에 해당하는 value 하나만이 유효하므로 하나만 변경으로 충분하다.
		/// </summary>
		/// <param name="value"></param>
		public override void batchAdd(double value) {
			// Shifting the offset moves every element by the same amount in constant time.
			this.mStartOffset += value;
		}

		/// <summary>
		/// 일정 간격으로 증가하는 값이므로 순회하지 않고 계산으로 근사값을 구한다.
		/// </summary>
		/// <param name="value"></param>
		/// <param name="option"></param>
		/// <param name="realValue"></param>
		/// <param name="index"></param>
		/// <returns></returns>
		public override bool getApproximateValue(double value, ApproximateOption option, out double realValue, out int index) {
			// Computes the nearest index directly instead of searching. Targets beyond either end
			// clamp to that end, or return false when the option excludes it.
			if (getCount() <= 0) {
				realValue = -1;
				index = -1;
				return false;
			}
			double bound;
			switch (option) {
				case ApproximateOption.GreaterThan:
					bound = min();
					if (value <= bound) {
						realValue = bound;
						index = this.mIncr < 0 ? this.mCount - 1 : 0;
						return true;
					}
					bound = max();
					if (bound < value) {
						realValue = -1;
						index = -1;
						return false;
					}
					break;
				case ApproximateOption.LessThan:
					bound = min();
					if (value < bound) {
						realValue = -1;
						index = -1;
						return false;
					}
					bound = max();
					if (bound <= value) {
						realValue = bound;
						index = this.mIncr < 0 ? 0 : this.mCount - 1;
						return true;
					}
					break;
				case ApproximateOption.Both:
					bound = min();
					if (value <= bound) {
						realValue = bound;
						index = this.mIncr < 0 ? this.mCount - 1 : 0;
						return true;
					}
					bound = max();
					if (bound <= value) {
						realValue = bound;
						index = this.mIncr < 0 ? 0 : this.mCount - 1;
						return true;
					}
					break;
			}
			// GreaterThan takes the step at or above value, LessThan the step at or below it, and
			// otherwise the nearest step is used. Example: offset 0, incr 1, value 2.4 gives
			// index 3 and 3.0 with GreaterThan.
			double pos = (value - this.mStartOffset) / this.mIncr;
			if (option == ApproximateOption.GreaterThan) {
				index = (int) (this.mIncr > 0 ? Math.Ceiling(pos) : Math.Floor(pos));
			} else if (option == ApproximateOption.LessThan) {
				index = (int) (this.mIncr > 0 ? Math.Floor(pos) : Math.Ceiling(pos));
			} else {
				index = (int) Math.Round(pos);
			}
			realValue = get(index);
			return true;
		}

		/// <summary>
		/// 배열을 합친다.
		/// </summary>
		/// <param name="other"></param>
		public override bool canMerge(AbstractSeriesData obj) {
			if(obj == null) {
				return false;
			}
			SeriesDataAutoIncr other = obj as SeriesDataAutoIncr;
			if (other == null) {
				return false;
			}
			// The same series always merges with itself; otherwise both offset and step must match
			// exactly, since merging only widens the count.
			if(other.mId == this.mId) {
				return true;
			}
			return this.mStartOffset==other.mStartOffset
				&& this.mIncr==other.mIncr;
		}

		/// <summary>
		/// 배열을 합친다.
		/// </summary>
		/// <param name="other"></param>
		public override void merge(AbstractSeriesData obj) {
			SeriesDataAutoIncr other = obj as SeriesDataAutoIncr;
			if (other == null) {
				throw new InvalidOperationException("SeriesDataAutoIncr 끼리만 호출해야 한다!");
			}
			if(other.mId == this.mId) {
				return;
			}
			// Matching sequences differ only in length, so the longer one contains the other.
			this.mCount = Math.Max(this.mCount, other.mCount);
		}

		/// <summary>
		/// 모든 값을 iterate 할 수 있는 iterator 를 얻는다.
		/// </summary>
		/// <returns></returns>
		public override IEnumerator<double> iterator() {
			return new Iterator(this);
		}


		/// <summary>
		/// 특정 범위내의 값만 iterate 할 수 있는 iterator 를 얻는다.
		/// </summary>
		/// <returns></returns>
		public override IEnumerator<double> iterator(int startIndex, int count) {
			return new Iterator(this, startIndex, count);
		}


		/// <summary>
		/// 해당 Data를 복사한 인스턴스를 얻는다.
		/// 클래스의 특성상 Deep Copy의 개념이다.
		/// </summary>
		/// <returns></returns>
		public override AbstractSeriesData makeClone() {
			// The constructor assigns a new id, so the clone is a separate series for merge
			// purposes.
			SeriesDataAutoIncr retVal = new SeriesDataAutoIncr(this.mUnitInfo, this.mDigit, this.mTitle, this.mStartOffset, this.mIncr);
			retVal.mStartOffset = this.mStartOffset;
			retVal.mCount = this.mCount;
			return retVal;
		}


		private double __calc(int index) {
			return index*this.mIncr + this.mStartOffset;
		}


		/// <summary>
		/// 소수점 자리수로 ToString() 으로 증감 문제가 발생하고 있으므로...
		/// 전체 비교로 정상적인 동작을 유도할 수 있을 듯...
		/// 그러나 이 경우... . 과 , 의 문제가 다시 발생... 한자리수씩 append 하나씩 비교해볼까...
		/// </summary>
		/// <returns></returns>
		public override string ToString() {
			// Both numbers are formatted to four decimals, so very close steps or offsets give the
			// same text and the same hash code while Equals still tells them apart.
			return "SDAI/"+this.mIncr.ToString("#.####")+"/"+this.mStartOffset.ToString("#.####")+"/"+this.mCount;
		}

		public override int GetHashCode() {
			return ToString().GetHashCode();
		}

		public override bool Equals(object obj) {
			if (obj == null) {
				return false;
			}
			SeriesDataAutoIncr other = obj as SeriesDataAutoIncr;
			if (other == null) {
				return false;
			}
			return (this.mCount == other.mCount)
				&& (this.mStartOffset == other.mStartOffset)
				&& (this.mIncr == other.mIncr);
		}

		public bool Equals(SeriesDataAutoIncr other) {
			if (other == null) {
				return false;
			}
			return (this.mCount == other.mCount)
				&& (this.mStartOffset == other.mStartOffset)
				&& (this.mIncr == other.mIncr);
		}



		/// <summary>
		/// iterator 클래스
		/// </summary>
		private class Iterator : IEnumerator<double> {

			private readonly SeriesDataAutoIncr mParent;
			private int mCurrentIndex;
			private readonly int mEndIndex;
			/// <summary>
			/// 항상 부동소수점 비교에 따른 문제가 발생! 주의!!
			/// </summary>
			private double mCurValue;


			public Iterator(SeriesDataAutoIncr dataStream) {
				this.mParent = dataStream;
				this.mEndIndex = dataStream.getCount();
				Reset();
			}

			public Iterator(SeriesDataAutoIncr dataStream, int startIndex, int count) {
				this.mParent = dataStream;
				this.mCurrentIndex = startIndex;
				// Starting index is kept but Reset goes back to 0, so after Reset a ranged
				// iterator starts at the beginning and still stops at mEndIndex.
				this.mEndIndex = Math.Min(startIndex + count, dataStream.getCount());
				this.mCurValue = 0;
			}



			public double Current {
				get { return mCurValue; }
			}

			Object System.Collections.IEnumerator.Current {
				get { return Current; }
			}

			void IDisposable.Dispose() {
			}

			public void Reset() {
				mCurrentIndex = 0;
				mCurValue = 0;
			}

			private bool hasNext() {
				return mCurrentIndex < mEndIndex;
			}

			public bool MoveNext() {
				if (!hasNext()) {
					return false;
				}
				// Each value is computed from the index, so rounding errors do not build up along
				// the series.
				mCurValue = mParent.__calc(mCurrentIndex);
				mCurrentIndex++;
				return true;
			}

		}

	}

}
