using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using com.bridara.common;
using com.bridara.scsdk;

namespace com.bridara.scapp.model {
	/// <summary>
	/// AbstractSeriesData 중에서
	/// 정수 기반, 값의 증가를 통해서 텍스트를 표시하는 구조의 정적 데이터 클래스
	/// 
	/// X = iterator::getCount()
	/// Y = mData[iterator::getCount()
	/// 
	/// 
	/// 항상 mData.Lenth 만큼 가변적인 자료를 가지며, 값의 증가는 1을 기준으로 이루어져 
	/// 
	/// X = iterator::getCount()
	/// Y = mData[iterator::getCount()
	/// 
	/// iterator::getCount() 의 비율로 증감을 한다.
	/// DataType.X_AXIS_ONLY으로만 이루어지게 한다!
	/// </summary>
	public class SeriesDataText : AbstractSeriesData {


		/// <summary>
		/// Only the tag strings are stored; the numeric value of element i is always i + 1.
		/// </summary>
		[XmlArray(ElementName = "Data", Order = 21)]
		public List<String> mDatas;



		public SeriesDataText() {
		}



		public SeriesDataText(ScUnitInfo unitInfo, string titie)
			: base(unitInfo, 0, titie, null,
			0) {
			this.mDatas = new List<String>();
		}


		/// <summary>
		/// 분석이 가능한 데이터 인가?
		/// </summary>
		/// <returns></returns>
		public override bool canAnalyze() {
			return false;
		}


		/// <summary>
		/// 데이터 자체, 문자, ...
		/// </summary>
		/// <returns></returns>
		public override DataType getDataType() {
			return DataType.X_AXIS_ONLY;
		}


		public override int getXYMinCount() {
			return mDatas.Count;
		}


		/// <summary>
		/// 개수를 확인한다.
		/// XMin, YMin에 대해 알고싶을 때에도 개수 확인을 한다.
		/// </summary>
		/// <returns></returns>
		public override int getCount() {
			return mDatas.Count;
		}


		/// <summary>
		/// Data Array 특정 부분 삭제
		/// </summary>
		/// <param name="start">삭제 시작 인덱스 값</param>
		/// <param name="length">삭제 개수 값</param>
		public override void deleteRange(int start, int length) {
			if (start < 0 || length <= 0 || getCount() < start + length) {
				return;
			}
			mDatas.RemoveRange(start, length);
		}


		/// <summary>
		/// 값을 구한다.
		/// 수치형 정보가 아닌 객체표시를 위한 객체이므로, Tag Data에 따른 Index 값이 리턴된다.
		/// </summary>
		/// <returns></returns>
		public override double get(int index) {
			// One-based position, independent of the tag text. Example: index 0 returns 1.
			return index + 1;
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
			return mDatas[index];
		}


		/// <summary>
		/// XMin, YMin 개념에 대해
		/// 값의 최소값을 구한다.
		/// 텍스트 객체표시이므로 인덱스 값을 사용함.
		/// XMax, YMax도 각각의 개념에 대해 구해질 수 있다. (get(int)를 재활용 !)
		/// </summary>
		/// <returns></returns>
		public override double min() {
			if (this.getCount() == 0) {
				return 0;
			}
			return get(0);
		}


		public override double max() {
			if (this.getCount() == 0) {
				return 0;
			}
			return get(this.getCount() - 1);
		}

		/// <summary>
		/// 증가 혹은, 감소만으로만 이루어 졌는지 확인한다.
		/// </summary>
		/// <returns></returns>
		public override bool isIncreseOrDecreaseOnly() {
			return false;
		}


		/// <summary>
		/// 임의의 위치, 첫번째요소, 두번째 요소 형태로 지정하여 푸쉬하는것이 아닌,
		/// 항상 끝부분에만 값을 넣을 수 있다! (C++ 스타일)
		/// 
		/// DataType.X_AXIS_ONLY인 경우, 처리가 안될 수 있다.
		/// 
		/// 값과 같이 주어진 tag를 얻기위한 push_back(double value, String tag) 사용해야한다.
		/// </summary>
		/// <param name="value"></param>
		public override void push_back(double value) {
			throw new System.NotSupportedException();
		}


		/// <summary>
		/// DataType.X_AXIS_ONLY인 경우에 주로 사용된다.
		/// 
		/// ConvertType 규약을 보고 그대로 읽어서 적용해야 한다!
		/// </summary>
		/// <param name="index"></param>
		/// <param name="tag"></param>
		public override void push_back(double value, String tag) {
			mDatas.Add(tag);
		}

		public override bool getApproximateValue(double value, ApproximateOption option, out double realValue, out int index) {
			if (getCount() <= 0) {
				realValue = -1;
				index = -1;
				return false;
			}
			switch (option) {
				case ApproximateOption.GreaterThan:
					// Inputs are treated as element positions, not tag values; results below zero
					// clamp to 0 and above the count clamp to the last index.
					if (value <= 0) {
						realValue = 0;
						index = 0;
						return true;
					} else if (getCount() - 1 < value) {
						realValue = -1;
						index = -1;
						return false;
					}
					break;
				case ApproximateOption.LessThan:
					if (value < 0) {
						realValue = -1;
						index = -1;
						return false;
					} else if (this.getCount() - 1 <= value) {
						realValue = index = this.getCount() - 1;
						return true;
					}
					break;
				case ApproximateOption.Both:
					if (value <= 0) {
						realValue = 0;
						index = 0;
						return true;
					} else if (this.getCount() - 1 <= value) {
						realValue = index = this.getCount() - 1;
						return true;
					}
					break;
			}
			// Both outputs get the rounded target itself. Example: value 2.6 gives index 3 and
			// realValue 3.
			realValue = index = (int) Math.Round(value);
			return true;
		}


		/// <summary>
		/// 다른 데이터값 배열에 특정한 값을 전체에 대해 일괄 더한다.
		/// 원례 개념은 다수의 값이 필요하지만, 이는 Event와 같은 앱 자체에서 구성하는 데이터에 의미가 있지, 외부 정보에 의한 수치는 의미가 없다!
		/// </summary>
		/// <param name="value"></param>
		public override void batchAdd(double value) {
			throw new System.NotSupportedException();
		}

		public override bool canMerge(AbstractSeriesData obj) {
			if(obj == null) {
				return false;
			}
			SeriesDataText other = obj as SeriesDataText;
			if (other == null) {
				return false;
			}
			// Any two text series pass this check, yet merge throws for different series, so
			// callers should use append for them.
			return true;
		}

		/// <summary>
		/// 배열을 합친다.
		/// </summary>
		/// <param name="other"></param>
		public override void merge(AbstractSeriesData obj) {
			SeriesDataText other = obj as SeriesDataText;
			if (other == null) {
				throw new InvalidOperationException("SeriesDataText 끼리만 호출해야 한다!");
			}
			if(other.mId==this.mId) {
				return;
			}
			throw new NotSupportedException("canMerge 에서 확인했으면, merge 할 수 없는 데이터로 이 함수가 호출되지는 않았을 텐데!");
		}

		/// <summary>
		/// 배열을 부후해준다.
		/// </summary>
		/// <param name="other"></param>
		public override void append(AbstractSeriesData other) {
			// other must be a SeriesDataText or the cast throws; its tags go after this series'
			// tags.
			this.mDatas.AddRange(((SeriesDataText) other).mDatas);
		}


		/// <summary>
		/// 태그가 있는 데이터인가?
		/// </summary>
		/// <returns></returns>
		public override bool hasTag() {
			return true;
		}


		/// <summary>
		/// 모든 값을 iterate 할 수 있는 iterator 를 얻는다.
		/// </summary>
		/// <returns></returns>
		public override IEnumerator<double> iterator() {
			return new TextIterator(this);
		}


		/// <summary>
		/// 특정 범위내의 값만 iterate 할 수 있는 iterator 를 얻는다.
		/// </summary>
		/// <returns></returns>
		public override IEnumerator<double> iterator(int startIndex, int count) {
			return new TextIterator(this, startIndex, count);
		}


		/// <summary>
		/// 해당 Data를 복사한 인스턴스를 얻는다.
		/// 클래스의 특성상 Deep Copy의 개념이다.
		/// </summary>
		/// <returns></returns>
		public override AbstractSeriesData makeClone() {
			SeriesDataText retVal = new SeriesDataText(this.mUnitInfo, this.mTitle);
			foreach (String tag in this.mDatas) {
				retVal.mDatas.Add(tag);
			}
			return retVal;
		}



		/// <summary>
		/// 소수점 자리수로 ToString() 으로 증감 문제가 발생하고 있으므로...
		/// 전체 비교로 정상적인 동작을 유도할 수 있을 듯...
		/// 그러나 이 경우... . 과 , 의 문제가 다시 발생... 한자리수씩 append 하나씩 비교해볼까...
		/// </summary>
		/// <returns></returns>
		public override string ToString() {
			return "SDTXT/"+this.getCount();
		}

		public override int GetHashCode() {
			// Tag hashes are summed, so the same tags in another order give the same hash; Equals
			// still compares order.
			int hashCode = this.ToString().GetHashCode();
			foreach (String str in mDatas) {
				hashCode += str.GetHashCode();
			}
			return hashCode;
		}

		public override bool Equals(object obj) {
			if (obj == null) {
				return false;
			}
			SeriesDataText other = obj as SeriesDataText;
			if (other == null) {
				return false;
			}
			if(this.getCount()!=other.getCount()) {
				return false;
			}
			for(int i=0;i<this.getCount();i++) {
				if(!this.getTag(i).Equals(other.getTag(i))) {
					return false;
				}
			}
			return true;
		}
		

		/// <summary>
		/// SeriesDataAutoIncr.getTag always throws, so this returns normally only when the other is
		/// null or the counts differ, or both are empty.
		/// </summary>
		public bool Equals(SeriesDataAutoIncr other) {
			if (other == null) {
				return false;
			}
			if (this.getCount() != other.getCount()) {
				return false;
			}
			for (int i = 0; i < this.getCount(); i++) {
				if (!this.getTag(i).Equals(other.getTag(i))) {
					return false;
				}
			}
			return true;
		}


		/// <summary>
		/// iterator 클래스
		/// </summary>
		public class TextIterator : IEnumerator<double> {

			private readonly SeriesDataText mParent;
			private int mCurrentIndex;
			private readonly int mEndIndex;
			private double mCurValue;
			private String mCurTag;


			public TextIterator(SeriesDataText dataStream) {
				this.mParent = dataStream;
				this.mEndIndex = dataStream.getCount();
				Reset();
			}

			public TextIterator(SeriesDataText dataStream, int startIndex, int count) {
				this.mParent = dataStream;
				this.mCurrentIndex = startIndex;
				// As in the other iterators, Reset returns to index 0 while keeping the end bound.
				this.mEndIndex = Math.Min(startIndex + count, dataStream.getCount());
				this.mCurValue = 0;
			}



			public double Current {
				get { return mCurValue; }
			}

			public String CurrentTag {
				get { return mCurTag; }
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
				mCurValue = mParent.get(mCurrentIndex);
				// CurrentTag is null until the first successful MoveNext.
				mCurTag = mParent.getTag(mCurrentIndex);
				mCurrentIndex++;
				return true;
			}

		}

	}

}
