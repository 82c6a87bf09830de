/*
 * A disposed PooledList comes back from the next Get as the same instance, with its contents
 * cleared.
 */
using FENMERO.Utilities.Pooling;

public class PooledListTests
{
   [Fact]
   public void DisposedListComesBackEmptyFromTheNextGet()
   {
      PooledList<string> list;
      using ( list = PooledList<string>.Get() )
         list.Add( "left over" );

      using ( PooledList<string> next = PooledList<string>.Get() )
      {
         Assert.Same( list, next );
         Assert.Empty( next );
      }
   }
}
