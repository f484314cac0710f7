/*
 * Drives Speaker through the espeak-ng synthesis stub and judges it by the WAV file the stub
 * writes to the temporary folder: whether one appears, how large it is, and when CanSpeak turns
 * true again. SpeakerWithVietnamese resets the shared instance and removes the file before each
 * test, and SpeakAndWait polls CanSpeak until speech ends, so sizes are read only from finished
 * files.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using VoiceLib;
using Xunit;

// Speaker is one shared instance and Console is process-wide.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VoiceLib.Tests
{
    public class SpeakerTests
    {
        private static readonly string SpeechFile = Path.Combine(Path.GetTempPath(), "speech.wav");

        private static Speaker SpeakerWithVietnamese()
        {
            // Deleting first means a file left by an earlier test cannot satisfy a later size or
            // existence check.
            File.Delete(SpeechFile);
            Speaker speaker = Speaker.GetInstance();
            // Voice and rate are reset because the instance keeps what the previous test set, such
            // as rate 10.
            speaker.Voice = Voice.eSpeak_vi;
            speaker.SpeedRate = 0;
            return speaker;
        }

        private static long SpeakAndWait(Speaker speaker, string text)
        {
            speaker.Speak(text);
            // Right after Speak the speaker must be busy; otherwise the wait below would not
            // really observe the end of speech.
            Assert.False(speaker.CanSpeak());
            Stopwatch waited = Stopwatch.StartNew();
            // Polls every 20 ms for at most 30 seconds; the assert below fails the test if speech
            // has not ended by then.
            while (!speaker.CanSpeak() && waited.Elapsed < TimeSpan.FromSeconds(30))
            {
                Thread.Sleep(20);
            }
            Assert.True(speaker.CanSpeak());
            // The file size stands in for how long the speech lasts.
            return new FileInfo(SpeechFile).Length;
        }

        [Fact]
        public void SpeakWritesSpeechAndFreesTheSpeakerWhenDone()
        {
            Speaker speaker = SpeakerWithVietnamese();
            // The greeting is expected to give more than 10000 bytes, more than an empty or nearly
            // empty file would hold.
            Assert.True(SpeakAndWait(speaker, "Xin chào") > 10000);
        }

        [Fact]
        public void VoiceThatIsNotInstalledKeepsTheVoiceAndSilencesSpeak()
        {
            Speaker speaker = SpeakerWithVietnamese();
            // Mai_Dung is expected to be missing, so the voice stays eSpeak_vi and Speak writes
            // nothing; the missing-file check holds only because SpeakerWithVietnamese deleted the
            // file.
            speaker.Voice = Voice.Mai_Dung;
            Assert.Equal(Voice.eSpeak_vi, speaker.Voice);
            speaker.Speak("Xin chào");
            Assert.True(speaker.CanSpeak());
            Assert.False(File.Exists(SpeechFile));
        }

        [Fact]
        public void HigherSpeedRateGivesShorterSpeechAndOutOfRangeThrows()
        {
            Speaker speaker = SpeakerWithVietnamese();
            long normal = SpeakAndWait(speaker, "Xin chào các bạn");
            speaker.SpeedRate = 10;
            // Under the stub, rate 0 gives 175 words a minute and rate 10 gives 175 × 3 = 525, so
            // the same text should shrink to about a third; the two-thirds bound leaves a margin.
            Assert.True(SpeakAndWait(speaker, "Xin chào các bạn") < normal * 2 / 3);
            Assert.Throws<ArgumentOutOfRangeException>(() => speaker.SpeedRate = 11);
        }

        [Fact]
        public void StopSpeechFreesTheSpeakerAtOnce()
        {
            Speaker speaker = SpeakerWithVietnamese();
            // Forty letters joined by spaces make speech long enough that espeak-ng is still
            // running when StopSpeech is called.
            speaker.Speak(string.Join(" ", new string('a', 40).ToCharArray()));
            Assert.False(speaker.CanSpeak());
            speaker.StopSpeech();
            Assert.True(speaker.CanSpeak());
        }

        [Fact]
        public void PrintSupportLanguagesListsTheVietnameseVoice()
        {
            StringWriter output = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(output);
            try
            {
                Speaker.GetInstance().PrintSupportLanguages();
            }
            finally
            {
                Console.SetOut(console);
            }
            // The expected lines carry the Name and Culture the stub builds from the espeak-ng
            // voice list, in the layout PrintSupportLanguages is expected to print.
            Assert.Contains(" Name:          eSpeak-vi" + Environment.NewLine + " Culture:       vi" + Environment.NewLine, output.ToString());
        }
    }
}
