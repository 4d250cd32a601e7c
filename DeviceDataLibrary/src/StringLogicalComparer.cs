namespace DeviceDataLibrary
{
    // <summary>
    // Class to implement a mixed string comparison, with Win32 StrCmpLogicalW options.
    // </summary>
    public class StringLogicalComparer
    {
        /// <summary>
        /// Natural-order comparison: digit runs compare by numeric value, so "file9" sorts before
        /// "file10", and letters compare case-insensitively. Returns negative, zero or positive
        /// like IComparer.
        /// </summary>
        public static int Compare(string s1, string s2)
        {
            // Null sorts before any string, and two nulls are equal.
            if ((s1 == null) && (s2 == null))
                return 0;
            else if (s1 == null)
                return -1;
            else if (s2 == null)
                return 1;

            // Empty sorts before any non-empty string; this also keeps the index-0 checks below in
            // range.
            if (s1.Equals(string.Empty) && s2.Equals(string.Empty))
                return 0;
            else if (s1.Equals(string.Empty))
                return -1;
            else if (s2.Equals(string.Empty))
                return 1;

            // A string starting with punctuation or whitespace sorts before one starting with a
            // letter or digit, whatever follows.
            bool isLetterOrDigit1 = char.IsLetterOrDigit(s1, 0);
            bool isLetterOrDigit2 = char.IsLetterOrDigit(s2, 0);
            if (isLetterOrDigit1 && !isLetterOrDigit2)
            {
                return 1;
            }
            else if (!isLetterOrDigit1 && isLetterOrDigit2)
            {
                return -1;
            }

            int ptr1 = 0, ptr2 = 0, result = 0;
            do
            {
                bool isdigit1 = char.IsDigit(s1, ptr1);
                bool isdigit2 = char.IsDigit(s2, ptr2);

                // At each position the order of classes is symbol < digit < letter. Two symbols
                // compare by raw char code and two letters by lower-case value.
                if (!isdigit1 && !isdigit2) //not a digit
                {
                    bool isletter1 = char.IsLetter(s1, ptr1);
                    bool isletter2 = char.IsLetter(s2, ptr2);
                    if ((isletter1 && isletter2) || (!isletter1 && !isletter2)) //both are letters or both Non letter and digits
                    {
                        if (isletter1 && isletter2) //both are letter
                        {
                            result =
                                char.ToLower(s1[ptr1]).CompareTo(char.ToLower(s2[ptr2]));
                        }
                        else //both are non letters
                        {
                            result = s1[ptr1].CompareTo(s2[ptr2]);
                        }
                        if (result != 0)
                        {
                            return result;
                        }
                    }
                    else if (!isletter1 && isletter2) //first is not letter and second is letter
                    {
                        return -1;
                    }
                    else if (isletter1 && !isletter2) //first is letter and second is not letter
                    {
                        return +1;
                    }
                }
                else if (isdigit1 && isdigit2) //both are digit
                {
                    // CompareNum advances both pointers to the last digit of each run, so the ptr
                    // increments below step past the whole number.
                    result = CompareNum(s1, ref ptr1, s2, ref ptr2);
                    if (result != 0)
                    {
                        return result;
                    }
                }
                else if (isdigit1) //first is digit and second is not
                {
                    return -1;
                }
                else if (isdigit2) //first is not digit and second is
                {
                    return 1;
                }
                // The pointers move together, so each position of s1 is only ever matched against
                // the same position of s2 after any digit runs.
                ptr1++; ptr2++;

                // Equal content up to the end means the shorter string sorts first.
                if (ptr1 >= s1.Length && ptr2 >= s2.Length)
                {
                    return 0; //the strings are same
                }
                else if (ptr1 >= s1.Length)
                {
                    return -1; //s1 is shorter
                }
                else if (ptr2 >= s2.Length)
                {
                    return 1; //s2 is shorter
                }
            } while (ptr1 < s1.Length && ptr2 < s2.Length);
            // Only reached if the loop condition fails without an earlier return, which the bounds
            // checks above already rule out.
            return -1;
        }

        /// <summary>
        /// Compares two numbers given as Strings, returning 1 if received String (s1) is greater in value 
        /// than the second received String (s2) , -1 if received String (s1) is less in value than the 
        /// second received (s2) and 0 if both the numbers are equal in value.
        /// </summary>
        private static int CompareNum(string s1, ref int i1, string s2, ref int i2)
        {
            // Leading zeros are skipped, so "007" and "7" compare equal by value and only fall to
            // the tie-break below.
            int nzStart1 = i1, nzStart2 = i2; // nzStart - Start of number without leading zeros
            int end1 = i1, end2 = i2;

            ScanNumEnd(s1, i1, ref end1, ref nzStart1);
            ScanNumEnd(s2, i2, ref end2, ref nzStart2);
            // Leaves each pointer on the last digit of its run, not past it, because the caller
            // adds one.
            int start1 = i1; i1 = end1 - 1;
            int start2 = i2; i2 = end2 - 1;

            int nzLength1 = end1 - nzStart1;
            int nzLength2 = end2 - nzStart2;

            // With leading zeros gone, the run with more significant digits is larger in value,
            // e.g. "120" > "99".
            if (nzLength1 < nzLength2)
                return -1;
            else if (nzLength1 > nzLength2)
                return 1;

            // Start of number after leading zeros are removed. nzStart1 keeps track of how many leading zeros has been removed
            int j1 = nzStart1; 
            int j2 = nzStart2;

            // Same significant length, so comparing digit by digit from the left gives numeric
            // order.
            while (j1 <= i1)
            {
                int rslt = s1[j1].CompareTo(s2[j2]);
                if (rslt != 0)
                    return rslt;
                j1++; j2++;
            }

            //Both numbers are same, 0's are truncated
            int trail1 = end1 - start1;
            int trail2 = end2 - start2;
            // Equal values: the run with more leading zeros sorts first, e.g. "007" before "07"
            // before "7", keeping the order total.
            if (trail1 == trail2) return 0;

            if (trail1 > trail2)
                return -1;
            else
                return 1;
        }

        // <summary>
        // Finds the end of number
        // </summary>
        // <param name="s">The string being parsed</param>
        // <param name="start">The start position of ptr</param>
        // <param name="end">The end position of ptr</param>
        // <param name="nzStart">
        // The index after truncating un-significant 0's i.e. Number is 0021200, then nzStart tracks the
        // position of 1 and start tracks the position of 0
        // </param>
        private static void ScanNumEnd(string s, int start, ref int end, ref int nzStart)
        {
            nzStart = start;
            end = start;
            bool countMode = true;
            // The caller has checked that s[start] is a digit, so the loop runs at least once and
            // end ends past start.
            while (char.IsDigit(s, end))
            {
                // Only zeros before the first non-zero digit count. In "0021200", nzStart stops at
                // the '1' and later zeros are kept.
                if (countMode && s[end].Equals('0'))
                {
                    nzStart++;
                }
                else
                {
                    countMode = false;
                }
                end++;

                // Stops at the end of the string so char.IsDigit is never called out of range.
                if (end >= s.Length)
                    break;
            }
        }   
    }
}
