/*
 * Integer codes for photogate configuration: the control mode, which time measurement to take, how
 * velocity is derived, and the indices of photogate parameters.
 */
namespace com.bridara.scsdk
{
	public class  MBL_PHOTOGATE_ENUM
	{
		public const int PHOTOGATE_CONTROL_ANALOG = 0;
		public const int PHOTOGATE_CONTROL_TIME = 1;
		public const int PHOTOGATE_CONTROL_DROPCOUNT = 2;
		public const int PHOTOGATE_CONTROL_VELOCITY = 3;

		public const int PHOTOGATE_TIME_T1 = 0;
		public const int PHOTOGATE_TIME_T2 = 1;
		public const int PHOTOGATE_TIME_T3 = 2;
		public const int PHOTOGATE_TIME_FENCE = 3;

		public const int PHOTOGATE_VELOCITY_USER = 0;
		public const int PHOTOGATE_VELOCITY_PULLEY = 1;
		public const int PHOTOGATE_VELOCITY_LENGTH = 2;

		/// <summary>
		/// The parameter indices form one sequence, 0 to 4, across the time, drop and velocity
		/// settings. The mode groups above each restart at 0.
		/// </summary>
		public const int PHOTOGATE_PARAM_TIME_MODE = 0;
		public const int PHOTOGATE_PARAM_TIME_SLITCOUNT = 1;

		public const int PHOTOGATE_PARAM_DROP_VOLUMN = 2;

		public const int PHOTOGATE_PARAM_VELOCITY_MODE = 3;
		public const int PHOTOGATE_PARAM_VELOCITY_DISTANCE = 4;
	}
}
