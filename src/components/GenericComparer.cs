/*
 * Adapters for IComparer. GenericComparer forwards each comparison to a delegate, and
 * ReverseComparer negates the result of the comparer it wraps, which reverses a sort.
 */
namespace PhotoRoom.components
{
	using System;
	using System.Collections;

	public class GenericComparer : IComparer 
	{
		public delegate int  ComparisonDelegate( Object x, Object y );
		private ComparisonDelegate _comparisonDelegate;

		public GenericComparer( ComparisonDelegate comparisonDelegate )
		{
			_comparisonDelegate = comparisonDelegate;
		}

		public int Compare( Object x, Object y )
		{
			return _comparisonDelegate( x, y );
		}
	}

	public class ReverseComparer : IComparer  
	{
		private IComparer _comparer;
		public ReverseComparer( IComparer comparer ) 
		{
			_comparer = comparer;
		}

		public int Compare( Object x, Object y ) 
		{
			// A result of -1 becomes 1, so larger items sort first.
			return -_comparer.Compare( x, y );
		}
	}
}
