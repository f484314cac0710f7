using System;
using System.IO;
using VoiceLib;
using Xunit;

namespace VoiceLib.Tests
{
    public class ListenerTests
    {
        [Theory]
        [InlineData("yes\n", true)]
        [InlineData("no\n", false)]
        [InlineData("maybe\n", true)]
        public void ListenToYesNoAnswersByTheLineHeard(string typed, bool expected)
        {
            Console.SetIn(new StringReader(typed));
            Assert.Equal(expected, Listener.GetInstance().listenToYesNo("yes", "no", 2));
        }
    }
}
