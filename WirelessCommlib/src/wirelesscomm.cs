/*
 * Sends and receives ASCII text frames of the form {CMD=n,data,CHS=sum} over a serial port.
 * OpenComport opens the port and hooks SerialPort_DataReceived, which reads the incoming bytes and
 * hands them to parsing. parsing collects the text in msgreceive, cuts out brace-delimited frames
 * and passes each one to stringtovalue, which checks its checksum and reads its command number.
 * CreateMessageAndSend builds outgoing frames using the same checksum rule.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Text;
using System.Media;
using System.Diagnostics;


namespace WirelessCommlib
{
    public class WirelessComm
    {
        public SerialPort mSerialPort;
        private byte[] mSerialReadBuffer = new byte[4096];
        public List<string> mSensorDatas_string = new List<string>();
        /// <summary>
        /// Text received but not yet consumed as a frame. It starts as null, and C# concatenation
        /// treats null as empty, so the first append works.
        /// </summary>
        public string msgreceive;

        /// <summary>
        /// Each value is sent as its decimal number after "CMD=".
        /// </summary>
        public enum MSG_COMMAND : int
        {
            CMD_ACK = 10,           /* ACK */
            CMD_CHECKSUM_ERROR = 12,        /* checksum error */
            CMD_PARAM_ERROR = 13,           /* param error */
            CMD_ERROR = 14,                 /* error */

            CMD_GET_FIRMWARE_VER = 300,        /* request firmware version */
            CMD_ACK_FIRMWARE_VER = 301,        /* received firm ware version */

            CMD_REG_READ = 500,             /* read register */
            CMD_REG_READ_ACK = 501, 		/* send back register value */
            CMD_REG_WRITE = 502,		/* write register */
            CMD_REG_FLASH_WRITE = 508,		/* flash all registers */

            CMD_MAX = 509, /* unknown commnad */
        };

        /// <summary>
        /// Builds a new SerialPort on every call, named "COM" plus portnum, at 9600 8N1 with no
        /// handshake. Any exception from opening is logged and turned into a false return.
        /// </summary>
        public bool OpenComport(int portnum)
        {
            try
            {
                mSerialPort = new SerialPort();
                mSerialPort.PortName = ("COM" + portnum);
                mSerialPort.BaudRate = 9600;
                mSerialPort.Parity = Parity.None;

                mSerialPort.DataBits = 8;
                mSerialPort.StopBits = StopBits.One;
                mSerialPort.Handshake = Handshake.None;
                mSerialPort.Encoding = Encoding.ASCII;

                mSerialPort.DataReceived += new SerialDataReceivedEventHandler(SerialPort_DataReceived);

                mSerialPort.Open(); //시리얼 포트를 연다

                System.Diagnostics.Debug.WriteLine("com oepn =" + mSerialPort.IsOpen);
                if (mSerialPort.IsOpen == true)
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Debug.WriteLine(e.ToString());
            }
            return false;
        }


        private void SerialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                SerialPort sp = (SerialPort)sender;
                int bytestoread = sp.BytesToRead;
                // Reads repeatedly, up to 4096 bytes at a time, until the driver buffer is empty.
                // Each chunk is decoded as ASCII and parsed on its own, so a frame may be split
                // across chunks.
                while (0 < sp.BytesToRead)
                {
                    int nRead = mSerialPort.Read(mSerialReadBuffer, 0, mSerialReadBuffer.Length);
                    if (nRead <= 0)
                    {
                        break;
                    }

                    string strR = System.Text.Encoding.ASCII.GetString(mSerialReadBuffer, 0, nRead);
                    parsing(strR);
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Sums the ASCII byte values as an int, with no wraparound. For example, "{CMD=10," gives
        /// 123+67+77+68+61+49+48+44 = 537.
        /// </summary>
        private int compute_checksum(string cs)
        {
            byte[] cmdarray = ASCIIEncoding.ASCII.GetBytes(cs);

            int checksum = 0;
            int ctmp = 0;
            foreach (byte b in cmdarray)
            {
                ctmp = b;
                checksum += ctmp;
            }
            return checksum;
        }

        /// <summary>
        /// The checksum covers everything before "CHS=", including the opening brace and the
        /// trailing comma. With command ACK and null datas, the frame is "{CMD=10,CHS=537}".
        /// </summary>
        public void CreateMessageAndSend(MSG_COMMAND command, string datas)
        {

            string cmdText = "{CMD=" + (int)command;

            if (datas == null)
                cmdText += ",";
            else
                cmdText = cmdText + "," + datas + ",";

            int check = compute_checksum(cmdText);
            int c4 = (check >> 12) & 0xf;
            int c3 = (check >> 8) & 0xf;
            int c2 = (check >> 4) & 0xf;
            int c1 = check & 0xf;
            cmdText = cmdText + "CHS=" + check + "}";
            Debug.WriteLine("send=" + cmdText);

            byte[] send = System.Text.ASCIIEncoding.ASCII.GetBytes(cmdText);

            // WriteLine adds the port's NewLine after the closing brace; parsing ignores text
            // outside braces.
            mSerialPort.WriteLine(cmdText);
        }


        public bool WaitAck(MSG_COMMAND command, int timeout_ms)
        {
            return false;
        }

        private void stringtovalue(string cs)
        {
            int sindex = cs.IndexOf("CHS=");
            int eindex = 0;
            // The text before "CHS=" is the part the sender checksummed. It is recomputed here and
            // compared with the decimal value between "CHS=" and "}".
            if (sindex > 0)
            {

                String cmdstring = cs.Substring(0, sindex);
                eindex = cs.IndexOf("}", sindex + 1);

                string checkstring = cs.Substring(sindex + 4, eindex - sindex - 4);

                int result_check = Convert.ToInt32(checkstring, 10);

                int check = compute_checksum(cmdstring);

                if (result_check == check)
                {

                    sindex = cs.IndexOf("CMD=");
                    // The command number is the decimal text between "CMD=" and the first comma
                    // after it.
                    eindex = cs.IndexOf(",", sindex + 1);
                    string CmdString = cs.Substring(sindex + 4, eindex - sindex - 4);
                    int result_cmd = Convert.ToInt32(CmdString, 10);

                }
                else
                {

                    System.Diagnostics.Debug.WriteLine("check sum error r =" + result_check + ", c=" + check + " ,msg=" + cs);

                }
            }

        }

        private void parsing(string cs)
        {
            int start_index = -1;
            int end_index = -1;

            try
            {
                msgreceive = msgreceive + cs;
                while (true)
                {


                    // Uses the first "{" and the first "}" in the buffer. Text before the "{" is
                    // dropped together with the frame once it is consumed.
                    start_index = msgreceive.IndexOf("{");
                    end_index = msgreceive.IndexOf("}");
                    if (start_index >= 0 && end_index >= 0)
                    {
                        String msg = msgreceive.Substring(start_index, end_index - start_index + 1);
                        System.Diagnostics.Debug.WriteLine(" receved msg =" + msg);
                        stringtovalue(msg);

                        // Keeps only what follows the consumed frame, so a partial frame waits for
                        // more data.
                        msgreceive = msgreceive.Substring(end_index + 1);
                    }
                    else
                        break;
                }



            }
            catch (Exception e)
            {
                // This is reached when a "}" comes before the first "{" (a negative Substring
                // length), or when a frame's numbers fail to convert. Dropping text up to that "}"
                // means the next call starts past the bad part. Any later complete frames still in
                // the buffer stay there until more data arrives.
                if (end_index >= 0)
                {
                    msgreceive = msgreceive.Substring(end_index + 1);
                }
                System.Diagnostics.Debug.WriteLine(e.ToString());
            }

        }


    }
}
