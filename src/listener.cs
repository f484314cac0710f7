using System;
using System.Speech.Recognition;
using System.Globalization;

namespace VoiceLib
{
	/// <summary>
	/// One shared instance owns the only recognition engine and its default microphone input, so
	/// every listening call reuses the same engine.
	/// </summary>
	public class Listener
	{
		//----------------

		private static Listener m_instance = null;

		private SpeechRecognitionEngine _recognizer;

		public static Listener GetInstance()
		{
			if (m_instance == null)
			{
				m_instance = new Listener();
			}
			return m_instance;
		}

		//--------
		private Listener()
		{	
			// English Language must be installed in your PC 
			_recognizer = new SpeechRecognitionEngine();
			_recognizer.Dispose();
			// Listen for English
			_recognizer = new SpeechRecognitionEngine(new CultureInfo("en-US"));

			// Configure the input to the speech recognizer.
			_recognizer.SetInputToDefaultAudioDevice();
		}


		//-------

		public bool listenToYesNo(string yes, string no, int second = 10)
		{
			bool result = false;
			try
			{
				_recognizer.UnloadAllGrammars();
				_recognizer.LoadGrammar(new Grammar(new GrammarBuilder(yes)));
				_recognizer.LoadGrammar(new Grammar(new GrammarBuilder(no)));

				// Blocks for up to the given number of seconds and returns null when nothing
				// matched in that time.
				var recognized = _recognizer.Recognize(new TimeSpan(0, 0, second));
				if (recognized != null)
				{
					// The result's text is the whole phrase of the grammar that matched, so it
					// equals yes or no even where they hold several words.
					if (recognized.Text == yes)
					{
						return true;
					}
					else if(recognized.Text == no)
					{
						return false;
					}
				}
			}
			catch (Exception e)
			{
				Console.WriteLine(e.Message);
				return false;
			}


			// Still false here, so a timeout or an unmatched word counts as no, as an exception
			// does.
			return result;
		}

		// listen for some time 
		// then return the user words 
		// for user "no word" or "noise" return empty string
		private string listenSomeSeconds(int second = 10)
		{
			string result = "";
			try
			{
				// Dropping the yes/no phrases first makes this call match free dictation instead
				// of only those two words.
				_recognizer.UnloadAllGrammars();
				_recognizer.LoadGrammar(new DictationGrammar());

				RecognitionResult recognized = _recognizer.Recognize(new TimeSpan(0, 0, second));
				if (recognized != null)
				{					
					foreach (RecognizedWordUnit r in recognized.Words)
					{
						// Each word is followed by a space, so a non-empty result always ends with
						// one trailing space.
						result = result +  r.Text + " ";
					}
				}
			}
			catch(Exception e)
			{
				Console.WriteLine(e.Message);
				return "";
			}


			return result;
		}


		//
		// stop listen
		//
		private void stopListen()
		{
			// do not listen anything
			_recognizer.UnloadAllGrammars();

			// This stops an asynchronous session only; the blocking Recognize calls above have
			// already returned by the time they finish.
			_recognizer.RecognizeAsyncStop();
		}

		private static void _recognizeSpeechAndWriteToConsole_SpeechRecognized(object sender, SpeechRecognizedEventArgs e)
		{
			if (e.Result.Text == "yes")
			{
				Console.WriteLine("yes");
			}
			else
			{
				Console.WriteLine(e.Result.Text);
			}
		}
	}



}
