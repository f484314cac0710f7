/*
 * Speaks the first argument or a default greeting, polls until done, then prints the yes/no answer
 * heard.
 */
using System;
using System.Threading;
using VoiceLib;

Speaker speaker = Speaker.GetInstance();
speaker.Voice = Voice.eSpeak_vi;
speaker.Speak(args.Length > 0 ? args[0] : "Xin chào");
while (!speaker.CanSpeak())
{
    Thread.Sleep(100);
}
Console.WriteLine(Listener.GetInstance().listenToYesNo("yes", "no"));
