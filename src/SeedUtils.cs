/*
 * Holds the player's seed total and the reward amounts as static state visible to the whole
 * program. IncrementSeedCount adds to the total and records the amount, so GetLastSeedIncrement
 * reports the latest award. SetSeedCount replaces the total without changing that record.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

public static class SeedUtils {
	public static int seedCount = 0;
	public static int healthMinimumForSeedBonus = 89;
	public static int healthMaximumForSeedBonus = 60;
	public static int incrementForGoodHealth = 40;
	public static int incrementForExcellentHealth = 80;
	public static int incrementForUseInConsecutiveDays = 20;
	public static int incrementForFBPost = 50;
	public static int incrementForFBLikes = 100;
	public static int incrementForFBComments = 100;
	public static int startValueForPlantingSeed = 100;
	public static int incrementForCompletingSurvey = 200;
	public static int lastSeedIncrement = 0;

	public static void SetSeedCount( int count ) {
		seedCount = count;
	}
	public static void  IncrementSeedCount( int count ) {
		lastSeedIncrement = count;
		// A negative count subtracts, and the recorded increment is then negative. No overflow
		// check is made.
		seedCount += count;
	}
	public static int GetSeedCount( ) {
		return seedCount;
	}
	public static int GetLastSeedIncrement( ) {
		return lastSeedIncrement;
	}
}
