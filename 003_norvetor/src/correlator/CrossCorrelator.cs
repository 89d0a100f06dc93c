/*
 * Computes two mean-removed cross-correlation sequences of two sample series, one for each
 * direction of shift. Lags run from zero up to the shorter series' length minus one.
 */
namespace correlator
{
    public class CrossCorrelator
    {
        public CrossCorrelator()
        {
        }
        
        public void DoCorrelation(ref float[] pod1Data, ref float[] pod2Data, out float[] Rxy, out float[] Ryx)
        {
            long i, j;

            double av1 = 0;
            double av2 = 0;
            double sum_R12, sum_R21;

            long samples;
            // how big is the array we will create
            if (pod1Data.Length > pod2Data.Length)
            {
                samples = pod2Data.Length;
            }
            else
            {
                samples = pod1Data.Length;
            }

            // create the output arrays
            Rxy = new float[samples]; // results array 1
            Ryx = new float[samples]; // results array 2


            for (i = 0; i < samples; i++)
            {
                av1 += pod1Data[i];
                av2 += pod2Data[i];
            }
            // With empty input, samples is 0 and both averages become NaN. No loop reads them, so
            // both outputs come back empty.
            av1 = av1 / samples;            // average of pod1 data
            av2 = av2 / samples;            // average of pod 2 data
            // For lag j, Rxy pairs pod1[i] with pod2[i+j] and Ryx pairs pod1[i+j] with pod2[i],
            // over samples-j products without dividing by the count. With lengths 5 and 3, only
            // the first 3 samples are used, and lag 2 sums a single product.
            for (j = 0; j < samples; j++)
            {
                sum_R12 = 0;
                sum_R21 = 0;
                for (i = 0; i < samples - j; i++)
                {
                    sum_R12 += (pod1Data[i] - av1) * (pod2Data[i + j] - av2);
                    sum_R21 += (pod1Data[i + j] - av1) * (pod2Data[i] - av2);
                }
                Rxy[j] = (float)(sum_R12);
                Ryx[j] = (float)(sum_R21);
            }
        }

    }
}
