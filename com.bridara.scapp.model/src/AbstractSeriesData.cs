using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using com.bridara.common;
using com.bridara.scsdk;

namespace com.bridara.scapp.model {

	/// <summary>
	/// Sensor Data에 대해 추상화시킨 class.
	/// 저장구조와 분석 과정에 대해 추상화시킨다.
	/// 기본적으로 Double형을 기반으로 한다.
	/// 특별히 Statistics하게 하는 경우
	/// 문자열등이 분석대상이 될 수 있고, 이는 별도의 Instance로 생각해야 한다!
	/// 기존에는 Configuration 항목이었으나, 분석을 목적으로 도입되었다!
	/// 실데이터를 관리하는 인스턴스가 아님을 다시 염두에 두고 코딩을 해야한다!!
	/// </summary>
	[XmlInclude(typeof(SeriesData_Statistics))]
	[XmlInclude(typeof(SeriesDataText))]
	[XmlInclude(typeof(SeriesData))]
	[XmlInclude(typeof(AnalyzedSeriesData))]
	[XmlInclude(typeof(SeriesData_Oscillationn))]
	[XmlInclude(typeof(SeriesData_LawOfEnergy))]
	[XmlInclude(typeof(SeriesData_Exponential))]
	[XmlInclude(typeof(SeriesData_Power))]
	[XmlInclude(typeof(SeriesData_Logarithmic))]
	[XmlInclude(typeof(SeriesData_Derivative))]
	[XmlInclude(typeof(SeriesDataAutoIncr))]
	[XmlInclude(typeof(SeriesData_Integral))]
	[XmlInclude(typeof(SeriesData_Integral_Accumulate))]
	[XmlInclude(typeof(SeriesDataInsertion))]
	[XmlInclude(typeof(SeriesData_Polynomial))]
	[XmlRoot]
	public abstract class AbstractSeriesData {

		/// <summary>
		/// Stored in mUnitId when no unit info is given; onLoadPostProcess skips the unit lookup
		/// for this value, so mUnitInfo stays null for custom units after loading.
		/// </summary>
		public const string UNIT_ID_CUSTOM = "[custom]";

		public enum DataType {
			/// <summary>
			/// Value를 가지고 있지 않은 자료. (x축 전용 데이터)
			/// </summary>
			X_AXIS_ONLY = 0,
			/// <summary>
			/// 시간에 따른 결과값을 가지는 데이터 (y축 전용 데이터)
			/// </summary>
			Y_AXIS_ONLY = 1,
			/// <summary>
			/// 축 상관 없이 정보 성격을 가질 수 있는 데이터
			/// </summary>
			X_OR_Y_AXIS = 2,
		}

		/// <summary>
		/// The XML Order values here are 1 to 6, subclasses use 11 and up or 21 and up, so base
		/// elements are written before derived ones; reusing a number in a subclass would break
		/// serialization of that type.
		/// </summary>
		[XmlElement(ElementName = "ID", Order = 2)]
		public int mId;

		[XmlElement(ElementName = "Digit", Order = 3)]
		public int mDigit;

		[XmlElement(ElementName = "Title", Order = 4)]
		public String mTitle;

		[XmlElement(ElementName = "UnitID", Order = 1)]
		public String mUnitId;

		[XmlElement(ElementName = "AutoRangeMargin", Order = 5)]
		public double mAutoRangeMargin;

		[XmlElement(ElementName = "CustomUnitText", Order = 6, IsNullable = true)]
		public String mCustomUnitText;


		/// <summary>
		/// Not serialized, so a loaded series always starts at zero references; ScChartModel
		/// restores it through setRefCount.
		/// </summary>
		[XmlIgnore]
		private int mRefCount = 0;

		/// <summary>
		/// 나중에 URI에 의한 결정등이 이루어 지므로 file 기반으로 만들어 지면 안된다.
		/// 항상 getter, setter를 사용할 것.
		/// </summary>
		[XmlIgnore]
		public ScUnitInfo mUnitInfo;

		/// <summary>
		/// default 생성자. serializer만이 호출할 것! clone 을 사용할 것.
		/// </summary>
		public AbstractSeriesData() {
			this.mDigit = 0;
			this.mAutoRangeMargin = 0;
		}


		/// <summary>
		/// 생성자.
		/// </summary>
		/// <param name="unitInfo"></param>
		/// <param name="digit"></param>
		/// <param name="title"></param>
		/// <param name="unitName"></param>
		public AbstractSeriesData(ScUnitInfo unitInfo, int digit, string title,
			String unitName, double autoRangeMargin) {
			// Each constructed instance gets a fresh id, so clones never share an id with their
			// source; merge and canMerge treat an equal id as the same series.
			this.mId = SystemUtil.uniqueId();
			this.mUnitInfo = unitInfo;
			if (unitInfo != null) {
				this.mUnitId = unitInfo.unit_uid;
			} else {
				this.mUnitId = UNIT_ID_CUSTOM;
			}
			this.mDigit = digit;
			this.mTitle = title;
			this.mAutoRangeMargin = autoRangeMargin;
			this.mCustomUnitText = unitName;
		}


		/// <summary>
		/// 분석이 가능한 데이터 인가?
		/// </summary>
		/// <returns></returns>
		public abstract bool canAnalyze();


		/// <summary>
		/// 어떤 형식의 자료인가?
		/// </summary>
		public abstract DataType getDataType();


		/// <summary>
		/// 분석된 데이터인가?
		/// </summary>
		/// <returns></returns>
		public virtual bool isAnalyzed() {
			return false;
		}


		/// <summary>
		/// 태그가 있는 데이터인가?
		/// </summary>
		/// <returns></returns>
		public virtual bool hasTag() {
			return false;
		}


		/// <summary>
		/// 개수를 확인한다.
		/// XMin, YMin에 대해 알고싶을 때에도 개수 확인을 한다.
		/// </summary>
		/// <returns></returns>
		public abstract int getCount();


		/// <summary>
		/// XMin, YMin에 대해 알고싶을 때, 길이를 확인한다.
		/// 최대 쿼리가능한 값의 범위를 알고 싶을 경우에 사용한다.
		/// 예를 들어 시간축을 생각하면, 결과값에 대한 시간축은 무한대에 가까운 값을 표현할 수 있다(즉, 아무런 제한이 없다.)
		/// 그러나, 이함수를 통해 알수 있는 값은 이 Data를 이용해 XMin, YMin 관계를 표현할 수 있는 범위를 알수 있다.
		/// (즉 이 경우, XMin을 기준으로 범위를 산정해야 하므로 XMin의 개수를 리턴하게 된다.)
		/// 
		/// 좀더 옆에 예에 대한 자세를 설명하면 이렇다.
		/// DataType.X_OR_Y_AXIS 에 대해 크기가 100인 별도의 두 배열을 생성해 XMin과 YMin에 각각 매핑시킨다고 가정하자.
		/// 각각의 배열은 200개의 값으로 구성되어 있다고 생각할 수 있다. 그러나 실제론 100개로 구성되어 있을 따름!
		/// 이 100개를 랜덤(?)하게 지정해 그래프를 그릴 경우, 100개의 조합으로 그림을 표시해야 하고다.
		/// 이에 대한 쿼리 또한 100개의 조합만이 존재한다.
		/// 이 100을 이함수를 통해 알아낼 수 있다!
		/// </summary>
		/// <returns></returns>
		public abstract int getXYMinCount();

		/// <summary>
		/// 값을 구한다.
		/// inherit겠끔 하여 자료구조에 따라 효율적으로 값을 계산하여 리턴.
		/// </summary>
		/// <returns></returns>
		public abstract double get(int index);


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
		public abstract String getTag(int index);


		/// <summary>
		/// XMin, YMin 개념에 대해
		/// 값의 최소값을 구한다.
		/// XMax, YMax도 각각의 개념에 대해 구해질 수 있다. (get(int)를 재활용 !)
		/// </summary>
		/// <returns></returns>
		public abstract double min();


		/// <summary>
		/// XMin, YMin 개념에 대해
		/// 값의 최대값을 구한다.
		/// XMax, YMax도 각각의 개념에 대해 구해질 수 있다. (get(int)를 재활용 !)
		/// </summary>
		/// <returns></returns>
		public abstract double max();

		/// <summary>
		/// 증가 혹은, 감소만으로만 이루어 졌는지 확인한다.
		/// </summary>
		/// <returns></returns>
		public abstract bool isIncreseOrDecreaseOnly();

		/// <summary>
		/// 임의의 위치, 첫번째요소, 두번째 요소 형태로 지정하여 푸쉬하는것이 아닌,
		/// 항상 끝부분에만 값을 넣을 수 있다! (C++ 스타일)
		/// 
		/// DataType.X_AXIS_ONLY인 경우, 처리가 안될 수 있다.
		/// </summary>
		/// <param name="value"></param>
		public abstract void push_back(double value);


		/// <summary>
		/// DataType.X_AXIS_ONLY인 경우에 주로 사용된다.
		/// 
		/// ConvertType 규약을 보고 그대로 읽어서 적용해야 한다!
		/// </summary>
		/// <param name="index"></param>
		/// <param name="tag"></param>
		public abstract void push_back(double value, String tag);


		/// <summary>
		/// Data Array 특정 부분 삭제
		/// </summary>
		/// <param name="start">삭제 시작 인덱스 값</param>
		/// <param name="length">삭제 개수 값</param>
		public abstract void deleteRange(int start, int length);


		/// <summary>
		/// 다른 데이터값 배열에 특정한 값을 전체에 대해 일괄 더한다.
		/// 원례 개념은 다수의 값이 필요하지만, 이는 이벤트의 진행에 따는 Time TCV 나 Language 등의 변경 사항 발생시 재표시시 주로 사용된다.
		/// 이경우 오프셋에 해당하는 value 하나만이 유효하므로 하나만 변경으로 충분하다.
		/// </summary>
		/// <param name="value"></param>
		public abstract void batchAdd(double value);


		/// <summary>
		/// 배열을 합친다.
		/// </summary>
		/// <param name="other"></param>
		public virtual bool canMerge(AbstractSeriesData other) {
			return false;
		}


		/// <summary>
		/// 배열을 합친다.
		/// </summary>
		/// <param name="other"></param>
		public abstract void merge(AbstractSeriesData other);

		/// <summary>
		/// 배열을 부후해준다.
		/// </summary>
		/// <param name="other"></param>
		public virtual void append(AbstractSeriesData other) {
			throw new NotSupportedException("특별한 클래스 외에는 이 함수를 호출해선 안됨!!");
		}


		/// <summary>
		/// 모든 값을 iterate 할 수 있는 iterator 를 얻는다.
		/// </summary>
		/// <returns></returns>
		public abstract IEnumerator<double> iterator();


		/// <summary>
		/// 특정 범위내의 값만 iterate 할 수 있는 iterator 를 얻는다.
		/// </summary>
		/// <returns></returns>
		public abstract IEnumerator<double> iterator(int startIndex, int count);


		/// <summary>
		/// 해당 Data를 복사한 인스턴스를 얻는다.
		/// 클래스의 특성상 Deep Copy의 개념이다.
		/// </summary>
		/// <returns></returns>
		public abstract AbstractSeriesData makeClone();


		/// <summary>
		/// Linear search for the value nearest to the given one, optionally only values at or above
		/// it (GreaterThan) or at or below it (LessThan). Returns false with -1 outputs when empty
		/// or when no value passes the filter. On equal distance the earlier index wins because the
		/// test is strict.
		/// </summary>
		public virtual bool getApproximateValue(double value, ApproximateOption option, out double realValue, out int index) {
			if (getCount() <= 0) {
				realValue = -1;
				index = -1;
				return false;
			}
			// Seed far on the opposite side so the first value passing the filter is always
			// closer. Example: value 5 seeds MaxValue, so the first accepted element replaces it.
			realValue = (value < 0) ? Double.MinValue : Double.MaxValue;
			index = -1;
			IEnumerator<double> iter = iterator();
			for (int i = 0; iter.MoveNext(); i++) {
				switch (option) {
					case ApproximateOption.GreaterThan:
						if (iter.Current < value) {
							continue;
						}
						break;
					case ApproximateOption.LessThan:
						if (value < iter.Current) {
							continue;
						}
						break;
				}
				if (Math.Abs(iter.Current - value) < Math.Abs(realValue - value)) {
					realValue = iter.Current;
					index = i;
				}
			}
			if (index < 0) {
				realValue = -1;
				index = -1;
				return false;
			}
			return true;
		}


		/// <summary>
		/// Same search as getApproximateValue, but a nonzero seriresIndex stops after that many
		/// values have passed the filter. Example: seriresIndex 3 with GreaterThan looks only at
		/// the first three values not below the target. Zero means no limit.
		/// </summary>
		public bool getApproximateValueIndex(double value, ApproximateOption option, out double realValue, out int index, int seriresIndex = 0) {
			if (getCount() <= 0) {
				realValue = -1;
				index = -1;
				return false;
			}
			realValue = (value < 0) ? Double.MinValue : Double.MaxValue;
			index = -1;
			int boundCount = 0;
			IEnumerator<double> iter = iterator();
			for (int i = 0; iter.MoveNext(); i++) {
				switch (option) {
					case ApproximateOption.GreaterThan:
						if (iter.Current < value) {
							continue;
						}
						break;
					case ApproximateOption.LessThan:
						if (value < iter.Current) {
							continue;
						}
						break;
				}
				if (Math.Abs(iter.Current - value) < Math.Abs(realValue - value)) {
					realValue = iter.Current;
					index = i;
				}
				// Only values that pass the option filter count toward the bound; skipped values
				// do not.
				if (seriresIndex != 0) {
					boundCount++;
					if (boundCount == seriresIndex) {
						break;
					}
				}
			}
			if (index < 0) {
				realValue = -1;
				index = -1;
				return false;
			}
			return true;
		}

		/// <summary>
		/// 소수점 자리수
		/// </summary>
		/// <returns></returns>
		public int getDigit() {
			return this.mDigit;
		}

		public double getAutoRangeMargin() {
			return this.mAutoRangeMargin;
		}

		/// <summary>
		/// An empty title counts as missing; falls back to the unit's text and then to an empty
		/// string.
		/// </summary>
		public String getTitle() {
			if (this.mTitle != null && 0 < this.mTitle.Length) {
				return this.mTitle;
			}
			if (this.mUnitInfo != null) {
				return this.mUnitInfo.ToString();
			}
			return String.Empty;
		}

		/// <summary>
		/// A null or empty custom text falls back to getUnitText.
		/// </summary>
		public String getCustomUnitText() {
			if (this.mCustomUnitText != null && 0 < this.mCustomUnitText.Length) {
				return this.mCustomUnitText;
			}
			return this.getUnitText();
		}

		/// <summary>
		/// 단위 text를 획득한다.
		/// 만약 mUnit이 "NIL"이면, mTitle을 대신한다.
		/// 그것도 null 이면 String::Empty가 리턴된다.
		/// </summary>
		/// <returns></returns>
		public String getUnitText() {
			if (this.mUnitInfo != null) {
				// For the three event units the unit text itself is not shown; the title is used
				// instead and may be null.
				if (this.mUnitInfo.Equals(ScSensorInformations.EVENT_COUNT)
					|| this.mUnitInfo.Equals(ScSensorInformations.EVENT_NUMBER)
					|| this.mUnitInfo.Equals(ScSensorInformations.EVENT_TEXT))
				{
					return this.mTitle;
				}
				return this.mUnitInfo.ToString();
			}
			if (this.mTitle != null) {
				return this.mTitle;
			}
			return String.Empty;
		}






		/// <summary>
		/// mUnitId를 비교하여 같으면 true 리턴
		/// </summary>
		/// <param name="other"></param>
		/// <returns></returns>
		public bool isUnitEqual(AbstractSeriesData other) {
			// Compares only the unit id strings, so two custom-unit series always count as equal
			// units. other must not be null.
			return (this.mUnitId == other.mUnitId);
		}



		/* 참조 카운트 관련 */

		/// <summary>
		/// 다른 곳에서 사용예정임을 알림.
		/// </summary>
		public void addRef() {
			// Nothing guards the count here; addRef and removeRef must be paired by callers, and
			// removeRef can take the count below zero.
			mRefCount++;
		}

		/// <summary>
		/// 다른 곳에서 더이상 사용 안하고 설정 제거됨을 알림.
		/// </summary>
		public void removeRef() {
			mRefCount--;
		}


		/// <summary>
		/// 참조 횟수를 가져옴.
		/// (ScChartModel::clearData에만 이용)
		/// </summary>
		/// <returns></returns>
		internal int getRefCount() {
			return mRefCount;
		}

		/// <summary>
		///  참조 횟수를 셀렉트
		///  (ScChartModel::setProperty에만 이용)
		/// </summary>
		/// <param name="refCount"></param>
		internal void setRefCount(int refCount) {
			mRefCount = refCount;
		}

		/// <summary>
		/// 사용되고 있는가?
		/// </summary>
		/// <returns></returns>
		public bool isUsed() {
			return (0 < mRefCount);
		}


		/// <summary>
		/// 오직 혼자만 사용되는가?
		/// </summary>
		/// <returns></returns>
		public bool isSingleRefData() {
			// True also for zero references, not only exactly one.
			return (mRefCount <= 1);
		}


		/// <summary>
		/// 화면에 출력할 비주얼 데이터로써 가치가 있느냐?
		/// 연산에 이용되는 정보인 경우에는 false를 리턴한다.
		/// </summary>
		/// <returns></returns>
		public virtual bool isDrawable() {
			return true;
		}



		/// <summary>
		/// 로드시 가공시점
		/// 프로젝트 파일을 읽어 들인후 잘못된 부분(예를 들어 NIL 기본단위값)이 있으면 쵸니함
		/// </summary>
		internal virtual void onLoadPostProcess(ScProject project) {
			// Rebuilds mUnitInfo from the stored id after loading, because mUnitInfo is not
			// serialized.
			if (UNIT_ID_CUSTOM != this.mUnitId) {
				this.mUnitInfo = SMBLSDK.getInstance().findUnitInfoByUnitId(this.mUnitId);
			}
		}

	}

}
