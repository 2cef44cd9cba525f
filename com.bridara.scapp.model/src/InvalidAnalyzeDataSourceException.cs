/*
 * Signals that an analysis source is invalid, with a numeric code from the constants below and up
 * to two extra values. ExceptionParam is null when only a code is given; otherwise it holds one or
 * two objects in argument order.
 */
using System;

namespace com.bridara.scapp.model
{
    public class InvalidAnalyzeDataSourceException : Exception 
    {
        public const int NotEnoughData = 0x1;
        public const int DeviceByZero = 0x2;
        public const int NotSupportNegativeX = 0x3;
        public const int NotSupportNegativeY = 0x4;
        public const int NotSupportNegativeValuePowFloat = 0x5;
        public const int NotMateXDatasSeriesDataAutoIncr = 0x6;
        public const int NotMergeableXDatas = 0x7;
        public const int XDatasNullException = 0x8;

        /// <summary>
        /// The code is read from here and not from Message, which these constructors leave at its
        /// default.
        /// </summary>
        public readonly int ExceptionID;
        public readonly Object[] ExceptionParam;

        public InvalidAnalyzeDataSourceException(int exceptId)
        {
			ExceptionID = exceptId;
			ExceptionParam = null;
        }

        public InvalidAnalyzeDataSourceException(int exceptId, Object p1)
        {
			ExceptionID = exceptId;
			ExceptionParam = new Object[] { p1 };
        }

        public InvalidAnalyzeDataSourceException(int exceptId, Object p1, Object p2)
        {
			ExceptionID = exceptId;
			ExceptionParam = new Object[] { p1, p2 };
        }
    }
}
