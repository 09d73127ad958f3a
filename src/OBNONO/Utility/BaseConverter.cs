/*
 * Static helpers that convert integers to and from digit strings. Convert, ToBase36 and Decode use
 * the lowercase digit list 0-9a-z, while ToBase26 and FromBase26 use the letters A-Z as digits 0
 * to 25. Each encoder takes digits least significant first by repeated division and places each in
 * front of the ones already built.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace OBNONO.Utility {
    public static class BaseConverter
    {
        private const string CharList = "0123456789abcdefghijklmnopqrstuvwxyz";

        public static string Convert(long num, int nbase)
        {
            // Bases below 2 or above 36, the length of the digit list, return an empty string.
            if (nbase < 2 || nbase > CharList.Length)
            {
                return string.Empty;
            }
            int r;
            string newNumber = string.Empty;

            // Convert(255, 16): 255 % 16 = 15 gives f and num becomes 15; the loop then stops and
            // the last digit f is prepended, giving ff.
            while (num >= nbase)
            {
                r = (int)(num % nbase);
                newNumber = CharList[r] + newNumber;
                num /= nbase;
            }

            newNumber = CharList[(int)num] + newNumber;

            return newNumber;
        }
		
		public static string ToBase26(long number)
		{
		    // The sign is dropped, so -27 and 27 encode the same, and 0 encodes as A.
		    number = Math.Abs(number);
		
		    string encoding = string.Empty;
		    do
		    {
		        int remainder = (int)(number % 26);
		        encoding = (char)(((int)'A') + remainder) + encoding;
		        // For 27: remainder 1 gives B and number becomes 1, then remainder 1 gives another
		        // B, so the result is BB; FromBase26("BB") computes 1 * 26 + 1 = 27.
		        number = (number - remainder) / 26;
		    } while (number > 0);
		
		    return encoding;
		}
		 
		public static long FromBase26(string number)
		{
		    long result = 0;
		    if(number!=null && number.Length>0)
			{
				number = number.ToUpper();
				result = number.ToCharArray()[0] - (int)'A';
		    	for (int i = 1; i < number.Length; i++)
		    	{
			        result *= 26;
			        result += number.ToCharArray()[i] - (int)'A';
			    }
			}
		
		    return result;
		}

        public static string ToBase36(long input)
        {
            // Negative input throws instead of producing a string.
            if (input < 0) throw new ArgumentOutOfRangeException("input", input, "input cannot be negative");

            char[] clistarr = CharList.ToCharArray();
            var result = new Stack<char>();
            do
            {
                // The stack reverses the least-significant-first digits: 71 pushes z (35) then 1,
                // and ToArray yields them as 1z.
                result.Push(clistarr[input % 36]);
                input /= 36;
            } while (input != 0);
            return new string(result.ToArray());
        }

        public static long Decode(string input)
        {
            // Reversing gives each character its power of 36 by position: "1z" reads z as 35 * 1
            // and 1 as 1 * 36, totalling 71; input is lowercased first to match the digit list.
            var reversed = input.ToLower().Reverse();
            long result = 0;
            int pos = 0;
            foreach (char c in reversed)
            {
                result += CharList.IndexOf(c) * (long)Math.Pow(36, pos);
                pos++;
            }
            return result;
        }
    }


}
