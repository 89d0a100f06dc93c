using System;
using Xunit;

namespace Tests
{
    public class CorrelatorTests
    {
        [Fact]
        public void CrossCorrelationPeaksAtTheKnownLag()
        {
            const int lag = 7;
            float[] first = new float[200];
            float[] second = new float[200];
            Random random = new Random(3);
            for (int i = 0; i < first.Length; i++)
            {
                first[i] = (float)random.NextDouble();
            }
            for (int i = 0; i < second.Length; i++)
            {
                second[i] = i >= lag ? first[i - lag] : 0f;
            }
            float[] rxy, ryx;
            new correlator.CrossCorrelator().DoCorrelation(ref first, ref second, out rxy, out ryx);
            int best = 0;
            for (int j = 1; j < 50; j++)
            {
                if (rxy[j] > rxy[best]) best = j;
            }
            Assert.Equal(lag, best);
            Assert.True(ryx[lag] < rxy[lag]);
        }
    }
}
