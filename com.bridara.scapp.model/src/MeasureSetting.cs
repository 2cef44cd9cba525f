using com.bridara.scsdk;
using System;



namespace com.bridara.scapp.model
{
    public class MeasureSetting
    {
        // 센서 채널
        private const int MAX_CHANNEL = 4;

        // 사용자 파라미터 갯수
        private const int MAX_USER_PARAM = 100;

        // 최대 측정 갯수
        private const int MAX_DATA_COUNT = 1048576; // 2^20

        // 측정 모드
        public MEASURE_EVENT_TYPE MeasureType; 

        // 그래프 타입
        public ChartType ChartType;

        // 그래프 타입이 XY 인 경우 ( x 축에 넣어줄 지정 채널 )
        public int XYSetting_Channel;

        // 그래프 타입이 XY 인 경우 ( x 축에 넣어줄 센서의 단위  )
        public int XYSetting_Unit;

        public SamplingRate Sampling;

        public SamplingRate[] SamplingChannel;

        // Sampling 시간의 시작을 나타낼지 
        public bool UseXAxisAsDateTime;

        // 센서로부터 입력된 데이터를 absolute 값으로 기록할지 
        public bool CollectAsAbsValue;

        // 실제 측정 시간
        // 시간 제한이 걸릴 측정의 경우 얼마나 측정할 것인지
        public MeasureTime TimeSetting;

        // 터치시 입력될 파라미터의 이름
        public String TouchEvent_Title;

        // 터치시 입력될 파라미터의 형태 ( count, number, select )
        public MEASURE_TOUCH_EVENT_OPTION TouchEvent_Option;

        /// <summary>
        /// 100 slots, the same value as MAX_USER_PARAM; the loops index up to that constant.
        /// </summary>
        private double[] user_param_num = new double[100];
        private string[] user_param_string = new string[100];

        public MeasureSetting()
        {
            MeasureType = MEASURE_EVENT_TYPE.TIMEBASED;
            ChartType = com.bridara.scapp.model.ChartType.Line;
            SamplingChannel = new SamplingRate[MAX_CHANNEL];
            for (int i = 0; i < MAX_CHANNEL; i++) {
                SamplingChannel[i] = new SamplingRate();
            }

            // Sampling is the same object as SamplingChannel[0], not a copy.
            Sampling = SamplingChannel[0];
            TimeSetting = new MeasureTime();

            UseXAxisAsDateTime = false;
            CollectAsAbsValue = false;

            TouchEvent_Title = "";
            TouchEvent_Option = MEASURE_TOUCH_EVENT_OPTION.COUNT;

            for (int i = 0; i < MAX_USER_PARAM; ++i) {
                // double.MinValue is placed in every slot and " " as the empty text.
                user_param_num[i] = double.MinValue;
                user_param_string[i] = "";
            }

            XYSetting_Channel = -1;
            XYSetting_Unit = -1;
        }

        public bool isMultiSampling()
        {
            return (MEASURE_EVENT_TYPE.MULTI_SAMPLING == MeasureType);
        }

        public bool isOverflow()
        {
            // For example, 1000 Hz for 60 minutes is 3,600,000 samples, which is above 2^20 =
            // 1,048,576, so it overflows.
            return (MAX_DATA_COUNT < (Sampling.getHz() * TimeSetting.getTotalTimeInSec()));
        }

        public void copyFrom(MeasureSetting other)
        {
            MeasureType = other.MeasureType;
            ChartType = other.ChartType;
            Sampling.copyFrom(other.Sampling);
            TimeSetting.copyFrom(other.TimeSetting);
            UseXAxisAsDateTime = other.UseXAxisAsDateTime;
            CollectAsAbsValue = other.CollectAsAbsValue;

            // Starts at 1 because channel 0 is Sampling and was copied above.
            for (int i = 1; i < this.SamplingChannel.Length; ++i) {
                this.SamplingChannel[i].copyFrom(other.SamplingChannel[i]);
            }

            TouchEvent_Title = other.TouchEvent_Title;
            TouchEvent_Option = other.TouchEvent_Option;

            for (int i = 0; i < MAX_USER_PARAM; ++i) {
                user_param_num[i] = other.user_param_num[i];
                user_param_string[i] = other.user_param_string[i];
            }

            XYSetting_Channel = other.XYSetting_Channel;
            XYSetting_Unit = other.XYSetting_Unit;
        }

        public bool isSameSetup(MeasureSetting mother) {
            if (this.MeasureType != mother.MeasureType) {
                return false;
            }

            if (this.ChartType != mother.ChartType) {
                return false;
            }

            if (this.TouchEvent_Option != mother.TouchEvent_Option) {
                return false;
            }

            // An XY setup never counts as the same, even against an identical one.
            if (this.ChartType == ChartType.XY) {
                return false;
            }

            if (this.Sampling.getHz() != mother.Sampling.getHz()) {
                return false;
            }

            return true;
        }

        public bool isUsingXYChart()
        {
            if (ChartType.Line == this.ChartType || ChartType.XY == this.ChartType) {
                // Both an X channel and a unit must be chosen; -1 means none. A Line chart with
                // both set counts as XY.
                if (0 <= XYSetting_Channel && 0 <= XYSetting_Unit) {
                    return true;
                } else {
                    return false;
                }
            }
            return false;
        }

        public bool isValid(SensorDInfo[] sensorInfos)
        {
            // 현재 setting 중인 ChartType 이 xy 가 아니라면, 검사할 게 없다
            if (!isUsingXYChart()) {
                return true;
            }

            // xy chart 인데, sensor info 가 null 이거나
            if (null == sensorInfos) {
                return false;
            }

            // 현재 setting 중인 ChartType 이 xy 가 이지만, 지정하려는 채널이 비활성화되어 있는 경우
            if (null == sensorInfos[XYSetting_Channel]) {
                return false;
            }

            // 현재 setting 중인 ChartType 이 xy인 상태에서, sensor 가 연결되어 있지만, 선택했던 단위 수가, 연결한 센서의 단위 수보다 큰 경우
            if (XYSetting_Unit >= sensorInfos[XYSetting_Channel].getUnitCount()) {
                return false;
            }

            return true;
        }
    }
}
