// Stand-in for the Android Native Audio plug-in (not the plug-in itself): no audio files ship and
// nothing sounds. Loading hands out ids; load, play and release print the file's path, and a
// played ANAMusic file counts as playing for one second of game time.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Nn.Ana.Extension
{
    public static class AndroidNativeAudio
    {
        internal static Dictionary<int, string> files = new Dictionary<int, string>();
        internal static int lastId;

        public static void makePool(int maxStreams) => Debug.Log("Native audio: pool of " + maxStreams + " streams");

        public static int load(string audioFile, bool usePersistentDataPath, Action<int> callback)
        {
            Debug.Log("Native audio: load " + audioFile);
            files[++lastId] = audioFile;
            return lastId;
        }

        public static int play(int fileID, float leftVolume, float rightVolume, int priority, int loop, float rate)
        {
            Debug.Log("Native audio: play " + files[fileID]);
            return fileID;
        }

        public static void unload(int fileID)
        {
            Debug.Log("Native audio: unload " + files[fileID]);
            files.Remove(fileID);
        }

        public static void releasePool() => Debug.Log("Native audio: pool released");
    }
}

public static class ANAMusic
{
    private static Dictionary<int, float> playedAt = new Dictionary<int, float>();

    public static int load(string audioFile, bool usePersistentDataPath, bool loadAsynchronous, Action<int> loadedCallback, bool playInBackground)
    {
        Debug.Log("Native music: load " + audioFile);
        Nn.Ana.Extension.AndroidNativeAudio.files[++Nn.Ana.Extension.AndroidNativeAudio.lastId] = audioFile;
        return Nn.Ana.Extension.AndroidNativeAudio.lastId;
    }

    public static void play(int musicID, Action<int> completionCallback)
    {
        Debug.Log("Native music: play " + Nn.Ana.Extension.AndroidNativeAudio.files[musicID]);
        playedAt[musicID] = Time.time;
    }

    public static bool isPlaying(int musicID) => playedAt.TryGetValue(musicID, out float t) && Time.time < t + 1f;

    public static void release(int musicID)
    {
        Debug.Log("Native music: release " + Nn.Ana.Extension.AndroidNativeAudio.files[musicID]);
        Nn.Ana.Extension.AndroidNativeAudio.files.Remove(musicID);
        playedAt.Remove(musicID);
    }
}
