/*
 * Wraps a single shared SpeechSynthesizer that speaks text aloud through the default audio device,
 * with the voice chosen from a fixed enum. Callers get the object through GetInstance, which
 * creates it, subscribes to completion events and resets the speaking state. Setting Voice maps
 * the enum to an installed voice name and records whether that worked, and Speak stays silent
 * while it has not. The static state moves to Speaking in Speak and back to Completed when speech
 * finishes, fails or is stopped, which is what CanSpeak reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Speech.Synthesis;

namespace VoiceLib
{
    // Voice dependent from Language
    // Must install "Mai Dung" for Vietnamese language
    // selecting a voice you can select the language automaticaly
    public enum Voice
    {
        /// <summary>
        /// Each value maps to an installed voice name in the Voice setter.
        /// </summary>
        eSpeak_vi ,
		Mai_Dung,
        Minh_Du,
        NHMTTS_Voice_Female,
        NHMTTS_Voice_Male

    }

    // speaking class
    public class Speaker
    {
        // provide List support Voice so Programer can select instead of using Vietnamese 
        public enum Lang { English, Vietnamese, French }

        //---------

        private static Speaker m_instance = null;

        public enum SpeakingState { Start, Speaking, Completed }
        /// <summary>
        /// Static, so it is shared across the process; it stays Start until the first Speak, and
        /// CanSpeak is true for both Start and Completed.
        /// </summary>
        static SpeakingState mState;
        public bool CanSpeak() { return mState != SpeakingState.Speaking; }
        //---------
        private SpeechSynthesizer m_speech;
        /// <summary>
        /// Written only by the Voice setter; Speak returns without speaking while this is false.
        /// </summary>
        private bool m_SaoMaiLibInstalled;
        private Voice m_voice = Voice.Minh_Du;



        public static Speaker GetInstance()
        {
            if (m_instance == null)
            {
                m_instance = new Speaker();
                // Each finished asynchronous prompt resets the shared state through this handler.
                m_instance.m_speech.SpeakCompleted += speakCompleted;
                mState = SpeakingState.Start;
            }

            return m_instance;

        }

        //------
        static void speakCompleted(object sender, SpeakCompletedEventArgs e)
        {
            mState = SpeakingState.Completed;
        }

        private Speaker()
        {
            m_speech = new SpeechSynthesizer();
            m_speech.SetOutputToDefaultAudioDevice();
            // Goes through the property, so if Minh Du is missing the flag is false and Speak
            // stays silent until another voice is set successfully.
            Voice = Voice.Minh_Du;
        }

        //----------
        public Voice Voice
        {
            get { return m_voice; }
            set
            {
                try
				{
					// SelectVoice throws when the name is not installed or usable, which skips the
					// assignment below, so the getter keeps the old voice; e.g. setting Mai_Dung
					// without it installed leaves Voice at Minh_Du and disables Speak.
					switch (value)
					{
						case Voice.eSpeak_vi:
							m_speech.SelectVoice("eSpeak-vi");
							break;
						case Voice.Mai_Dung:
							m_speech.SelectVoice("Mai Dung");
							break;
						case Voice.NHMTTS_Voice_Male:
							m_speech.SelectVoice("NHMTTS Voice (Male)");
							break;
						case Voice.NHMTTS_Voice_Female:
							m_speech.SelectVoice("NHMTTS Voice (Female)");
							break;
						case Voice.Minh_Du:
							m_speech.SelectVoice("Minh Du");
							break;
					}
					m_voice = value;
					m_SaoMaiLibInstalled = true;
				}
				catch (Exception)
				{
					m_SaoMaiLibInstalled = false;
				}

            }
        }

        /// <summary>
        /// print the installed voices and their details to the console
        /// </summary>
        public void PrintSupportLanguages()
        {
            // A separate synthesizer, so trying each voice here never changes the voice of
            // m_speech.
            using (SpeechSynthesizer tts = new SpeechSynthesizer())
            {
                // Output information about all of the installed voices. 
                Console.WriteLine("Installed voices can use ------------------");
                foreach (InstalledVoice voice in tts.GetInstalledVoices())
                {
                    VoiceInfo info = voice.VoiceInfo;
                    // Name and culture are printed only when the voice can be selected; the
                    // remaining details print either way.
                    try
                    {
                        tts.SelectVoice(info.Name);
                        Console.WriteLine(" Name:          " + info.Name);
                        Console.WriteLine(" Culture:       " + info.Culture);
                    }
                    catch (Exception e)
                    {
                        e.Message.ToString();
                    }
                    Console.WriteLine(" Age:           " + info.Age);
                    Console.WriteLine(" Gender:        " + info.Gender);
                    Console.WriteLine(" Description:   " + info.Description);
                    Console.WriteLine(" ID:            " + info.Id);
                    Console.WriteLine(" Enabled:       " + voice.Enabled);
                }
            }
        }

        /// <summary>
        /// speak slower or faster
        /// </summary>
        public int SpeedRate
        {
            get
            {
                return m_speech.Rate;
            }

            set
            {
                // Rate accepts -10 to 10; other values make the synthesizer throw.
                m_speech.Rate = value;
            }
        }


        /// <summary>
        /// speak the text asynchronously with the selected voice
        /// does nothing if the selected voice could not be set
        /// change the Voice property if needed
        /// </summary>
        /// <param name="text"></param>
        public void Speak(string text)
        {
            if (m_SaoMaiLibInstalled == false)
            {
                return;
            }
            // Set before SpeakAsync so CanSpeak turns false at once; the completion handler or the
            // catch below sets it back.
            mState = SpeakingState.Speaking;

            try
            {
                Console.WriteLine("Speak : " + text);
                m_speech.SpeakAsync(text);
            }
            catch (Exception)
            {
                // force speakingState to Completed 
                mState = SpeakingState.Completed;
                Console.WriteLine("Speak error " + text);
            }

        }

        /// <summary>
        /// stop speaking
        /// </summary>
        public void StopSpeech()
        {
            // Set first so CanSpeak returns true even if cancelling throws.
            mState = SpeakingState.Completed;

            try
            {
                m_speech.SpeakAsyncCancelAll();
            }
            catch (Exception)
            {
                mState = SpeakingState.Completed;
            }
        }


    }
   
}
