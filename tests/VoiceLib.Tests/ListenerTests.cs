/*
 * Feeds one typed line through standard input, which the recognition stub hears as an utterance:
 * only a line equal to the yes phrase gives true, while the no phrase or anything else gives
 * false.
 */
using System;
using System.IO;
using VoiceLib;
using Xunit;

namespace VoiceLib.Tests
{
    public class ListenerTests
    {
        [Theory]
        [InlineData("yes", "no", "yes\n", true)]
        [InlineData("yes", "no", "no\n", false)]
        [InlineData("yes", "no", "maybe\n", false)]
        [InlineData("yes please", "no thanks", "yes please\n", true)]
        public void ListenToYesNoAnswersByTheLineHeard(string yes, string no, string typed, bool expected)
        {
            Console.SetIn(new StringReader(typed));
            Assert.Equal(expected, Listener.GetInstance().listenToYesNo(yes, no, 2));
        }
    }
}
