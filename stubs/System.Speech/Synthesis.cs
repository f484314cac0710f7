// Stands in for Windows' System.Speech.Synthesis, which throws off Windows. The installed voices
// are espeak-ng's, and espeak-ng speaks: its speech is written to speech.wav in the temporary
// folder in place of the default audio device.
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;

namespace System.Speech.Synthesis
{
    public enum VoiceAge { NotSet }

    /// <summary>
    /// Unlike System.Speech, whose VoiceGender also has Neutral, this stub has only NotSet, Male
    /// and Female.
    /// </summary>
    public enum VoiceGender { NotSet, Male, Female }

    public class VoiceInfo
    {
        public string Name { get; internal set; }
        public CultureInfo Culture { get; internal set; }
        public VoiceAge Age { get; internal set; }
        public VoiceGender Gender { get; internal set; }
        public string Description { get; internal set; }
        public string Id { get; internal set; }
    }

    public class InstalledVoice
    {
        public VoiceInfo VoiceInfo { get; internal set; }
        /// <summary>
        /// Always true in this stub, whereas the real InstalledVoice.Enabled can be set to false.
        /// </summary>
        public bool Enabled { get { return true; } }
    }

    public class SpeakCompletedEventArgs : EventArgs
    {
    }

    public class SpeechSynthesizer : IDisposable
    {
        private const string NamePrefix = "eSpeak-";
        private string m_language;
        private int m_rate;
        private Process m_espeak;

        public event EventHandler<SpeakCompletedEventArgs> SpeakCompleted;

        public void SetOutputToDefaultAudioDevice()
        {
        }

        public List<InstalledVoice> GetInstalledVoices()
        {
            ProcessStartInfo start = new ProcessStartInfo("espeak-ng", "--voices") { RedirectStandardOutput = true };
            List<InstalledVoice> voices = new List<InstalledVoice>();
            using (Process espeak = Process.Start(start))
            {
                // After the header, each line holds: Pty, Language, Age/Gender, VoiceName, File.
                foreach (string line in espeak.StandardOutput.ReadToEnd().Split('\n', StringSplitOptions.RemoveEmptyEntries).Skip(1))
                {
                    string[] columns = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    voices.Add(new InstalledVoice
                    {
                        VoiceInfo = new VoiceInfo
                        {
                            Name = NamePrefix + columns[1],
                            Culture = new CultureInfo(columns[1]),
                            Gender = columns[2].EndsWith("F") ? VoiceGender.Female : VoiceGender.Male,
                            Description = columns[3],
                            Id = columns[4]
                        }
                    });
                }
            }
            return voices;
        }

        public void SelectVoice(string name)
        {
            if (!GetInstalledVoices().Any(voice => voice.VoiceInfo.Name == name))
            {
                throw new ArgumentException("No installed voice is named " + name, nameof(name));
            }
            m_language = name.Substring(NamePrefix.Length);
        }

        public int Rate
        {
            get { return m_rate; }
            set
            {
                if (value < -10 || value > 10)
                {
                    throw new ArgumentOutOfRangeException(nameof(value), value, "Rate takes -10 to 10.");
                }
                m_rate = value;
            }
        }

        /// <summary>
        /// Unlike System.Speech, which queues each SpeakAsync prompt, this starts a new espeak-ng
        /// process at once even while one is still running, and only the latest is kept for
        /// SpeakAsyncCancelAll.
        /// </summary>
        public void SpeakAsync(string text)
        {
            ProcessStartInfo start = new ProcessStartInfo("espeak-ng");
            if (m_language != null)
            {
                start.ArgumentList.Add("-v");
                start.ArgumentList.Add(m_language);
            }
            // 175 words a minute at rate 0, three times faster at 10 and slower at -10.
            start.ArgumentList.Add("-s");
            start.ArgumentList.Add(((int)Math.Round(175 * Math.Pow(3, m_rate / 10.0))).ToString(CultureInfo.InvariantCulture));
            start.ArgumentList.Add("-w");
            start.ArgumentList.Add(Path.Combine(Path.GetTempPath(), "speech.wav"));
            start.ArgumentList.Add(text);
            m_espeak = new Process { StartInfo = start, EnableRaisingEvents = true };
            m_espeak.Exited += (sender, e) => SpeakCompleted?.Invoke(this, new SpeakCompletedEventArgs());
            m_espeak.Start();
        }

        public void SpeakAsyncCancelAll()
        {
            if (m_espeak != null && !m_espeak.HasExited)
            {
                m_espeak.Kill();
                m_espeak.WaitForExit();
            }
        }

        public void Dispose()
        {
            SpeakAsyncCancelAll();
        }
    }
}
