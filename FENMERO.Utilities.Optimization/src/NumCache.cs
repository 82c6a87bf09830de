/*
 * Returns the string forms of int, long and ulong from one dictionary per type, so repeat
 * conversions give back the same string instance instead of formatting again. The static
 * constructor fills -1000 to 999 for int and long and 1 to 999 for ulong. Any other value is
 * formatted once on its first request and stored, and entries are never removed.
 */
using System.Collections.Generic;

namespace FENMERO.Utilities.Optimization
{
   public static class NumCache
   {
      private static Dictionary<int, string> s_cacheInt;
      private static Dictionary<long, string> s_cacheLong;
      private static Dictionary<ulong, string> s_cacheULong;

      static NumCache()
      {
         s_cacheInt = new Dictionary<int, string>();
         s_cacheLong = new Dictionary<long, string>();
         s_cacheULong = new Dictionary<ulong, string>();

         for ( int i = -1000; i < 1000; i++ )
         {
            string val = i.ToString();
            s_cacheInt.Add( i, val );
            s_cacheLong.Add( i, val );
            // The i > 0 test keeps negatives out, since casting them to ulong would wrap. It also
            // skips 0, which is cached on its first request.
            if ( i > 0 )
               s_cacheULong.Add( (ulong)i, val );
         }
      }

      public static string ToStringNonAlloc( this int input )
      {
         string result = string.Empty;
         // On a miss, the value is formatted with ToString and added. For example, 5000 is
         // formatted once and then served from the cache on every later call.
         if ( !s_cacheInt.TryGetValue( input, out result ) )
         {
            result = input.ToString();
            s_cacheInt.Add( input, result );
         }

         return result;
      }

      public static string ToStringNonAlloc( this long input )
      {
         string result = string.Empty;
         if ( !s_cacheLong.TryGetValue( input, out result ) )
         {
            result = input.ToString();
            s_cacheLong.Add( input, result );
         }

         return result;
      }

      public static string ToStringNonAlloc( this ulong input )
      {
         string result = string.Empty;
         if ( !s_cacheULong.TryGetValue( input, out result ) )
         {
            result = input.ToString();
            s_cacheULong.Add( input, result );
         }

         return result;
      }
   }
}
