using com.bridara.scapp.bugreport.Properties;
using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

namespace com.bridara.scapp.bugreport {
    public partial class MainForm : Form {
        // Developer info
        const string DEV_EMAIL_1 = "developer1@scapp.example";
        const string DEV_EMAIL_2 = "developer2@scapp.example";
        const string DEV_NAME_1 = "개발자1";
        const string DEV_NAME_2 = "개발자2";

        const string BUG_REPORT_NAME = "버그 리포트";

        // arg0: exceptionType
        // arg1: screen path
        // arg2: exception file path
        // arg3: sp file path
        // arg4: log file path

        // arg_count : 5
        private string mExceptionType;
        private string mExceptionFilePath;
        private string mScreenPath;
        private string mScProjectFilePath;
        private string mLogFilePath;

        private string mBugReportEmail;
        private string mDevPassword;

        // 버그리포트를 실행하는 Program에서 넘어오는 인자들을 확인한다.
        // 이때 첫번째 인자는 exception type
        // 두번째 인자는 스크린 경로, 세번째 인자는 exception file 경로
        // 네번째 인자는 sp경로, 다섯번째 인자는 로그파일 경로를 넘겨 받는다.
        public MainForm(string[] args) {
            InitializeComponent();
            this.Text = StringRes.get(StringRes.STR_NAME);
            mLabel_AppDescription.Text = StringRes.get(StringRes.STR_DESCRIPTION);
            mLabel_CrashDescription.Text = StringRes.get(StringRes.STR_CRASH_DESCRIPTION);
            mLabel_RemainComment.Text = StringRes.get(StringRes.STR_COMMENT);
            // With fewer than five arguments, each path becomes a one-character placeholder, so
            // every length check below fails and nothing is read or attached.
            if (args.Length >= 5) {
                mExceptionType = args[0];
                mScreenPath = args[1];
                mExceptionFilePath = args[2];
                mScProjectFilePath = args[3];
                mLogFilePath = args[4];
            } else {
                mExceptionType = "1";
                mScreenPath = "2";
                mExceptionFilePath = "3";
                mScProjectFilePath = "4";
                mLogFilePath = "5";
            }
        }

        // 주어진 파일을 연다.
        private string readFile() {
            // Reads the whole exception file as text so it can lead the mail body.
            StreamReader sr = new StreamReader(mExceptionFilePath);
            return sr.ReadToEnd();
        }

        // 버그 리포트 관련 데이터를 개발팀 메일로 전송한다.
        private bool sendExceptionToEMail() {

            // If the resource values cannot be decrypted, no mail is built and the caller shows
            // the send error.
            if (!decryptDevInfo()) {
                return false;
            }

            try {
                MailAddress from_addr = new MailAddress("reporter@scapp.example", "버그리포트");
                MailAddress to_addr = new MailAddress("recipient@scapp.example", "담당자");
                MailAddress cc_addr = new MailAddress(DEV_EMAIL_2, DEV_NAME_2);
                string password = "<SMTP_PASSWORD>";

                // The user's text is trimmed and placed after the exception file content in the
                // body.
                string testBody = "\r\n User Crash Description :      " + mTextBox_CrashDescription.Text.Trim();
                testBody += "\r\n User Comment :      " + mTextBox_RemainComment.Text.Trim();

                SmtpClient smtp = new SmtpClient {
                    Host = "mail.scapp.example",
                    Port = 25,
                    EnableSsl = true,
                    DeliveryMethod = SmtpDeliveryMethod.Network,
                    UseDefaultCredentials = false,
                    Credentials = new System.Net.NetworkCredential(from_addr.Address, password),
                };

                MailMessage message = new MailMessage(from_addr, to_addr);
                message.CC.Add(cc_addr);
                message.Subject = "Science# Crash Report - " + mExceptionType;
                // UTF-8 subject and body encoding keeps non-ASCII text, such as Korean, intact.
                message.SubjectEncoding = System.Text.Encoding.UTF8;
                message.IsBodyHtml = false;
                string content = "";
                // A path of two characters or fewer counts as absent, so placeholders like "3"
                // skip the file read.
                if (mExceptionFilePath.Length > 2) {
                    content = readFile();
                }
                message.Body = content + testBody;
                message.BodyEncoding = System.Text.Encoding.UTF8;
                // 스크린의 경로가 유효하면 스크린 이미지를 첨부파일에 넣는다.
                if (2 < mScreenPath.Length) {
                    // The screenshot is always labelled image/jpeg, whatever its file extension.
                    message.Attachments.Add(new Attachment(mScreenPath, new System.Net.Mime.ContentType("image/jpeg")));
                }
                // Exception이 있으면.
                if (2 < mExceptionFilePath.Length) {
                    message.Attachments.Add(new Attachment(mExceptionFilePath));
                }

                // sp파일의 경로가 유효하면 sp파일을 첨부 파일에 넣는다.
                if (2 < mScProjectFilePath.Length) {
                    message.Attachments.Add(new Attachment(mScProjectFilePath));
                }
                // 로그파일의 경로
                if (2 < mLogFilePath.Length) {
                    message.Attachments.Add(new Attachment(mLogFilePath));
                }
                // Any failure here, including a missing attachment file opened above, lands in the
                // catch and returns false.
                smtp.Send(message);

            } catch (Exception e) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Both values use the same key and IV. Any failure is written to the console and returns
        /// false.
        /// </summary>
        private bool decryptDevInfo() {
            try {
                mBugReportEmail = DecryptStringFromBytes(com.bridara.scapp.bugreport.Properties.Resources.mail_addr, com.bridara.scapp.bugreport.Properties.Resources.aes_key, com.bridara.scapp.bugreport.Properties.Resources.aes_iv);
                mDevPassword = DecryptStringFromBytes(com.bridara.scapp.bugreport.Properties.Resources.passwd, com.bridara.scapp.bugreport.Properties.Resources.aes_key, com.bridara.scapp.bugreport.Properties.Resources.aes_iv);
                return true;
            } catch (Exception e) {
                Console.WriteLine("Error: {0}", e.Message);
                return false;
            }
        }

        /// <summary>
        /// Encodes the text as UTF-8 and encrypts it with the given key and IV. The result is
        /// returned as Base64.
        /// </summary>
        static string EncryptStringFromBytes(string inputtext, byte[] Key, byte[] IV) {
            // Check arguments. 
            if (inputtext == null || inputtext.Length <= 0)
                throw new ArgumentNullException("cipherText");
            if (Key == null || Key.Length <= 0)
                throw new ArgumentNullException("Key");
            if (IV == null || IV.Length <= 0)
                throw new ArgumentNullException("IV");

            // Declare the string used to hold 
            // the encrypted text. 
            string encrypted = null;
            byte[] encryptedtext = null;
            // Create an RijndaelManaged object 
            // with the specified key and IV. 
            using (RijndaelManaged rijAlg = new RijndaelManaged()) {
                // Rijndael accepts only 16, 24 or 32 byte keys. Other lengths throw here.
                rijAlg.Key = Key;
                rijAlg.IV = IV;

                // Create an encryptor to perform the stream transform.
                ICryptoTransform encryptor = rijAlg.CreateEncryptor(rijAlg.Key, rijAlg.IV);

                // Create the streams used for encryption. 
                using (MemoryStream msEncrypt = new MemoryStream()) {
                    using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write)) {
                        // Convert the string into an array of bytes.
                        byte[] inputbytes = Encoding.UTF8.GetBytes(inputtext);
                        // Write all text to the cryptographic stream.
                        csEncrypt.Write(inputbytes, 0, inputbytes.Length);
                    }
                    // Read only after the CryptoStream is disposed, because disposal writes the
                    // final padded block.
                    encryptedtext = msEncrypt.ToArray();
                    encrypted = Convert.ToBase64String(encryptedtext);
                }
            }
            // Return the encrypted bytes as a Base64 string. 
            return encrypted;
        }

        /// <summary>
        /// Takes raw cipher bytes. Output from EncryptStringFromBytes must be Base64-decoded before
        /// it is passed here.
        /// </summary>
        static string DecryptStringFromBytes(byte[] cipherText, byte[] Key, byte[] IV) {
            // Check arguments. 
            if (cipherText == null || cipherText.Length <= 0)
                throw new ArgumentNullException("cipherText");
            if (Key == null || Key.Length <= 0)
                throw new ArgumentNullException("Key");
            if (IV == null || IV.Length <= 0)
                throw new ArgumentNullException("IV");



            // Declare the string used to hold 
            // the decrypted text. 
            string plaintext = null;

            // Create an RijndaelManaged object 
            // with the specified key and IV. 
            using (RijndaelManaged rijAlg = new RijndaelManaged()) {
                rijAlg.Key = Key;
                rijAlg.IV = IV;

                // Create a decrytor to perform the stream transform.
                ICryptoTransform decryptor = rijAlg.CreateDecryptor(rijAlg.Key, rijAlg.IV);

                // Create the streams used for decryption. 
                using (MemoryStream msDecrypt = new MemoryStream(cipherText)) {
                    // A wrong key or IV usually shows up as a padding CryptographicException while
                    // reading.
                    using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read)) {

                        // The reader's default UTF-8 decoding matches the UTF-8 encoding used when
                        // encrypting.
                        using (StreamReader srDecrypt = new StreamReader(csDecrypt)) {
                            // Read the decrypted bytes from the decrypting stream 
                            // and place them in a string.
                            plaintext = srDecrypt.ReadToEnd();
                        }
                    }
                }

            }

            return plaintext;
        }

        private void mBtn_Send_Click(object sender, EventArgs e) {
            if (!sendExceptionToEMail()) {
                MessageBox.Show(StringRes.get(StringRes.STR_ERR_SEND));
            }
            // The form closes whether or not the send succeeded, after any error message has been
            // dismissed.
            Close();
        }

        private void mBtn_Close_Click(object sender, EventArgs e) {
            Close();

        }
    }
}
