using SharpCommonFramework;

namespace com.bridara.scapp
{
    /// <summary>The Smart Cart's built-in sensors.</summary>
    public class SmartCartInnerSensorSelectForm : InnerSensorSelectForm
    {
        public SmartCartInnerSensorSelectForm() : base(new int[] {
            R.String.smartcart_inner_sensor_distance_speed,
            R.String.smartcart_inner_sensor_force_10,
            R.String.smartcart_inner_sensor_triacc,
            R.String.smartcart_inner_sensor_angular_velocity,
            R.String.smartcart_inner_sensor_force_100
        })
        {
        }
    }
}
