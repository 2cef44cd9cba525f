/*
 * Estimates speed and acceleration from distance samples taken at a fixed interval. init clears
 * the buffers and picks window sizes from that interval. add_distance_meter then returns a delayed
 * distance, a speed from two averaged windows, and an acceleration from successive speeds.
 * add_buffering appends to the same meter buffer as a delay line.
 */
using System.Collections.Generic;

namespace com.bridara.scsdk.data
{
    /// <summary>
    /// 속도 및 가속도 계산 data 
    /// </summary>
    internal class SpeedAcceleration
    {
        private List<double> meter_buff = null;
        private List<double> speed_buff = null;

        private double time_interval = 0;
        private int speed_width_num = 0;
        private int speed_averege_num = 0;
        private double time_interval_for_speed = 0;

        public SpeedAcceleration()
        {
            this.meter_buff = new List<double>();
            this.speed_buff = new List<double>();
            init(0.333);
        }

        public void init(double sampingInterval)
        {
            this.meter_buff.Clear();
            this.speed_buff.Clear();
            this.time_interval = sampingInterval;
            computeNum();
        }

        private void computeNum()
        {
            // Finer sampling gets wider windows: up to 0.010 s uses 20 and 5, up to 0.020 s uses
            // 10 and 3, and anything slower uses 5 and 3.
            if (this.time_interval <= 0.010)
            {
                this.speed_width_num = 20;
                this.speed_averege_num = 5;
            }
            else if (this.time_interval <= 0.020)
            {
                this.speed_width_num = 10;
                this.speed_averege_num = 3;
            }
            else
            {
                this.speed_width_num = 5;
                this.speed_averege_num = 3;
            }

            // Speed divides by the spacing of the two windows, e.g. the default 2 × 0.333 = 0.666 s.
            this.time_interval_for_speed = ((this.speed_width_num - this.speed_averege_num) / 2) * 2 * this.time_interval;
        }

        public bool add_distance_meter(double data, double[] retspeeds)
        {
            this.meter_buff.Add(data);
            // Nothing is returned until the buffer holds more than twice the width, so with width
            // 5 the first result comes on the 11th sample; retspeeds must hold at least three
            // values.
            if (this.speed_width_num != 0 &&  this.meter_buff.Count > this.speed_width_num *2)
            {
                double speed = 0f;
                double meter = 0f;
                double acceler = 0f;
                int c = this.meter_buff.Count - this.speed_width_num;
                double speed_width = 0f;
                double high_boundry = 0f;
                double low_boundry = 0f;

                // Integer division truncates, so for 20 and 5 this gives 7, not 7.5.
                int eval_index = (this.speed_width_num - this.speed_averege_num) / 2;
                for (int i = 0; i < this.speed_averege_num; ++i)
                {
                    high_boundry += this.meter_buff[c + eval_index + i];
                    // With 11 samples and width 5, c = 6 and eval_index = 1, so the windows sum
                    // indices 7 to 9 and 5 to 7.
                    low_boundry += this.meter_buff[c - eval_index + i];
                }

                meter = this.meter_buff[c];
                speed_width = (high_boundry - low_boundry) / this.speed_averege_num;
                speed = speed_width / (this.time_interval_for_speed);

                this.speed_buff.Add(speed);

                // 가속도 값의 다음 버퍼 생성은 한번 spped 값부터들어온 다음 부터라서 
                // , 가속도 값의 연산이 2개의 속도버퍼 갯수가 되면 밀고 계산 해야함. 
                if (this.speed_buff.Count > 2)
                {
                    acceler = (this.speed_buff[this.speed_buff.Count - 1] - this.speed_buff[this.speed_buff.Count - 2]) / this.time_interval;
                }

                retspeeds[0] = meter;
                retspeeds[1] = speed;
                retspeeds[2] = acceler;

                return true;
            }
            return false;
        }

        public bool add_buffering(float[] datas, double[] retspeeds, int unitsize)
        {
            for (int i = 0; i < unitsize; ++i)
            {
                this.meter_buff.Add(datas[i]);
            }

            // With unitsize 2 and width 5, the 11th call brings 22 values, c = 12, and the 7th
            // call's group is copied.
            if (this.speed_width_num != 0 && this.meter_buff.Count > this.speed_width_num * 2 * unitsize)
            {
                int c = this.meter_buff.Count - this.speed_width_num * unitsize;

                for (int i = 0; i < unitsize; ++i)
                {
                    retspeeds[i] = this.meter_buff[c + i];
                }

                return true;
            }
            return false;
        }


    }
}
