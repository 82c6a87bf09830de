using System;
using System.Collections.Generic;

namespace FENMERO.Utilities.Pooling
{
   /// <summary>
   /// A List taken from a shared pool with Get and given back, cleared, when disposed, so a using
   /// block reuses earlier lists instead of allocating a new one each time. The pool isn't
   /// synchronized, so calls must come one thread at a time.
   /// </summary>
   public class PooledList<T> : List<T>, IDisposable
   {
      private static readonly Stack<PooledList<T>> s_pool = new Stack<PooledList<T>>();

      /// <summary>
      /// Takes a list from the pool, or makes a new one when the pool is empty.
      /// </summary>
      public static PooledList<T> Get()
      {
         return s_pool.Count > 0 ? s_pool.Pop() : new PooledList<T>();
      }

      public void Dispose()
      {
         Clear();
         s_pool.Push( this );
      }
   }
}
