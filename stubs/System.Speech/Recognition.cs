// Stands in for Windows' System.Speech.Recognition and its microphone, which throw off Windows.
// The default audio input is standard input, one line one utterance, and a grammar matches a
// line by its text.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace System.Speech.Recognition
{
    public class GrammarBuilder
    {
        internal string Phrase { get; }

        public GrammarBuilder(string phrase)
        {
            Phrase = phrase;
        }
    }

    public class Grammar
    {
        // Null for dictation, which matches any words.
        internal string Phrase { get; }

        public Grammar(GrammarBuilder builder)
        {
            Phrase = builder.Phrase;
        }

        protected Grammar()
        {
        }
    }

    public class DictationGrammar : Grammar
    {
    }

    public class RecognizedWordUnit
    {
        public string Text { get; internal set; }
    }

    public class RecognitionResult
    {
        public string Text { get; internal set; }
        public List<RecognizedWordUnit> Words { get; internal set; }
    }

    public class SpeechRecognizedEventArgs : EventArgs
    {
        public RecognitionResult Result { get; internal set; }
    }

    public class SpeechRecognitionEngine : IDisposable
    {
        // Standard input has one reader: a line still awaited when a call timed out is the
        // one that the next call waits for.
        private static Task<string> s_pendingLine;
        private readonly List<Grammar> m_grammars = new List<Grammar>();

        public SpeechRecognitionEngine()
        {
        }

        public SpeechRecognitionEngine(CultureInfo culture)
        {
        }

        public void SetInputToDefaultAudioDevice()
        {
        }

        public void UnloadAllGrammars()
        {
            m_grammars.Clear();
        }

        public void LoadGrammar(Grammar grammar)
        {
            m_grammars.Add(grammar);
        }

        public RecognitionResult Recognize(TimeSpan initialSilenceTimeout)
        {
            s_pendingLine ??= Task.Run(() => Console.In.ReadLine());
            if (!s_pendingLine.Wait(initialSilenceTimeout))
            {
                return null;
            }
            string line = s_pendingLine.Result?.Trim();
            s_pendingLine = null;
            if (string.IsNullOrEmpty(line))
            {
                return null;
            }
            foreach (Grammar grammar in m_grammars)
            {
                string text = grammar.Phrase?.Trim() ?? line;
                if (string.Equals(line, text, StringComparison.OrdinalIgnoreCase))
                {
                    return new RecognitionResult
                    {
                        Text = text,
                        Words = text.Split(' ', StringSplitOptions.RemoveEmptyEntries)
                            .Select(word => new RecognizedWordUnit { Text = word }).ToList()
                    };
                }
            }
            return null;
        }

        public void RecognizeAsyncStop()
        {
        }

        // Standard input stays open for the other engines; only the grammars go.
        public void Dispose()
        {
            m_grammars.Clear();
        }
    }
}
