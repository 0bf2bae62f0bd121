/*
 * Tests whether a string list holds a value by walking it in order and stopping at the first
 * match. A null list throws instead of returning false.
 */
using System;
using System.Collections.Generic;

namespace Common
{
    public class StringHelper
    {
        public static bool ExistedInStringList(List<string> strings, string str)
        {
            if (strings == null)
            {
                throw new Exception("input is null exception");
            }
            foreach (var item in strings)
            {
                // string.Equals compares ordinally and case-sensitively, so "A" does not match
                // "a".
                if (item.Equals(str) == true)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
