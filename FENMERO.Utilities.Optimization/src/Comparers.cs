/*
 * Supplies equality comparers for dictionaries and sets. There are six fixed comparers, for
 * string, float, int, byte, bool and long, each exposed as a shared static instance, and a factory
 * that builds a comparer from delegates. The fixed comparers implement the interface explicitly,
 * so their Equals and GetHashCode can be reached only through IEqualityComparer<T>, which is how
 * Dictionary and HashSet call them.
 */
using System;
using System.Collections.Generic;

namespace FENMERO.Utilities.Optimization
{
   public static class Comparers
   {
      /// <summary>
      /// Equality uses the string == operator, which compares ordinally. GetHashCode calls
      /// obj.GetHashCode directly, so a null key throws a NullReferenceException.
      /// </summary>
      [Serializable]
      public class StringComparer : IEqualityComparer<string>
      {
         bool IEqualityComparer<string>.Equals( string x, string y )
         {
            return x == y;
         }

         int IEqualityComparer<string>.GetHashCode( string obj )
         {
            return obj.GetHashCode();
         }
      }

      [Serializable]
      public class FloatComparer : IEqualityComparer<float>
      {
         /// <summary>
         /// With ==, NaN is unequal to every value, itself included, so a NaN key stored with this
         /// comparer can never be found again.
         /// </summary>
         bool IEqualityComparer<float>.Equals( float x, float y )
         {
            return x == y;
         }

         int IEqualityComparer<float>.GetHashCode( float obj )
         {
            return obj.GetHashCode();
         }
      }

      [Serializable]
      public class IntComparer : IEqualityComparer<int>
      {
         bool IEqualityComparer<int>.Equals( int x, int y )
         {
            return x == y;
         }

         /// <summary>
         /// The int is its own hash, so 42 hashes to 42 and distinct values never collide before
         /// bucketing.
         /// </summary>
         int IEqualityComparer<int>.GetHashCode( int obj )
         {
            return obj;
         }
      }

      [Serializable]
      public class ByteComparer : IEqualityComparer<byte>
      {
         bool IEqualityComparer<byte>.Equals( byte x, byte y )
         {
            return x == y;
         }

         /// <summary>
         /// Every byte maps to a distinct hash in 0 to 255.
         /// </summary>
         int IEqualityComparer<byte>.GetHashCode( byte obj )
         {
            return obj;
         }
      }

      [Serializable]
      public class BoolComparer : IEqualityComparer<bool>
      {
         bool IEqualityComparer<bool>.Equals( bool x, bool y )
         {
            return x == y;
         }

         int IEqualityComparer<bool>.GetHashCode( bool obj )
         {
            return obj.GetHashCode();
         }
      }

      [Serializable]
      public class LongComparer : IEqualityComparer<long>
      {
         bool IEqualityComparer<long>.Equals( long x, long y )
         {
            return x == y;
         }

         int IEqualityComparer<long>.GetHashCode( long obj )
         {
            return obj.GetHashCode();
         }
      }

      /// <summary>
      /// The comparers hold no state, so one shared instance per type serves every caller.
      /// </summary>
      public static readonly StringComparer String =
         new StringComparer();

      public static readonly FloatComparer Float =
         new FloatComparer();

      public static readonly IntComparer Int =
         new IntComparer();

      public static readonly ByteComparer Byte =
         new ByteComparer();

      public static readonly BoolComparer Bool =
         new BoolComparer();

      public static readonly LongComparer Long =
         new LongComparer();

      /// <summary>
      /// Deriving from EqualityComparer&lt;T&gt; also makes this usable wherever the non-generic
      /// IEqualityComparer is expected.
      /// </summary>
      [Serializable]
      private class FuncEqualityComparer<T> : EqualityComparer<T>
      {
         private readonly Func<T, T, bool> equals;
         private readonly Func<T, int> hash;

         public FuncEqualityComparer( Func<T, T, bool> equals,
                                      Func<T, int> hash )
         {
            this.equals = equals;
            this.hash = hash;
         }

         public override bool Equals( T a, T b )
         {
            // With no equals delegate, T's own Equals decides, and a null a of reference type then
            // throws.
            if ( equals == null )
               return a.Equals( b );
            else
               return equals( a, b );
         }

         public override int GetHashCode( T obj )
         {
            if ( hash == null )
               return obj.GetHashCode();
            else
               return hash( obj );
         }
      }

      /// <summary>
      /// When hash is omitted, every value hashes to 1. Hashed collections then put all keys in one
      /// bucket and decide by equals alone, so the results stay consistent for any equals delegate
      /// at the cost of linear lookups. Because of this default, the null-hash branch in
      /// GetHashCode is not reached through Create.
      /// </summary>
      public static IEqualityComparer<T> Create<T>( Func<T, T, bool> equals,
                                                    Func<T, int> hash = null )
      {
         return new FuncEqualityComparer<T>( equals, hash ?? ( t => 1 ) );
      }

      private class NearMatchComparer : IEqualityComparer<string>
      {
         public bool Equals( string x, string y )
         {
            return string.Compare( x, y ) < 2;
         }

         public int GetHashCode( string obj )
         {
            return obj.GetHashCode();
         }
      }
   }
}
