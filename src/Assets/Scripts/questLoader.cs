/*
 * Fills the shared static list questMenu.questArr with ten quest definitions, appended in the
 * order written, each time setup is called. Each definition starts as a questIcon built from a
 * title, a description, two numbers, a collectableType, an icon name and a questType, and is
 * appended to the list. Its remaining fields are then written through questArr[questArr.Count-1],
 * the entry just appended: two environment colours, four arrays of asset name strings, a cost, a
 * length, an interpRange and twenty interp triples, one per level feature. Because every write
 * goes through the last index, each block of assignments depends on running straight after its own
 * Add and before the next Add.
 */
using UnityEngine;

/// <summary>
/// Keeps no state of its own; everything it builds is stored in questMenu.questArr, so the
/// positions of these quests depend on how many entries the list already held.
/// </summary>
public class questLoader {

	/// <summary>
	/// Nothing here clears the list or checks for entries already present, so a second call appends
	/// a second copy of all ten quests after the first.
	/// </summary>
	public static void setup() {

		//scroll endless
		questMenu.questArr.Add(new questIcon(
		"Eternal Quest of the Dark Order",
		"An endless quest full of treasure chests",
		0,collectableType.none,0,
		"scroll_endless",questType.scroll_endless));
		// Count-1 picks out the questIcon appended just above. For example, if questArr held 3
		// entries before setup, the Add makes Count 4 and index 3 is the new quest. Moving this
		// line above the Add, or placing another Add between them, would write onto a different
		// quest.
		questMenu.questArr[questMenu.questArr.Count-1].envMat_backGround=color.rgb(35,75,120);
		// Both environment colours come from color.rgb with three integer arguments; across all
		// ten quests every argument lies between 0 and 255.
		questMenu.questArr[questMenu.questArr.Count-1].envMat_back=color.rgb(80,115,155);
		// Path piece names: this quest lists two, against four in each of the other nine quests.
		questMenu.questArr[questMenu.questArr.Count-1].pathStrings=new string[]{
			"path_01",
			"path_02",
		};
		// Six pattern names, the most of any quest; each themed quest further down lists four.
		questMenu.questArr[questMenu.questArr.Count-1].pathPatternStrings=new string[]{
			"path_pattern_01",
			"path_pattern_02",
			"path_pattern_03",
			"path_pattern_04",
			"path_pattern_05",
			"path_pattern_06",
		};
		// Block names carry no theme word here; in the later quests the theme word appears between
		// "block_" and the number.
		questMenu.questArr[questMenu.questArr.Count-1].blockStrings=new string[]{
			"block_01",
			"block_02",
			"block_03",
			"block_04",
		};
		// Every quest lists exactly three cracked-path names; in the themed quests the theme word
		// sits between "path_cracked_" and the number.
		questMenu.questArr[questMenu.questArr.Count-1].cracksStrings=new string[]{
			"path_cracked_01",
			"path_cracked_02",
			"path_cracked_03",
		};
		// Cost is stored as an intVal rather than a plain int; the values used across the file are
		// 0 here, then 150, 250 and 500.
		questMenu.questArr[questMenu.questArr.Count-1].cost=new intVal(0);
		// The only length in the file that is not 31; every later quest sets 31, so this entry is
		// the one whose length is negative.
		questMenu.questArr[questMenu.questArr.Count-1].length=-1;
		// interpRange is 15 here and 7 in each of the other nine quests.
		questMenu.questArr[questMenu.questArr.Count-1].interpRange=15;
		// Each interp is built from one float and two ints. The triple (0.15f,15,15) is used for
		// tinypathInterp by eight of the ten quests; the sage quest uses (0f,1,1) and the last
		// quest (10000,0,0).
		questMenu.questArr[questMenu.questArr.Count-1].tinypathInterp=new interp(0.15f,15,15);
		// (10000,0,0) is by far the most repeated triple in the file. Every triple that differs
		// from it has a first argument between 0 and 0.9, so 10000 stands well outside the range
		// used anywhere else.
		questMenu.questArr[questMenu.questArr.Count-1].skeletonsInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].spidersInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].websInterp=new interp(10000,0,0);
		// (0f,75,20) for cracks is shared with the axe, fang, blade, mechanism and bow quests; the
		// sage, feather and stone quests use smaller ints, and the last quest uses (10000,0,0).
		questMenu.questArr[questMenu.questArr.Count-1].cracksInterp=new interp(0f,75,20);
		// Only three quests give spikes a triple other than (10000,0,0): this one with (0f,50,10),
		// sage with (0.25f,50,25) and mechanism with (0f,15,5).
		questMenu.questArr[questMenu.questArr.Count-1].spikesInterp=new interp(0f,50,10);
		questMenu.questArr[questMenu.questArr.Count-1].fireInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].spittersInterp=new interp(10000,0,0);
		// Gates appear with a non-(10000,0,0) triple only here and in the mechanism quest, which
		// uses (0.25f,15,2).
		questMenu.questArr[questMenu.questArr.Count-1].gatesInterp=new interp(0.4f,20,3);
		// Saws elsewhere take a triple other than (10000,0,0) only in the blade quest, which uses
		// (0f,1,1).
		questMenu.questArr[questMenu.questArr.Count-1].sawsInterp=new interp(0.7f,25,3);
		questMenu.questArr[questMenu.questArr.Count-1].turbineInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].swordsInterp=new interp(10000,0,0);
		// 0.9f is the largest first argument of any triple in the file other than 10000; the blade
		// quest gives chainsaw (0.25f,10,3).
		questMenu.questArr[questMenu.questArr.Count-1].chainsawInterp=new interp(0.9f,20,10);
		// (0f,25,5) for blocks is shared by every quest except stone, which uses (0f,15,3), and
		// the last quest, which uses (10000,0,0).
		questMenu.questArr[questMenu.questArr.Count-1].blocksInterp=new interp(0f,25,5);
		// Pits use (0.1f,25,2) only here; seven later quests use (0f,10,2) and stone uses
		// (0f,5,2).
		questMenu.questArr[questMenu.questArr.Count-1].pitsInterp=new interp(0.1f,25,2);
		// No other quest gives rivers anything but (10000,0,0).
		questMenu.questArr[questMenu.questArr.Count-1].riversInterp=new interp(0.1f,25,5);
		// Conveyers take a different triple only in the mechanism quest, (0f,7,2).
		questMenu.questArr[questMenu.questArr.Count-1].conveyersInterp=new interp(10000,0,0);
		// Only this quest gives the three chest interps values other than (10000,0,0). Their first
		// arguments rise from 0 for blue to 0.4 for red to 0.85 for gold, while the two ints stay
		// at 2 and 1.
		questMenu.questArr[questMenu.questArr.Count-1].chestsBlueInterp=new interp(0f,2,1);
		questMenu.questArr[questMenu.questArr.Count-1].chestsRedInterp=new interp(0.4f,2,1);
		questMenu.questArr[questMenu.questArr.Count-1].chestsGoldInterp=new interp(0.85f,2,1);

		//scroll sage
		questMenu.questArr.Add(new questIcon(
		"Call of the Twisted Path",
		"A dangerous test of reflex",
		1,collectableType.sage,150,
		"scroll_sage",questType.scroll_sage));
		// Sage quest: its constructor receives 1 and 150 as its two numbers, and its cost below is
		// also 150.
		questMenu.questArr[questMenu.questArr.Count-1].envMat_backGround=color.rgb(35,35,35);
		questMenu.questArr[questMenu.questArr.Count-1].envMat_back=color.rgb(215,215,215);
		// All four name arrays for this quest carry the "_rock_" theme word, with four path, four
		// pattern, four block and three cracked names.
		questMenu.questArr[questMenu.questArr.Count-1].pathStrings=new string[]{
			"path_rock_01",
			"path_rock_02",
			"path_rock_03",
			"path_rock_04",
		};
		questMenu.questArr[questMenu.questArr.Count-1].pathPatternStrings=new string[]{
			"path_pattern_rock_01",
			"path_pattern_rock_02",
			"path_pattern_rock_03",
			"path_pattern_rock_04",
		};
		questMenu.questArr[questMenu.questArr.Count-1].blockStrings=new string[]{
			"block_rock_01",
			"block_rock_02",
			"block_rock_03",
			"block_rock_04",
		};
		questMenu.questArr[questMenu.questArr.Count-1].cracksStrings=new string[]{
			"path_cracked_rock_01",
			"path_cracked_rock_02",
			"path_cracked_rock_03",
		};
		// Same 150 used by the axe and feather quests that follow.
		questMenu.questArr[questMenu.questArr.Count-1].cost=new intVal(150);
		// From here on every quest sets length 31 and interpRange 7, so only the first entry
		// differs in these two fields.
		questMenu.questArr[questMenu.questArr.Count-1].length=31;
		questMenu.questArr[questMenu.questArr.Count-1].interpRange=7;
		// (0f,1,1) for tinypath is unique to this quest; every quest except this one and the last
		// uses (0.15f,15,15).
		questMenu.questArr[questMenu.questArr.Count-1].tinypathInterp=new interp(0f,1,1);
		questMenu.questArr[questMenu.questArr.Count-1].skeletonsInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].spidersInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].websInterp=new interp(10000,0,0);
		// (0.25f,10,5) is the only cracks triple in the file whose first argument is not 0 or
		// 10000.
		questMenu.questArr[questMenu.questArr.Count-1].cracksInterp=new interp(0.25f,10,5);
		// Same middle int as the first quest's spikes triple, (0f,50,10), but a larger float and
		// third int.
		questMenu.questArr[questMenu.questArr.Count-1].spikesInterp=new interp(0.25f,50,25);
		questMenu.questArr[questMenu.questArr.Count-1].fireInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].spittersInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].gatesInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].sawsInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].turbineInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].swordsInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].chainsawInterp=new interp(10000,0,0);
		// Blocks and pits use the (0f,25,5) and (0f,10,2) pair that seven of the later quests also
		// use.
		questMenu.questArr[questMenu.questArr.Count-1].blocksInterp=new interp(0f,25,5);
		questMenu.questArr[questMenu.questArr.Count-1].pitsInterp=new interp(0f,10,2);
		// Everything from rivers onward, including all three chest triples, is (10000,0,0) for
		// this quest.
		questMenu.questArr[questMenu.questArr.Count-1].riversInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].conveyersInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].chestsBlueInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].chestsRedInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].chestsGoldInterp=new interp(10000,0,0);

		//scroll axe
		questMenu.questArr.Add(new questIcon(
		"Cult of the Blade",
		"Swinging blades of death await you",
		1,collectableType.axe,150,
		"scroll_axe",questType.scroll_axe));
		// Axe quest: constructor numbers 1 and 150, matching the sage quest; its cost below is
		// also 150.
		questMenu.questArr[questMenu.questArr.Count-1].envMat_backGround=color.rgb(20,50,50);
		questMenu.questArr[questMenu.questArr.Count-1].envMat_back=color.rgb(30,100,20);
		// Name arrays use the "_grass_" theme word, in the same four, four, four and three layout
		// as the sage quest.
		questMenu.questArr[questMenu.questArr.Count-1].pathStrings=new string[]{
			"path_grass_01",
			"path_grass_02",
			"path_grass_03",
			"path_grass_04",
		};
		questMenu.questArr[questMenu.questArr.Count-1].pathPatternStrings=new string[]{
			"path_pattern_grass_01",
			"path_pattern_grass_02",
			"path_pattern_grass_03",
			"path_pattern_grass_04",
		};
		questMenu.questArr[questMenu.questArr.Count-1].blockStrings=new string[]{
			"block_grass_01",
			"block_grass_02",
			"block_grass_03",
			"block_grass_04",
		};
		questMenu.questArr[questMenu.questArr.Count-1].cracksStrings=new string[]{
			"path_cracked_grass_01",
			"path_cracked_grass_02",
			"path_cracked_grass_03",
		};
		questMenu.questArr[questMenu.questArr.Count-1].cost=new intVal(150);
		questMenu.questArr[questMenu.questArr.Count-1].length=31;
		questMenu.questArr[questMenu.questArr.Count-1].interpRange=7;
		// tinypath and cracks return to the first quest's triples, (0.15f,15,15) and (0f,75,20).
		questMenu.questArr[questMenu.questArr.Count-1].tinypathInterp=new interp(0.15f,15,15);
		questMenu.questArr[questMenu.questArr.Count-1].skeletonsInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].spidersInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].websInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].cracksInterp=new interp(0f,75,20);
		// Unlike the first and sage quests, this one gives spikes (10000,0,0).
		questMenu.questArr[questMenu.questArr.Count-1].spikesInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].fireInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].spittersInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].gatesInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].sawsInterp=new interp(10000,0,0);
		// Turbine has a triple other than (10000,0,0) only in this quest.
		questMenu.questArr[questMenu.questArr.Count-1].turbineInterp=new interp(0f,1,1);
		// Swords likewise differ from (10000,0,0) only here, with (0.25f,5,2).
		questMenu.questArr[questMenu.questArr.Count-1].swordsInterp=new interp(0.25f,5,2);
		questMenu.questArr[questMenu.questArr.Count-1].chainsawInterp=new interp(10000,0,0);
		// Blocks and pits match the sage quest exactly.
		questMenu.questArr[questMenu.questArr.Count-1].blocksInterp=new interp(0f,25,5);
		questMenu.questArr[questMenu.questArr.Count-1].pitsInterp=new interp(0f,10,2);
		questMenu.questArr[questMenu.questArr.Count-1].riversInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].conveyersInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].chestsBlueInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].chestsRedInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].chestsGoldInterp=new interp(10000,0,0);

		//scroll feather
		questMenu.questArr.Add(new questIcon(
		       "Bane of the Fallen ",
		       "Tread lightly or meet your doom",
		1,collectableType.feather,150,
		"scroll_feather",questType.scroll_feather));
		// Feather quest: constructor numbers 1 and 150, cost 150 below, the last of the three
		// quests with that pairing.
		questMenu.questArr[questMenu.questArr.Count-1].envMat_backGround=color.rgb(45,35,20);
		questMenu.questArr[questMenu.questArr.Count-1].envMat_back=color.rgb(140,95,45);
		// Name arrays use the "_dirt_" theme word.
		questMenu.questArr[questMenu.questArr.Count-1].pathStrings=new string[]{
			"path_dirt_01",
			"path_dirt_02",
			"path_dirt_03",
			"path_dirt_04",
		};
		questMenu.questArr[questMenu.questArr.Count-1].pathPatternStrings=new string[]{
			"path_pattern_dirt_01",
			"path_pattern_dirt_02",
			"path_pattern_dirt_03",
			"path_pattern_dirt_04",
		};
		questMenu.questArr[questMenu.questArr.Count-1].blockStrings=new string[]{
			"block_dirt_01",
			"block_dirt_02",
			"block_dirt_03",
			"block_dirt_04",
		};
		questMenu.questArr[questMenu.questArr.Count-1].cracksStrings=new string[]{
			"path_cracked_dirt_01",
			"path_cracked_dirt_02",
			"path_cracked_dirt_03",
		};
		questMenu.questArr[questMenu.questArr.Count-1].cost=new intVal(150);
		questMenu.questArr[questMenu.questArr.Count-1].length=31;
		questMenu.questArr[questMenu.questArr.Count-1].interpRange=7;
		// Only four triples in this quest differ from (10000,0,0): tinypath, cracks, blocks and
		// pits.
		questMenu.questArr[questMenu.questArr.Count-1].tinypathInterp=new interp(0.15f,15,15);
		questMenu.questArr[questMenu.questArr.Count-1].skeletonsInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].spidersInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].websInterp=new interp(10000,0,0);
		// (0f,10,2) has the smallest ints of any cracks triple; sage uses (0.25f,10,5) and most
		// others (0f,75,20).
		questMenu.questArr[questMenu.questArr.Count-1].cracksInterp=new interp(0f,10,2);
		questMenu.questArr[questMenu.questArr.Count-1].spikesInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].fireInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].spittersInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].gatesInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].sawsInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].turbineInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].swordsInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].chainsawInterp=new interp(10000,0,0);
		// Blocks and pits take the same values as in the sage and axe quests.
		questMenu.questArr[questMenu.questArr.Count-1].blocksInterp=new interp(0f,25,5);
		questMenu.questArr[questMenu.questArr.Count-1].pitsInterp=new interp(0f,10,2);
		questMenu.questArr[questMenu.questArr.Count-1].riversInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].conveyersInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].chestsBlueInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].chestsRedInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].chestsGoldInterp=new interp(10000,0,0);

		//scroll fang
		questMenu.questArr.Add(new questIcon(
		       "Creeper Crawl",
		       "Arachnophobes beware!",
		2,collectableType.fang,250,
		"scroll_fang",questType.scroll_fang));
		// Fang quest: constructor numbers 2 and 250 with cost 250, the first of three quests with
		// that pairing.
		questMenu.questArr[questMenu.questArr.Count-1].envMat_backGround=color.rgb(50,35,25);
		questMenu.questArr[questMenu.questArr.Count-1].envMat_back=color.rgb(70,75,80);
		// Name arrays use the "_jewel_" theme word.
		questMenu.questArr[questMenu.questArr.Count-1].pathStrings=new string[]{
			"path_jewel_01",
			"path_jewel_02",
			"path_jewel_03",
			"path_jewel_04",
		};
		questMenu.questArr[questMenu.questArr.Count-1].pathPatternStrings=new string[]{
			"path_pattern_jewel_01",
			"path_pattern_jewel_02",
			"path_pattern_jewel_03",
			"path_pattern_jewel_04",
		};
		questMenu.questArr[questMenu.questArr.Count-1].blockStrings=new string[]{
			"block_jewel_01",
			"block_jewel_02",
			"block_jewel_03",
			"block_jewel_04",
		};
		questMenu.questArr[questMenu.questArr.Count-1].cracksStrings=new string[]{
			"path_cracked_jewel_01",
			"path_cracked_jewel_02",
			"path_cracked_jewel_03",
		};
		questMenu.questArr[questMenu.questArr.Count-1].cost=new intVal(250);
		questMenu.questArr[questMenu.questArr.Count-1].length=31;
		questMenu.questArr[questMenu.questArr.Count-1].interpRange=7;
		questMenu.questArr[questMenu.questArr.Count-1].tinypathInterp=new interp(0.15f,15,15);
		questMenu.questArr[questMenu.questArr.Count-1].skeletonsInterp=new interp(10000,0,0);
		// Spiders and webs differ from (10000,0,0) only in this quest: spiders (0.15f,1,1) and
		// webs (0f,1,1).
		questMenu.questArr[questMenu.questArr.Count-1].spidersInterp=new interp(0.15f,1,1);
		questMenu.questArr[questMenu.questArr.Count-1].websInterp=new interp(0f,1,1);
		// Cracks, blocks and pits reuse the shared (0f,75,20), (0f,25,5) and (0f,10,2) triples.
		questMenu.questArr[questMenu.questArr.Count-1].cracksInterp=new interp(0f,75,20);
		questMenu.questArr[questMenu.questArr.Count-1].spikesInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].fireInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].spittersInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].gatesInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].sawsInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].turbineInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].swordsInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].chainsawInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].blocksInterp=new interp(0f,25,5);
		questMenu.questArr[questMenu.questArr.Count-1].pitsInterp=new interp(0f,10,2);
		questMenu.questArr[questMenu.questArr.Count-1].riversInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].conveyersInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].chestsBlueInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].chestsRedInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].chestsGoldInterp=new interp(10000,0,0);

		//scroll stone
		questMenu.questArr.Add(new questIcon(
		       "Spark of the Inferno",
		       "Avoid the fiery tendrils at all costs",
		2,collectableType.stone,250,
		"scroll_stone",questType.scroll_stone));
		// Stone quest: constructor numbers 2 and 250, cost 250 below.
		questMenu.questArr[questMenu.questArr.Count-1].envMat_backGround=color.rgb(90,25,0);
		questMenu.questArr[questMenu.questArr.Count-1].envMat_back=color.rgb(200,0,0);
		// Name arrays use the "_lava_" theme word.
		questMenu.questArr[questMenu.questArr.Count-1].pathStrings=new string[]{
			"path_lava_01",
			"path_lava_02",
			"path_lava_03",
			"path_lava_04",
		};
		questMenu.questArr[questMenu.questArr.Count-1].pathPatternStrings=new string[]{
			"path_pattern_lava_01",
			"path_pattern_lava_02",
			"path_pattern_lava_03",
			"path_pattern_lava_04",
		};
		questMenu.questArr[questMenu.questArr.Count-1].blockStrings=new string[]{
			"block_lava_01",
			"block_lava_02",
			"block_lava_03",
			"block_lava_04",
		};
		questMenu.questArr[questMenu.questArr.Count-1].cracksStrings=new string[]{
			"path_cracked_lava_01",
			"path_cracked_lava_02",
			"path_cracked_lava_03",
		};
		questMenu.questArr[questMenu.questArr.Count-1].cost=new intVal(250);
		questMenu.questArr[questMenu.questArr.Count-1].length=31;
		questMenu.questArr[questMenu.questArr.Count-1].interpRange=7;
		questMenu.questArr[questMenu.questArr.Count-1].tinypathInterp=new interp(0.15f,15,15);
		questMenu.questArr[questMenu.questArr.Count-1].skeletonsInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].spidersInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].websInterp=new interp(10000,0,0);
		// (0f,25,10) for cracks appears only in this quest.
		questMenu.questArr[questMenu.questArr.Count-1].cracksInterp=new interp(0f,25,10);
		questMenu.questArr[questMenu.questArr.Count-1].spikesInterp=new interp(10000,0,0);
		// Fire and spitters differ from (10000,0,0) only in this quest: fire (0f,1,1) and spitters
		// (0.1f,5,2).
		questMenu.questArr[questMenu.questArr.Count-1].fireInterp=new interp(0f,1,1);
		questMenu.questArr[questMenu.questArr.Count-1].spittersInterp=new interp(0.1f,5,2);
		questMenu.questArr[questMenu.questArr.Count-1].gatesInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].sawsInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].turbineInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].swordsInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].chainsawInterp=new interp(10000,0,0);
		// Blocks (0f,15,3) and pits (0f,5,2) have smaller ints here than the (0f,25,5) and
		// (0f,10,2) used by the other quests that set them.
		questMenu.questArr[questMenu.questArr.Count-1].blocksInterp=new interp(0f,15,3);
		questMenu.questArr[questMenu.questArr.Count-1].pitsInterp=new interp(0f,5,2);
		questMenu.questArr[questMenu.questArr.Count-1].riversInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].conveyersInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].chestsBlueInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].chestsRedInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].chestsGoldInterp=new interp(10000,0,0);

		//scroll blade
		questMenu.questArr.Add(new questIcon(
		       "Bone Cutter",
		       "Dodge the saws and live another day",
		2,collectableType.blade,250,
		"scroll_blade",questType.scroll_blade));
		// Blade quest: constructor numbers 2 and 250, cost 250 below.
		questMenu.questArr[questMenu.questArr.Count-1].envMat_backGround=color.rgb(30,30,35);
		questMenu.questArr[questMenu.questArr.Count-1].envMat_back=color.rgb(185,90,10);
		// Name arrays use the "_mud_" theme word.
		questMenu.questArr[questMenu.questArr.Count-1].pathStrings=new string[]{
			"path_mud_01",
			"path_mud_02",
			"path_mud_03",
			"path_mud_04",
		};
		questMenu.questArr[questMenu.questArr.Count-1].pathPatternStrings=new string[]{
			"path_pattern_mud_01",
			"path_pattern_mud_02",
			"path_pattern_mud_03",
			"path_pattern_mud_04",
		};
		questMenu.questArr[questMenu.questArr.Count-1].blockStrings=new string[]{
			"block_mud_01",
			"block_mud_02",
			"block_mud_03",
			"block_mud_04",
		};
		questMenu.questArr[questMenu.questArr.Count-1].cracksStrings=new string[]{
			"path_cracked_mud_01",
			"path_cracked_mud_02",
			"path_cracked_mud_03",
		};
		questMenu.questArr[questMenu.questArr.Count-1].cost=new intVal(250);
		questMenu.questArr[questMenu.questArr.Count-1].length=31;
		questMenu.questArr[questMenu.questArr.Count-1].interpRange=7;
		questMenu.questArr[questMenu.questArr.Count-1].tinypathInterp=new interp(0.15f,15,15);
		questMenu.questArr[questMenu.questArr.Count-1].skeletonsInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].spidersInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].websInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].cracksInterp=new interp(0f,75,20);
		questMenu.questArr[questMenu.questArr.Count-1].spikesInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].fireInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].spittersInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].gatesInterp=new interp(10000,0,0);
		// Saws (0f,1,1) and chainsaw (0.25f,10,3) are the only hazard triples here besides
		// tinypath, cracks, blocks and pits; the first quest is the only other one to set both
		// saws and chainsaw.
		questMenu.questArr[questMenu.questArr.Count-1].sawsInterp=new interp(0f,1,1);
		questMenu.questArr[questMenu.questArr.Count-1].turbineInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].swordsInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].chainsawInterp=new interp(0.25f,10,3);
		questMenu.questArr[questMenu.questArr.Count-1].blocksInterp=new interp(0f,25,5);
		questMenu.questArr[questMenu.questArr.Count-1].pitsInterp=new interp(0f,10,2);
		questMenu.questArr[questMenu.questArr.Count-1].riversInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].conveyersInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].chestsBlueInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].chestsRedInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].chestsGoldInterp=new interp(10000,0,0);

		//scroll mechanism
		questMenu.questArr.Add(new questIcon(
		       "Trapyard",
		       "Keep a close eye on the path ahead",
		3,collectableType.mechanism,500,
		"scroll_mechanism",questType.scroll_mechanism));
		// Mechanism quest: constructor numbers 3 and 500, cost 500 below.
		questMenu.questArr[questMenu.questArr.Count-1].envMat_backGround=color.rgb(10,30,60);
		questMenu.questArr[questMenu.questArr.Count-1].envMat_back=color.rgb(10,55,110);
		// Name arrays use the "_float_" theme word.
		questMenu.questArr[questMenu.questArr.Count-1].pathStrings=new string[]{
			"path_float_01",
			"path_float_02",
			"path_float_03",
			"path_float_04",
		};
		questMenu.questArr[questMenu.questArr.Count-1].pathPatternStrings=new string[]{
			"path_pattern_float_01",
			"path_pattern_float_02",
			"path_pattern_float_03",
			"path_pattern_float_04",
		};
		questMenu.questArr[questMenu.questArr.Count-1].blockStrings=new string[]{
			"block_float_01",
			"block_float_02",
			"block_float_03",
			"block_float_04",
		};
		questMenu.questArr[questMenu.questArr.Count-1].cracksStrings=new string[]{
			"path_cracked_float_01",
			"path_cracked_float_02",
			"path_cracked_float_03",
		};
		questMenu.questArr[questMenu.questArr.Count-1].cost=new intVal(500);
		questMenu.questArr[questMenu.questArr.Count-1].length=31;
		questMenu.questArr[questMenu.questArr.Count-1].interpRange=7;
		questMenu.questArr[questMenu.questArr.Count-1].tinypathInterp=new interp(0.15f,15,15);
		questMenu.questArr[questMenu.questArr.Count-1].skeletonsInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].spidersInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].websInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].cracksInterp=new interp(0f,75,20);
		// Spikes (0f,15,5) have the smallest ints of the three spikes triples in the file.
		questMenu.questArr[questMenu.questArr.Count-1].spikesInterp=new interp(0f,15,5);
		questMenu.questArr[questMenu.questArr.Count-1].fireInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].spittersInterp=new interp(10000,0,0);
		// Gates (0.25f,15,2) use a smaller float and smaller ints than the first quest's
		// (0.4f,20,3).
		questMenu.questArr[questMenu.questArr.Count-1].gatesInterp=new interp(0.25f,15,2);
		questMenu.questArr[questMenu.questArr.Count-1].sawsInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].turbineInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].swordsInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].chainsawInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].blocksInterp=new interp(0f,25,5);
		questMenu.questArr[questMenu.questArr.Count-1].pitsInterp=new interp(0f,10,2);
		questMenu.questArr[questMenu.questArr.Count-1].riversInterp=new interp(10000,0,0);
		// The only conveyers triple in the file other than (10000,0,0).
		questMenu.questArr[questMenu.questArr.Count-1].conveyersInterp=new interp(0f,7,2);
		questMenu.questArr[questMenu.questArr.Count-1].chestsBlueInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].chestsRedInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].chestsGoldInterp=new interp(10000,0,0);

		//scroll bow
		questMenu.questArr.Add(new questIcon(
		       "Soul Piercer",
		       "Fallen archers seek revenge",
		3,collectableType.bow,500,
		"scroll_bow",questType.scroll_bow));
		// Bow quest: constructor numbers 3 and 500, cost 500 below.
		questMenu.questArr[questMenu.questArr.Count-1].envMat_backGround=color.rgb(25,25,25);
		questMenu.questArr[questMenu.questArr.Count-1].envMat_back=color.rgb(95,85,70);
		// Name arrays use the "_skin_" theme word.
		questMenu.questArr[questMenu.questArr.Count-1].pathStrings=new string[]{
			"path_skin_01",
			"path_skin_02",
			"path_skin_03",
			"path_skin_04",
		};
		questMenu.questArr[questMenu.questArr.Count-1].pathPatternStrings=new string[]{
			"path_pattern_skin_01",
			"path_pattern_skin_02",
			"path_pattern_skin_03",
			"path_pattern_skin_04",
		};
		questMenu.questArr[questMenu.questArr.Count-1].blockStrings=new string[]{
			"block_skin_01",
			"block_skin_02",
			"block_skin_03",
			"block_skin_04",
		};
		questMenu.questArr[questMenu.questArr.Count-1].cracksStrings=new string[]{
			"path_cracked_skin_01",
			"path_cracked_skin_02",
			"path_cracked_skin_03",
		};
		questMenu.questArr[questMenu.questArr.Count-1].cost=new intVal(500);
		questMenu.questArr[questMenu.questArr.Count-1].length=31;
		questMenu.questArr[questMenu.questArr.Count-1].interpRange=7;
		questMenu.questArr[questMenu.questArr.Count-1].tinypathInterp=new interp(0.15f,15,15);
		// Skeletons differ from (10000,0,0) only in this quest.
		questMenu.questArr[questMenu.questArr.Count-1].skeletonsInterp=new interp(0f,1,1);
		questMenu.questArr[questMenu.questArr.Count-1].spidersInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].websInterp=new interp(10000,0,0);
		// Besides skeletons, only tinypath, cracks, blocks and pits differ from (10000,0,0) here,
		// all with the shared values.
		questMenu.questArr[questMenu.questArr.Count-1].cracksInterp=new interp(0f,75,20);
		questMenu.questArr[questMenu.questArr.Count-1].spikesInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].fireInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].spittersInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].gatesInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].sawsInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].turbineInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].swordsInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].chainsawInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].blocksInterp=new interp(0f,25,5);
		questMenu.questArr[questMenu.questArr.Count-1].pitsInterp=new interp(0f,10,2);
		questMenu.questArr[questMenu.questArr.Count-1].riversInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].conveyersInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].chestsBlueInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].chestsRedInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].chestsGoldInterp=new interp(10000,0,0);

		//scroll sphere
		questMenu.questArr.Add(new questIcon(
		       "Throne Room of the Wicked Prince",
		       "None shall survive",
		5,collectableType.sphere,1000,
		"scroll_sphere",questType.scroll_sphere));
		// Last quest: its constructor receives 5 and 1000, the largest of those two numbers in the
		// file.
		questMenu.questArr[questMenu.questArr.Count-1].envMat_backGround=color.rgb(30,0,55);
		questMenu.questArr[questMenu.questArr.Count-1].envMat_back=color.rgb(70,15,100);
		// Name arrays use the "_gem_" theme word, in the same four, four, four and three layout as
		// the other themed quests.
		questMenu.questArr[questMenu.questArr.Count-1].pathStrings=new string[]{
			"path_gem_01",
			"path_gem_02",
			"path_gem_03",
			"path_gem_04",
		};
		questMenu.questArr[questMenu.questArr.Count-1].pathPatternStrings=new string[]{
			"path_pattern_gem_01",
			"path_pattern_gem_02",
			"path_pattern_gem_03",
			"path_pattern_gem_04",
		};
		questMenu.questArr[questMenu.questArr.Count-1].blockStrings=new string[]{
			"block_gem_01",
			"block_gem_02",
			"block_gem_03",
			"block_gem_04",
		};
		questMenu.questArr[questMenu.questArr.Count-1].cracksStrings=new string[]{
			"path_cracked_gem_01",
			"path_cracked_gem_02",
			"path_cracked_gem_03",
		};
		questMenu.questArr[questMenu.questArr.Count-1].cost=new intVal(500);
		// Length 31 and interpRange 7, as in every quest after the first.
		questMenu.questArr[questMenu.questArr.Count-1].length=31;
		questMenu.questArr[questMenu.questArr.Count-1].interpRange=7;
		// All twenty interp triples for this quest are (10000,0,0), including tinypath, cracks,
		// blocks and pits, which every other quest sets to something else.
		questMenu.questArr[questMenu.questArr.Count-1].tinypathInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].skeletonsInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].spidersInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].websInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].cracksInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].spikesInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].fireInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].spittersInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].gatesInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].sawsInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].turbineInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].swordsInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].chainsawInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].blocksInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].pitsInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].riversInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].conveyersInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].chestsBlueInterp=new interp(10000,0,0);
		questMenu.questArr[questMenu.questArr.Count-1].chestsRedInterp=new interp(10000,0,0);
		// Last write of the method; after it, each of the ten entries has the same set of fields
		// assigned: two colours, four name arrays, cost, length, interpRange and twenty interp
		// triples.
		questMenu.questArr[questMenu.questArr.Count-1].chestsGoldInterp=new interp(10000,0,0);
	}
}
