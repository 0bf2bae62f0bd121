/*
 * Static helpers for random ints and doubles. Each call seeds a new System.Random with the shared
 * counter times the clock ticks cast to int, then bumps the counter. This way, calls made within
 * the same clock tick still get different seeds. Doubles come from integers scaled by
 * 10^precision.
 */
using System;
using System.Collections.Generic;

namespace ObleRo.Utilities
{
    /// <summary>
    /// Classa ıntellectual random.
    /// </summary>
    public class ZRandom
    {
        static ZRandom()
        {
            // Starts at 1, since the counter multiplies the clock into every seed.
            _roCount = 1;
        }

        public ZRandom()
        {

        }

        /// <summary>
        /// Shared by every method. It grows by one per call, or per element in DoubleRandMulti,
        /// because that method calls DoubleRandUniform for each element.
        /// </summary>
        private static int _roCount;

        /// <summary>
        /// Pojedynczy int.
        /// </summary>
        public static int Int32Rand(int min, int max)
        {
            // The upper bound is exclusive, so Int32Rand(1, 7) returns 1 to 6.
            int res = new Random(_roCount * (int) DateTime.Now.Ticks).Next(min, max);

            _roCount++;
            return res;
        }

        /// <summary>
        /// Wiele int..
        /// </summary>
        public static List<int> Int32RandMulti(int min, int max, int count)
        {
            int tmpRand = 0;
            List<int> res = new List<int>(count);
            // One generator serves the whole list, so all values come from one seeded sequence.
            Random rand = new Random(_roCount * (int) DateTime.Now.Ticks);

            for (int i = 0; i < count; i++)
            {
                tmpRand = rand.Next(min, max);
                res.Add(tmpRand);
            }

            _roCount++; // oczywiście jest to kompletnie bez sensu bo randomowale sekwencyjnie
            return res;
        }

        /// <summary>
        /// Wiele double (uniformowo 0..1).
        /// </summary>
        public static double[] DoubleRandMulti(int num)
        {
            double[] res;

            // A num of zero returns an empty array.
            res = new double[num];

            int i = 0;
            while (true)
            {
                if (i >= num)
                    break;
                // With precision 8, each value is an integer in [0, 100000000) divided by 1e8,
                // giving [0, 1) in steps of 1e-8.
                res[i] = DoubleRandUniform(0, 1, 8);
                i++;
            }

            return res;
        }

        /// <summary>
        /// Uniformowo.
        /// </summary>
        public static double DoubleRandUniform(double min, double max, short precision)
        {
            // For min 0.5, max 2 and precision 2, the draw is 50 to 199, returned as 0.50 to 1.99.
            int minMod = (int)(min * Math.Pow(10, precision));
            int maxMod = (int)(max * Math.Pow(10, precision));
            int res = new Random(_roCount * (int) DateTime.Now.Ticks).Next(minMod, maxMod);

            _roCount++;
            return res / Math.Pow(10, precision);
        }

        /// <summary>
        /// Gaussowo.
        /// </summary>
        public static double DoubleRandGauss(double mu, double delta, short precision, GaussType gaussType)
        {
            int i = 0;
            int modMin = 0;
            int modMax = (int) Math.Pow(10, precision);
            double res = 0;

            double sum = 0;
            Random rand = new Random(_roCount * (int) DateTime.Now.Ticks);
            double u = 0;
            double v = 0;

            if (gaussType == GaussType.StatSample)
            {
                for (i = 0; i < 12; i++)
                {
                    res = rand.Next(modMin, modMax) / Math.Pow(10, precision);
                    sum += res;
                }
                // Twelve uniforms on [0, 1) have mean 6 and variance 1, so subtracting 6 gives a
                // roughly standard normal value.
                sum = sum - 6;
                sum = mu + (delta * sum);
            }

            if (gaussType == GaussType.BoxMuller)
            {
                sum = 0;
                // u is drawn from (0, 1], since the logarithm of 0 is infinite.
                u = rand.Next(modMin + 1, modMax + 1) / Math.Pow(10, precision);
                v = rand.Next(modMin, modMax) / Math.Pow(10, precision);

                // The Box-Muller cosine form turns the two uniforms into one standard normal
                // value.
                res = Math.Sqrt((-2) * Math.Log(u)) * Math.Cos(2 * Math.PI * v);
                sum = mu + (delta * res);
            }

            _roCount++;
            // Any other gaussType returns 0.
            return sum;
        }
    }
}
