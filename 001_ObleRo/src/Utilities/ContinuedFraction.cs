using System.Collections.Generic;

namespace ObleRo.Utilities
{
    public class ContinuedFraction
    {
        #region: Feldek
        private List<uint> nums;
        /// <summary>
        /// -1 means no term has met the tolerance yet, which keeps the loop running.
        /// </summary>
        private int indexZheng = -1;
        #endregion: Feldek

        #region: Non-Persistent Properties

        public List<uint> Numbers => nums;
        public int IndexZheng => indexZheng;
        #endregion: Non-Persistent Properties

        #region: Konstruktorok
        public ContinuedFraction(double a)
        {
            double epsilon;
            uint cel;
            int i;

            nums = new List<uint>();
            epsilon = 1e-12;
            if (a < epsilon)
            {
                nums.Add(0);
            }
            i = 0;
            // After IndexZheng is set, terms continue through index 2*(IndexZheng+5) unless a
            // near-zero remainder stops sooner.
            while (indexZheng == -1 || i <= 2 * (indexZheng + 5))
            {
                cel = (uint)a;
                nums.Add(cel);
                a = (a - cel);
                if (a < 1e-12)
                {
                    if (indexZheng == -1)
                    {
                        indexZheng = i;
                    }
                    return;
                }
                // Each decimal digit of the term multiplies the tolerance by ten; term 12 raises
                // it 100-fold.
                while (cel > 0)
                {
                    cel = cel / 10;
                    epsilon *= 10;
                }
                if (indexZheng == -1 && a < epsilon)
                {
                    indexZheng = i;
                }
                a = 1 / a;
                i++;
            }
        }
        #endregion: Konstruktorok

        #region: Public methods
        public double ToDouble()
        {
            double res;
            int i;

            res = nums[nums.Count - 1];

            // For 2.5 the terms are [2, 2]: res starts at 2, then 1/2 + 2 gives 2.5.
            for (i = nums.Count - 2; i >= 0; i--)
            {
                res = 1 / res + nums[i];
            }

            return res;
        }
        #endregion: Public methods
    }
}
