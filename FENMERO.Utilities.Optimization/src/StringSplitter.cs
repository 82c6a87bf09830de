/*
 * Splits strings into a reusable array owned by the splitter, so repeated splits don't allocate a
 * new result array; only the piece substrings are new. Every method writes pieces from index 0 of
 * buffer and returns how many it wrote, and slots past that count keep strings from earlier calls.
 * The Split variants assume buffer is large enough and index past its end otherwise, while the
 * SafeSplit variants double buffer when it fills.
 */
using System;
namespace FENMERO.Utilities.Optimization
{

	/// <summary>
	/// Implmentation of string splitting that reduces memory allocations 
	///
	/// To use, you must reference the buffer directly:
	///
	/// 		string[] splits = StringSplitter splitter....
	/// 		splitter.Results
	///
	/// </summary>
	public class StringSplitter
	{
		/// <summary>
		/// SafeSplit replaces this array when it grows, so callers should read it or Results again
		/// after each call rather than keep an old reference.
		/// </summary>
		public string[] buffer;

		public string[] Results
		{
			get { return buffer; }
		}
			

		/// <summary>
		/// bufferSize is the most pieces a Split call can store; SafeSplit can exceed it by
		/// growing.
		/// </summary>
		public StringSplitter( int bufferSize )
		{
			buffer = new string[ bufferSize ];
		}

		/// <summary>
		/// For example, "a,,b" with ',' writes "a", "" and "b" and returns 3, and an empty value
		/// writes one empty string and returns 1. buffer needs at least one more slot than the
		/// number of separators.
		/// </summary>
		public int Split( string value, char separator )
		{
			int bufferPos = 0;
			int startIdx = 0;
			for ( int i = 0; i < value.Length; i++ )
			{
				if ( value[i] == separator )
				{
					buffer[bufferPos] = value.Substring( startIdx, i - startIdx );
					bufferPos++;
					startIdx = i + 1;
				}
			}

			// Text after the last separator, or the whole value if there is none, is always
			// stored, so the count is the number of separators plus one.
			buffer[bufferPos] = value.Substring( startIdx, value.Length - startIdx );
			bufferPos++;

			return bufferPos;
		}

		/// <summary>
		/// The growth check runs before each write. For example, with a buffer of 2, splitting
		/// "a,b,c" grows it to 4 for the last piece and returns 3.
		/// </summary>
		public int SafeSplit( string value, char separator )
		{
			int bufferPos = 0;
			int startIdx = 0;
			for ( int i = 0; i < value.Length; i++ )
			{
				if ( value[i] == separator )
				{
					if ( buffer.Length == bufferPos )
					{
						Array.Resize( ref buffer, buffer.Length * 2 );
					}
					buffer[bufferPos] = value.Substring( startIdx, i - startIdx );
					bufferPos++;
					startIdx = i + 1;
				}
			}

			if ( buffer.Length == bufferPos )
			{
				Array.Resize( ref buffer, buffer.Length * 2 );
			}

			buffer[bufferPos] = value.Substring( startIdx, value.Length - startIdx );
			// The final write does not advance bufferPos, hence the + 1.
			return bufferPos + 1;
		}



		/// <summary>
		/// Tests for the separator at each position, and after a match skips past it, so matches
		/// never overlap. For example, "aaa" with "aa" yields "" and "a" and returns 2.
		/// </summary>
		public int Split( string value, string separator )
		{
			int bufferPos = 0;
			int startIdx = 0;
			for ( int i = 0, l = value.Length - separator.Length; i <= l; i++ )
			{
				bool fEqual = true;
				for ( int j = 0; j < separator.Length && j + i < value.Length; j++ )
				{
					if ( value[i + j] != separator[j] )
					{
						fEqual = false;
						break;
					}
				}

				if ( fEqual )
				{
					// The length expression reduces to i - startIdx, the text from the end of the
					// previous separator up to this match.
					buffer[bufferPos] = value.Substring( startIdx, i + separator.Length - startIdx - separator.Length );
					bufferPos++;
					startIdx = i + separator.Length;
					// Together with the loop's i++, this makes the next test start right after the
					// separator.
					i += separator.Length - 1;
				}
			}

			buffer[bufferPos] = value.Substring( startIdx, value.Length - startIdx );
			return bufferPos + 1;
		}

		public int SafeSplit( string value, string separator )
		{
			int bufferPos = 0;
			int startIdx = 0;
			for ( int i = 0, l = value.Length - separator.Length; i <= l; i++ )
			{
				bool fEqual = true;
				for ( int j = 0; j < separator.Length && j + i < value.Length; j++ )
				{
					if ( value[i + j] != separator[j] )
					{
						fEqual = false;
						break;
					}
				}

				if ( fEqual )
				{
					if ( buffer.Length == bufferPos )
					{
						Array.Resize( ref buffer, buffer.Length * 2 );
					}
					buffer[bufferPos] = value.Substring( startIdx, i + separator.Length - startIdx - separator.Length );
					bufferPos++;
					startIdx = i + separator.Length;
					i += separator.Length - 1;
				}
			}

			if ( buffer.Length == bufferPos )
			{
				Array.Resize( ref buffer, buffer.Length * 2 );
			}
			buffer[bufferPos] = value.Substring( startIdx, value.Length - startIdx );
			return bufferPos + 1;
		}


		/// <summary>
		/// A character equal to any entry of separators ends a piece. For example, "a;b,c" with ','
		/// and ';' gives 3 pieces.
		/// </summary>
		public int Split( string value, char[] separators )
		{
			int bufferPos = 0;
			int startIdx = 0;
			for ( int i = 0; i < value.Length; i++ )
			{
				bool fEqual = false;
				for ( int j = 0; j < separators.Length; j++ )
				{
					if ( value[i] == separators[j] )
					{
						fEqual = true;
						break;
					}
				}

				if ( fEqual )
				{
					buffer[bufferPos] = value.Substring( startIdx, i - startIdx );
					bufferPos++;
					startIdx = i + 1;
				}
			}

			buffer[bufferPos] = value.Substring( startIdx, value.Length - startIdx );
			bufferPos++;

			return bufferPos;
		}

		public int SafeSplit( string value, char[] separators )
		{
			int bufferPos = 0;
			int startIdx = 0;
			for ( int i = 0; i < value.Length; i++ )
			{
				bool fEqual = false;
				for ( int j = 0; j < separators.Length; j++ )
				{
					if ( value[i] == separators[j] )
					{
						fEqual = true;
						break;
					}
				}

				if ( fEqual )
				{
					if ( buffer.Length == bufferPos )
					{
						Array.Resize( ref buffer, buffer.Length * 2 );
					}
					buffer[bufferPos] = value.Substring( startIdx, i - startIdx );
					bufferPos++;
					startIdx = i + 1;
				}
			}

			if ( buffer.Length == bufferPos )
			{
				Array.Resize( ref buffer, buffer.Length * 2 );
			}

			buffer[bufferPos] = value.Substring( startIdx, value.Length - startIdx );
			bufferPos++;

			return bufferPos;
		}

		/// <summary>
		/// Only StringSplitOptions.None keeps empty pieces; any other value drops them. For
		/// example, "a,,b" with RemoveEmptyEntries gives "a" and "b" and returns 2, and an empty
		/// value returns 0.
		/// </summary>
		public int Split( string value, char separator, StringSplitOptions options )
		{
			int bufferPos = 0;
			int startIdx = 0;
			for ( int i = 0; i < value.Length; i++ )
			{
				if ( value[i] == separator )
				{
					if ( options == StringSplitOptions.None || i - startIdx > 0 )
					{
						buffer[bufferPos] = value.Substring( startIdx, i - startIdx );
						bufferPos++;
					}
					// startIdx advances even when an empty piece is dropped, so a run of
					// separators collapses.
					startIdx = i + 1;
				}
			}

			if ( options == StringSplitOptions.None || value.Length - startIdx > 0 )
			{
				buffer[bufferPos] = value.Substring( startIdx, value.Length - startIdx );
				bufferPos++;
			}

			return bufferPos;
		}
		public int SafeSplit( string value, char separator, StringSplitOptions options )
		{
			int bufferPos = 0;
			int startIdx = 0;
			for ( int i = 0; i < value.Length; i++ )
			{
				if ( value[i] == separator )
				{
					// The growth check sits inside the keep test, so dropped empty pieces never
					// grow buffer.
					if ( options == StringSplitOptions.None || i - startIdx > 0 )
					{
						if ( buffer.Length == bufferPos )
						{
							Array.Resize( ref buffer, buffer.Length * 2 );
						}
						buffer[bufferPos] = value.Substring( startIdx, i - startIdx );
						bufferPos++;
					}
					startIdx = i + 1;
				}
			}

			if ( options == StringSplitOptions.None || value.Length - startIdx > 0 )
			{
				if ( buffer.Length == bufferPos )
				{
					Array.Resize( ref buffer, buffer.Length * 2 );
				}
				buffer[bufferPos] = value.Substring( startIdx, value.Length - startIdx );
				bufferPos++;
			}

			return bufferPos;
		}

		/// <summary>
		/// Uses the same non-overlapping scan as Split(string, string). For example, "x--y----"
		/// with "--" gives "x", "y", "" and "" under None, but only "x" and "y" under
		/// RemoveEmptyEntries.
		/// </summary>
		public int Split( string value, string separator, StringSplitOptions options )
		{
			int bufferPos = 0;
			int startIdx = 0;
			for ( int i = 0, l = value.Length - separator.Length; i <= l; i++ )
			{
				bool fEqual = true;
				for ( int j = 0; j < separator.Length && j + i < value.Length; j++ )
				{
					if ( value[i + j] != separator[j] )
					{
						fEqual = false;
						break;
					}
				}

				if ( fEqual )
				{
					if ( options == StringSplitOptions.None || i + separator.Length - startIdx - separator.Length > 0 )
					{
						buffer[bufferPos] = value.Substring( startIdx, i + separator.Length - startIdx - separator.Length );
						bufferPos++;
					}
					startIdx = i + separator.Length;
					i += separator.Length - 1;
				}
			}

			if ( options == StringSplitOptions.None || value.Length - startIdx > 0 )
			{
				buffer[bufferPos] = value.Substring( startIdx, value.Length - startIdx );
				bufferPos++;
			}

			return bufferPos;
		}
		public int SafeSplit( string value, string separator, StringSplitOptions options )
		{
			int bufferPos = 0;
			int startIdx = 0;
			for ( int i = 0, l = value.Length - separator.Length; i <= l; i++ )
			{
				bool fEqual = true;
				for ( int j = 0; j < separator.Length && j + i < value.Length; j++ )
				{
					if ( value[i + j] != separator[j] )
					{
						fEqual = false;
						break;
					}
				}

				if ( fEqual )
				{
					if ( options == StringSplitOptions.None || i + separator.Length - startIdx - separator.Length > 0 )
					{
						if ( buffer.Length == bufferPos )
						{
							Array.Resize( ref buffer, buffer.Length * 2 );
						}
						buffer[bufferPos] = value.Substring( startIdx, i + separator.Length - startIdx - separator.Length );
						bufferPos++;
					}
					startIdx = i + separator.Length;
					i += separator.Length - 1;
				}
			}

			if ( options == StringSplitOptions.None || value.Length - startIdx > 0 )
			{
				if ( buffer.Length == bufferPos )
				{
					Array.Resize( ref buffer, buffer.Length * 2 );
				}
				buffer[bufferPos] = value.Substring( startIdx, value.Length - startIdx );
				bufferPos++;
			}

			return bufferPos;
		}


		/// <summary>
		/// Combines the any-of character match with the empty-piece filter of the options
		/// overloads.
		/// </summary>
		public int Split( string value, char[] separators, StringSplitOptions options )
		{
			int bufferPos = 0;
			int startIdx = 0;
			for ( int i = 0; i < value.Length; i++ )
			{
				bool fEqual = false;
				for ( int j = 0; j < separators.Length; j++ )
				{
					if ( value[i] == separators[j] )
					{
						fEqual = true;
						break;
					}
				}

				if ( fEqual )
				{
					if ( options == StringSplitOptions.None || i - startIdx > 0 )
					{
						buffer[bufferPos] = value.Substring( startIdx, i - startIdx );
						bufferPos++;
					}
					startIdx = i + 1;
				}
			}

			if ( options == StringSplitOptions.None || value.Length - startIdx > 0 )
			{
				buffer[bufferPos] = value.Substring( startIdx, value.Length - startIdx );
				bufferPos++;
			}

			return bufferPos;
		}

		public int SafeSplit( string value, char[] separators, StringSplitOptions options )
		{
			int bufferPos = 0;
			int startIdx = 0;
			for ( int i = 0; i < value.Length; i++ )
			{
				bool fEqual = false;
				for ( int j = 0; j < separators.Length; j++ )
				{
					if ( value[i] == separators[j] )
					{
						fEqual = true;
						break;
					}
				}

				if ( fEqual )
				{
					if ( options == StringSplitOptions.None || i - startIdx > 0 )
					{
						if ( buffer.Length == bufferPos )
						{
							Array.Resize( ref buffer, buffer.Length * 2 );
						}
						buffer[bufferPos] = value.Substring( startIdx, i - startIdx );
						bufferPos++;
					}
					startIdx = i + 1;
				}
			}

			if ( options == StringSplitOptions.None || value.Length - startIdx > 0 )
			{
				if ( buffer.Length == bufferPos )
				{
					Array.Resize( ref buffer, buffer.Length * 2 );
				}
				buffer[bufferPos] = value.Substring( startIdx, value.Length - startIdx );
				bufferPos++;
			}

			return bufferPos;
		}
	}
}
