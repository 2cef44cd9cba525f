using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using com.bridara.common;
using com.bridara.scsdk;

namespace com.bridara.scapp.model {
	/// <summary>
	/// AbstractSeriesData 중에서 
	/// 실제 값을 가진 데이터
	/// DataType.X_OR_Y_AXIS 으로만 이뤄진다.
	/// </summary>
	public class SeriesData : AbstractSeriesData {

		/// <summary>
		/// Each element is stored relative to this offset; get and the iterator add it back, so
		/// batchAdd can shift everything without touching the stored values.
		/// </summary>
		[XmlElement(ElementName = "StartOffset", Order = 21)]
		public double mStartOffset;
		
		[XmlElement(ElementName = "IsUerInputData", Order = 23)]
		public bool mIsUerInputData;


		[XmlIgnore]
		private DoubleBlockedArrayList mDatas;

		/// <summary>
		/// Saved as Base64 of 32-bit floats, so values lose precision past float range and digits
		/// on every save and load. Loading also recomputes min, max and trend.
		/// </summary>
		[XmlElement(Order = 22)]
		public string Data {
			get {
				float[] floatArray = mDatas.toFloatArray();
				byte[] byteArray = new Byte[floatArray.Length * 4];
				Buffer.BlockCopy(floatArray, 0, byteArray, 0, byteArray.Length);
				return Convert.ToBase64String(byteArray);
			}
			set {
				byte[] byteArray = Convert.FromBase64String(value);
				float[] floatArray = new Single[byteArray.Length / 4];
				Buffer.BlockCopy(byteArray, 0, floatArray, 0, byteArray.Length);
				mDatas.fromFloatArray(floatArray);
				calculateMinMax();
			}
		}

		[XmlIgnore]
		public double mMin;
		[XmlIgnore]
		public double mMax;

		[XmlIgnore]
		private bool mIsIncrOnly;
		[XmlIgnore]
		private bool mIsDecrOnly;



		// Constructors ########################################################



		public SeriesData() {
			this.mDatas = new DoubleBlockedArrayList();
			// Infinite starting bounds let the first pushed value set both min and max and clear
			// neither trend flag.
			this.mMin = Double.PositiveInfinity;
			this.mMax = Double.NegativeInfinity;
			this.mIsIncrOnly = true;
			this.mIsDecrOnly = true;
		}


		/// <summary>
		/// default 생성자. 그냥 이것 사용하면 됨.
		/// </summary>
		/// <param name="unit"></param>
		/// <param name="arrayListSize"></param>
		/// <param name="digit"></param>
		/// <param name="title"></param>
		/// <param name="unitName"></param>
		public SeriesData(ScUnitInfo unitInfo, int digit, string title,
			bool isUserInputData, double autoRangeMargin)
			: base(unitInfo, digit, title, null,
			autoRangeMargin) {
			this.mDatas = new DoubleBlockedArrayList();
			this.mStartOffset = 0;
			this.mIsUerInputData = isUserInputData;
			this.mMin = Double.PositiveInfinity;
			this.mMax = Double.NegativeInfinity;
			this.mIsIncrOnly = true;
			this.mIsDecrOnly = true;
		}



		// Functions ###########################################################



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
			return DataType.X_OR_Y_AXIS;
		}


		public override int getXYMinCount() {
			return mDatas.size();
		}


		/// <summary>
		/// 개수를 확인한다.
		/// XMin, YMin에 대해 알고싶을 때에도 개수 확인을 한다.
		/// </summary>
		/// <returns></returns>
		public override int getCount() {
			return mDatas.size();
		}


		/// <summary>
		/// Data Array 특정 부분 삭제
		/// </summary>
		/// <param name="start">삭제 시작 인덱스 값</param>
		/// <param name="length">삭제 개수 값</param>
		public override void deleteRange(int start, int length) {
			// Invalid or empty ranges do nothing; after removal the bounds and trend flags are
			// rebuilt from the remaining values.
			if (start < 0 || length <= 0 || getCount() < start + length) {
				return;
			}
			mDatas.deleteRange(start, length);
			calculateMinMax();
		}


		/// <summary>
		/// 값을 구한다.
		/// inherit겠끔 하여 자료구조에 따라 효율적으로 값을 계산하여 리턴.
		/// </summary>
		/// <returns></returns>
		public override double get(int index) {
			return mDatas.get(index) + mStartOffset;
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
			// mMin and mMax are stored without the offset, so it is added here. An empty series
			// returns 0.
			if (0 < mDatas.size()) {
				return mMin + mStartOffset;
			}
			return 0;
		}


		/// <summary>
		/// XMin, YMin 개념에 대해
		/// 값의 최대값을 구한다.
		/// XMax, YMax도 각각의 개념에 대해 구해질 수 있다. (get(int)를 재활용 !)
		/// </summary>
		/// <returns></returns>
		public override double max() {
			if (0 < mDatas.size()) {
				return mMax + mStartOffset;
			}
			return 0;
		}

		/// <summary>
		/// 증가 혹은, 감소만으로만 이루어 졌는지 확인한다.
		/// </summary>
		/// <returns></returns>
		public override bool isIncreseOrDecreaseOnly() {
			return mIsIncrOnly || mIsDecrOnly;
		}


		/// <summary>
		/// 항상 끝부분에만 값을 넣을 수 있다! (C++ 스타일)
		/// 
		/// DataType.X_AXIS_ONLY인 경우, 처리가 안될 수 있다.
		/// </summary>
		/// <param name="value"></param>
		public override void push_back(double value) {
			// Stored relative to the current offset. Example: offset 100, push 105 stores 5, and
			// get returns 105.
			value -= mStartOffset;
			// Compared with the running max and min, not the previous value, so equal values keep
			// both flags set.
			if (value < mMax) {
				mIsIncrOnly = false;
			}
			if (mMin < value) {
				mIsDecrOnly = false;
			}
			mMin = Math.Min(mMin, value);
			mMax = Math.Max(mMax, value);
			mDatas.push_back(value);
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
			this.mStartOffset += value;
		}

		/// <summary>
		/// 배열을 합친다.
		/// </summary>
		/// <param name="other"></param>
		public override bool canMerge(AbstractSeriesData obj) {
			if (obj == null) {
				return false;
			}
			SeriesData other = obj as SeriesData;
			if (other == null) {
				return false;
			}
			if (other.mId == this.mId) {
				return true;
			}
			// Different series merge only when both are user input data.
			return this.mIsUerInputData && other.mIsUerInputData;
		}


		/// <summary>
		/// 배열을 합친다.
		/// </summary>
		/// <param name="other"></param>
		public override void merge(AbstractSeriesData obj) {
			SeriesData other = obj as SeriesData;
			if (other == null) {
				throw new InvalidOperationException("SeriesData 끼리만 호출해야 한다!");
			}
			if (other.mId == this.mId) {
				return;
			}
			// Adds only values not already present, compared after converting to this series'
			// offset; push_back keeps min, max and trend flags current.
			IEnumerator<double> iter = other.iterator();
			while(iter.MoveNext()) {
				if(!this.mDatas.contains(iter.Current - this.mStartOffset)) {
					this.push_back(iter.Current);
				}
			}
		}


		/// <summary>
		/// 배열을 부후해준다.
		/// </summary>
		/// <param name="other"></param>
		public override void append(AbstractSeriesData other) {
			// other must be a SeriesData or the cast throws. Values are converted to this series'
			// offset, and push_back keeps min, max and trend flags current.
			SeriesData otherSeries = (SeriesData)other;
			double[] otherData = otherSeries.mDatas.toArray();
			foreach (double d in otherData) {
				this.push_back(d + otherSeries.mStartOffset);
			}
		}

		private void calculateMinMax() {
			mMin = Double.PositiveInfinity;
			mMax = Double.NegativeInfinity;
			this.mIsIncrOnly = true;
			this.mIsDecrOnly = true;
			IEnumerator<double> iter = mDatas.iterator();
			while (iter.MoveNext()) {
				if (iter.Current < mMax) {
					mIsIncrOnly = false;
				}
				if (mMin < iter.Current) {
					mIsDecrOnly = false;
				}
				mMin = Math.Min(mMin, iter.Current);
				mMax = Math.Max(mMax, iter.Current);
			}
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
			SeriesData retVal = new SeriesData(this.mUnitInfo, this.mDigit,
				this.mTitle, this.mIsUerInputData, getAutoRangeMargin());
			retVal.mStartOffset = this.mStartOffset;
			// Copies into the clone's list so the two series do not share stored values; min and
			// max are then rebuilt.
			this.mDatas.arrayCopy(retVal.mDatas);
			retVal.calculateMinMax();
			return retVal;
		}
		

		// 속도의 문제가 발생할 수 있으므로 완벽하게 체크해야 한다!
		public override int GetHashCode() {
			// Offset is scaled to millionths before the cast, so offsets closer than that hash
			// alike; Equals still compares them exactly.
			return this.mDatas.GetHashCode() * 17 + (int) (this.mStartOffset*1000000);
		}

		public override bool Equals(object obj) {
			if(obj==null) {
				return false;
			}
			SeriesData other = obj as SeriesData;
			if (other == null) {
				return false;
			}
			if (this.mStartOffset != other.mStartOffset) {
				return false;
			}
			return this.mDatas.Equals(other.mDatas);
		}

		public bool Equals(SeriesData other) {
			if (other == null) {
				return false;
			}
			if (this.mStartOffset != other.mStartOffset) {
				return false;
			}
			return this.mDatas.Equals(other.mDatas);
		}



		// static functions #####################################################


		public static SeriesData convertToSeriesData(AbstractSeriesData data) {
			SeriesData retVal = new SeriesData(data.mUnitInfo, data.mDigit,
				data.mTitle, false, data.getAutoRangeMargin());
			IEnumerator<double> iter = data.iterator();
			while (iter.MoveNext()) {
				// push_back reads the values with their offset included and stores them on the new
				// series, whose offset is 0.
				retVal.push_back(iter.Current);
			}
			return retVal;
		}





		// Inner classes #######################################################


		/// <summary>
		/// iterator 클래스
		/// </summary>
		private class Iterator : IEnumerator<double> {

			private readonly IEnumerator<double> mNestedIterator;
			private readonly double mStartOffset;

			public Iterator(SeriesData dataStream) {
				mNestedIterator = dataStream.mDatas.iterator();
				mStartOffset = dataStream.mStartOffset;
				Reset();
			}

			public Iterator(SeriesData dataStream, int startIndex, int count) {
				mNestedIterator = dataStream.mDatas.iterator(startIndex, count);
				mStartOffset = dataStream.mStartOffset;
			}



			public double Current {
				// The offset is captured when the iterator is made, so a later batchAdd does not
				// change values of an iterator already running.
				get { return mNestedIterator.Current + mStartOffset; }
			}

			Object System.Collections.IEnumerator.Current {
				get { return Current; }
			}

			void IDisposable.Dispose() {
			}

			public void Reset() {
				mNestedIterator.Reset();
			}

			public bool MoveNext() {
				return mNestedIterator.MoveNext();
			}

		}

	}

}
