/*
 * Defines each tool's level step, starting level and cost as static fields, and builds one Tool
 * per kind from them. A Tool copies the three integers when it is built, so later changes to
 * fields such as amountWater do not alter the water Tool. A Tool's level moves by its own step on
 * IncrementLevel or is replaced with SetLevel.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

public static class ToolUtils {

	/// <summary>
	/// Only the level can change after construction, because increment and cost have no setters.
	/// </summary>
	public class Tool {
		int increment;
		int level;
		int cost;

		public Tool( int inc, int lvl, int cst ) {
			increment = inc;
			level = lvl;
			cost = cst;
		}

		public void SetLevel(int lvl) {
			level = lvl;
		}

		public void IncrementLevel() {
			// Example: water starts at 5 and rises by 5 per call, so two calls give 15.
			level += increment;
		}

		public int GetLevel() {
			return level;
		}

		public int GetIncrement() {
			return increment;
		}

		public int GetCost() {
			return cost;
		}

	};

	public static int amountWater = 5;
	public static int initialWater = 5;
	public static int costWater = 10;
	/// <summary>
	/// Static fields initialise in textual order, so the three values above are already set when
	/// this Tool is built. Placing this line above them would pass zeros.
	/// </summary>
	public static Tool water = new Tool( amountWater, initialWater, costWater );

	public static int amountLight = 4;
	public static int initialLight = 4;
	public static int costLight = 10;
	public static Tool lightbulb = new Tool( amountLight, initialLight, costLight );

	public static int amountFertilizer = 5;
	public static int initialFertilizer = 5;
	public static int costFertilizer = 10;
	public static Tool fertilizer = new Tool( amountFertilizer, initialFertilizer, costFertilizer );

	public static int amountTime = 30;
	public static int initialTime = 30;
	public static int costTime = 10;
	/// <summary>
	/// time steps by 30 from 30, and tarp and greenhouse step by 24. Every tool costs 10.
	/// </summary>
	public static Tool time = new Tool( amountTime, initialTime, costTime );

	public static int amountTarp = 24;
	public static int initialTarp = 24;
	public static int costTarp = 10;
	public static Tool tarp = new Tool( amountTarp, initialTarp, costTarp );

	public static int amountGreenhouse = 24;
	public static int initialGreenhouse = 24;
	public static int costGreenhouse = 10;
	public static Tool greenhouse = new Tool( amountGreenhouse, initialGreenhouse, costGreenhouse );

}
