// Stand-in for System.Speech (absent under Mono): the SpeechSynthesizer members the main program
// calls. The text is handed on to Debian's espeak-ng (package espeak-ng), which speaks it on the
// default audio device. Without espeak-ng on the PATH, SetOutputToDefaultAudioDevice throws, as the
// real class does when no audio output can be bound.
using System.Diagnostics;
using System.IO;

namespace System.Speech.Synthesis
{
    public class SpeechSynthesizer : IDisposable
    {
        public const string ENGINE = "espeak-ng";
        private string mEnginePath;

        public void SetOutputToDefaultAudioDevice()
        {
            mEnginePath = findEngine();
            if (mEnginePath == null) throw new InvalidOperationException(ENGINE + " is not installed");
        }

        /// <summary>Speaks the text and returns when it has been spoken.</summary>
        public void Speak(string textToSpeak)
        {
            if (mEnginePath == null) SetOutputToDefaultAudioDevice();
            ProcessStartInfo info = new ProcessStartInfo(mEnginePath, "--stdin");
            info.UseShellExecute = false;
            info.RedirectStandardInput = true;
            info.CreateNoWindow = true;
            using (Process process = Process.Start(info))
            {
                process.StandardInput.WriteLine(textToSpeak);
                process.StandardInput.Close();
                process.WaitForExit();
            }
        }

        private static string findEngine()
        {
            string path = Environment.GetEnvironmentVariable("PATH") ?? "";
            foreach (string dir in path.Split(Path.PathSeparator))
            {
                if (dir.Length == 0) continue;
                string file = Path.Combine(dir, ENGINE);
                if (File.Exists(file)) return file;
            }
            return null;
        }

        public void Dispose()
        {
        }
    }
}
