using SharpCommonFramework;

namespace com.bridara.scapp
{
    /// <summary>The weather station's built-in sensors.</summary>
    public class KDWeatherInnerSensorSelectForm : InnerSensorSelectForm
    {
        public KDWeatherInnerSensorSelectForm() : base(new int[] {
            R.String.sensor_box_inner_sensor_airtemp_humidity_barometor,
            R.String.sensor_box_inner_sensor_windvane_windspeed,
            R.String.sensor_box_inner_sensor_light_uv
        })
        {
        }
    }
}
