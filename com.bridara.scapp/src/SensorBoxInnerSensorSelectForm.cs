using SharpCommonFramework;

namespace com.bridara.scapp
{
    /// <summary>The Sensor Box's built-in sensors.</summary>
    public class SensorBoxInnerSensorSelectForm : InnerSensorSelectForm
    {
        public SensorBoxInnerSensorSelectForm() : base(new int[] {
            R.String.sensor_box_inner_sensor_airtemp,
            R.String.sensor_box_inner_sensor_humidity,
            R.String.sensor_box_inner_sensor_barometor,
            R.String.sensor_box_inner_sensor_triacc,
            R.String.sensor_box_inner_sensor_geomag,
            R.String.sensor_box_inner_sensor_color,
            R.String.sensor_box_inner_sensor_light,
            R.String.sensor_box_inner_sensor_uv,
            R.String.sensor_box_inner_sensor_heartrate,
            R.String.sensor_box_inner_sensor_gps
        })
        {
        }
    }
}
