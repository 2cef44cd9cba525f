using System;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace com.bridara.scsdk
{
    /// <summary>
    /// It represents a calibration function when CalibrationSet type is multi.
    /// </summary>
    [XmlRoot]
    public class CalibrationFunction
    {
        /// <summary>
        /// The index of Calibration function. It is not XML string. It will auto filled after parsing.
        /// This value set from CalibrationManager.
        /// </summary>
        [XmlElement]
        public int funcIndex;

        /// <summary>
        /// For STRING restoration
        /// </summary>
        [XmlElement]
        public String calFunction;

        /// <summary>
        /// Code of the calibration function, parsed from calFunction.
        /// It is not read from XML.
        /// </summary>
        [XmlIgnore]
        public SENSOR_CAL_FUNCS ncalFunction;

        /// <summary>
        /// Parameters of the calibration function.
        /// </summary>
        [XmlArray]
        public double[] FunctionParams;


        /// <summary>
        /// Convert the function name read from XML to its SENSOR_CAL_FUNCS code.
        /// </summary>
        internal void XmlStringToNumber()
        {
            // ncalFunction is not serialized, so this must run after every XML load; until then it
            // holds its default value.
            ncalFunction = EnumUtil.SENSOR_CAL_FUNCS_parse(calFunction);
        }



        /// <summary>
        /// static function deep copy function
        /// </summary>
        /// <param name="src">copy source</param>
        /// <param name="dst">copy destination</param>
        public static void copy(CalibrationFunction src, CalibrationFunction dst)
        {
            // dst must not be null. The string is shared, which is harmless because strings are
            // immutable. FunctionParams gets a new array, so later edits to one copy do not reach
            // the other.
            dst.funcIndex = src.funcIndex;
            dst.calFunction = src.calFunction;
            dst.ncalFunction = src.ncalFunction;

            if (src.FunctionParams != null)
            {
                dst.FunctionParams = new double[src.FunctionParams.Length];
                for (int i = 0; i < src.FunctionParams.Length; i++)
                {
                    dst.FunctionParams[i] = src.FunctionParams[i];
                }
            }
            else
            {
                // A null source array stays null; it is not turned into an empty array.
                dst.FunctionParams = null;
            }
        }




    } /* end of class */

}/* End of namespace */
