using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The tuner's microphone: AudioFeedback's pipeline, with the detected pitches in Hz handed to the
/// tuner marker instead of the song reader.
/// </summary>
public class AudioFeedbackTuner : AudioFeedback
{
    public MovePerFrequency tunerBallScript;

    protected override void handOnPitches(List<int> pitches, List<string> pitchNoteNames)
    {
        tunerBallScript.receivePitches(pitches, false);
    }

    /// <summary>
    /// The menu is left through here even when the tuner never listened (an automatic sign-in
    /// hides it before it starts), so only a microphone that this object started is ended.
    /// </summary>
    public new void EndMicrophoneInput()
    {
        if (GetComponent<AudioSource>().clip != null)
        {
            base.EndMicrophoneInput();
        }
    }
}
