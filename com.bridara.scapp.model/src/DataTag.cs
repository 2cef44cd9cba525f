/*
 * Describes a text tag attached to a chart point: its X and Y value, its label offset and its
 * text, all saved to XML. ChartData deep copies tags with makeClone and shifts mX when leading
 * points are deleted.
 */
using System;
using System.Xml.Serialization;

namespace com.bridara.scapp.model
{
    [XmlRoot]
    public class DataTag
    {
        [XmlElement(ElementName = "X", Order = 1)]
        public double mX;
        [XmlElement(ElementName = "Y", Order = 2)]
        public double mY;
        [XmlElement(ElementName = "OffsetX", Order = 3)]
        public double mPosOffsetX;
        [XmlElement(ElementName = "OffsetY", Order = 4)]
        public double mPosOffsetY;
        [XmlElement(ElementName = "Text", Order = 5)]
        public String mText;

        public DataTag()
        {
        }

        public DataTag(String text, double x, double y, double offsetX, double offsetY)
        {
            mText = text;
            mX = x;
            mY = y;
            mPosOffsetX = offsetX;
            mPosOffsetY = offsetY;
        }

        public DataTag makeClone()
        {
            return new DataTag(mText, mX, mY,
                mPosOffsetX, mPosOffsetY);
        }
    }
}
