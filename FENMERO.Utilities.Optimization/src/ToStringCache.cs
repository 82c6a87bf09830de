/*
 * Caches ToString results for single objects and for whole sequences in two static dictionaries,
 * each keyed by the object itself through its own Equals and GetHashCode. Entries are never
 * removed, so later changes are not seen. For example, a List passed to ToCachedStrings keeps
 * returning the strings built on the first call even after items are added.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace FENMERO.Utilities.Optimization
{
   public static class ToStringCache
   {
      public static string ToStringCached( this object obj )
      {
         string value = string.Empty;
         if ( !cache.TryGetValue( obj, out value ) )
         {
            value = obj.ToString();
            cache.Add( obj, value );
         }

         return value;
      }

      public static string[] ToCachedStrings( this System.Collections.IEnumerable obj )
      {
         string[] cachedArray = null;
         if ( !cachedArrays.TryGetValue( obj, out cachedArray ) )
         {
            // Cast<object> boxes value-type items, so sequences of any element type work, and the
            // result array is sized from the materialized count.
            var objArray = obj.Cast<object>().ToArray();
            cachedArray = new string[objArray.Length];
            for ( int i = 0; i < objArray.Length; i++ )
               cachedArray[i] = objArray[i].ToString();
            cachedArrays.Add( obj, cachedArray );
         }

         return cachedArray;
      }

      private static Dictionary<object, string>    cache       = new Dictionary<object, string>();
      private static Dictionary<object, string[]>  cachedArrays = new Dictionary<object, string[]>();
   }
}
