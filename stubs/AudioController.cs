// A plain stand-in for the audio toolkit. There is no sound device here: it prints what would start or stop.
using System;

public static class AudioController
{
    public static void Play(string audioID) => Console.WriteLine("audio: play " + audioID);
    public static void Stop(string audioID) => Console.WriteLine("audio: stop " + audioID);
    public static void PlayMusic(string audioID, float volume, float delay, float startTime) => Console.WriteLine("audio: music " + audioID);
}
