using UnityEngine;
using System;
using System.Collections.Generic;
using System.Diagnostics;

/// <summary>
/// Multi-pitch variant. Each frame is gated by loudness, whitened, and then run through repeated
/// pick-and-cancel estimation to find several simultaneous pitches.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class AudioFeedbackClapurri : MonoBehaviour
{

	public static string[] noteNames = {"D3", "D#3", "E3", "F3", "F#3", "G3", "G#3", "A3", "A#3", "B3", "C4", "C#4",
		"D4", "D#4", "E4", "F4", "F#4", "G4", "G#4", "A4", "A#4", "B4", "C5", "C#5", "D5"};

	public static int[] frequency = {146, 156, 165, 175, 185, 196, 208, 220, 233, 247, 262, 277, 294, 311, 330, 349, 370, 392, 415, 
		440, 466, 494, 523, 554, 587};
	/// <summary>
	/// This class matches notes within a fixed ±2 Hz window.
	/// </summary>
	public static int[] errorMargins = {2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2};
	public static int[] errorMarginsM = {5, 5, 5, 5, 5, 5, 6, 6, 7, 7, 7, 8, 8, 8, 9, 9, 10, 11, 12, 12, 13, 14, 15, 15, 17};

	public float sensitivity = 100f;

	public int harmonics = 20;
	public int fftWindow = 2048;
	/// <summary>
	/// A 2048-sample frame across 2 channels gives 4096 samples, treated as one stream and padded
	/// to 8192 points.
	/// </summary>
	public int samplingRate = 44100;
	public int stereo = 2;
	public int surroundingBins = 1;
	public double alpha = 52;
	public double beta = 320;
	public double dee = 0.89; // Gamma

	public double[] cb;
	public List<double>[] Hb;
	public List<int>[] hbIndices;
	public double[] freq;
	public double[] whitened;
	public double[] gammaCoeff;
	public double[] f0cands;  //candidate f0s
	public List<int>[] f0index; //sawtooth index coresponding to detected f0s
	public List<int>[] f0indHarm; // index of this detected f0 candidate corresponds to nth harmonic
	public List<double> f0s; //highest estimate for F0

	public double[] hanData;

	public ReadDataFromFile fileReaderScript;
	private AudioSource audioSource;
	private string microphone;

	// For DFT stuff
	private float[] arrReBeforeZeroPadd;
	private float[] arrReAfterZeroPadd;
	private float[] arrIAfterZeroPadd;
	public double[] fftResult;
	public FFT fft;
	private float[] window;
	private Stopwatch stopwatch;

	public float volume = 0.0f;
	public float threshold = 0.0f;
	public float loudness = 0.0f;

	public double maximum;
	public double whitenedMaximum;

	private void Awake()
	{
		AudioConfiguration config = AudioSettings.GetConfiguration();
		config.sampleRate = samplingRate;
		// Assumes a 2048-frame buffer, so data.Length is 2048 * 2 = 4096 and matches
		// arrReBeforeZeroPadd; a larger buffer would overrun it.
		config.dspBufferSize = 2048;

		AudioSettings.Reset(config);

		// Note: Stereo will be mono - the feedback will be doubled in this class
		arrReBeforeZeroPadd = new float[fftWindow*stereo];
		arrReAfterZeroPadd = new float[fftWindow*stereo*2]; // 2 for FFT
		arrIAfterZeroPadd = new float[fftWindow*stereo*2]; // 2 for FFT
		// 8192 / 2 + 1 = 4097 bins, which includes the Nyquist bin.
		fftResult = new double[((fftWindow*stereo*2) / 2)+1]; // 2 for FFT and +1 for conditioning in run method

		window = new float[fftWindow*stereo];
		window = Hanning(window);

		// p = log2(8192) = 13.
		uint p = (uint)Math.Log(fftWindow*stereo*2, 2);
		fft = new FFT();
		fft.init(p);

		KlapuriPreprocess ();
	}

	void Start()
	{

		audioSource = GetComponent<AudioSource>();

		microphone = Microphone.devices[0];
		audioSource.clip = Microphone.Start(microphone, true, 1, samplingRate);
		audioSource.loop = true;

		while (!(Microphone.GetPosition (microphone) > 0)) {}
		audioSource.Play();

		stopwatch = new Stopwatch();
	}

	void OnAudioFilterRead (float[] data, int channels) 
	{
		// Normalising values
		foreach (var sample in data) 
		{
			volume += Mathf.Abs (sample);
		}
		volume = volume / data.Length;
		loudness = volume * sensitivity;

		// Frames whose scaled average amplitude does not exceed threshold are skipped entirely.
		if (loudness > threshold) 
		{
			for (int i = 0; i < data.Length; i++) 
			{
				arrReBeforeZeroPadd [i] = data [i];
			}
			for (int i = 0; i < fftWindow*stereo; i++) 
			{
				arrReBeforeZeroPadd[i] *= window[i];
			}

			System.Array.Clear (arrIAfterZeroPadd, 0, fftWindow*stereo*2);
			for (int i = 0; i < fftWindow*stereo; i++) {
				arrReAfterZeroPadd [i] = arrReBeforeZeroPadd[i];
			}
			for (int i = fftWindow*stereo; i < fftWindow*stereo*2; i++) 
			{
				arrReAfterZeroPadd [i] = 0;
			}

			fft.run (arrReAfterZeroPadd, arrIAfterZeroPadd);
			// This is a one-sided amplitude spectrum: interior bins are doubled, while DC and,
			// after the line below, Nyquist are not.
			fftResult[0] = (double)Mathf.Sqrt(arrReAfterZeroPadd [0] * arrReAfterZeroPadd [0] + arrIAfterZeroPadd [0] * arrIAfterZeroPadd [0]) / (fftWindow*stereo*2);
			for (int i = 1; i < (fftWindow*stereo*2 / 2)+1; ++i) 
			{
				fftResult [i] = 2.0 * Mathf.Sqrt (arrReAfterZeroPadd [i] * arrReAfterZeroPadd [i] + arrIAfterZeroPadd [i] * arrIAfterZeroPadd [i])/(fftWindow*stereo*2);
			}
			fftResult [fftWindow*stereo*2 / 2] = fftResult [fftWindow*stereo*2 / 2] / 2;



			// CORE OF PITCH DETECTION

			maximum = findMax (fftResult);
			whitened = whiten(fftResult);
			f0s = detectF0s(whitened);

			whitenedMaximum = findMax (whitened);
			if (whitenedMaximum == 0) {
				whitenedMaximum = 1;
			}

			string receivedValues = string.Empty;
			List<string> receivedNoteNames = new List<string> ();
			for (int i = 0; i < f0s.Count; ++i) {
				if ((int)(f0s [i]) < 170 && (int)(f0s [i]) > 155) {
					UnityEngine.Debug.Log ("note: " + frequencyToNoteName ((int)(f0s [i])) + " frequency: " + (int)(f0s [i]));
				}
				receivedValues += (int)(f0s [i]) + " ";

				receivedNoteNames.Add (frequencyToNoteName ((int)(f0s [i])));
			}

			ReadDataFromFile.freqString.Add(receivedValues);

			if (f0s.Count != 0) {
				fileReaderScript.receivePitchNoteNames (receivedNoteNames);
			}
		}
	}

	// bins of frequencies, then use whitened maximums

	private List<double> detectF0s(double[] whitenedA) {
		List<double> normF = new List<double> ();
		List<double> normFs = new List<double> ();
		normFs.Add(0);
		double maxNormFs = 0;
		int maxInd = 0;
		int iterations = 0;
		double[] cancelled = new double[freq.Length];
		while (normFs [normFs.Count - 1] >= maxNormFs) {
			double[] s = new double[f0index.Length];
			double temp;
			double max = 0.0;
			for (int i = 0; i < f0index.Length; ++i) {
				// f0 can have more than 1 index from the candidate range within 5Hz
				temp = 0;
				for (int j = 0; j < f0index[i].Count; ++j) {
					// Weights each harmonic bin by (fs·f + alpha) / (h·fs·f + beta), so higher
					// harmonics count for less.
					temp = temp + (samplingRate * freq[f0index[i][j]] + alpha) / (f0indHarm[i][j] * samplingRate * freq[f0index[i][j]] + beta) * whitenedA[f0index[i][j]];
				}
				s [i] = temp;
				if (s [i] > max) {
					maxInd = i;
					max = s[i];
				}
			}

			iterations++;
			normF.Add(f0cands[maxInd]);
			//cancellation
			int[] t = new int[cancelled.Length];
			for (int j=0; j < f0index[maxInd].Count; j++) {
				for (int k = -1; k <= 1; ++k) {
					int bin = f0index[maxInd][j] + k;
					// t marks bins already cancelled in this pass, so that bins shared by
					// neighbouring harmonics are reduced only once.
					if (bin < cancelled.Length && t[bin] == 0) {
						cancelled[bin] = cancelled[bin] + (samplingRate * freq[bin] + alpha) / ((double)f0indHarm[maxInd][j] * (double)samplingRate * freq[bin] + beta) * whitenedA[bin];
						if (whitenedA[bin] - cancelled[bin] * dee > 0) {
							// The cancelled amount is scaled by dee. A bin that would go negative
							// is set to 0 instead.
							whitenedA[bin] = whitenedA[bin] - cancelled[bin] * dee;
						} else {
							whitenedA[bin] = 0;
						}
						t[bin] = 1; //found this index- close. make sure out of scope on other peaks isn't screwed up
					}
				}
			}

			if (normFs.Count < iterations) {
				normFs.Add(0);
			}

			//Calculate cancelled data to conclude while loop
			temp = 0;
			for (int i = 0; i < cancelled.Length; ++i) {
				temp = temp + cancelled [i];
			}

			// Dividing by iterations^0.7 penalizes extra pitches; on pass 2, for example, the
			// divisor is about 1.62.
			normFs[normFs.Count-1] = temp/(Math.Pow (iterations, 0.7));
			if (normFs[normFs.Count-1] > maxNormFs) {maxNormFs = normFs[normFs.Count-1];}
		} //until whatever left is below our maximum

		if (normF.Count > 1) {
						normF.RemoveAt (normF.Count - 1);
				}
		return normF;
	}

	public void KlapuriPreprocess() //  Preprocess variables, F0 candidates, M indexes, frequency bins, auditory response
	{
		//calculate critical bands, auditory response filters
		cb = new double[32];

		for (int j = 0; j < 32; j++) {
			// Band edges on a log-like scale. For j = 0: 229 * (10^(1/21.4) - 1) ≈ 26 Hz.
			cb[j] = (229 * (Math.Pow(10, ((j+1)/21.4)) - 1));
		}

		freq = new double[(int)Math.Floor((double)fftWindow)];
		for (int i = 0; i < Math.Floor((double)fftWindow); i++) {
			// 2048 entries spaced 44100 / 2 / 2048 ≈ 10.77 Hz apart.
			freq[i] = i * (samplingRate / 2.0) / fftWindow;
		}

		Hb = new List<double>[30];
		hbIndices = new List<int>[30];
		// Band i-1 is a triangle that rises from cb[i-1] to a peak of 1 at cb[i] and falls to
		// cb[i+1]. It therefore needs cb up to index 31.
		for (int i = 1; i < 31; i++) {
			Hb[i-1] = new List<double>();
			hbIndices[i-1] = new List<int>();
			int j = ind(freq, cb[i-1]);

			while (freq[j] <= cb[i+1]) {
				hbIndices[i-1].Add(j);
				if (freq[j] <= cb[i]) {
					Hb[i-1].Add(1 - Math.Abs(cb[i] - freq[j]) / (cb[i] - cb[i-1]));
				}
				else {
					Hb[i-1].Add(1 - Math.Abs(cb[i] - freq[j]) / (cb[i+1] - cb[i]));
				}

				j++;
			}
		}

		//F0 candidates
		double fmin = 140; // Hz
		double r = (double)Math.Pow(2,(1.0/12)); //12th root of 2

		f0cands = new double[240];
		for (int i = 0; i < f0cands.Length; i++) {
			// Quarter-semitone steps: 240 candidates span 60 semitones, or five octaves, above 140
			// Hz.
			f0cands[i] = fmin * Math.Pow(r, i/4.0);
		}

		//Precalculated sawtooth indexes
		f0index = new List<int>[f0cands.Length];
		f0indHarm = new List<int>[f0cands.Length];

		// Half of the 21.5 Hz spacing, ≈10.77 Hz. Each harmonic collects the freq bins within ±
		// this distance of h·f0, and f0indHarm records h for each collected bin.
		double tempFreq = (double)samplingRate / fftWindow / 2.0;


		for (int i = 0; i < f0index.Length; i++) {
			f0index[i] = new List<int>();
			f0indHarm[i] = new List<int>();
			for (int j = 0; j < harmonics; j++) {
				List<int> temp = find(freq, (f0cands[i]*(j+1)-tempFreq), (f0cands[i]*(j+1)+tempFreq));
				f0index[i].AddRange (temp);
				for(int k = 0; k < temp.Count; k++){
					f0indHarm[i].Add(j+1);
				}
			}
		}
	}

	// A Hanning window on the data prior to FFTs ...
	// to minimizes spectral leakage/scalloping/ripple/aliasing
	float[] Hanning(float[] input)
	{
		for (int i = 0; i < input.Length; i++)
			input[i] = 0.5f * (1- Mathf.Cos(2 * Mathf.PI * i / (fftWindow*stereo)));
		return input;
	}

	/// <summary>
	/// Sorts a copy, so the input keeps its order. An empty array throws.
	/// </summary>
	double findMax(double[] data){
		double[] sortedData = (double[])data.Clone();
		Array.Sort(sortedData);
		return sortedData [sortedData.Length-1];
	}

	double[] whiten (double[] dataIn) {
		double[] output = new double[dataIn.Length];
		List<double> envelope = new List<double>();
		List<double> rmsOfBand = new List<double>();
		for (int i = 0; i < Hb.Length; i++) {
			double sum = 0.0;
			for (int j = 0; j < Hb[i].Count; j++) {
				sum = sum + Hb[i][j] * Math.Pow(dataIn[hbIndices[i][j]], 2);
			}
			// Band RMS raised to the power 0.33 - 1 = -0.67 compresses the spectrum; a band with
			// zero energy yields positive infinity.
			envelope.Add(Math.Sqrt(sum/dataIn.Length));
			rmsOfBand.Add(Math.Pow(envelope[envelope.Count-1], 0.33 - 1));
		}

		gammaCoeff = new double[dataIn.Length];
		int p = 0;
		// Bins below cb[1] take the first band's gain. Between band edges, the gain is
		// interpolated linearly.
		while (freq[p] < cb[1]) {
			gammaCoeff[p] = rmsOfBand[0];
			p++;
		}
		
		for (int i = 0; i < rmsOfBand.Count-1; i++) {
			int temp = ind(freq, cb[i+1]);
			while (p < ind(freq, cb[i+2])) {
				gammaCoeff[p] = rmsOfBand[i] + (rmsOfBand[i+1] - rmsOfBand[i]) * Math.Abs((p - temp)) / (ind(freq, cb[i+2]) - temp);
				p++;
			}
		}
		while (p < output.Length) { //handle values in freq remaining
			gammaCoeff[p] = rmsOfBand[rmsOfBand.Count-1];
			p++;
		}
		
		for (int i = 0; i < output.Length; ++i) {
			output[i] = dataIn[i] * gammaCoeff[i];
		}
		return output;
	}

	/// <summary>
	/// Returns the first index whose value is at least a. If no value qualifies, indexing past the
	/// end throws.
	/// </summary>
	public int ind(double[] arr, double a) { //gets index of closest freq bin to desired double value
		int idx = 0; 
		
		while(arr[idx]<a) {
				idx++;
		}
		
		return idx;
	}

	/// <summary>
	/// Both bounds are inclusive, and the whole array is scanned.
	/// </summary>
	private List<int> find(double[] arr, double lower, double upper) { // get list of index values for sawtooth waves <10Hz of freq candidates for f0 initialization
		List<int> indices = new List<int>();

		for (int i = 0; i < arr.Length; i++) {
			if(arr[i] >= lower && arr[i] <= upper) {
				indices.Add(i);
			}
		}

		return indices;
	}

	/// <summary>
	/// Uses the ±2 Hz margins and logs any frequency that has no matching note.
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
			UnityEngine.Debug.LogError ("No such frequency: " + fr);
			return string.Empty;
		}

		// If the frequency was in the list, print the name of the note on the screen.
		return noteNames[noteIndex];
	}
	

	// Frets and strings have different tunes
	public String fretToNoteNames(int notes, int frets)
	{
		// String 1 starts at D3: fret n maps to noteNames[n] for frets 0 to 19.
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
			
			UnityEngine.Debug.Log("---Warning---Invalid Fret");
			return "NaN";
		}
		
		
		// String 2 starts at G3: fret n maps to noteNames[n + 5].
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

			UnityEngine.Debug.Log("---Warning---Invalid Fret");
			return "NaN";
		}

		// Only strings 1 and 2 exist.
		UnityEngine.Debug.Log("---Warning---Invalid String");
		return "NaN";
	}
}
