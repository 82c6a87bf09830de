/*
 * List helpers: an in-place reversal and two string distance measures, plus a lookup that picks
 * the list entry closest to a typed string. GetNearestMatch scores every entry with EditDistance.
 * EditDistance first aligns the typed text to the best-matching position inside the entry and then
 * fills a Levenshtein table, whereas CalcLevenshteinDistance compares the two whole strings.
 */
using System;
using System.Collections.Generic;

namespace FENMERO.Utilities.Optimization
{
   public static class ListExtensions
   {
      /// <summary>
      /// Swaps from both ends toward the middle. For a count of 5 it swaps 0 with 4 and 1 with 3
      /// and leaves index 2 alone, so no second list is created.
      /// </summary>
      public static void Reverse_NoHeapAlloc<T>( this List<T> list )
      {
         int count = list.Count;
         for ( int i = 0; i < ( count / 2 ); i++ )
         {
            var temp = list[i];
            list[i]  = list[count - i - 1];
            list[count - i - 1] = temp;
         }
      }

      /// <summary>
      /// Returns the index with the lowest EditDistance, and ties keep the earlier entry. An empty
      /// list returns 0. If every entry scores int.MaxValue because its first typed character is
      /// absent, the result is also 0, since no score beats the starting value.
      /// </summary>
      public static int GetNearestMatch( this List<string> list,
                                         string matchTo )
      {
         int bestValue = int.MaxValue;
         int bestIndex = 0;
         for ( int i = 0; i < list.Count; i++ )
         {
            int newVal      = EditDistance( matchTo, list[i] );
            if ( newVal < bestValue )
            {
               bestValue = newVal;
               bestIndex = i;
            }
         }

         return bestIndex;
      }

      /// <summary>
      /// In the table, cell d[i, j] holds the cost of turning the first i characters of userTyped
      /// into the first j of fullEntry. Null counts as empty. For example, "kitten" against
      /// "sitting" gives 3.
      /// </summary>
      public static int CalcLevenshteinDistance( string userTyped,
                                                 string fullEntry )
      {
         // Step 1
         if ( string.IsNullOrEmpty( userTyped ) &&
              string.IsNullOrEmpty( fullEntry ) )
            return 0;

         if ( string.IsNullOrEmpty( userTyped ) )
            return fullEntry.Length;

         if ( string.IsNullOrEmpty( fullEntry ) )
            return userTyped.Length;

         int n = userTyped.Length;
         int m = fullEntry.Length;
         int[,] d = new int[n + 1, m + 1];

         // Step 2
         for ( int i = 0; i <= n; d[i, 0] = i++ )
         {
         }

         // The first row and column hold the distance from an empty prefix, which is pure
         // insertions or deletions.
         for ( int j = 0; j <= m; d[0, j] = j++ )
         {
         }

         // Step 3
         for ( int i = 1; i <= n; i++ )
         {
            // Step 4
            for ( int j = 1; j <= m; j++ )
            {
               // Step 5
               int cost = fullEntry[j - 1] == userTyped[i - 1] ?
                             0 :
                             1;

               // Step 6
               d[i, j] = Math.Min( Math.Min( d[ i - 1, j ] + 1,
                                             d[ i, j - 1 ] + 1 ),
                                   d[ i - 1, j - 1 ] + cost );
            }
         }

         // Step 7
         return d[n, m];
      }

      /// <summary>
      /// Measures how far userTyped is from the slice of fullEntry that starts at its best
      /// alignment, not from the whole entry, so extra text around the match adds nothing. An empty
      /// userTyped scores 0. A first character that is absent from fullEntry scores int.MaxValue.
      /// </summary>
      public static int EditDistance( string userTyped,
                                      string fullEntry )
      {
         // Step 1
         if ( userTyped.Length == 0 )
            return 0;

         int start = fullEntry.IndexOf( userTyped[0] );
         if ( start < 0 )
            return int.MaxValue;

         int bestStart  = start;
         int bestMatch = 0;
         int curMatch;
         int lenstr;
         int pos;
         // Tries each occurrence of userTyped[0] in turn and counts how many leading characters
         // match from there, keeping the start with the longest run. For "cat" in "concat", start
         // 0 matches 1 character and start 3 matches 3, so bestStart becomes 3.
         while ( true )
         {
            curMatch = 1;
            lenstr = fullEntry.Length - start;
            bool retry = false;

            for ( pos = 1; pos < lenstr; pos++ )
            {
               if ( pos == userTyped.Length ||
                    userTyped[pos] != fullEntry[pos + start] )
               {
                  if ( curMatch > bestMatch )
                  {
                     bestMatch = curMatch;
                     bestStart = start;
                  }

                  start = fullEntry.IndexOf( userTyped[0], start + 1 );
                  curMatch = 0;
                  retry = start > 0;
                  break;
               }

               ++curMatch;
            }

            if ( !retry )
               break;
         }
         // A run that reaches the end of fullEntry without a mismatch leaves the loop without the
         // in-loop update, so it is recorded here.
         if ( pos == lenstr && curMatch > bestMatch )
            bestStart = start;

         if ( bestStart > 0 )
            fullEntry = fullEntry.Substring( bestStart );

         int n = userTyped.Length;
         // At most the first n characters of the trimmed entry take part. For example, "cat"
         // against "catalog" compares with "cat" and scores 0.
         int m = Math.Min( n, fullEntry.Length );
         int[,] d = new int[n + 1, m + 1];

         // Step 2
         for ( int i = 0; i <= n; d[i, 0] = i++ )
         {
         }

         for ( int j = 0; j <= m; d[0, j] = j++ )
         {
         }

         // Step 3
         for ( int i = 1; i <= m; i++ )
         {
            // Step 4
            for ( int j = 1; j <= n; j++ )
            {
               // Step 5
               if ( userTyped[j - 1] == fullEntry[i - 1] )
               {
                  d[j, i] = d[j - 1, i - 1];
               }
               // Step 6
               else
               {
                  d[j, i] = Math.Min( d[j - 1, i] + 1,
                                      Math.Min( d[j, i - 1] + 1,
                                                d[j - 1, i - 1] + 1 ) );
               }
            }
         }

         // Step 7
         return d[n, m];
      }
   }
}
