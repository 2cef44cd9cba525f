/*
 * Stores one keyed report value whose ParameterType is Text, Number or Image, and serializes it
 * with XmlSerializer. Text and number values are written as they are. For an image, mValue holds a
 * file path in memory, and the Data getter writes that file re-encoded as PNG in Base64. Reading
 * XML puts the Base64 text straight into mValue, so onLoadPostProcess has to run after loading to
 * write it back out as a PNG file in a temporary folder and restore the path.
 */
using com.bridara.common;
using System;
using System.Drawing;
using System.IO;
using System.Xml.Serialization;

namespace com.bridara.scapp.model
{
    [XmlRoot]
    public class ReportParameter
    {
        private const string TAG = "ReportParameter";

        [XmlElement(ElementName = "Key", Order = 1)]
        public string mKey;

        [XmlElement(ElementName = "Type", Order = 2)]
        public ParameterType mType;

        /// <summary>
        /// With no ElementName given, this is written under the property name Data; any
        /// ParameterType other than the three handled here throws.
        /// </summary>
        [XmlElement(Order = 3)]
        public string Data {
            get {
                switch (mType) {
                    case ParameterType.Text:
                    case ParameterType.Number:
                        return mValue;

                    case ParameterType.Image:
                        return getImageAsBase64Encoding();

                    default:
                        throw new NotImplementedException("Enum 이 수정되면, 여기도 코드를 수정해주세요!");
                }
            }
            set {
                mValue = value;
            }
        }
        [XmlIgnore]
        public string mValue;



        public ReportParameter()
        {
        }

        /// <summary>
        /// The first argument becomes mKey.
        /// </summary>
        public ReportParameter(string time, ParameterType type, string value)
        {
            mKey = time;
            mType = type;
            mValue = value;
        }

        //------------------------------------------------------------------------------------
        public string TextValue {
            get {
                 if (ParameterType.Text != this.mType) {
                     throw new InvalidOperationException("잘못된 타입입니다.!");
                 }
                 return this.mValue;
             }
        }

        //------------------------------------------------------------------------------------
        public double NumberValue {
            get {
                 if (ParameterType.Number != this.mType) {
                     throw new InvalidOperationException("잘못된 타입입니다.!");
                 }
                try {
                    // double.Parse uses the current culture; text it cannot parse is logged and
                    // read as 0.0.
                    return double.Parse(this.mValue);
                } catch (Exception e) {
                    Log.e(TAG, e.ToString());
                    return 0.0d;
                }
            }
        }

        //------------------------------------------------------------------------------------
        public Image ImageValue {
            get {
                if (ParameterType.Image != this.mType) {
                    throw new InvalidOperationException("잘못된 타입입니다.!");
                }
                // Opens the file at mValue on every read, and disposing the returned Image is left
                // to the caller, as getImageAsBase64Encoding does.
                return Image.FromFile(this.mValue);
            }
        }

        //------------------------------------------------------------------------------------
        private string getImageAsBase64Encoding()
        {
            using (Image image = this.ImageValue)
            using (MemoryStream ms = new MemoryStream()) {
                image.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                byte[] nonEncodeData = ms.ToArray();
                return Convert.ToBase64String(nonEncodeData);
            }
        }

        //------------------------------------------------------------------------------------
        public void onLoadPostProcess(DirectoryInfo tmpDir, ref int index)
        {
            // Text and number parameters need no work after loading.
            if (ParameterType.Image == this.mType) {
                string fileName = "";
                // index is shared by ref across calls so several images get distinct names: with
                // _0 and _1 present and index 0, this saves _2 and leaves index at 2, which the
                // next call then skips because the file now exists.
                while (true) {
                    fileName = Path.Combine(tmpDir.FullName, string.Format("project_load_attach_{0}.png", index.ToString()));
                    if (false == File.Exists(fileName)) {
                        // 해당 파일이 없으므로, 이 파일이름 사용 가능
                        break;
                    } else {
                        // 해당 파일이 있으므로, 파일이름 사용 불가, 다음 파일 이름 사용해 보자
                        ++index;
                    }
                }

                // 이미지 내보내고
                byte [] decode = Convert.FromBase64String(this.mValue);

                // The image is saved before the stream that produced it is closed.
                MemoryStream ms = new MemoryStream(decode);
                Image image = Image.FromStream(ms);

                // The image is saved as PNG whatever format the decoded bytes were in.
                image.Save(fileName, System.Drawing.Imaging.ImageFormat.Png);
                image.Dispose();
                ms.Close();

                // [ mValue ] 값이 [ Base64 인코딩 된 문자열 ] 에서 [ 이미지 저장 경로 ] 로 바뀌었다
                this.mValue = fileName;
            }
        }
    }
}
