using UnityEngine;
using System;
using System.Collections.Generic;
using System.Diagnostics;

/// <summary>
/// Samples the microphone one DSP buffer at a time, picks spectral peaks, and sends the matching
/// note names to fileReaderScript.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class AudioFeedback : MonoBehaviour
{
	
	/// <summary>
	/// With the 2048-point padded FFT, each bin is 11025 / 2048 ≈ 5.38 Hz wide.
	/// </summary>
	public static int sampleRate = 11025;
	private static int ERROR_MARGIN = 5;
	
	public static string[] noteNames = {"D3", "D#3", "E3", "F3", "F#3", "G3", "G#3", "A3", "A#3", "B3", "C4", "C#4",
  			"D4", "D#4", "E4", "F4", "F#4", "G4", "G#4", "A4", "A#4", "B4", "C5", "C#5", "D5"};
	
	/// <summary>
	/// Parallel to noteNames: entry i is the nominal pitch of noteNames[i], so both arrays must
	/// keep the same length and order.
	/// </summary>
	public static int[] frequency = {146, 156, 165, 175, 185, 196, 208, 220, 233, 247, 262, 277, 294, 311, 330, 349, 370, 392, 415, 
		440, 466, 494, 523, 554, 587};
	/// <summary>
	/// Margins grow with pitch because semitone spacing grows. Like frequency, this array must stay
	/// index-aligned with noteNames.
	/// </summary>
	public static int[] errorMargins = {5, 5, 5, 5, 5, 5, 6, 6, 7, 7, 7, 8, 8, 8, 9, 9, 10, 11, 12, 12, 13, 14, 15, 15, 17};
	
	private AudioConfiguration defaultAudioConfiguration;
	private int channel;
	private AudioSource audioSource;
	private string microphone;

	public ReadDataFromFile fileReaderScript;
	/// <summary>
	/// 512 equals the dspBufferSize set in Start, so each callback fills exactly one frame.
	/// Zero-padding that frame to 2048 points gives finer (~5.38 Hz) bin spacing.
	/// </summary>
	private int fftSizeBeforeZeroPadd = 512;
	private int fftSizeAfterZeroPadd = 2048;

	// For DFT stuff
	private float[] arrReBeforeZeroPadd;
	private float[] arrReAfterZeroPadd;
	private float[] arrIAfterZeroPadd;
	public float[] fftResult;
	public FFT fft;
	private float[] window;
	private Stopwatch stopwatch;

	public List<int> detectedPitches;
	
	private float timer = 0;

	public int channelsTemp;
	public int sizeTemp;
	public int dspBufferLength;
	public int numBuffers;
	public bool startProcessing;
	
	void Awake() 
	{
		// Set up memory for use in FFT
		arrReBeforeZeroPadd = new float[fftSizeBeforeZeroPadd];
		arrReAfterZeroPadd = new float[fftSizeAfterZeroPadd];
		arrIAfterZeroPadd = new float[fftSizeAfterZeroPadd];
		// Only the first half of the bins is kept, since the spectrum of real input is mirrored.
		fftResult = new float[(int)(fftSizeAfterZeroPadd / 2)];

		window = new float[fftSizeBeforeZeroPadd];
		window = Hanning(window);

		// p = log2(2048) = 11, so the padded size must stay a power of two.
		uint p = (uint)Math.Log(fftSizeAfterZeroPadd, 2);
		fft = new FFT();
		fft.init(p);

		detectedPitches = new List<int>();
	}
	
	void Start()
	{
		AudioConfiguration config = AudioSettings.GetConfiguration();
		config.speakerMode = AudioSpeakerMode.Stereo;
		config.numVirtualVoices = 512;
		config.numRealVoices = 32;
		// Captured before the sample rate and buffer size are changed, so that EndMicrophoneInput
		// can put those two settings back.
		defaultAudioConfiguration = config;
		
		config.sampleRate = sampleRate;
		config.dspBufferSize = fftSizeBeforeZeroPadd; //512
		
		AudioSettings.Reset(config);
		
		audioSource = GetComponent<AudioSource>();

		// Uses the first capture device. If no device exists, indexing the empty array throws.
		microphone = Microphone.devices[0];
		// Records into a looping one-second clip at the same rate as the output, which the
		// AudioSource plays back.
		audioSource.clip = Microphone.Start(microphone, true, 1, sampleRate);
		audioSource.loop = true;
		
		// Blocks until the recording position moves, so playback never starts on an empty clip.
		while (!(Microphone.GetPosition (microphone) > 0)) {}
		audioSource.Play();
		
		stopwatch = new Stopwatch();
		timer = 0;
	}	
	
	public void EndMicrophoneInput()
	{
		AudioSettings.Reset(defaultAudioConfiguration);
		audioSource.clip.UnloadAudioData();
		Microphone.End(microphone);
	}
	
	/// <summary>
	/// Runs on the audio thread once per DSP buffer. Only one channel is deinterleaved, so
	/// data.Length / channels must not exceed 512.
	/// </summary>
	void OnAudioFilterRead (float[] data, int channels)
	{
		int n = 0;
        for (int i = channel; i < data.Length; i = i + channels)
        {
            arrReBeforeZeroPadd [n] = data [i];
			n++;
        }
		// The window is applied before padding so that it covers only the real samples.
		for (int i = 0; i<fftSizeBeforeZeroPadd; i++) {
			arrReBeforeZeroPadd[i] *= window[i];
		}
		// fft.run writes its result into both arrays, so the imaginary part and the padded tail
		// must be reset on every call.
		System.Array.Clear (arrIAfterZeroPadd, 0, fftSizeAfterZeroPadd);

		for (int i = 0; i < fftSizeBeforeZeroPadd; i++) {
			arrReAfterZeroPadd [i] = arrReBeforeZeroPadd[i];
		}
		for (int i = fftSizeBeforeZeroPadd; i <fftSizeAfterZeroPadd; i++) {
			arrReAfterZeroPadd [i] = 0;
		}

		fft.run (arrReAfterZeroPadd, arrIAfterZeroPadd);
		for (int i = 0; i < (fftSizeAfterZeroPadd/2); ++i) {
			// Magnitude is scaled by the padded length, 2048.
			fftResult [i] = (float)Math.Sqrt (arrReAfterZeroPadd [i] * arrReAfterZeroPadd [i] + arrIAfterZeroPadd [i] * arrIAfterZeroPadd [i])/fftSizeAfterZeroPadd;
		}

		// Bins 26 to 110 span roughly 140 to 592 Hz, which covers the 146 to 587 Hz note table.
		// The 0.001 threshold sets the peak-picking hysteresis.
		getPeakFrequency (26, 111, 0.001f);

		List<string> receivedNoteNames = new List<string> ();
		string test = string.Empty;
		for (int i = 0; i < detectedPitches.Count; ++i) {

			receivedNoteNames.Add (frequencyToNoteName(detectedPitches [i]));
						
			test = test + detectedPitches [i] + "\n";
		}

		if (detectedPitches.Count != 0) {
			handOnPitches (detectedPitches, receivedNoteNames);
		}

		// Cleared so that the next callback starts with no carried-over pitches.
		detectedPitches.Clear ();
	}
	
	/// <summary>
	/// The one step a subclass may replace: where the pitches of a buffer go, in Hz and as names.
	/// </summary>
	protected virtual void handOnPitches (List<int> pitches, List<string> pitchNoteNames)
	{
		fileReaderScript.receivePitchNoteNames (pitchNoteNames);
	}

	/// <summary>
	/// Returns the first note whose margin contains fr, or an empty string if none does; an empty
	/// string is still added to the list.
	/// </summary>
	private String frequencyToNoteName(int fr)
	{
		// Compare the frequency to the values in the allowable notes list
		bool noMatch = true;
		int noteIndex = -1;
		for (int i = 0; i < frequency.Length && noMatch; i++)
		{
			// If the frequency given is within the error margin of the note in the list,
			// it matches the note in the list (in tune)
			if ((fr <= frequency[i] + errorMargins[i]) && (fr >= frequency[i] - errorMargins[i]))
			{
				noMatch = false;
				noteIndex = i;
			}
		}
		
		// If there was no match, don't draw anything.
		if (noteIndex == -1)
		{
			return string.Empty;
		}
		
		// If the frequency was in the list, print the name of the note on the screen.
		return noteNames[noteIndex];
	}

	// A Hanning window on the data prior to FFTs ...
	// to minimizes spectral leakage/scalloping/ripple/aliasing
	private float[] Hanning(float[] input)
	{
		for (int i = 0; i < input.Length; i++)
			input[i] = 0.5f * (1- Mathf.Cos(2 * Mathf.PI * i / (fftSizeBeforeZeroPadd)));
		return input;
	}

	/// <summary>
	/// Hysteresis peak picker. A peak counts once the signal falls threshold below it. The loop
	/// stops before index length, so length is an end bin, not a count. Bin k lies at
	/// k * 11025 / 2048 Hz, in integer division: maxIndex 27 gives 145.
	/// </summary>
	void getPeakFrequency(int offset, int length, float threshold){
		int mode = 1; // 1 == max, 0 == min
		
		// Initialize max and min stuff
		float minimum = fftResult [offset]; 
		float maximum = fftResult [offset];
		int minIndex = offset;
		int maxIndex = offset;
		for (int t = offset; t < length; t++) {
			float value = fftResult[t]; 
			
			// Setting min and max values
			if (value > maximum) { 
				maximum = value; 
				maxIndex = t; 
			} 
			
			if (value < minimum) { 
				minimum = value; 
				minIndex = t; 
			} 
			
			if (mode == 1) { 
				if (value < (maximum - threshold)) {
					int freq = maxIndex * sampleRate / fftSizeAfterZeroPadd;
					detectedPitches.Add (freq);
					mode = 0; 
					minimum = value; 
					minIndex = t; 
				}
			} 
			else { 
				if (value > (minimum + threshold)) { 
					maximum = value; 
					maxIndex = t; 
					mode = 1; 
				}
			}
		} 
	} 

	// Frets and strings have different tunes
	public String fretToNoteNames(int notes, int frets)
	{
		// String 1 starts at D3, index 0, so fret n maps to noteNames[n]. Frets 0 to 19 are valid;
		// anything else returns "NaN".
		if(notes == 1) { //1st note (D)
			if(frets == 0) { // String = 0 fret = 0 means that the string is open (not pressed)
				return noteNames[0];
			}
			
			// Begin with open, first note in the list
			if(frets == 1) {
				return noteNames[1];
			}
			
			if(frets == 2) {
				return noteNames[2];
			}
			
			if(frets == 3) {
				return noteNames[3];
			}
			
			if(frets == 4) {
				return noteNames[4];
			}
			
			if(frets == 5) {
				return noteNames[5];
			}
			
			if(frets == 6) {
				return noteNames[6];
			}
			
			if(frets == 7) {
				return noteNames[7];
			}
			
			if(frets == 8) {
				return noteNames[8];
			}
			
			if(frets == 9) {
				return noteNames[9];
			}
			
			if(frets == 10) {
				return noteNames[10];
			}
			
			if(frets == 11) {
				return noteNames[11];
			}
			
			if(frets == 12) {
				return noteNames[12];
			}
			
			if(frets == 13) {
				return noteNames[13];
			}
			
			if(frets == 14) {
				return noteNames[14];
			}
			
			if(frets == 15) {
				return noteNames[15];
			}
			
			if(frets == 16) {
				return noteNames[16];
			}
			
			if(frets == 17) {
				return noteNames[17];
			}
			
			if(frets == 18) {
				return noteNames[18];
			}
			
			if(frets == 19) {
				return noteNames[19];
			}
			
			return "NaN";
		}
		
		
		// String 2 starts at G3, index 5, so fret n maps to noteNames[n + 5], reaching index 24 at
		// fret 19.
		if(notes == 2) { //2nd note (G)
			if(frets == 0) {
				return noteNames[5];
			}
			
			if(frets == 1) {
				return noteNames[6];
			}
			
			if(frets == 2) {
				return noteNames[7];
			}
			
			if(frets == 3) {
				return noteNames[8];
			}
			
			if(frets == 4) {
				return noteNames[9];
			}
			
			if(frets == 5) {
				return noteNames[10];
			}
			
			if(frets == 6) {
				return noteNames[11];
			}
			
			if(frets == 7) {
				return noteNames[12];
			}
			
			if(frets == 8) {
				return noteNames[13];
			}
			
			if(frets == 9) {
				return noteNames[14];
			}
			
			if(frets == 10) {
				return noteNames[15];
			}
			
			if(frets == 11) {
				return noteNames[16];
			}
			
			if(frets == 12) {
				return noteNames[17];
			}
			
			if(frets == 13) {
				return noteNames[18];
			}
			
			if(frets == 14) {
				return noteNames[19];
			}
			
			if(frets == 15) {
				return noteNames[20];
			}
			
			if(frets == 16) {
				return noteNames[21];
			}
			
			if(frets == 17) {
				return noteNames[22];
			}
			
			if(frets == 18) {
				return noteNames[23];
			}
			
			if(frets == 19) {
				return noteNames[24];
			}
			
			return "NaN";
		}
		
		return "NaN";
	}
	
	/// <summary>
	/// Keeps notes and frets as parallel lists, so an index passed to getNote and to getFret refers
	/// to the same element.
	/// </summary>
	public class DurationNotesFrets
	{
		private List<int> notes = new List<int>();
		private List<int> frets = new List<int>();
		private List<String> noteNames = new List<String>();
		public int duration;
		
		public DurationNotesFrets() {
		}
		
		public void addElement(int note, int fret) { 
			notes.Add(note);
			frets.Add(fret);
		}
		
		public int getNote(int index) {
			return notes[index];
		}
		
		public int getFret(int index) {
			return frets[index];
		}
		
		public int getSize() {
			return notes.Count;
		}
	}
}
