/*
 * Generates every r-element combination of the numbers 1..n in lexicographic order and stores each
 * one as its own list. The constructor sizes the result list from the combination count.
 * RCombination seeds it with 1..r, then keeps calling GetNextCombination on a working array until
 * that array equals the final combination n-r+1..n, copying each step into a new list. The list is
 * never cleared, so a second call to RCombination appends a second run after the first.
 */
using System;
using System.Collections.Generic;

namespace ObleRo.Algorithm
{
    public class Combination
    {
        private List<List<int>> resultArray;
        private List<int> combin;
        private int n;
        private int r;

        public Combination(int n, int r)
        {
            int CombinationAmount = 0;

            // An r of -1 reserves room for 2^n entries, but RCombination then returns false
            // without adding anything.
            if (-1 == r) {
                this.r = -1;

                this.n = n;

                this.resultArray = new List<List<int>>((int)(Math.Pow(2, n)));
            } else {
                CombinationAmount = GetCombAmount(n, r);
                this.r = r;

                this.n = n;

                this.resultArray = new List<List<int>>(CombinationAmount);
            }
        }

        /// <summary>
        /// Computes C(n, r) as the falling product n·(n-1)…(n-r+1) divided by r!, so n = 5, r = 2
        /// gives 20 / 2 = 10. When r &gt; n the range includes 0, so n = 2, r = 3 gives 0, and r =
        /// 0 gives 1.
        /// </summary>
        private int GetCombAmount(int n, int r)
        {
            ulong table = 1, amount = 1;
            for (int i = n - r + 1; i <= n; i++)
            {
                amount *= (ulong)i;
            }

            table = Factorial(r);

            return (int)(amount / table);
        }

        /// <summary>
        /// Changing N or R after construction changes what RCombination generates, but the list is
        /// not resized or cleared.
        /// </summary>
        public int N
        {
            get
            {
                return n;
            }
            
            set
            {
                n = value;
            }
        }
        public int R
        {
            get
            {
                return r;
            }

            set
            {
                r = value;
            }
        }

        public List<List<int>> CombinationResult
        {
            get
            {
                return resultArray;
            } 
        }

        private ulong Factorial(int n)
        {
            ulong f = 1;

            for (int i = 1; i <= n; i++)
            {
                f *= (ulong)i;
            }

            return f;
        }

        public bool RCombination()
        {
            int[] firstArray, lastArray, currentArray;
            int i;
            
            if (-1 == r)
            {
                return false;
            }

            // r > n returns false before any entry is added. r = 0 adds one empty list and returns
            // true, because two empty arrays compare equal.
            if (r > n)
            {
                return false;
            }

            // The first and last combinations bound the walk; for n = 5, r = 3 they are {1,2,3}
            // and {3,4,5}.
            firstArray = new int[r];

            for (i = 0; i < firstArray.Length; i++)
            {
                firstArray[i] = i + 1;
            }

            lastArray = new int[r];

            for (i = 0; i < firstArray.Length; i++)
            {
                lastArray[i] = n - r + i + 1;
            }

            currentArray = new int[r];

            for (i = 0; i < currentArray.Length; i++)
            {
                currentArray[i] = firstArray[i];
            }

            // Each entry is a fresh copy, so later changes to currentArray do not alter stored
            // results.
            combin = new List<int>(firstArray.Length);

            for (i = 0; i < firstArray.Length; i++)
            {
                combin.Add(firstArray[i]);
            }

            resultArray.Add(combin);

            // The last combination is added in the iteration that reaches it, and the next check
            // then ends the loop.
            while (!EqualArray(currentArray,lastArray))
            {
                GetNextCombination(currentArray);

                combin = new List<int>(currentArray.Length);

                for (i = 0; i < currentArray.Length; i++)
                {
                    combin.Add(currentArray[i]);
                }

                resultArray.Add(combin);
            }

            return true;
        }

        private bool EqualArray(int[] firstArray, int[] lastArray)
        {
            for (int i = 0; i < firstArray.Length; i++)
            {
                if (firstArray[i] != lastArray[i])
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Finds the rightmost slot below its maximum n-(r-1-i), increments it, and makes the slots
        /// to its right consecutive. For n = 5 and {1,4,5}, slots 2 and 1 are at their maxima 5 and
        /// 4, so slot 0 becomes 2, giving {2,3,4}.
        /// </summary>
        private void GetNextCombination(int[] currentArray)
        {
            int j, i;

            for (i = r - 1; i >= 0; i--)
            {
                if (currentArray[i] >= n - (r - 1 - i))
                {
                    continue;
                }

                currentArray[i]++;

                for (j = 1; j <= r - 1 - i; j++)
                {
                    currentArray[i + j] = currentArray[i + j - 1] + 1;
                }

                break;
            }
        }
    }
}
