/*
 * Pins down the behaviour of the optimization helpers. It covers the shared and custom equality
 * comparers, in-place reversal, nearest-match lookup with its two distance measures,
 * StringSplitter in its fixed-buffer and growing forms, and the static string caches. The cache
 * tests share one class because the caches are static and not synchronized.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FENMERO.Utilities.Optimization;

public class ComparerAndListTests
{
   [Fact]
   public void SharedComparersKeyDictionariesAndSets()
   {
      var scores = new Dictionary<string, int>( Comparers.String ) { ["ada"] = 3 };
      // The key is built from a char array, so it is a different string instance and the lookup
      // succeeds by value.
      Assert.Equal( 3, scores[new string( new[] { 'a', 'd', 'a' } )] );
      // "Ada" differs from "ada" only in case and is not found, so the comparer is case-sensitive.
      Assert.False( scores.ContainsKey( "Ada" ) );

      Assert.Contains( 1.5f, new HashSet<float>( Comparers.Float ) { 1.5f } );
      Assert.Contains( -7, new HashSet<int>( Comparers.Int ) { -7 } );
      Assert.Contains( (byte)200, new HashSet<byte>( Comparers.Byte ) { 200 } );
      // The set holds only true, so looking up false checks that the two bool values are kept
      // apart.
      Assert.DoesNotContain( false, new HashSet<bool>( Comparers.Bool ) { true } );
      // Because 1L << 40 is 1099511627776, far above int range, the set's match shows the long
      // comparer keeps the upper bits.
      Assert.Contains( 1L << 40, new HashSet<long>( Comparers.Long ) { 1L << 40 } );
   }

   [Fact]
   public void CreatedComparerFindsEqualKeysWithAndWithoutHash()
   {
      // Without a hash delegate every key shares one bucket, so the equality delegate alone decides.
      var names = new HashSet<string>( Comparers.Create<string>( ( a, b ) => string.Equals( a, b, StringComparison.OrdinalIgnoreCase ) ) ) { "Apple" };
      Assert.Contains( "APPLE", names );
      Assert.DoesNotContain( "Pear", names );

      // The hash and the equality both use the last digit, so 13 and 23 land in one bucket and
      // compare equal. 14 hashes to 4 and is not found.
      var byLastDigit = new Dictionary<int, string>( Comparers.Create<int>( ( a, b ) => a % 10 == b % 10, a => a % 10 ) ) { [13] = "three" };
      Assert.Equal( "three", byLastDigit[23] );
      Assert.False( byLastDigit.ContainsKey( 14 ) );
   }

   [Fact]
   public void ReverseSwapsInPlace()
   {
      var list = new List<int> { 1, 2, 3, 4, 5 };
      // The same list instance ends up reversed, and no new list is returned.
      list.Reverse_NoHeapAlloc();
      Assert.Equal( new[] { 5, 4, 3, 2, 1 }, list );
   }

   [Fact]
   public void NearestMatchPicksTheEntryClosestToTheTypedText()
   {
      // "sav" appears as a run in "save game" only, so index 2 wins.
      Assert.Equal( 2, new List<string> { "quit", "load game", "save game" }.GetNearestMatch( "sav" ) );
      // "sat" is one edit from "sav": it still beats an entry without 's'.
      Assert.Equal( 1, new List<string> { "quit", "save game" }.GetNearestMatch( "sat" ) );
      // Equal scores keep the earliest; nothing containing the first typed character gives 0.
      Assert.Equal( 1, new List<string> { "quit", "save one", "save two" }.GetNearestMatch( "save" ) );
      // Neither entry contains 'z', and the fallback index 0 comes back.
      Assert.Equal( 0, new List<string> { "load", "quit" }.GetNearestMatch( "zz" ) );
      // An empty list also gives 0, so 0 alone does not show that a match was found.
      Assert.Equal( 0, new List<string>().GetNearestMatch( "a" ) );
   }

   [Fact]
   public void EditDistanceScoresFromTheBestRunOfTheFirstTypedCharacter()
   {
      // "cat" appears unchanged inside "concatenate", so the distance is 0.
      Assert.Equal( 0, ListExtensions.EditDistance( "cat", "concatenate" ) );
      Assert.Equal( 0, ListExtensions.EditDistance( "sav", "save game" ) );
      // 's' and 'a' match the start of "save", then 't' against 'v' costs one edit.
      Assert.Equal( 1, ListExtensions.EditDistance( "sat", "save game" ) );
      // Empty typed text scores 0 against anything.
      Assert.Equal( 0, ListExtensions.EditDistance( "", "anything" ) );
      // "sitting" has no 'k', the first typed character, so the score is int.MaxValue. Levenshtein
      // gives 3 for the same pair below.
      Assert.Equal( int.MaxValue, ListExtensions.EditDistance( "kitten", "sitting" ) );
   }

   [Fact]
   public void LevenshteinDistanceCountsEditsAndTreatsNullAsEmpty()
   {
      // The three edits are k to s, e to i, and an inserted g.
      Assert.Equal( 3, ListExtensions.CalcLevenshteinDistance( "kitten", "sitting" ) );
      // Null counts as empty, so the distance is the other string's length, 3.
      Assert.Equal( 3, ListExtensions.CalcLevenshteinDistance( null, "abc" ) );
      Assert.Equal( 2, ListExtensions.CalcLevenshteinDistance( "ab", "" ) );
      Assert.Equal( 0, ListExtensions.CalcLevenshteinDistance( null, null ) );
   }
}

public class StringSplitterTests
{
   /// <summary>
   /// Only the first count slots belong to the latest split, so the helper takes just those.
   /// </summary>
   static string[] Pieces( StringSplitter splitter, int count ) => splitter.Results.Take( count ).ToArray();

   [Fact]
   public void SplitWritesPiecesToTheBufferAndReturnsTheCount()
   {
      var splitter = new StringSplitter( 4 );
      // Adjacent separators keep the empty piece between them by default.
      Assert.Equal( new[] { "a", "", "b" }, Pieces( splitter, splitter.Split( "a,,b", ',' ) ) );
      // Empty input yields one empty piece, not zero pieces.
      Assert.Equal( new[] { "" }, Pieces( splitter, splitter.Split( "", ',' ) ) );
      // The match at position 0 gives an empty first piece. Matches don't overlap, so the last "a"
      // is left over.
      Assert.Equal( new[] { "", "a" }, Pieces( splitter, splitter.Split( "aaa", "aa" ) ) );
      Assert.Equal( new[] { "a", "b", "c" }, Pieces( splitter, splitter.Split( "a b,c", new[] { ' ', ',' } ) ) );
      Assert.Equal( new[] { "a", "", "b" }, Pieces( splitter, splitter.Split( "a,,b", ',', StringSplitOptions.None ) ) );
   }

   [Fact]
   public void SplitOptionsDropEmptyPieces()
   {
      var splitter = new StringSplitter( 4 );
      // Leading, trailing and doubled separators all produce empties, and all of them are dropped.
      Assert.Equal( new[] { "a", "b" }, Pieces( splitter, splitter.Split( ",a,,b,", ',', StringSplitOptions.RemoveEmptyEntries ) ) );
      // Empty input with RemoveEmptyEntries gives a count of 0.
      Assert.Equal( 0, splitter.Split( "", ',', StringSplitOptions.RemoveEmptyEntries ) );
      Assert.Equal( new[] { "a", "b" }, Pieces( splitter, splitter.Split( "::a::::b::", "::", StringSplitOptions.RemoveEmptyEntries ) ) );
      // Here "; " is two separators in a row, and the empty piece between them is removed.
      Assert.Equal( new[] { "a", "b" }, Pieces( splitter, splitter.Split( "a; b;", new[] { ';', ' ' }, StringSplitOptions.RemoveEmptyEntries ) ) );
   }

   [Fact]
   public void SplitThrowsWhenTheBufferIsTooSmall()
   {
      // Three pieces need three slots. Split does not grow a two-slot buffer, so writing the third
      // piece throws.
      Assert.Throws<IndexOutOfRangeException>( () => new StringSplitter( 2 ).Split( "a,b,c", ',' ) );
      Assert.Throws<IndexOutOfRangeException>( () => new StringSplitter( 2 ).Split( "a::b::c", "::" ) );
   }

   [Fact]
   public void SafeSplitGrowsTheBufferInEachForm()
   {
      var splitter = new StringSplitter( 1 );
      Assert.Equal( new[] { "a", "b", "c" }, Pieces( splitter, splitter.SafeSplit( "a,b,c", ',' ) ) );
      // After three pieces the buffer holds four slots, not three, and the test fixes that size.
      Assert.Equal( 4, splitter.Results.Length );

      var abc = new[] { "a", "b", "c" };
      // A fresh one-slot splitter for each form makes every call grow its buffer.
      splitter = new StringSplitter( 1 );
      Assert.Equal( abc, Pieces( splitter, splitter.SafeSplit( "a::b::c", "::" ) ) );
      splitter = new StringSplitter( 1 );
      Assert.Equal( abc, Pieces( splitter, splitter.SafeSplit( "a b;c", new[] { ' ', ';' } ) ) );
      splitter = new StringSplitter( 1 );
      Assert.Equal( abc, Pieces( splitter, splitter.SafeSplit( "a,,b,c,", ',', StringSplitOptions.RemoveEmptyEntries ) ) );
      splitter = new StringSplitter( 1 );
      Assert.Equal( abc, Pieces( splitter, splitter.SafeSplit( "a::::b::c", "::", StringSplitOptions.RemoveEmptyEntries ) ) );
      splitter = new StringSplitter( 1 );
      Assert.Equal( abc, Pieces( splitter, splitter.SafeSplit( "a  b;c;", new[] { ' ', ';' }, StringSplitOptions.RemoveEmptyEntries ) ) );
   }
}

// The caches are static and not synchronized, so their tests share one class and run one at a time.
public class CacheTests
{
   /// <summary>
   /// ToString returns the mutable field, so changing it shows whether a cache reads the text
   /// again.
   /// </summary>
   class Mutable
   {
      public string text;
      public override string ToString() => text;
   }

   [Fact]
   public void NumbersGiveOneSharedStringPerValue()
   {
      Assert.Equal( "-5", ( -5 ).ToStringNonAlloc() );
      // Assert.Same checks that both calls return one string instance, not two equal strings.
      Assert.Same( 123456789.ToStringNonAlloc(), 123456789.ToStringNonAlloc() );
      Assert.Same( ( 1L << 40 ).ToStringNonAlloc(), ( 1L << 40 ).ToStringNonAlloc() );
      // ulong.MaxValue lies above long's range.
      Assert.Same( ulong.MaxValue.ToStringNonAlloc(), ulong.MaxValue.ToStringNonAlloc() );
   }

   [Fact]
   public void UlongZeroIsConvertedOnFirstUse()
   {
      Assert.Equal( "0", 0UL.ToStringNonAlloc() );
      Assert.Same( 0UL.ToStringNonAlloc(), 0UL.ToStringNonAlloc() );
   }

   [Fact]
   public void ToStringCachedKeepsTheFirstText()
   {
      var item = new Mutable { text = "first" };
      Assert.Equal( "first", item.ToStringCached() );
      item.text = "second";
      // The first text is kept per object and later changes are not seen.
      Assert.Equal( "first", item.ToStringCached() );
   }

   [Fact]
   public void ToCachedStringsKeepsOneArrayPerCollection()
   {
      var numbers = new List<int> { 1, 2 };
      string[] strings = numbers.ToCachedStrings();
      Assert.Equal( new[] { "1", "2" }, strings );
      numbers.Add( 3 );
      // Adding an element doesn't refresh the cache, and the same two-entry array comes back.
      Assert.Same( strings, numbers.ToCachedStrings() );
   }
}
