using System;

/// <summary>
/// In-place radix-2 FFT of 2^logN points: forward and unscaled. init sets the size once; run may
/// then be called for every buffer.
/// </summary>
public class FFT
{
    private int n;
    private float[] cosTable;
    private float[] sinTable;

    public void init(uint logN)
    {
        n = 1 << (int)logN;
        cosTable = new float[n / 2];
        sinTable = new float[n / 2];
        for (int i = 0; i < n / 2; i++)
        {
            cosTable[i] = (float)Math.Cos(2 * Math.PI * i / n);
            sinTable[i] = (float)-Math.Sin(2 * Math.PI * i / n);
        }
    }

    /// <summary>
    /// Both arrays hold 2^logN values and are replaced by the spectrum.
    /// </summary>
    public void run(float[] re, float[] im)
    {
        // Bit-reversed order first, so the butterflies can work in place.
        for (int i = 1, j = 0; i < n; i++)
        {
            int bit = n >> 1;
            for (; (j & bit) != 0; bit >>= 1)
            {
                j ^= bit;
            }
            j ^= bit;
            if (i < j)
            {
                float temp = re[i];
                re[i] = re[j];
                re[j] = temp;
                temp = im[i];
                im[i] = im[j];
                im[j] = temp;
            }
        }

        for (int size = 2; size <= n; size <<= 1)
        {
            int half = size / 2;
            int step = n / size;
            for (int start = 0; start < n; start += size)
            {
                for (int k = 0; k < half; k++)
                {
                    int a = start + k;
                    int b = a + half;
                    float wr = cosTable[k * step];
                    float wi = sinTable[k * step];
                    float tr = re[b] * wr - im[b] * wi;
                    float ti = re[b] * wi + im[b] * wr;
                    re[b] = re[a] - tr;
                    im[b] = im[a] - ti;
                    re[a] += tr;
                    im[a] += ti;
                }
            }
        }
    }
}
