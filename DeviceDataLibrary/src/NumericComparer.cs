/*
 * Adapts StringLogicalComparer to the non-generic IComparer: two strings are compared by it, and
 * any other pair returns -1.
 */
using System.Collections;
using System.Collections.Generic;

namespace DeviceDataLibrary
{
	public class NumericComparer : IComparer
	{
		public NumericComparer(){ }

		public int Compare(object x, object y)
		{ 
			if( ( x is string ) && ( y is string ) )
				return StringLogicalComparer.Compare((string)x, (string)y);
			else
				return -1;

		}

	} // public class NumericComparer : IComparer
}
