using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class tile:gameAsset
{

	/// <summary>
	/// Holds the static block and path geometry for this tile in one mesh; addBlock appends
	/// triangles into its verts, uv and norms arrays, so one renderer covers the whole tile. Pits
	/// and cracked cells add nothing to it.
	/// </summary>
	public gameAsset obstacleMesh;			// built per tile, unique for ever tile - obstacles on top of the platforms

	/// <summary>
	/// Size of the per-tile animated obstacle pool. The placement stages compare
	/// animatedObstacleCount against this, often with a margin (max - 1, max - 2, max - 6) when
	/// they claim several entries at once; being static, a change affects every tile built
	/// afterwards.
	/// </summary>
	public static int maxAnimatedObstacles = 30;

	public int groundInx;

	/// <summary>
	/// Number of pool entries claimed during the current generation, and so the index of the next
	/// free one. Each placement writes animatedObstacles[animatedObstacleCount] and then increments
	/// it; reset sets it back to 0 and disables every entry.
	/// </summary>
	public int animatedObstacleCount = 0;

	/// <summary>
	/// Set true at the end of a setObstacles run that reaches its last lines; reset clears it, and
	/// the all-pit branches exit with yield break before it is set.
	/// </summary>
	public bool loaded = false;

	/// <summary>
	/// Bit set of obstacle kinds that may appear on this tile, filled by setDifficulty; each random
	/// stage in setObstacles tests its own bit before placing anything.
	/// </summary>
	public tileObstacles activeObstacles = tileObstacles.none;

	/// <summary>
	/// Tile difficulty from 0 to 1, the tile index over the quest's interpRange; passed to the
	/// quest's interp getRand calls so rolls can depend on how far along the tile is.
	/// </summary>
	public float difficultyInterp = 0f;

	/// <summary>
	/// True when this tile placed the rare-item chest; reset uses it to clear
	/// _setup.generatedRareItem so another tile may generate the item again.
	/// </summary>
	public bool hasRareItem = false;

	/// <summary>
	/// Static scratch list shared by all tiles: setObstacles clears it, adds 2, 1 or 0 for gold,
	/// red or blue chests whose rolls passed, then picks one entry. Its contents only matter during
	/// one generation.
	/// </summary>
	public static List<int> chestPool = new List<int>();

	/// <summary>
	/// Indexed [row i][column j], 10 by 10, holding obstacle bit flags per cell; 0 (obstacle.none)
	/// means unclaimed. The layout stages test for 0 or isPath to find free cells, so the value
	/// written here decides what later stages may place.
	/// </summary>
	public List<List<obstacle>> obstacleGrid = new List<List<obstacle>>();		/// position of every possible object on the tile.

	
	/// <summary>
	/// World-space pit cells that border a path cell, with the sides the path touches; rebuilt at
	/// the end of each random generation and cleared by reset.
	/// </summary>
	public List<hole> holes = new List<hole>();									/// list of all holes... over the top of an actual pit object. gets a warning.

	/// <summary>
	/// Pool of maxAnimatedObstacles objects made in the constructor and reused on each generation;
	/// entries 0 to animatedObstacleCount - 1 are in use, and reset disables all of them.
	/// </summary>
	public List<animatedObstacle> animatedObstacles = new List<animatedObstacle>();			/// an per tile pool of every obstacles that might potentially be animated

	/// <summary>
	/// Rare collectable kinds this quest can hide that the save has not unlocked yet; rebuilt each
	/// time a rare-item tile is generated, and one entry is picked at random.
	/// </summary>
	public List<collectableType> rareCollectables = new List<collectableType> ();


	// returns true if the given object is just a path, i.e. no obstacles or tile type

	public bool isPath(obstacle o)
	{
		// Only an exact plain path, with or without path_main, counts; any extra flag such as
		// scroll, cracks, sword or gate_button makes this false. Many stages test '!isPath && !=
		// 0' to decide a cell is taken, so cells flagged path | scroll count as occupied and are
		// also skipped by the final fill loop that calls addPath.
		if (o == obstacle.path || o == (obstacle.path | obstacle.path_main))
			return true;

		return false;
	}

	/// <summary>
	/// Builds activeObstacles for a tile index. Blocks and pits are on for every tile; each other
	/// kind switches on once difficultyInterp reaches that kind's interpMin in the current quest,
	/// and spiders also need no rivers and a zero roll.
	/// </summary>
	public void setDifficulty(int inx)
	{

		// Assignment rather than OR, so any bits from a previous generation of this tile are
		// discarded.
		activeObstacles = tileObstacles.blocks | tileObstacles.pits;

		// Abs handles the negative indices of the random tiles and Min caps the result at 1.
		// Example: inx = -6 with interpRange = 20 gives 6 / 20 = 0.3; inx = -40 with the same
		// range gives 2, capped to 1. The float casts keep the division from truncating to 0.
		difficultyInterp = Mathf.Min(1, Mathf.Abs((float)inx / (float)questMenu.currentQuest().interpRange));

														// no checks as we always want this to be active, even in the training quests

		if(this.difficultyInterp >= questMenu.currentQuest().spikesInterp.interpMin)		// always enable, allows for ease of progression
				activeObstacles |= tileObstacles.spikes;

		// Each check below has the same form: the kind becomes available once the tile's
		// difficulty reaches its threshold and stays available for every tile with a higher
		// difficultyInterp.
		if(this.difficultyInterp >= questMenu.currentQuest().sawsInterp.interpMin)
				activeObstacles |= tileObstacles.saws;

		if(this.difficultyInterp >= questMenu.currentQuest().swordsInterp.interpMin)
				activeObstacles |= tileObstacles.sword;

		if(this.difficultyInterp >= questMenu.currentQuest().gatesInterp.interpMin)		// always enable, allows for ease of progression
				activeObstacles |= tileObstacles.gates;

		if(this.difficultyInterp >= questMenu.currentQuest().cracksInterp.interpMin)
				activeObstacles |= tileObstacles.cracks;

		if(this.difficultyInterp >= questMenu.currentQuest().fireInterp.interpMin)
				activeObstacles |= tileObstacles.blockFire;

		if(this.difficultyInterp >= questMenu.currentQuest().chainsawInterp.interpMin)
				activeObstacles |= tileObstacles.chainsaws;

		if(this.difficultyInterp >= questMenu.currentQuest().turbineInterp.interpMin)
				activeObstacles |= tileObstacles.turbine;

		if(this.difficultyInterp >= questMenu.currentQuest().websInterp.interpMin)
				activeObstacles |= tileObstacles.webs;

		if(this.difficultyInterp >= questMenu.currentQuest().spittersInterp.interpMin)
				activeObstacles |= tileObstacles.spitters;

		if(this.difficultyInterp >= questMenu.currentQuest().skeletonsInterp.interpMin)
				activeObstacles |= tileObstacles.skeletons;

		if(this.difficultyInterp >= questMenu.currentQuest().riversInterp.interpMin)
				activeObstacles |= tileObstacles.rivers;

		if(this.difficultyInterp >= questMenu.currentQuest().conveyersInterp.interpMin)
				activeObstacles |= tileObstacles.conveyers;

		if(this.difficultyInterp >= questMenu.currentQuest().chestsBlueInterp.interpMin)
				activeObstacles |= tileObstacles.chest_blue;

		if(this.difficultyInterp >= questMenu.currentQuest().chestsRedInterp.interpMin)
				activeObstacles |= tileObstacles.chest_red;

		if(this.difficultyInterp >= questMenu.currentQuest().chestsGoldInterp.interpMin)
				activeObstacles |= tileObstacles.chest_gold;

		// Spiders are the one kind with an extra random roll here; it runs only when rivers were
		// not enabled above, so this test depends on the rivers check having run first.
		if(this.difficultyInterp >= questMenu.currentQuest().spidersInterp.interpMin)		/// no spiders on river tiles
			if((activeObstacles & tileObstacles.rivers) <= 0){

				// A zero from the quest's spider interp at this difficulty switches spiders on;
				// any other value leaves them off for this tile.
				int spiderRand = questMenu.currentQuest().spidersInterp.getRand(difficultyInterp);

				if (spiderRand == 0)
					activeObstacles |= tileObstacles.spiders;
			}
	}



	/// <summary>
	/// Allocates everything a tile reuses across generations: the empty 10 by 10 grid, the obstacle
	/// mesh with room for 1500 triangles, and the animated obstacle pool with a text object per
	/// entry. Layout happens later in setObstacles.
	/// </summary>
	public tile (GameObject go, bool _grabMesh) : base (go, _grabMesh)		/// this constructor does the building of the tile
	{

		// set the correct size for the obstacle grid
		for (int i=0; i<10; i++)
			{
				// Ten rows of ten cells, each starting as obstacle.none; reset later refills these
				// same lists instead of reallocating them.
				obstacleGrid.Add (new List<obstacle>());		// rows are read backwards....
				for (int j=0; j<10; j++)
					obstacleGrid[i].Add (obstacle.none);

			}



		// Child object that renders the combined obstacle mesh; its renderer and filter are added
		// before the gameAsset wraps it, so MR and MF are available below.
		GameObject g = new GameObject ("obstacleMesh");
		g.AddComponent<MeshRenderer> ();
		g.AddComponent<MeshFilter> ();
		obstacleMesh = new gameAsset (g, false);		// don't grab the mesh, as this is what we're building
			
		obstacleMesh.myMesh = new Mesh ();
		obstacleMesh.myMesh.bounds = new Bounds (Vector3.zero, new Vector3 (1000000, 1000000, 1000000));		/// always on
				
		// Marks the mesh for frequent updates, since setObstacles rewrites its vertex data for
		// each new layout.
		obstacleMesh.myMesh.MarkDynamic ();
		obstacleMesh.MF.sharedMesh = obstacleMesh.myMesh;
				
		// 1500 triangles; the arrays below hold 1500 * 3 = 4500 entries. addBlock writes one entry
		// per triangle corner, so a layout whose pieces total more than 4500 corners would index
		// past the arrays and throw.
		int _inx = 500 * 3;

		obstacleMesh.verts = new Vector3[_inx * 3];
		obstacleMesh.faces = new int[_inx * 3];
		obstacleMesh.uv = new Vector2[_inx * 3];
		obstacleMesh.norms = new Vector3[_inx * 3];
				
		// Identity triangle list: face entry j points at vertex j, so each three consecutive
		// vertices written by addBlock form one triangle with no further index work. At
		// construction every vertex is zero, so unfilled triangles collapse to a point.
		for (int j = 0; j < obstacleMesh.faces.Length; j++)
			obstacleMesh.faces[j] = j;
				
		obstacleMesh.MF.sharedMesh.vertices = obstacleMesh.verts;
		obstacleMesh.MF.sharedMesh.triangles = obstacleMesh.faces;
		obstacleMesh.MF.sharedMesh.uv = obstacleMesh.uv;

		// Uses the shared environment material and is parented under the tile, so the mesh moves
		// with the tile's transform.
		obstacleMesh.MR.sharedMaterial = _setup.thisScript.envMat;
		obstacleMesh.trans.parent = this.trans;
		obstacleMesh.updateMesh ();
		
		
		
		// make all the animated stuff that requires scripting

		animatedObstacles = new List<animatedObstacle> ();

		// Template text object found by name once and cloned for each pool entry; if no object has
		// that name, Instantiate receives null and throws.
		GameObject text = GameObject.Find ("animatedObstacle_textGO");
		// Creates the whole pool up front, maxAnimatedObstacles objects per tile, each with its
		// own renderer, filter and parent link, so generation only toggles and re-targets existing
		// objects.
		for (int i = 0; i < maxAnimatedObstacles; i++)			// this is kind of wasteful... but it's the only option
			{

			GameObject ag = new GameObject ("animatedObstacle");
			ag.AddComponent<MeshRenderer> ();
			ag.AddComponent<MeshFilter> ();

			ag.renderer.sharedMaterial = _setup.thisScript.envMat;
			ag.transform.parent = this.trans;

			// Wrapped without grabbing a mesh; setObstacles assigns its mesh when it uses the
			// entry, mostly a shared mesh from tiles.obstacles_01.
			animatedObstacles.Add (new animatedObstacle (ag, false));

			// Each entry gets its own clone and the guiText of that clone's first child, both
			// hidden until needed; reset hides them again and restores the clone's original scale.
			GameObject textGO = (GameObject)Object.Instantiate (text);		/// create the text gameobject for every tile, so that they can all move around independently

			animatedObstacles[i].text = new gameAsset (textGO, false);
			animatedObstacles[i].text.guiText.enabled = false;
			animatedObstacles[i].guiText = animatedObstacles[i].text.trans.GetChild(0).guiText;
			animatedObstacles[i].guiText.enabled = false;

			// Back-reference from each pool entry to the tile that owns it.
			animatedObstacles[i].parent = this;
		}


		// Static list shared by all animated obstacles; constructing any tile replaces it with an
		// empty list.
		animatedObstacle.openedChests = new List<int2> ();

		// Hides the template and its child after cloning, so only the per-entry copies are shown.
		text.guiText.enabled = false;
		text.transform.GetChild (0).guiText.enabled = false;
	}


	/// <summary>
	/// Returns the tile to an empty state before it is regenerated. setObstacles calls it first, so
	/// the grid, pool and holes list start clean on every run.
	/// </summary>
	public void reset ()
	{
		// Releases the single rare-item slot tracked by _setup, letting a later tile generate the
		// rare chest again.
		if (hasRareItem)
		{	_setup.generatedRareItem = false;
			hasRareItem = false;
		}

		// Hides the combined mesh; setObstacles shows it again for built layouts, and the all-pit
		// branches leave it hidden.
		obstacleMesh.MR.enabled = false;

		for (int i=0; i<obstacleGrid.Count; i++)	
			for (int j=0; j<obstacleGrid[i].Count; j++)
				obstacleGrid[i][j] = obstacle.none;

		// Walks the whole pool, not just the claimed entries, so state from any earlier layout is
		// cleared. Setting type to none matters for the lava scan in setObstacles, which checks
		// every entry of the list.
		for (int i = 0; i < animatedObstacles.Count; i++){
			animatedObstacles[i].type = animatedObstacleType.none;
			animatedObstacles[i].MR.enabled = false;
			animatedObstacles[i].MF.sharedMesh = null;
			animatedObstacles[i].text.guiText.enabled = false;
			animatedObstacles[i].guiText.enabled = false;
			animatedObstacles[i].text.trans.localScale = animatedObstacles[i].text.origScale;
		}


				// The next placement starts again at entry 0.
				animatedObstacleCount = 0;

		holes.Clear ();
		loaded = false;
	}

	/// <summary>
	/// Draws one open cell at (i, j): either a spike trap, which takes a pool entry, or a plain or
	/// patterned path piece. The spike roll is drawn first, and the cell keeps its path_main flag
	/// only in the non-spike case.
	/// </summary>
	public void addPath(int inx, int i, int j, ref int vertInx){

		// add the spikes first as want to be able to check to ensure that there's a path around it

		int spikeRand = questMenu.currentQuest().spikesInterp.getRand(difficultyInterp);

		// Spikes need every condition below: a zero roll from the quest's spike interp at this
		// difficulty, spikes enabled, a free pool entry, a tile index below -1 (or -1 with row i
		// above 5), a tile short of the quest length or a quest with negative length, and a cell
		// that is plain path or still empty.
		bool addSpikes = false;
		
		if (spikeRand == 0)													// basically there are some instability with objects in front of the player - will cause a jump back and then player death, so try to mitigate this somewhat, and just the problem as much as reasonably possible
			if ((activeObstacles & tileObstacles.spikes)>0)
				if (animatedObstacleCount < maxAnimatedObstacles)
				{

					//only add spike under certain circumstances, i.e. not too much blocked... 
					
					if (inx < -1 || (inx == -1 && i>5))
						if(Mathf.Abs(inx) < questMenu.currentQuest().length || questMenu.currentQuest().length < 0)		/// no point putting them in when there's an item to actually get
						{
							// Example: with inx = -1 only rows 6 to 9 pass. The fixed layouts pass
							// inx >= 0 and the final tile passes |inx| equal to the length, so
							// neither gets spikes from here.
							if (isPath(obstacleGrid [i][j]) || (int)obstacleGrid[i][j] == 0)
								addSpikes = true;
					}
				}						

		if (addSpikes) 
		{
			// Spike cells are stored as plain obstacle.path, dropping any path_main flag, with the
			// spike floor piece in the tile mesh; the moving spike is the pool entry set up next.
			addBlock (i, j, "path_spikes_01", obstacle.path, ref vertInx);
			
			animatedObstacles [animatedObstacleCount].i = i;
			animatedObstacles [animatedObstacleCount].j = j;
			// Pool entries are positioned in world space through getTilePos, while floor pieces
			// are placed by addBlock in the mesh's own coordinates.
			animatedObstacles [animatedObstacleCount].trans.position = getTilePos (i, j);
			animatedObstacles [animatedObstacleCount].MR.enabled = true;
			animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild ("obstacle_spike_01").MF.sharedMesh;
			animatedObstacles [animatedObstacleCount].type = animatedObstacleType.spike;
			
			// reset() comes after type and mesh are assigned, as at every placement in this class;
			// a few fields such as time or state are set after it where a stage needs them.
			animatedObstacles [animatedObstacleCount].reset ();
			animatedObstacleCount++;
		}
		else
		{
			
			// Any nonzero roll picks the quest's normal path piece and a zero roll picks its
			// patterned variant.
			int pathRand = tiles.getRand (0, 10);
			
			obstacle o = obstacle.path;
			
			// Keeps the path_main marker written by the main-path walk or a revive corridor; the
			// gate stage later looks for that flag to find the main path.
			if ((obstacleGrid [i] [j] & obstacle.path_main) > 0)				/// re-add the main path flag
				o = o | obstacle.path_main;
			
			
			if (pathRand != 0)
			{	// hack as providing a mesh with a border causes minor jsut when player is moving
				
				string mat = questMenu.currentQuest().getPathString();
				
				addBlock (i, j, mat, o, ref vertInx);
				
			}
			else
			{
				
				
				string mat = questMenu.currentQuest().getPathPatternString();
				
				addBlock (i, j, mat, o, ref vertInx);
			}
			
		}
		
	}


	/// <summary>
	/// Records blockType in the grid at [y][x] and, unless the cell is a pit or crack, appends the
	/// named piece from tiles.obstacles_01 to the tile mesh at vertInx, advancing vertInx by three
	/// per triangle. Callers pass the same vertInx through every call of one generation, so each
	/// piece follows the last in the arrays.
	/// </summary>
	public void addBlock(int y, int x, string blockName, obstacle blockType, ref int vertInx){
	
		// The grid is written even when no mesh follows, so pits and cracks still count as taken
		// for later stages.
		obstacleGrid [y]  [x] = blockType;

		// A pit flag, the pit_01 name or a crack flag skips the mesh; for cracked cells the
		// visible tile is the pool entry's own mesh.
		if ((blockType & obstacle.pit) > 0 || blockName == "pit_01" || (blockType & obstacle.cracks) > 0)
			return;		// pits have no mesh, and cracks are drawn by their animated obstacle

			
			// Looks up the source piece by name; its arrays are read directly in the loop below.
			gameAsset newOb = tiles.obstacles_01.getChild(blockName);
			
			// Cell centre in mesh space, 0.1 units per cell across a 1-unit tile. Example: x = 0
			// gives -0.5 + 0 + 0.05 = -0.45 and x = 9 gives 0.45; y = 0 gives -0.55 and y = 9
			// gives 0.35. These y values are the negatives of the z offsets getTilePos gives for
			// the same row.
			float _x = -0.5f + ((float)x)/10 + 0.5f/10;
			float _y = -0.5f + ((float)y)/10 - 0.5f/10;
			
			// The small fixed z shifts every copied piece by the same amount along the mesh's z
			// axis.
			Vector3 offset = new Vector3 (_x, _y, -0.0025f);
			
			Vector3 vec;

			// random thickness
			float scale = 1;
			// On a zero roll the piece is shrunk in x and y by a random factor just below 1; z is
			// left alone.
			int r = tiles.getRand(0, 15);
			if (r == 0)
				scale = tiles.getRand (0.9f, 0.99f);

			// random vertical offset
			float heightOffset = 0;
			// On a zero roll the whole piece is moved 0.005 along z, with a second roll choosing
			// the sign.
			r = tiles.getRand(0, 10);
			if (r == 0)
			{	heightOffset = 0.005f;
				if (tiles.getRand(0, 2) == 0)
					heightOffset *= -1;
			}
			
			// Reads the source vertices, uvs and normals in sequence, three per triangle, rather
			// than through newOb.faces, so the source piece must store one vertex per triangle
			// corner in face order. Each corner is scaled, shifted in z and offset into this cell
			// before it is stored.
			for (int t = 0; t < newOb.faces.Length/3; t++)
			{
				obstacleMesh.uv[vertInx] = newOb.uv[t * 3];
				
				vec = newOb.verts[t * 3];
				vec.x *= scale;
				vec.y *= scale;
				vec.z += heightOffset;
				obstacleMesh.verts[vertInx] = vec + offset;
				
				obstacleMesh.norms[vertInx] = newOb.norms[t * 3];
				vertInx++;
				
				obstacleMesh.uv[vertInx] = newOb.uv[(t * 3) + 1];
				
				vec = newOb.verts[(t * 3) + 1];
				vec.x *= scale;
				vec.y *= scale;
				vec.z += heightOffset;
				obstacleMesh.verts[vertInx] = vec + offset;
				
				obstacleMesh.norms[vertInx] = newOb.norms[(t * 3) + 1];
				vertInx++;
				
				obstacleMesh.uv[vertInx] = newOb.uv[(t * 3) + 2];
				
				vec = newOb.verts[(t * 3) + 2];
				vec.x *= scale;
				vec.y *= scale;
				vec.z += heightOffset;
				obstacleMesh.verts[vertInx] = vec + offset;
				
				obstacleMesh.norms[vertInx] = newOb.norms[(t * 3) + 2];
				
				vertInx++;
			}
		
	}


	// gets the end block - either in front or end, randomly placed. Will have no path to the other end

	public int getEndBlockInx (int inx, int seed)
	{
		// Negative indices reseed the shared tiles generator with the given seed and return its
		// next roll as a column; indices 0 and above return the centre column 5. Because it
		// reseeds, calling it also restarts the sequence later draws in setObstacles read.
		if (inx < 0)
		{	tiles.setSeed(seed);
			return tiles.getRand(0, 10);
		}
		
		return 5;
	}

	public Vector3 getTilePos(int i, int j)
	{
		// Maps grid cell (i, j) to world space around the tile's position, 0.1 units per cell: x
		// from the column, z from the row with row 0 farthest along +z. Example: (4, 5) gives x =
		// -0.5 + 0.5 + 0.05 = 0.05 and z = -0.5 + 0.5 + 0.15 = 0.15; (0, 0) gives x = -0.45 and z
		// = 0.55. y stays at the tile's height.
		float _x =  -0.5f + ((float)j)/10 + 0.5f/10;
		float _y =  -0.5f + ((float)(9-i))/10 + 1.5f/10;

		Vector3 offset = new Vector3 (_x, 0, _y);

		return trans.position + offset;
	}

	/// <summary>
	/// Coroutine that regenerates this tile for tile index inx using seed. It resets, picks one of
	/// the layout branches below from inx and the quest length, and in the random branch runs the
	/// placement stages in a fixed order where each stage only takes cells left empty or plain path
	/// by the ones before it. vertInx carries the next free vertex through every addBlock call.
	/// Once tiles.loadedTiles reaches 5 it yields a frame at several points, so it has to be
	/// iterated as a coroutine and loaded checked afterwards.
	/// </summary>
	public IEnumerator setObstacles (int inx, int seed)		/// this is the meat of the whole thing - it determines where every obstacle goes, and what it is, so also lines up varius texures. Note, most obstacles require scripted animation.
	{
		reset ();			/// clear down existing obstacles, in case this tile has already been generated

		// Shown again here; the all-pit branches hide it before they exit.
		obstacleMesh.MR.enabled = true;

		// first setup the new mesh

		int vertInx = 0;

		// Final tile of a limited-length quest: a fixed layout with the hero chest, a portal cell
		// under it and a gate across row 0. Random tiles have negative indices, hence Abs; a
		// length of 0 or less never matches here or in the next branch.
		if (Mathf.Abs (inx) == questMenu.currentQuest().length && questMenu.currentQuest().length > 0)
		{	/// need to leave enough empty room to easily spawn the collectable and the portal

			tiles.setSeed(0);									/// use 0 for everything - basically the same level each time




			obstacleMesh.resetMesh();

			// Lid offset for chests whose lid opens along -z; it is paired with swingInx 0 here
			// and in the random chest code, while the side offset (0.043, 0.065, 0) goes with
			// swingInx 1.
			Vector3 lidOffset = new Vector3(0,0.065f,-0.043f);

			// Flags chest, block and path_portal on one cell; the grid is set before the maze fill
			// below, so the fill loop leaves (4, 5) alone.
			addBlock(4,5,"block_chest_hero_04a", obstacle.chest | obstacle.block | obstacle.path_portal, ref vertInx);
			
			animatedObstacles [animatedObstacleCount].i = 4;			// needed for setting the correct shine
			animatedObstacles [animatedObstacleCount].j = 5;
			animatedObstacles [animatedObstacleCount].trans.position = getTilePos(4,5) + lidOffset;
			animatedObstacles [animatedObstacleCount].MR.enabled = true;
			animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild ("block_chest_hero_04a_lid").MF.sharedMesh;
			animatedObstacles [animatedObstacleCount].type = animatedObstacleType.chest_hero;
			animatedObstacles [animatedObstacleCount].swingInx = 0;
			animatedObstacles [animatedObstacleCount].goName = "collectables";
			
			animatedObstacles [animatedObstacleCount].reset ();
			animatedObstacleCount++;
			
			
			// generate portal... needs to reside underneather the chest so that chest can be open and portal seen
			addBlock(7,5,"path_portal_01", obstacle.path | obstacle.path_portal, ref vertInx);
			
			animatedObstacles [animatedObstacleCount].i = 7;			// needed for setting the correct shine
			animatedObstacles [animatedObstacleCount].j = 5;
			animatedObstacles [animatedObstacleCount].trans.position = getTilePos(7,5);
			// The portal entry gets no visible mesh; the grid records the cell as path |
			// path_portal.
			animatedObstacles [animatedObstacleCount].MR.enabled = false;
			animatedObstacles [animatedObstacleCount].MF.sharedMesh = null;
			animatedObstacles [animatedObstacleCount].type = animatedObstacleType.portal;				// don't need to use full power of animating ... as no animations
			
			animatedObstacles [animatedObstacleCount].reset ();
			animatedObstacleCount++;
			
			
			// a portal to close the tile...
			for (int i = 0; i < 10; i++)
				addBlock(0,i,"path_gate_01", obstacle.gate_block, ref vertInx);
			
			
			// One gate piece spans the whole row: it is placed at row 0, column 5, its world x is
			// set to 0.05 itself rather than offset from the tile, and it is typed gate | toEnd.
			animatedObstacles [animatedObstacleCount].i = 0;
			animatedObstacles [animatedObstacleCount].j = 5;
			Vector3 gatePos = getTilePos (0, 5); gatePos.x = 0.05f;
			animatedObstacles [animatedObstacleCount].trans.position = gatePos;
			animatedObstacles [animatedObstacleCount].MR.enabled = true;
			animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild ("obstacle_gate_01").MF.sharedMesh;
			animatedObstacles [animatedObstacleCount].type = animatedObstacleType.gate | animatedObstacleType.toEnd;

			// need to setup with the special incrementor...
			animatedObstacles [animatedObstacleCount].reset ();
			animatedObstacleCount++;
			
			// create random maze

			for (int i = 0; i < 10; i++)
				for (int j = 0; j < 10; j++){
					// Fills every cell still unclaimed: outer columns and row 9 become blocks and
					// everything else becomes path through addPath. Row 0 is fully claimed by the
					// gate above, so the i > 0 test passes for every border cell reached and the
					// path branch inside it is not used on this tile.
					if ((int)obstacleGrid [i][j] == 0){
						if (j == 0 || j == 9 || i == 9){
							if (i > 0){
								obstacleGrid[i][j] = obstacle.block;
								addBlock(i, j, questMenu.currentQuest().getBlockString(), obstacle.block, ref vertInx);
							}
							else{
								obstacleGrid[i][j] = obstacle.path;
								// The grid is set to path before addPath so its empty-or-path
								// spike test sees a path; on this tile |inx| equals the length, so
								// no spikes result.
								addPath(inx, i, j, ref vertInx);
							}
						}
						else {
							obstacleGrid[i][j] = obstacle.path;
							addPath(inx, i, j, ref vertInx);
						}
					}
				}
			
			
		}
		else if (Mathf.Abs(inx) > questMenu.currentQuest().length && questMenu.currentQuest().length > 0){
			
			// Past the end of a limited quest: every cell is a pit with no mesh, seed 0 keeps the
			// tile identical each time, and the coroutine stops before loaded is set.
			tiles.setSeed(0);
			// just put in the default pit everywhere
			for (int i = 0; i < 10; i++)
				for (int j = 0; j < 10; j++)
			{	obstacleGrid[i][j] = obstacle.pit;
				addBlock(i,j,"pit_01", obstacle.pit, ref vertInx);
			}
			
			
			obstacleMesh.MR.enabled = false;
			yield break;			/// needs to appear everywhere....
			
		}

		else if (inx >= 0){

			// Positive indices have fixed layouts only up to 3; above that each cell becomes a pit
			// with no mesh.
			if(inx > 3)
			{
				for (int i = 0; i < 10; i++)
					for (int j = 0; j < 10; j++)
				{	obstacleGrid[i][j] = obstacle.pit;
					addBlock(i,j,"pit_01", obstacle.pit, ref vertInx);
				}
				
				
				obstacleMesh.MR.enabled = false;
				// yield break ends the coroutine here, so updateMesh and loaded = true at the end
				// are not run for this tile.
				yield break;			/// needs to appear everywhere....
			}
			else if (inx == 3)
			{
				
				// Fixed layout seeded with the index, so its block choices repeat each run. Blocks
				// fill row 0, the outer columns, row 6 except column 8 and rows 7 to 9 up to
				// column 7; column 8 stays open from row 6 down to row 9, and the rest is path.
				obstacleMesh.resetMesh ();
				
				tiles.setSeed (inx);
				
				for (int i = 0; i < 10; i++) {
					for (int j = 0; j < 10; j++) {
						// Fetched per cell, so each block can get a different piece if
						// getBlockString returns different names.
						string blockStr = questMenu.currentQuest ().getBlockString ();

						// Rules are tested top to bottom and the first match wins; for example (6,
						// 0) is caught by the row-6 rule before the border rule, with the same
						// block result.
						if (i > 6 && j < 8) {
							addBlock (i,j, blockStr, obstacle.block, ref vertInx);
						}
						else if (i == 6 && j != 8){
							addBlock (i, j, blockStr, obstacle.block, ref vertInx);
						}
						else if (i == 0)
						{
							addBlock(i, j, blockStr, obstacle.block, ref vertInx);
						}
						else if (j == 0 || j == 9)
						{
							addBlock(i, j, blockStr, obstacle.block, ref vertInx);
						}
						else
						{
							obstacleGrid [i][j] = obstacle.path;
							addPath(inx, i, j, ref vertInx);

						}						
					}
				}
				
			}
			else if (inx == 2)
			{
				
				// Fixed maze seeded with 2. Rows 3, 6, 8 and 9 are walls with gaps at column 3,
				// column 6, columns 4 and 5, and column 5 respectively; the comment below about
				// rule order applies because the first matching rule decides each cell.
				obstacleMesh.resetMesh ();
				
				tiles.setSeed (inx);
				
				for (int i = 0; i < 10; i++) {
					for (int j = 0; j < 10; j++) {
						
						string blockStr = questMenu.currentQuest ().getBlockString ();
						
						bool addBlck = false;
						
						// order of rule addition should be kept - defines the order of the maze
						if (i == 3 && j != 3)										/// first bridge section
							addBlck = true;
						else if (i == 6 && j != 6)
							addBlck = true;
						else if (i == 8 && j != 4 && j != 5)
							addBlck = true;
						else if (i > 8 && j != 5)									
							addBlck = true;
						
						
						if(addBlck){
							addBlock (i, j, blockStr, obstacle.block, ref vertInx);
						}
						else
						{
							// Reached only for cells not already walled, so rows 4, 5 and 7 drop
							// into pits at columns 0 to 2 and 7 to 9.
							if ((i == 4 || i == 5 || i == 7) && (j < 3 || j > 6)){		// a pit coming from the left just drops down - a bit like bridge to nowhere
								addBlock(i,j,"pit_01", obstacle.pit, ref vertInx);
							}
							else if (i < 3 && j > 0 && j <= 2)							// back outta the pit just has a path
							{
								// Rows 0 to 2 at columns 1 and 2 become blocks as well, next to
								// the border.
								addBlock (i, j, blockStr, obstacle.block, ref vertInx);
							}
							else if (j == 0 || j == 9)
							{
								// Outer columns are blocks in rows 0 to 3. Below row 3 every
								// border cell is already taken by a wall row or the pit rule, so
								// the path branch inside this test is not reached on this layout.
								if (i <= 3){		// back outta the pit just has a path
									addBlock (i, j, blockStr, obstacle.block, ref vertInx);
								}
								else
								{
									obstacleGrid [i][j] = obstacle.path;
									addPath(inx, i, j, ref vertInx);
								}
								
							}
							else
							{
								obstacleGrid [i][j] = obstacle.path;
								addPath(inx, i, j, ref vertInx);
							}
						}
						
					}
				}
				
			}
			else if (inx == 1)
			{
				
				// Fixed maze seeded with 1: short walls at columns 4 and 7 over rows 0 and 1 plus
				// (0, 6), a cross wall on row 2 with gaps at columns 5 and 6 and a blue chest at
				// (2, 5), and walls on rows 4, 6 and 8 with one gap each at columns 4, 6 and 8.
				// Wall cells in columns 1 and 8 become spike traps instead of blocks.
				obstacleMesh.resetMesh ();
				
				tiles.setSeed (inx);
				
				for (int i = 0; i < 10; i++) {
					for (int j = 0; j < 10; j++) {
						
						string blockStr = questMenu.currentQuest ().getBlockString ();
						
						bool addBlck = false;
						
						// order of rule addition should be kept - defines the order of the maze
						if (i < 2 && j == 7)		// out of the first part
							addBlck = true;
						else if (i == 0 && j == 6)		// above the cross
							addBlck = true;
						else if (i < 2 && j == 4)		// out of the first entrance
							addBlck = true;
						else if (i == 2 && j != 5 && j != 6)		// cross
							addBlck = true;
						else if (i % 2 == 0 && i > 1 && i < 9 && i >= 3 &&  j != i)	/// diagonals going down ... i.e. laser section
							addBlck = true;
						
						
						if(addBlck){
							// Columns 1 and 8 of a wall become spike traps flagged path | scroll,
							// so later tests see them as taken; the timing offset below staggers
							// them by column.
							if (j == 1 || j == 8)
							{
								// add some laser sections, as they stretch across these lanes.
								addBlock (i, j, "path_spikes_01", obstacle.path | obstacle.scroll, ref vertInx);
								
								animatedObstacles [animatedObstacleCount].i = i;
								animatedObstacles [animatedObstacleCount].j = j;
								animatedObstacles [animatedObstacleCount].trans.position = getTilePos (i, j);
								animatedObstacles [animatedObstacleCount].MR.enabled = true;
								animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild ("obstacle_spike_01").MF.sharedMesh;
								animatedObstacles [animatedObstacleCount].type = animatedObstacleType.spike;
								
								animatedObstacles [animatedObstacleCount].reset ();
								
								// Start offset (j - 3) * 0.325: column 1 gives -0.65 and column 8
								// gives 1.625, so the two spike lanes run out of step.
								animatedObstacles[animatedObstacleCount].time = ((float)j-3) * 0.325f;			/// start the spikes out of time
								
								animatedObstacleCount += 1;

							}
							else
							{
								addBlock (i, j, blockStr, obstacle.block, ref vertInx);
							}
						}
						else if (j == 5 && i == 2)
						{
							
							// (2, 5) is a gap in the row-2 wall, so this chest test runs before
							// the border and path branches reach it.
							addBlock(2,5,"block_chest_blue_01", obstacle.chest_blue | obstacle.block, ref vertInx);
							
							// add the animated part too
							
							Vector3 lidOffset = new Vector3(0,0.065f,-0.043f);
							
							animatedObstacles [animatedObstacleCount].i = i;			// needed for setting the correct shine
							animatedObstacles [animatedObstacleCount].j = j;
							animatedObstacles [animatedObstacleCount].trans.position = getTilePos(i, j) + lidOffset;
							animatedObstacles [animatedObstacleCount].MR.enabled = true;
							animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild ("block_chest_blue_01_lid").MF.sharedMesh;
							animatedObstacles [animatedObstacleCount].type = animatedObstacleType.chest;
							animatedObstacles [animatedObstacleCount].swingInx = 0;			// this means they speed up on each other. Defaults to 3
							
							animatedObstacles [animatedObstacleCount].reset ();
							animatedObstacleCount += 1;
							
							
						}
						else if (j == 0 || j == 9)
						{
							addBlock(i, j, blockStr, obstacle.block, ref vertInx);
						}
						else
						{
							obstacleGrid [i][j] = obstacle.path;
							addPath(inx, i, j, ref vertInx);
						}
						
						
					}
				}
				
			}
			
			
			else if (inx == 0)
			{
				
				tiles.setSeed (0);		/// don't want the first tile to differ each time the game is run... want to setup the initial direction

				// Tile 0 layout: three hero chests in column 8 and one at (8, 2), a settings
				// button between blocks at (5, 1), a quest gate at (9, 5) with its button at (8,
				// 5), an enclosing border, then a scroll at (4, 4) and a wizard start marker at
				// (2, 4).
				obstacleMesh.resetMesh();
				
				// create the 4 marker chests
				
				addBlock(6,8,"block_chest_hero_01", obstacle.chest | obstacle.block, ref vertInx);
				
				// Side lid offset for the three chests in column 8, used with swingInx 1; the
				// chest at (8, 2) switches to the front offset with swingInx 0.
				Vector3 lidOffset = new Vector3(0.043f,0.065f,0f);
				
				animatedObstacles [animatedObstacleCount].i = 6;			// needed for setting the correct shine
				animatedObstacles [animatedObstacleCount].j = 8;
				animatedObstacles [animatedObstacleCount].trans.position = getTilePos(6, 8) + lidOffset;
				animatedObstacles [animatedObstacleCount].MR.enabled = true;
				animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild ("block_chest_hero_01_lid").MF.sharedMesh;
				animatedObstacles [animatedObstacleCount].type = animatedObstacleType.chest_hero;
				animatedObstacles [animatedObstacleCount].swingInx = 1;
				// Each of the four chests gets a different goName: wands, armor, shoes and
				// collectables.
				animatedObstacles [animatedObstacleCount].goName = "wands";
				
				animatedObstacles [animatedObstacleCount].reset ();
				animatedObstacleCount++;
				
				addBlock(4,8,"block_chest_hero_02", obstacle.chest | obstacle.block, ref vertInx);
				
				animatedObstacles [animatedObstacleCount].i = 4;			// needed for setting the correct shine
				animatedObstacles [animatedObstacleCount].j = 8;
				animatedObstacles [animatedObstacleCount].trans.position = getTilePos(4, 8) + lidOffset;
				animatedObstacles [animatedObstacleCount].MR.enabled = true;
				animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild ("block_chest_hero_02_lid").MF.sharedMesh;
				animatedObstacles [animatedObstacleCount].type = animatedObstacleType.chest_hero;
				animatedObstacles [animatedObstacleCount].swingInx = 1;
				animatedObstacles [animatedObstacleCount].goName = "armor";
				
				animatedObstacles [animatedObstacleCount].reset ();
				animatedObstacleCount++;
				
				addBlock(2,8,"block_chest_hero_03", obstacle.chest | obstacle.block, ref vertInx);
				
				animatedObstacles [animatedObstacleCount].i = 2;		// needed for setting the correct shine
				animatedObstacles [animatedObstacleCount].j = 8;
				animatedObstacles [animatedObstacleCount].trans.position = getTilePos(2, 8) + lidOffset;
				animatedObstacles [animatedObstacleCount].MR.enabled = true;
				animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild ("block_chest_hero_03_lid").MF.sharedMesh;
				animatedObstacles [animatedObstacleCount].type = animatedObstacleType.chest_hero;
				animatedObstacles [animatedObstacleCount].swingInx = 1;
				animatedObstacles [animatedObstacleCount].goName = "shoes";
				
				animatedObstacles [animatedObstacleCount].reset ();
				animatedObstacleCount++;

				lidOffset = new Vector3(0,0.065f,-0.043f);
				
				addBlock(8,2,"block_chest_hero_04a", obstacle.chest | obstacle.block, ref vertInx);
				
				animatedObstacles [animatedObstacleCount].i = 8;			// needed for setting the correct shine
				animatedObstacles [animatedObstacleCount].j = 2;
				animatedObstacles [animatedObstacleCount].trans.position = getTilePos(8, 2) + lidOffset;
				animatedObstacles [animatedObstacleCount].MR.enabled = true;
				animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild ("block_chest_hero_04a_lid").MF.sharedMesh;
				animatedObstacles [animatedObstacleCount].type = animatedObstacleType.chest_hero;
				animatedObstacles [animatedObstacleCount].swingInx = 0;
				animatedObstacles [animatedObstacleCount].goName = "collectables";
				
				animatedObstacles [animatedObstacleCount].reset ();
				animatedObstacleCount++;
				
				
				
				// create a maze that forces them to go past the signs and teh goal
				
				
				// when it's all done, create a small sign maze, and a line across the top to the button
				
				// done this first so that no chests or anything are in the way of it
				
				addBlock(6,1,questMenu.currentQuest().getBlockString(), obstacle.block, ref vertInx);
				
				addBlock(4,1,questMenu.currentQuest().getBlockString(), obstacle.block, ref vertInx);

				
				
				// The settings button sits between the blocks at (4, 1) and (6, 1); its grid flag
				// is settings_button alone, so later tests treat it as neither empty nor plain
				// path.
				addBlock(5,1,"path_settings_button", obstacle.settings_button, ref vertInx);

				animatedObstacles [animatedObstacleCount].i = 5;
				animatedObstacles [animatedObstacleCount].j = 1;
				animatedObstacles [animatedObstacleCount].trans.position = getTilePos (5, 1);
				animatedObstacles [animatedObstacleCount].MR.enabled = true;
				animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild ("obstacle_settings_button").MF.sharedMesh;
				animatedObstacles [animatedObstacleCount].type = animatedObstacleType.settings_button;
				
				animatedObstacles [animatedObstacleCount].reset ();
				animatedObstacleCount++;
				
				// Blocks on both sides of the gate button at (8, 5), so that cell is open only
				// toward (7, 5) and the gate at (9, 5).
				addBlock(8,4,questMenu.currentQuest().getBlockString(), obstacle.block, ref vertInx);
				addBlock(8,6,questMenu.currentQuest().getBlockString(), obstacle.block, ref vertInx);
				
				// entrance of gate
				addBlock(9,5,"path_gate_01", obstacle.gate_block, ref vertInx);
				
				animatedObstacles [animatedObstacleCount].i = 9;
				animatedObstacles [animatedObstacleCount].j = 5;
				
				
				// World x is set to 0.05 outright rather than offset from the tile; 0.05 is the
				// value getTilePos adds for column 5.
				Vector3 gatePos = getTilePos (9, 5); gatePos.x = 0.05f;
				animatedObstacles [animatedObstacleCount].trans.position = gatePos;
				animatedObstacles [animatedObstacleCount].MR.enabled = true;
				animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild ("obstacle_quest_gate").MF.sharedMesh;
				animatedObstacles [animatedObstacleCount].type = animatedObstacleType.gate | animatedObstacleType.quest;

				// need to setup with the special incrementor...
				animatedObstacles [animatedObstacleCount].reset ();
				animatedObstacleCount++;
				
				
				// the button for the gate
				addBlock(8,5,"path_gate_button_01", obstacle.path | obstacle.gate_button | obstacle.scroll, ref vertInx);
				
				// The button cell's flags include gate_button and scroll, so isPath rejects it and
				// the fill loop below leaves it alone.
				animatedObstacles [animatedObstacleCount].i = 8;
				animatedObstacles [animatedObstacleCount].j = 5;
				animatedObstacles [animatedObstacleCount].trans.position = getTilePos (8, 5);
				animatedObstacles [animatedObstacleCount].MR.enabled = true;

				// The toll comes from the saved quest's entry in questMenu.questArr. Tolls 1 to 5
				// pick the gold1 to gold5 button meshes, any higher toll reuses gold5, and a toll
				// of 0 or less uses the plain button.
				int toll = questMenu.questArr[questMenu.getItemInx (saveData.data.quest.getQuestType())].toll;
				
				if (toll > 0)
				{
					if (toll == 1)
						animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild ("obstacle_gate_button_01_gold1").MF.sharedMesh;
					else if (toll == 2)
						animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild ("obstacle_gate_button_01_gold2").MF.sharedMesh;
					else if (toll == 3)
						animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild ("obstacle_gate_button_01_gold3").MF.sharedMesh;
					else if (toll == 4)
						animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild ("obstacle_gate_button_01_gold4").MF.sharedMesh;
					else if (toll == 5)
						animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild ("obstacle_gate_button_01_gold5").MF.sharedMesh;
					else
						animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild ("obstacle_gate_button_01_gold5").MF.sharedMesh;
				}
				else
				{
					animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild ("obstacle_gate_button_01").MF.sharedMesh;
				}
				
				animatedObstacles [animatedObstacleCount].type = animatedObstacleType.gate_button | animatedObstacleType.quest;
				
				animatedObstacles [animatedObstacleCount].reset ();
				animatedObstacleCount++;
				
				
				
				// fill in the rest of the grid to finish up this one, and setup some goals / exploration type sections
				
				for (int i = 0; i < 10; i++) {
					for (int j = 0; j < 10; j++) {
						
						bool addBlck = false;
						
						// Border columns, row 9 except column 5 (the gate), row 0 except column 4,
						// and row 1 at columns 0 to 3 become blocks; any other cell not already
						// claimed by the chests, button or gate becomes path.
						if (j == 0 || j == 9 || (i == 9 && j != 5))		// the gate exit
							addBlck = true;
						else if (i == 0 && j != 4)
							addBlck = true;
						else if (i == 1 && j < 4)
							addBlck = true;
						
						
						
						// Block cells are written even over claimed cells; none of the fixed
						// pieces above fall on these cells, so nothing is overwritten on this
						// layout.
						if(addBlck){
							obstacleGrid [i][j] = obstacle.block;
							addBlock (i, j, questMenu.currentQuest().getBlockString(), obstacle.block, ref vertInx);
						}
						else if ((int)obstacleGrid[i][j] == 0)
						{
							obstacleGrid [i][j] = obstacle.path;
							addPath(inx, i, j, ref vertInx);
						}
						
					}
				}

				// and finally - the scroll....
				addBlock(4,4, "block_scroll", obstacle.scroll | obstacle.block, ref vertInx);

				// Placed after the fill, so (4, 4) already has path geometry from addPath;
				// addBlock only appends, so the scroll piece is added on top and the grid flag
				// becomes scroll | block.
				animatedObstacles [animatedObstacleCount].i = 4;
				animatedObstacles [animatedObstacleCount].j = 4;
				animatedObstacles [animatedObstacleCount].trans.position = getTilePos (4, 4);
				animatedObstacles [animatedObstacleCount].MR.enabled = false;
				animatedObstacles [animatedObstacleCount].type = animatedObstacleType.scroll;

				animatedObstacles [animatedObstacleCount].reset ();
				animatedObstacleCount++;

				// Marks (2, 4), which the fill loop made a path, as block | path_start without
				// adding geometry; the wizard entry placed there has its renderer disabled.
				obstacleGrid[2][4] = obstacle.block | obstacle.path_start;

				animatedObstacles [animatedObstacleCount].i = 2;
				animatedObstacles [animatedObstacleCount].j = 4;
				animatedObstacles [animatedObstacleCount].trans.position = getTilePos (2, 4);
				animatedObstacles [animatedObstacleCount].MR.enabled = false;
				animatedObstacles [animatedObstacleCount].type = animatedObstacleType.wizard;
				
				animatedObstacles [animatedObstacleCount].reset ();
				animatedObstacleCount++;
				
			}
		}
		else
		{
				// generate the general case, i.e. no mazes, and not pits initially
				
				obstacleMesh.resetMesh();

				//////////////////////////////////////////////////////////////////////////
				
				// first generate the main path layout

				tiles.setSeed (seed);
				
				// Must run before the stages below, which test activeObstacles bits and pass
				// difficultyInterp to each interp roll.
				setDifficulty(inx);		// now the main pre-obstacles are done - jump to now setting them up setup how hard the game is...

				
				
				// select an end position randomly depending on direction of level flow, may be -1
				int _inx = getEndBlockInx (inx + 1, seed + 1);
				

				// The start column above is computed the way the neighbouring tile at inx + 1
				// computes its end column when given seed + 1. For inx = -1 the neighbour index is
				// 0, which returns column 5 without reseeding; for lower indices that call reseeds
				// with seed + 1, replacing the setSeed above.
				int _j = 0;

				// pathDir 0 moves down a row, 1 moves sideways within the row; xDir starts at -1,
				// toward column 0.
				int pathDir = tiles.getRand (0, 2);
				
				// bias to keep it somewhere near the middle
				int xDir = -1;

				// generate the main path
				int origStartX = _inx;
				// The start cell is kept for the revive corridor below; origStartY is 0 here, so
				// the corridor runs along row 0.
				int origStartY = _j;

				// Random walk from row 0 to row 9 marking path | path_main. A down step advances a
				// row and may switch to sideways; a sideways step moves one column in xDir. The
				// loop ends once the row-9 cell is marked and _j reaches 10, so every row has at
				// least one main-path cell and _inx is left at the walk's last column.
				while (_j < 10)
					{	
					obstacleGrid [_j] [_inx] = obstacle.path | obstacle.path_main;

					if (pathDir == 0){
				
							
							_j ++;
						
							// change dir
							if (tiles.getRand (0, 2) == 0)
								pathDir = 1;
						
										
					}
					else{
						// move sideways
						if (tiles.getRand (0, 1) == 0)
							pathDir = 0;
						
						
						
						
						// Heading +x at column 9 or -x at column 0 reverses; otherwise a zero roll
						// flips direction. Example: at _inx = 0 with xDir = -1 the direction
						// becomes 1 and the next cell is column 1; the clamp keeps the column
						// within 0 to 9.
						if (xDir == 1 && _inx == 9)
							xDir = -1;
						else if (xDir == -1 && _inx == 0)
							xDir = 1;
						else if (tiles.getRand (0, 7) == 0)
							xDir *= -1;

						_inx = Mathf.Max (0, Mathf.Min (9, _inx + xDir));
					}
					

					}

				// create a path from the end of the main path to the pit (end of tile)
				
				int _inx1 = getEndBlockInx (inx, seed);

				// _inx1 above is this tile's end column. Since inx is negative in this branch,
				// that call reseeds with seed, so every draw from here on follows the same
				// sequence however many draws the walk took.
				bool debugRevive = false;

				// Revive pads appear on even indices no greater than death.reviveTileMax. Example:
				// inx = -4 with reviveTileMax = -2 passes, since -4 <= -2 and -4 % 2 == 0 in C#;
				// odd indices such as -3 give -1 and never pass.
				if (debugRevive || (inx <= death.reviveTileMax && inx % 2 == 0)){

					int reviveX = -1;

					// The pad goes on row 0 on the side away from the walk's start: a start at
					// column 5 or more picks from the low columns, otherwise from the high ones.
					if (origStartX >= 5)
						reviveX = tiles.getRand(0, 2);
					else
						reviveX = tiles.getRand(8, 10);

					// The cell is flagged revive; the pool entry carries the revive mesh but is
					// left hidden.
					addBlock(origStartY, reviveX, "path_revive", obstacle.revive, ref vertInx);
									
					
					animatedObstacles [animatedObstacleCount].i = origStartY;
					animatedObstacles [animatedObstacleCount].j = reviveX;
					animatedObstacles [animatedObstacleCount].trans.position = getTilePos (origStartY, reviveX);
					animatedObstacles [animatedObstacleCount].MR.enabled = false;
					animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild ("obstacle_revive").MF.sharedMesh;
					animatedObstacles [animatedObstacleCount].type = animatedObstacleType.revive;
					
					animatedObstacles [animatedObstacleCount].reset ();
					animatedObstacleCount++;


					// draw some path from one to the other... so it's reachable

					if (origStartX < reviveX)
					{	for (int i = origStartX +1 ; i < reviveX; i++)
							obstacleGrid [origStartY] [i] = obstacle.path | obstacle.path_main;
					}
					else if (origStartX > reviveX)
					{	for (int i = reviveX + 1; i<origStartX; i++)
							obstacleGrid [origStartY] [i] = obstacle.path | obstacle.path_main;
					}
				
				}

						// end.. 
				
				if (_inx != _inx1) {
					
					// Joins the walk's last column to the tile's end column along row 9, both ends
					// included, with plain path, which also rewrites the walk's final cell without
					// path_main. Example: _inx = 7 and _inx1 = 3 fill row 9 columns 3 to 7.
					if (_inx > _inx1)		// work out which way to draw the path back down
						{	for (int i = _inx1; i<= _inx; i++)
								obstacleGrid [9] [i] = obstacle.path;
						}
					else
						{	for (int i = _inx; i<= _inx1; i++)
								obstacleGrid [9] [i] = obstacle.path;
						}
						
				}
				
				bool drawPath = true;
				
				// Debug builds draw a short yellow line over every cell with the path bit for 5
				// seconds; drawPath is a local switch for this.
				if (UnityEngine.Debug.isDebugBuild && drawPath){
					for (int i = 0; i < 10; i++)
					{
						for (int j = 0; j < 10; j++){
							
							Color col = Color.white;
							
							if ((obstacleGrid [i][j] & obstacle.path) > 0)
							{	col = Color.yellow;
								
								Vector3 pos = getTilePos(i, j);
								
								UnityEngine.Debug.DrawLine (pos, pos +  new Vector3 (0, 0.01f, 0.025f), col, 5);
							}
						}
					}
				}

				// Once tiles.loadedTiles is 5 or more, the coroutine hands back control here and
				// resumes on the next frame, spreading the work over frames.
				if (tiles.loadedTiles >= 5)
					yield return null;
				
				// Sphere quests: rows whose running index |inx * 10| + i is a positive multiple of
				// 5 become laser rows with statues on both sides; in the other rows cells become
				// pits, and plain path cells first get a hidden cracked tile when a pool entry is
				// free.
				if (questMenu.currentQuest().t == questType.scroll_sphere){


					for (int i = 0; i < 10; i++){
						// Because |inx * 10| is a multiple of 10 and inx is at most -1 here, sInx
						// % 5 == 0 exactly when i is 0 or 5, so rows 0 and 5 are the laser rows on
						// every tile of this branch. Example: inx = -3 gives 30 and 35 for those
						// rows.
						int sInx = Mathf.Abs(inx * 10) + i;
						// Three entries are claimed per laser row (right statue, its eyes, left
						// statue), so the test asks for at least three free entries.
						if (sInx > 0 && sInx % 5 == 0 && animatedObstacleCount < maxAnimatedObstacles - 2){					// add the pillar... 4 in every 5 section..
							
							animatedObstacles[animatedObstacleCount].trans.position = getTilePos(i, 9) + new Vector3(0.25f, 0f, 0);
							animatedObstacles[animatedObstacleCount].MR.enabled = true;
							animatedObstacles[animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild("details_princeStatue").MF.sharedMesh;
							animatedObstacles[animatedObstacleCount].type = animatedObstacleType.none;
							animatedObstacles[animatedObstacleCount].reset();

							// The side statues are turned -90 degrees about z here and +90 on the
							// opposite side, mirroring each other.
							Vector3 rot = animatedObstacles[animatedObstacleCount].trans.localEulerAngles;		// expand width
							rot.z -= 90;
							animatedObstacles[animatedObstacleCount].trans.localEulerAngles = rot;


							animatedObstacleCount++;

							// The eyes sit 0.0825 above the right statue, hidden, with the unlit
							// material and type laserStatue; they record the row i.
							animatedObstacles[animatedObstacleCount].i = i;
							animatedObstacles[animatedObstacleCount].trans.position = getTilePos(i, 9) + new Vector3(0.25f, 0.0825f, 0);
							animatedObstacles[animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild("details_princeStatue_eyes").MF.sharedMesh;
							animatedObstacles[animatedObstacleCount].type = animatedObstacleType.laserStatue;
							animatedObstacles[animatedObstacleCount].reset();
							animatedObstacles[animatedObstacleCount].MR.enabled = false; 		// needs to be animated...
							animatedObstacles[animatedObstacleCount].MR.sharedMaterial = _setup.thisScript.envMat_unlit;
							
							rot = animatedObstacles[animatedObstacleCount].trans.localEulerAngles;		// expand width
							rot.z -= 90;
							animatedObstacles[animatedObstacleCount].trans.localEulerAngles = rot;


							animatedObstacleCount++;

							// this is on the other side, i.e. front of level
							animatedObstacles[animatedObstacleCount].trans.position = getTilePos(i, 0) - new Vector3(0.25f, 0, 0);
							animatedObstacles[animatedObstacleCount].MR.enabled = true;
							animatedObstacles[animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild("details_princeStatue").MF.sharedMesh;
							animatedObstacles[animatedObstacleCount].type = animatedObstacleType.none;
							animatedObstacles[animatedObstacleCount].reset();
							
							rot = animatedObstacles[animatedObstacleCount].trans.localEulerAngles;		// expand width
							rot.z += 90;
							animatedObstacles[animatedObstacleCount].trans.localEulerAngles = rot;


							animatedObstacleCount++;


						}

						for (int j = 0; j < 10; j++){

							// Cells already carrying the laser flag are kept. In laser rows every
							// other cell gets one of three laser floor pieces flagged path |
							// scroll; elsewhere a cell becomes pit if it is not a plain path, or
							// if it is a plain path and an entry is free for its hidden cracked
							// tile. With the pool full, path cells stay path.
							if ((obstacleGrid[i][j] & obstacle.laser)<=0){
								if (sInx > 0 && sInx % 5 == 0)			// add a laser here
								{
									string pathName = "path_laser_01";
									int pR = tiles.getRand(0, 3);
									if (pR == 1) pathName = "path_laser_02";
									else if (pR == 2) pathName = "path_laser_03";
									
									addBlock(i, j, pathName, obstacle.path | obstacle.scroll, ref vertInx);

								}
								else if (!isPath(obstacleGrid[i][j]) || animatedObstacleCount < maxAnimatedObstacles){
									if (isPath(obstacleGrid[i][j]))
									{
										animatedObstacles[animatedObstacleCount].i = i;
										animatedObstacles[animatedObstacleCount].j = j;
										// The cracked tile is parked 1.5 below the floor; its
										// state is set to pathCrackHidden after reset(), and the
										// cell itself turns to pit.
										animatedObstacles[animatedObstacleCount].trans.position = getTilePos(i, j) + new Vector3(0, -1.5f, 0);
										animatedObstacles[animatedObstacleCount].MR.enabled = true;
										string pathStr = questMenu.currentQuest().getPathString();
										animatedObstacles[animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild(pathStr).MF.sharedMesh;
										animatedObstacles[animatedObstacleCount].type = animatedObstacleType.path_cracked;
										
										animatedObstacles[animatedObstacleCount].reset();
										animatedObstacles[animatedObstacleCount].state = animatedObstacleState.pathCrackHidden;				// doesn't actually ever anim, but needs to be set for the timer - should really fix this somehow.
										
										animatedObstacleCount += 1;
									}
						
									obstacleGrid [i][j] = obstacle.pit;			// sure
								}
							}

							
							
						}
					}
				}
				
				else if ((tiles.getRand(0, 3)) == 0 && questMenu.currentQuest().t == questType.scroll_blade && (int)obstacleGrid[5][5] == 0){
					
					// Blade quests on a zero roll with (5, 5) still empty. The roll is the first
					// operand, so it draws from the sequence on every random tile whatever the
					// quest type. Empty cells are then filled before the spinner goes in.
					for (int i = 0; i < 10; i++){
						
						for (int j = 0; j < 10; j++){
							
							if ((int)obstacleGrid[i][j] == 0){
								
								// Empty cells in column 0 between rows 1 and 8 become pits; other
								// empty cells become blocks on a zero roll.
								if (j == 0 && i > 0 && i < 9)
								{	addBlock(i, j, "pit_01", obstacle.pit, ref vertInx);
									
								}
								else if (tiles.getRand (0, 4) == 0) {
									
									addBlock(i, j, questMenu.currentQuest().getBlockString(), obstacle.block, ref vertInx);
									
								}
							}
							
						}
					}

					// The centre takes a path piece in the mesh but is flagged block, so later
					// stages treat (5, 5) as taken.
					addBlock(5,5, "path_01", obstacle.block, ref vertInx);
					

					// The base spinner's transform, read before the entry is claimed; the two
					// blades below are parented to it so they follow its rotation.
					Transform bladeParent = animatedObstacles[animatedObstacleCount].trans;

					animatedObstacles[animatedObstacleCount].i = 5;
					animatedObstacles[animatedObstacleCount].j = 5;
					animatedObstacles[animatedObstacleCount].trans.position = getTilePos(5, 5);
					animatedObstacles[animatedObstacleCount].MR.enabled = true;
					animatedObstacles[animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild("obstacle_deathSpin").MF.sharedMesh;
					animatedObstacles[animatedObstacleCount].type = animatedObstacleType.deathSpin;

					animatedObstacles[animatedObstacleCount].reset();
					// time is written after reset(), giving the spinner the current Time.time as
					// its start.
					animatedObstacles[animatedObstacleCount].time = Time.time;

					animatedObstacleCount++;

					// chain


					
					animatedObstacles[animatedObstacleCount].i = 5;
					animatedObstacles[animatedObstacleCount].j = 5;
					animatedObstacles[animatedObstacleCount].trans.position = getTilePos(5, 5);
					animatedObstacles[animatedObstacleCount].MR.enabled = true;
					animatedObstacles[animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild("obstacle_deathSpin_chain").MF.sharedMesh;
					animatedObstacles[animatedObstacleCount].type = animatedObstacleType.none;
					
					animatedObstacles[animatedObstacleCount].reset();
					// The chain entry uses the water material, replacing the environment material
					// set in the constructor.
					animatedObstacles[animatedObstacleCount].MR.sharedMaterial = _setup.thisScript.envMat_water;

					animatedObstacleCount++;

					// these blades are children of the main blade
					
					animatedObstacles[animatedObstacleCount].i = 5;
					animatedObstacles[animatedObstacleCount].j = 5;
					animatedObstacles[animatedObstacleCount].trans.position = getTilePos(5, 5) + new Vector3(0, 0.08f, 0.285f);
					animatedObstacles[animatedObstacleCount].MR.enabled = true;
					animatedObstacles[animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild("obstacle_deathSpin_blade1").MF.sharedMesh;
					animatedObstacles[animatedObstacleCount].type = animatedObstacleType.lethalObject | animatedObstacleType.spike;
					
					animatedObstacles[animatedObstacleCount].reset();
					
					// Assigning parent after positioning keeps the world position just set.
					animatedObstacles[animatedObstacleCount].trans.parent = bladeParent;
					
					animatedObstacleCount++;
					
					
					animatedObstacles[animatedObstacleCount].i = 5;
					animatedObstacles[animatedObstacleCount].j = 5;
					animatedObstacles[animatedObstacleCount].trans.position = getTilePos(5, 5) + new Vector3(0, 0.08f, -0.285f);
					animatedObstacles[animatedObstacleCount].MR.enabled = true;
					animatedObstacles[animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild("obstacle_deathSpin_blade1").MF.sharedMesh;
					animatedObstacles[animatedObstacleCount].type = animatedObstacleType.lethalObject | animatedObstacleType.spike;
					
					animatedObstacles[animatedObstacleCount].reset();
					animatedObstacles[animatedObstacleCount].trans.parent = bladeParent;
					
					animatedObstacleCount++;

					// spin it randomly..
					Vector3 rot = bladeParent.localEulerAngles;
					// Random starting angle about z for the whole spinner, blades included.
					rot.z = tiles.getRand(0, 360);			// degrees
					bladeParent.localEulerAngles = rot;


					
				}
				

				bool debugLava = false;
				
				// Stone quests: on a zero roll, and only if column 0 rows 3 to 6 are empty, a lava
				// floor covers the tile; rows 2 and 7 and column 9 between them become path |
				// scroll edges, and column 0 rows 3 to 6 become pits in the grid without mesh.
				if (debugLava || questMenu.currentQuest().t == questType.scroll_stone){
					
					if (tiles.getRand(0, 4) == 0){
						
						bool open = true;
						
						for (int i=3; i<=6; i++)
							if ((int)obstacleGrid[i][0] != 0)			/// both cols need to be free - so only need to test one
								open = false;

						
						
						if (open){
							
							animatedObstacles [animatedObstacleCount].trans.position = trans.position;
							animatedObstacles [animatedObstacleCount].MR.enabled = true;
							animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild ("details_lavaFloor").MF.sharedMesh;
							animatedObstacles [animatedObstacleCount].type = animatedObstacleType.lava;
							
							animatedObstacles [animatedObstacleCount].reset ();
							animatedObstacles [animatedObstacleCount].MR.sharedMaterial = _setup.thisScript.envMat_lava;
							animatedObstacleCount++;
							
							
							// Rows 2 to 7: edge cells that are empty or plain path get path
							// pieces; cells holding pits or other obstacles are left as they are.
							for (int i=2; i<=7; i++)
								for (int j=0; j<10; j++)
									if (i == 2 || i == 7 || j == 9){			// also line sides - all except that nasty submerged part
										if (obstacleGrid[i][j] == 0 || isPath(obstacleGrid[i][j]))		/// don't fill up pits, as the side items are essential
											addBlock(i, j, questMenu.currentQuest().getPathString(), obstacle.path | obstacle.scroll, ref vertInx);
									}
										
									else if (j == 0 && i >= 3 && i <= 6)					// centeral lava pool bit - i.e. should never get any objects added to it
										obstacleGrid[i][j] = obstacle.pit;
						}
					}
					
				}
				
				bool debugConveyer = false;
				
				// Mechanism quests with conveyers enabled, on a zero roll: rows 3 to 7 become
				// conveyer lanes or spike rows over a fixed pit pattern.
				if ((activeObstacles & tileObstacles.conveyers) > 0 && questMenu.currentQuest().t == questType.scroll_mechanism)
				{
					int cR = questMenu.currentQuest().conveyersInterp.getRand(difficultyInterp);
					
					if (debugConveyer || cR == 0){
						
						
						// set the base grid - center cross always pits, 4 green lanes
						for (int j=0; j<10; j++)
						{
							// Fixed pit pattern in the grid only, without mesh: row 3 at columns
							// 0, 3, 6 and 9; row 7 at 2, 5 and 8; row 4 at odd columns; row 6 at
							// even columns. Row 5 only gets the pit at (5, 5) set below.
							if (j % 3 == 0)									
								obstacleGrid[3][j] = obstacle.pit;
							if ((j+1) % 3 == 0)
								obstacleGrid[7][j] = obstacle.pit;
							
							if (j % 2 != 0)
								obstacleGrid[4][j] = obstacle.pit;
							if ((j+1) % 2 != 0)
								obstacleGrid[6][j] = obstacle.pit;
						}
						
						int dir = 1;
						
						if (tiles.getRand(0, 2) == 0)
							dir = -1;
						
						
						// Adds the conveyer block piece to the mesh at (5, 5) with flag none, then
						// the grid is set to pit so no later stage uses the cell while the
						// geometry stays.
						addBlock(5, 5, "block_conveyer", obstacle.none, ref vertInx);
						
						obstacleGrid[5][5] = obstacle.pit;
						
						// Column offset shared by every lane's block start, varied again per lane
						// below.
						int blockOff = tiles.getRand(-1, 2);			// conveyer blocks should have a potentially random offset to add more variety.
						
						
						for (int i=3; i<=7; i++)
						{
							
							
							// A zero roll turns the row into spike traps on every plain path cell
							// while entries last; otherwise the row becomes a conveyer lane.
							if (tiles.getRand (0, 4) == 0)					// maybe add spikes instead
							{
								
								for (int j=0; j<10; j++)
								{
									if (isPath(obstacleGrid[i][j]) && animatedObstacleCount < maxAnimatedObstacles){
										
										addBlock(i, j, "path_spikes_01", obstacle.path | obstacle.scroll, ref vertInx);
										
										animatedObstacles [animatedObstacleCount].i = i;
										animatedObstacles [animatedObstacleCount].j = j;
										animatedObstacles [animatedObstacleCount].trans.position = getTilePos (i, j);
										animatedObstacles [animatedObstacleCount].MR.enabled = true;
										animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild ("obstacle_spike_01").MF.sharedMesh;
										animatedObstacles [animatedObstacleCount].type = animatedObstacleType.spike;
										
										animatedObstacles [animatedObstacleCount].reset ();
										animatedObstacleCount += 1;
									}
								}
							}
							else
							{
								
								// A lane needs at least three free entries; the belt takes one,
								// and blocks and cracks check the pool again as each is added.
								if (animatedObstacleCount >= maxAnimatedObstacles - 2)
									continue;
								
								// clear out all open spaces
								for (int j=0; j<10; j++)
								{
									// Empty cells become plain path in the grid; their mesh comes
									// from the last loop of this lane, which repaints every plain
									// path cell.
									if ((int)(obstacleGrid[i][j]) == 0)
										obstacleGrid[i][j] = obstacle.path;
									
								}
								
								// Belt speed shared by the belt and its blocks through swingInx,
								// while switchInx holds the direction, 1 or -1.
								float speed = tiles.getRand(0.5f, 1.25f);
								
								// belt
								animatedObstacles [animatedObstacleCount].trans.position = getTilePos (i, 5);
								animatedObstacles [animatedObstacleCount].MR.enabled = true;
								
								animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild (	"obstacle_conveyer_belt").MF.sharedMesh;
								animatedObstacles [animatedObstacleCount].type = animatedObstacleType.conveyer | animatedObstacleType.belt;
								
								animatedObstacles [animatedObstacleCount].reset ();
								
								animatedObstacles [animatedObstacleCount].switchInx = dir;
								animatedObstacles [animatedObstacleCount].swingInx = speed;
								
								// rotate the main bit on the reverse
								if (dir < 0)
								{
									// Lanes running in the -1 direction turn the belt 180 degrees
									// about z.
									Vector3 rot = animatedObstacles [animatedObstacleCount].trans.localEulerAngles;
									rot.z = 180;
									animatedObstacles [animatedObstacleCount].trans.localEulerAngles = rot;
								}

								animatedObstacleCount++;
								
								// blocks
								int blockCount = tiles.getRand (2, 5);
								
								int blockJ = 1;
								// Start column for this lane's blocks: the shared offset plus a
								// per-lane variation; getTilePos accepts any column value.
								int blockOffset = blockOff +  tiles.getRand (-1, 2);			// final position offset
								float totalDist = 2f;										// total distance to travel each time - in world units. Will pass over the tile.
								// Blocks are spaced evenly over 2 world units, twice the 1-unit
								// tile width. Example: 4 blocks give a spacing of 0.5, at x
								// offsets 0, 0.5, 1 and 1.5 from the start column.
								float spacing = totalDist / (float)blockCount;				/// optimal even spacing between blocks
								
								for (int j=0; j<blockCount; j++)
								{
									
									if (animatedObstacleCount < maxAnimatedObstacles)
									{
										animatedObstacles [animatedObstacleCount].i = i;
										animatedObstacles [animatedObstacleCount].trans.position = getTilePos (i, blockOffset) + new Vector3(spacing * (float)j, 0, 0);
										animatedObstacles [animatedObstacleCount].MR.enabled = true;
										
										string blockStr = "obstacle_conveyer_block1";
										if (tiles.getRand (0, 2) == 0)
											blockStr = "obstacle_conveyer_block2";

										animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild (blockStr).MF.sharedMesh;
										animatedObstacles [animatedObstacleCount].type = animatedObstacleType.conveyerBlock;
										
										animatedObstacles [animatedObstacleCount].reset ();
										animatedObstacles [animatedObstacleCount].switchInx = dir;
										animatedObstacles [animatedObstacleCount].swingInx = speed;
										
										animatedObstacleCount ++;
										
										
										blockJ += tiles.getRand (1, 3);
									}
								}
								
								
								// add the crack
								
								for (int j=0; j<10; j++)
									if (isPath(obstacleGrid[i][j]) && animatedObstacleCount < maxAnimatedObstacles && tiles.getRand (0, 3) == 0)
								{
									// On a zero roll, plain path cells in the lane become cracked
									// tiles: the grid gets cracks | path (keeping path_main) and
									// no mesh, since addBlock skips cracks, and the pool entry
									// shows the path piece or, when bonuses.looseBlocksExposed()
									// is true, the quest's crack piece.
									animatedObstacles [animatedObstacleCount].i = i;
									animatedObstacles [animatedObstacleCount].j = j;
									animatedObstacles [animatedObstacleCount].trans.position = getTilePos (i, j);
									animatedObstacles [animatedObstacleCount].MR.enabled = true;
									
									string crackStr = questMenu.currentQuest().getPathString();
									if (bonuses.looseBlocksExposed())
										crackStr = questMenu.currentQuest().getCracksString();

									obstacle ob = obstacle.cracks | obstacle.path;
									if ((obstacleGrid[i][j] & obstacle.path_main) > 0)				/// re-add the main path flag
										ob = ob | obstacle.path_main;

									addBlock(i, j, crackStr, ob, ref vertInx);

									animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild (crackStr).MF.sharedMesh;
									animatedObstacles [animatedObstacleCount].type = animatedObstacleType.path_cracked;
									
									animatedObstacles [animatedObstacleCount].reset ();
									animatedObstacleCount += 1;

								}
								
								// full back to normal...
								for (int j=0; j<10; j++)
								{
									// Repaints the remaining plain path cells as path | scroll
									// with mesh; cracked cells fail isPath and are skipped, so
									// each cell is drawn once.
									if (isPath(obstacleGrid[i][j]))
									{
										
										
										addBlock (i, j, questMenu.currentQuest().getPathString(), obstacle.path | obstacle.scroll, ref vertInx);
										
									}
								}
								
								// A nonzero roll flips dir for the next lane.
								if (tiles.getRand (0, 3) != 0)
									dir *= -1;				// change direction
								
							}
						}						
						
						
						// Any still-empty cell on the tile becomes plain path in the grid; the
						// final fill loop gives it mesh through addPath.
						for (int i=0; i<10; i++)
						{
							for (int j=0; j<10; j++)
							{
								
								
								if ((int)(obstacleGrid[i][j]) == 0)
									obstacleGrid[i][j] = obstacle.path;
								
							}
						}
						
						
						
					}
					
				}
				
				// end conveyers
				
				
				
				bool debugRivers = false;
				
				// Rivers need their bit and at least five free entries; the tunnel, water and two
				// logs at the end take four.
				if (debugRivers || ((activeObstacles & tileObstacles.rivers) > 0 && animatedObstacleCount < maxAnimatedObstacles - 4))			// allow for 4 extra per river, 2 - 4 log
					{
					int sR = questMenu.currentQuest().riversInterp.getRand(difficultyInterp);
					
					if (debugRivers || sR == 0){
						
						// river level can be used to generate a few types of level
						
						int type = 0;
						
						// Type 0 (plain banks) is used up to difficulty 0.5; above that a roll
						// picks 0, 1 (spike rows) or 2 (block banks with two crossing columns).
						if (difficultyInterp > 0.5f)
							type = tiles.getRand(0, 3);
						
						
						// For type 2, frontPath and backPath are rolled from getRand(2, 5) and
						// getRand(6, 8); on each bank the crossing uses that column and the next
						// one, one of them for spikes, their order swapped on a zero roll.
						int frontPath = tiles.getRand (2, 5);
						int backPath = tiles.getRand (6, 8);
						
						int safeFrontJ = frontPath;
						int safeBackJ = backPath;
						
						int spikeFrontJ = frontPath + 1;
						int spikeBackJ = backPath + 1;
						
						if (tiles.getRand (0, 2) == 0)
						{	safeFrontJ = frontPath + 1;
							spikeFrontJ = frontPath;
						}
						
						if (tiles.getRand (0, 2) == 0)
						{	safeBackJ = backPath + 1;
							spikeBackJ = backPath;
						}
						
						for (int i=2; i<9; i++)
						{
							for (int j=0; j<10; j++)
							{
							
								// Rows 5 and 6 are the river: grid pit | pot with no mesh, set
								// whatever the cell held before.
								if (i == 5 || i == 6){			// nice straigth river top-half
									obstacleGrid [i] [j] = obstacle.pit | obstacle.pot;			/// set it back to a river
								
								}
								else
								{
									if (i == 4 || i == 7)
									{
										// Bank rows 4 and 7 get blocks at both outer columns.
										if (j == 0 || j == 9)
										{
											string blockStr = questMenu.currentQuest ().getBlockString ();
											addBlock (i, j, blockStr, obstacle.block, ref vertInx);
										}
										else
										{
											if (type == 0)
											{
												// Type 0: addPath draws the cell, then the grid is
												// overwritten to path | scroll, so even a cell where
												// addPath placed spikes ends with that flag.
												addPath(inx, i, j, ref vertInx);
											
												obstacleGrid [i][j] = obstacle.path | obstacle.scroll;				// set it back to a path
											}
											else if (type == 1)
											{	// spike row
												// Type 1: a nonzero roll makes a spike trap, except
												// in column 5 (j % 5 == 0), which stays path; column
												// 0 was already a block. Example: column 7 starts at
												// (7 - 3) * 0.325 = 1.3 plus up to 1.5 more.
												if (tiles.getRand (0, 3) != 0 &&	j % 5 != 0 && animatedObstacleCount < maxAnimatedObstacles)		/// else just path! As safe ground on first bit of chest
												{
													addBlock(i, j, "path_spikes_01", obstacle.path | obstacle.scroll, ref vertInx);
													
													animatedObstacles [animatedObstacleCount].i = i;
													animatedObstacles [animatedObstacleCount].j = j;
													animatedObstacles [animatedObstacleCount].trans.position = getTilePos (i, j);
													animatedObstacles [animatedObstacleCount].MR.enabled = true;
													animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild ("obstacle_spike_01").MF.sharedMesh;
													animatedObstacles [animatedObstacleCount].type = animatedObstacleType.spike;
													
													animatedObstacles [animatedObstacleCount].reset ();
													animatedObstacles[animatedObstacleCount].time = ((float)j-3) * 0.325f + tiles.getRand(0f, 1.5f);			// start the spikes out of time
													
													animatedObstacleCount += 1;
													
												}
												else
												{
													
													addPath(inx, i, j, ref vertInx);
													obstacleGrid [i][j] = obstacle.path | obstacle.scroll;
												}
												
											}
											else if (type == 2)
											{
												
												bool addSpike = false;
												
												// Type 2: the spike column gets spikes on a nonzero
												// roll; both crossing columns otherwise get a
												// patterned path, and every other bank cell is a
												// block.
												if ((spikeBackJ == j && i == 7)	|| (spikeFrontJ == j && i == 4)){
													
													if (tiles.getRand(0, 3) != 0)
														addSpike = true;
												}
												
												
												if (addSpike && animatedObstacleCount < maxAnimatedObstacles){
													addBlock(i, j, "path_spikes_01", obstacle.path | obstacle.scroll, ref vertInx);
													
													animatedObstacles [animatedObstacleCount].i = i;
													animatedObstacles [animatedObstacleCount].j = j;
													animatedObstacles [animatedObstacleCount].trans.position = getTilePos (i, j);
													animatedObstacles [animatedObstacleCount].MR.enabled = true;
													animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild ("obstacle_spike_01").MF.sharedMesh;
													animatedObstacles [animatedObstacleCount].type = animatedObstacleType.spike;
													
													animatedObstacles [animatedObstacleCount].reset ();
													animatedObstacles[animatedObstacleCount].time = ((float)j-3) * 0.325f + tiles.getRand(0f, 1.5f);			// start the spikes out of time
													
													animatedObstacleCount += 1;
												}
												else if ((safeBackJ == j && i == 7) || (safeFrontJ == j && i == 4) || (spikeBackJ == j && i == 7) || (spikeFrontJ == j && i == 4)){
													
													
													
													addBlock(i, j, questMenu.currentQuest().getPathPatternString(), obstacle.path | obstacle.scroll, ref vertInx);
													
												}
												else
												{
													string blockStr = questMenu.currentQuest ().getBlockString ();
													addBlock (i, j, blockStr, obstacle.block, ref vertInx);
												}
											}
										
										}
										
									}
									else if ((int)obstacleGrid [i][j] == 0)		// don't interfere with non-zero items
									{	
										
										// Rows 2, 3 and 8: empty cells become plain path in the
										// grid, or for type 1 a block on a zero roll; the path
										// mesh comes from the final fill loop.
										if (type == 1)
										{
											if (tiles.getRand (0, 3) != 0)
											{	obstacleGrid [i][j] = obstacle.path;
												
											} else
											{
												string blockStr = questMenu.currentQuest ().getBlockString ();
												addBlock (i, j, blockStr, obstacle.block, ref vertInx);
											}
										}
										else
										{	obstacleGrid [i][j] = obstacle.path;			// set it back to a path - will be spiked on next pass in next section
										}
										
									}
								}
								
							}
							
							
						}
						
						
						// the river here
						
						animatedObstacles [animatedObstacleCount].trans.position = trans.position ;			// basically align on the tile so in the correct position
						// Tunnel and water pieces are placed at the tile origin; the water uses
						// the water material.
						animatedObstacles [animatedObstacleCount].MR.enabled = true;
						animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild ("obstacle_waterTunnel").MF.sharedMesh;
						animatedObstacles [animatedObstacleCount].type = animatedObstacleType.none;
						
						animatedObstacles [animatedObstacleCount].reset ();
						animatedObstacleCount++;
						
						// the river here
						
						animatedObstacles [animatedObstacleCount].trans.position = trans.position;			// basically align on the tile so in the correct position
						animatedObstacles [animatedObstacleCount].MR.enabled = true;
						animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild ("obstacle_waterTunnel_water").MF.sharedMesh;
						animatedObstacles [animatedObstacleCount].type = animatedObstacleType.none;
						
						animatedObstacles [animatedObstacleCount].reset ();
						animatedObstacles [animatedObstacleCount].MR.sharedMaterial = _setup.thisScript.envMat_water;
						animatedObstacleCount++;
						
						// random logs ftw
						
						animatedObstacles [animatedObstacleCount].i = 5;
						// Two logs on row 5, one 0.25 to 0.75 along +x from the tile origin and
						// one the same range along -x.
						animatedObstacles [animatedObstacleCount].trans.position = trans.position + new Vector3(tiles.getRand (0.25f, 0.75f), 0, 0);			// basically align on the tile so in the correct position
						animatedObstacles [animatedObstacleCount].MR.enabled = true;
						animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild ("obstacle_log").MF.sharedMesh;
						animatedObstacles [animatedObstacleCount].type = animatedObstacleType.log;
						
						animatedObstacles [animatedObstacleCount].reset ();
						animatedObstacleCount++;
						
						animatedObstacles [animatedObstacleCount].i = 5;
						animatedObstacles [animatedObstacleCount].trans.position = trans.position - new Vector3(tiles.getRand (0.25f, 0.75f), 0, 0);			// basically align on the tile so in the correct position
						animatedObstacles [animatedObstacleCount].MR.enabled = true;
						animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild ("obstacle_log").MF.sharedMesh;
						animatedObstacles [animatedObstacleCount].type = animatedObstacleType.log;
						
						animatedObstacles [animatedObstacleCount].reset ();
						animatedObstacleCount += 1;
						
						
						
					}
					
					
				}
				
				// double check if the end of the level has a path to get out of it
				bool onTileThatCanHaveRareItem = false;

				// Endless quests may hide the rare item on any tile at index 30 or beyond until a
				// tile has generated it; other quests use the tile at half the quest length.
				// Example: length 15 gives (int)7.5 = 7, so tile -7.
				if ( questMenu.currentQuest().t == questType.scroll_endless){
					if (Mathf.Abs(inx) >= 30) {
					
						if (!_setup.generatedRareItem) 
							onTileThatCanHaveRareItem = true;
					}
				}
				else if (Mathf.Abs(inx) == (int)(questMenu.currentQuest().length * 0.5f)){
					onTileThatCanHaveRareItem = true;
				}


				
				// Needs at least seven free entries for the chest and the hazards built below.
				if (onTileThatCanHaveRareItem && animatedObstacleCount < maxAnimatedObstacles - 6)
				{

						// Reseeds UnityEngine.Random from saveData.data.initialSeed.
						Random.seed = saveData.data.initialSeed;

						bool spaceForHiddenChest = true;
						bool spaceLeft = true;
						
						// Rows 3 to 7 may hold only empty cells, or plain path outside columns 3
						// to 7; a plain path in columns 3 to 7, or any other flag anywhere,
						// cancels the rare chest. A path in column 8 or 9 sets spaceLeft false,
						// which moves the chest to column 0.
						for (int i=3; i<=7; i++)
						{	for (int j=0; j<10; j++)
							{	if ((int)(obstacleGrid[i][j]) == 0)
									continue;

								if (isPath(obstacleGrid[i][j]))
								{	if (j > 2 && j < 8){}
									else
									{	if (j >= 8)
											spaceLeft = false;

										continue;
									}
								}

								spaceForHiddenChest = false;
								break;
							}
							
							if (!spaceForHiddenChest)
								break;							
						}
						
						if (spaceForHiddenChest){

						collectableType cType = collectableType.none;

							rareCollectables.Clear();

							// Candidates are collectables this quest can hide that the save has
							// not unlocked: endless quests offer five kinds, each listed quest
							// one, and any other quest none.
							if (questMenu.currentQuest().t == questType.scroll_endless)
							{
								if((saveData.data.unlockedCollectables.getCollectableType() & collectableType.chicken) <= 0)
									rareCollectables.Add(collectableType.chicken);

								if((saveData.data.unlockedCollectables.getCollectableType() & collectableType.mmo) <= 0)
									rareCollectables.Add(collectableType.mmo);

								if((saveData.data.unlockedCollectables.getCollectableType() & collectableType.shrunkenHead) <= 0)
									rareCollectables.Add(collectableType.shrunkenHead);

								if((saveData.data.unlockedCollectables.getCollectableType() & collectableType.bitcoin) <= 0)
									rareCollectables.Add(collectableType.bitcoin);

								if((saveData.data.unlockedCollectables.getCollectableType() & collectableType.dank) <= 0)
									rareCollectables.Add(collectableType.dank);
							}
							else if (questMenu.currentQuest().t == questType.scroll_stone)
							{
								if((saveData.data.unlockedCollectables.getCollectableType() & collectableType.mmo) <= 0)
									rareCollectables.Add(collectableType.mmo);
							}
							else if (questMenu.currentQuest().t == questType.scroll_sage)
							{
								if((saveData.data.unlockedCollectables.getCollectableType() & collectableType.chicken) <= 0)
									rareCollectables.Add(collectableType.chicken);
							}
							else if (questMenu.currentQuest().t == questType.scroll_mechanism)
							{
								if((saveData.data.unlockedCollectables.getCollectableType() & collectableType.shrunkenHead) <= 0)
									rareCollectables.Add(collectableType.shrunkenHead);
							}
							else if (questMenu.currentQuest().t == questType.scroll_axe)
							{
								if((saveData.data.unlockedCollectables.getCollectableType() & collectableType.bitcoin) <= 0)
									rareCollectables.Add(collectableType.bitcoin);
							}
							else if (questMenu.currentQuest().t == questType.scroll_blade)
							{
								if((saveData.data.unlockedCollectables.getCollectableType() & collectableType.dank) <= 0)
									rareCollectables.Add(collectableType.dank);
							}

							string pathStr = questMenu.currentQuest().getPathString();

							// With no candidate nothing changes. Otherwise the rare-item flags are
							// set before building, so reset can later release the slot.
							if (rareCollectables.Count > 0){
								_setup.generatedRareItem = true;

							cType = rareCollectables[tiles.getRand(0, rareCollectables.Count)];

								hasRareItem = true;

								// Rows 3 to 7 are rebuilt for the chosen collectable: the chest on
								// row 4 at the chosen side, plain path cells repainted as path |
								// scroll, and every other cell given that type's hazard row or a
								// pit.
								for (int i=3; i<=7; i++)
								{	
									int count = 0;

									for (int j=0; j<10; j++)
									{
										bool shouldAddPath = true;

										// For dank, row 5 skips the path repaint, so every row-5
										// cell falls through to the saw branch.
										if (cType == collectableType.dank && i == 5)
											shouldAddPath = false;

										// Chest at (4, 9) when spaceLeft, else (4, 0); the front
										// lid offset pairs with swingInx 0, and cType on the entry
										// records the hidden collectable.
										if (i == 4)
										{	if ((spaceLeft && j == 9) || (!spaceLeft && j == 0))
											{	// add the chest, and break out of this section
												Vector3 lidOffset = new Vector3(0,0.065f,-0.043f);

												addBlock(i, j,"block_chest_hero_04a", obstacle.chest | obstacle.block | obstacle.path_portal, ref vertInx);
												
												animatedObstacles [animatedObstacleCount].i = i;			// needed for setting the correct shine
												animatedObstacles [animatedObstacleCount].j = j;
												animatedObstacles [animatedObstacleCount].trans.position = getTilePos(i, j) + lidOffset;
												animatedObstacles [animatedObstacleCount].MR.enabled = true;
												animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild ("block_chest_hero_04a_lid").MF.sharedMesh;
												animatedObstacles [animatedObstacleCount].type = animatedObstacleType.chest_hero;
												animatedObstacles [animatedObstacleCount].swingInx = 0;
												animatedObstacles [animatedObstacleCount].goName = "collectables";
												
												animatedObstacles [animatedObstacleCount].reset ();
												
												// make sure it has the right _shine
												animatedObstacles [animatedObstacleCount].cType = cType;
												
												animatedObstacleCount++;
												
												continue;
											}
										}
										
										if (isPath(obstacleGrid[i][j]) && shouldAddPath)
										{	addBlock (i, j, pathStr, obstacle.path | obstacle.scroll, ref vertInx);
										}
										else
										{
											if (cType == collectableType.chicken)
											{
												// Chicken: row 5 becomes path except (5, 5), which
												// becomes a pit along with every other cell that
												// reaches here.
												if (i == 5 && j != 5)
													addBlock (i, j, pathStr, obstacle.path | obstacle.scroll, ref vertInx);
												else										// this shouldn't happen, but it just ensures pit everywhere else
													addBlock(i, j,"pit_01", obstacle.pit, ref vertInx);
											}
											else if (cType == collectableType.mmo)
											{
												// Mmo: the space check left columns 3 to 7 empty, so
												// row 6 gets fire blocks across all five with times
												// 0, 0.25, 0.5, 0.75 and 1 from count, swingInx 1;
												// row 5 becomes path and other cells pits.
												if (i == 6 && j >= 3 && j <= 7)			// safe entry for first gas vent
												{
													animatedObstacles [animatedObstacleCount].i = i;
													animatedObstacles [animatedObstacleCount].j = j;
													animatedObstacles [animatedObstacleCount].trans.position = getTilePos (i, j);
													animatedObstacles [animatedObstacleCount].MR.enabled = false;
													animatedObstacles [animatedObstacleCount].MF.sharedMesh = null;
													animatedObstacles [animatedObstacleCount].type = animatedObstacleType.block_fire;
													
													animatedObstacles [animatedObstacleCount].reset ();
													animatedObstacles[animatedObstacleCount].time = ((float)count++) * 0.25f;			// stagger out the shine to indicate up to down
													
													addBlock (i, j, "block_fire_02", obstacle.block, ref vertInx);		// safe ground...
													animatedObstacles [animatedObstacleCount].swingInx = 1;				// block
													
													animatedObstacleCount += 1;
													
												} 
												else if (i == 5)
												{
													addBlock (i, j, pathStr, obstacle.path | obstacle.scroll, ref vertInx);
												}
												else										// this shouldn't happen, but it just ensures pit everywhere else
													addBlock(i, j,"pit_01", obstacle.pit, ref vertInx);
											}
											else if (cType == collectableType.shrunkenHead)
											{
												
												// Shrunken head: spikes across row 5 columns 2 to 8
												// on cells not already plain path, start offsets (j
												// - 3) * 0.325 from -0.325 to 1.625; the rest of row
												// 5 path, other cells pits.
												if (i == 5 && j >= 2 && j <= 8)			// safe entry for first gas vent
												{
													addBlock(i, j, "path_spikes_01", obstacle.path | obstacle.scroll, ref vertInx);
													
													animatedObstacles [animatedObstacleCount].i = i;
													animatedObstacles [animatedObstacleCount].j = j;
													animatedObstacles [animatedObstacleCount].trans.position = getTilePos (i, j);
													animatedObstacles [animatedObstacleCount].MR.enabled = true;
													animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild ("obstacle_spike_01").MF.sharedMesh;
													animatedObstacles [animatedObstacleCount].type = animatedObstacleType.spike;
													
													animatedObstacles [animatedObstacleCount].reset ();
													
													animatedObstacles[animatedObstacleCount].time = ((float)j-3) * 0.325f;			// start the spikes out of time
													
													animatedObstacleCount += 1;
												}
												else if (i == 5)
												{
													addBlock (i, j, pathStr, obstacle.path | obstacle.scroll, ref vertInx);
												}
												else										// this shouldn't happen, but it just ensures pit everywhere else
													addBlock(i, j,"pit_01", obstacle.pit, ref vertInx);
												
												
											}
											else if (cType == collectableType.bitcoin)
											{
												
												bool addTurb = false;
												
												// Bitcoin: turbines on row 6 at columns 2, 4, 6 and
												// 8 where the cell is not plain path; only even
												// columns reach this branch, so sinx is -1 for each
												// and both switchInx and swingInx get -1.
												if (i == 6 && j >= 2 && j <= 8 && j % 2 == 0)
													addTurb = true;
												
												if (addTurb)
												{
													addBlock(i, j, "block_turbine_01", obstacle.block, ref vertInx);
													
													animatedObstacles [animatedObstacleCount].i = i;
													animatedObstacles [animatedObstacleCount].j = j;
													animatedObstacles [animatedObstacleCount].trans.position = getTilePos (i, j);
													animatedObstacles [animatedObstacleCount].MR.enabled = true;
													animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild ("obstacle_turbine_01").MF.sharedMesh;
													animatedObstacles [animatedObstacleCount].type = animatedObstacleType.turbine;
													
													animatedObstacles [animatedObstacleCount].reset ();
													
													animatedObstacles [animatedObstacleCount].time = 0;			// dashes attacking should count again
													
													int sinx = 1;

													if (j % 2 == 0)
														sinx = -1;
													
													animatedObstacles [animatedObstacleCount].switchInx = sinx;
													animatedObstacles [animatedObstacleCount].swingInx = sinx;
													
													animatedObstacleCount += 1;
													
													
												} 
												else if (i == 5)
												{
													addBlock (i, j, pathStr, obstacle.path | obstacle.scroll, ref vertInx);
												}
												else										// this shouldn't happen, but it just ensures pit everywhere else
													addBlock(i, j,"pit_01", obstacle.pit, ref vertInx);
												
												
											}


											else if (cType == collectableType.dank)
											{
												
												// Dank: every row-5 cell becomes saw path with one
												// saw entry at (5, 5); other non-path cells become
												// pits.
												if (i == 5)
												{
													addBlock(i, j, "path_saw_01", obstacle.path | obstacle.scroll, ref vertInx);
													
													if (j == 5)
													{
														animatedObstacles [animatedObstacleCount].i = i;
														animatedObstacles [animatedObstacleCount].j = 5;
														animatedObstacles [animatedObstacleCount].trans.position = getTilePos (i, 5);
														animatedObstacles [animatedObstacleCount].MR.enabled = true;
														animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild ("obstacle_saw_01").MF.sharedMesh;
														animatedObstacles [animatedObstacleCount].type = animatedObstacleType.saw;
														animatedObstacles [animatedObstacleCount].reset ();
														
														animatedObstacleCount += 1;
													}
												}
												else 
												{
													addBlock (i, j, "pit_01", obstacle.pit, ref vertInx);

												}
											}
											
											
											
										}
									}
								}
								
								
							}
						}

				

				}
				

				
				// add some randomness around shrinking tiles - random blocks or holes in random pos
				chestPool.Clear();

				// Each enabled chest colour rolls its own interp; passing colours go into
				// chestPool and one is picked. Codes: 0 blue, 1 red, 2 gold.
				if ((activeObstacles & tileObstacles.chest_gold) > 0 && animatedObstacleCount < maxAnimatedObstacles)
				{
					int r = questMenu.currentQuest().chestsGoldInterp.getRand(difficultyInterp);

					if (r == 0)
						chestPool.Add(2);
				}

				if ((activeObstacles & tileObstacles.chest_red) > 0 && animatedObstacleCount < maxAnimatedObstacles)
				{
					int r = questMenu.currentQuest().chestsRedInterp.getRand(difficultyInterp);
					
					if (r == 0)
						chestPool.Add(1);
				}

				if ((activeObstacles & tileObstacles.chest_blue) > 0 && animatedObstacleCount < maxAnimatedObstacles)
				{
					int r = questMenu.currentQuest().chestsBlueInterp.getRand(difficultyInterp);

					if (r == 0)
						chestPool.Add(0);
				}


				int chestType = -1;
				if (chestPool.Count > 0)
					chestType = chestPool[tiles.getRand(0, chestPool.Count)];
				
				if (chestType >= 0){

					// Up to three tries at a random interior cell; the first try whose cell is
					// empty gets the chest and the loop stops.
					for (int i=0; i<3; i++){			// try to add it three times

						int chestI = tiles.getRand (1, 9);			// so doesn't interfere with other objects
						int chestJ = tiles.getRand (1, 9);

						// If the cell is not a plain path and the cell to its right is empty, step
						// one column left; the chest is then placed only if that cell is empty.
						if (!isPath(obstacleGrid[chestI][chestJ]) && (int)obstacleGrid[chestI][chestJ + 1] == 0)		/// ensure chest item appears on the main path if at all possible
							chestJ--;

						if ((int)obstacleGrid [chestI][chestJ] == 0){
				
							// first ensure that there's a path to the new item
							int chestPathI = chestI;	// straight in line with chest
							int chestPathJ = chestJ;
							
							int pathJ = -1;
							
							// pathJ is the first column in the chest's row with the path bit, and
							// every cell from the chest to pathJ becomes plain path, joining the
							// chest to the existing path. The chest cell itself is overwritten by
							// addBlock below.
							for (int j=0; j<10; j++)
							{ if ((obstacleGrid[chestI][j] & obstacle.path) > 0)
								{ pathJ = j; break;}
							}
							
							// chestDir picks the model variant (_01 or _02), the lid offset and
							// swingInx together.
							int chestDir = tiles.getRand (0, 2);
							
							for (int j=Mathf.Min (chestPathJ, pathJ); j<=Mathf.Max (chestPathJ, pathJ); j++)
								obstacleGrid[chestPathI][j] = obstacle.path;
							
							
							// add the animated part too
							
							string chestName = string.Empty;
							string chestLidName = string.Empty;

							obstacle chestOb = obstacle.none;

							if (chestType == 0){
								if (chestDir == 0){
									chestName = "block_chest_blue_01";
									chestLidName = "block_chest_blue_01_lid";
								}
								else{
									chestName = "block_chest_blue_02";
									chestLidName = "block_chest_blue_02_lid";
								}

								chestOb = obstacle.chest_blue | obstacle.block;
							}
							else if (chestType == 1){
								if (chestDir == 0){
									chestName = "block_chest_red_01";
									chestLidName = "block_chest_red_01_lid";
								}
								else{
									chestName = "block_chest_red_02";
									chestLidName = "block_chest_red_02_lid";
								}

								chestOb = obstacle.chest_red | obstacle.block;
							}
							else if (chestType == 2){

								if (chestDir == 0){
									chestName = "block_chest_gold_01";
									chestLidName = "block_chest_gold_01_lid";
								}
								else{
									chestName = "block_chest_gold_02";
									chestLidName = "block_chest_gold_02_lid";
								}

								chestOb = obstacle.chest_gold | obstacle.block;
							}


							addBlock(chestI, chestJ, chestName, chestOb, ref vertInx);

							Vector3 lidOffset = new Vector3(0,0.065f,-0.043f);
							
							// Direction 1 uses the side lid offset; direction 0 keeps the front
							// one.
							if (chestDir == 1)
								lidOffset = new Vector3(0.043f,0.065f,0f);
							
							animatedObstacles [animatedObstacleCount].i = chestI;			// needed for setting the correct shine
							animatedObstacles [animatedObstacleCount].j = chestJ;
							animatedObstacles [animatedObstacleCount].trans.position = getTilePos(chestI, chestJ) + lidOffset;
							animatedObstacles [animatedObstacleCount].MR.enabled = true;
							animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild (chestLidName).MF.sharedMesh;
							animatedObstacles [animatedObstacleCount].type = animatedObstacleType.chest;
							animatedObstacles [animatedObstacleCount].swingInx = chestDir;			// this means they speed up on each other. Defaults to 3
							
							animatedObstacles [animatedObstacleCount].reset ();
							animatedObstacleCount++;
							break;
							
						}
						
					}
				}
				
				
				
				// A zero roll turns every still-empty cell into a pit, so the later stages that
				// need a row of empty or path cells reject any row holding one.
				int tinypathR = questMenu.currentQuest().tinypathInterp.getRand(difficultyInterp);
				
				if (tinypathR == 0)
				{	
					for (int i=0; i<10; i++)
						for (int j=0; j<10; j++)
							if ((int)(obstacleGrid[i][j]) == 0)
								addBlock(i, j, "pit_01", obstacle.pit, ref vertInx);
							
				}
				
				
				
				bool addedSword = false;
				
				
				// Swords need two free entries (sword and holder) and a zero roll. They use rows
				// starting at a row rolled from getRand(1, 4); a row qualifies only if each cell
				// is plain path or empty.
				if ((activeObstacles & tileObstacles.sword) > 0 && animatedObstacleCount < maxAnimatedObstacles - 1)
				{
					int addToThisTile = questMenu.currentQuest().swordsInterp.getRand(difficultyInterp);
					
					
					if (addToThisTile == 0){
						
						int yInx = tiles.getRand (1, 4);
						int swordCount = tiles.getRand (1, 5);
						
						for (int i=0; i<swordCount; i++){
							bool foundSpace = true;
							
							for (int j=0; j<10; j++)
								if (!isPath (obstacleGrid [yInx] [j]) && (int)obstacleGrid [yInx] [j] != 0){			// test for existing pit ready to push a pit return
									foundSpace = false;
									break;
								}
							
							if (foundSpace){
								addedSword = true;
								
								// add the path part and the pit part
								
								for (int j=0; j<10; j++){
									
									// Empty cells become pit or sword path at random, and existing
									// path cells become sword path; sword cells carry sword |
									// path, which isPath rejects.
									if ((int)obstacleGrid [yInx] [j] == 0){
										if (tiles.getRand (0, 2) == 0){
											addBlock (yInx, j, "pit_01", obstacle.pit, ref vertInx);
											
										} else{
											
											addBlock (yInx, j, "path_sword_01", obstacle.sword | obstacle.path, ref vertInx);
										}
									}
									
									else
										addBlock (yInx, j, "path_sword_01", obstacle.sword | obstacle.path, ref vertInx);									
								}
								
								
								animatedObstacles [animatedObstacleCount].i = yInx;
								animatedObstacles [animatedObstacleCount].j = 5;
								animatedObstacles [animatedObstacleCount].trans.position = getTilePos (yInx, 5);
								animatedObstacles [animatedObstacleCount].MR.enabled = true;
								
								animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild ("obstacle_sword_01").MF.sharedMesh;
								animatedObstacles [animatedObstacleCount].type = animatedObstacleType.sword;
								
								animatedObstacles [animatedObstacleCount].reset ();
								animatedObstacleCount++;
								
								
								// add the sword once we're done
								
								animatedObstacles [animatedObstacleCount].i = 0;
								animatedObstacles [animatedObstacleCount].j = 0;
								// The holder hangs 1.15 above the sword at column 5 and is typed
								// none.
								animatedObstacles [animatedObstacleCount].trans.position = getTilePos (yInx, 5) + new Vector3(0, 1.15f, 0);
								animatedObstacles [animatedObstacleCount].MR.enabled = true;
								animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild ("obstacle_sword_holder").MF.sharedMesh;
								animatedObstacles [animatedObstacleCount].type = animatedObstacleType.none;							/// this doesn't get animated - just reset...
								
								animatedObstacles [animatedObstacleCount].reset ();
								animatedObstacleCount++;
								
								// The next row is 1 to 3 further on; the loop stops at row 9 or
								// beyond, or when fewer than two entries remain. A row that fails
								// the check is tried again on the next count without moving.
								yInx += tiles.getRand (1, 4);			// level them out a bit
								
								if (yInx >= 9 || animatedObstacleCount >= maxAnimatedObstacles - 1)
									break;		// no space left on this tile
							}
						}
					}
					
				}
				
				bool debugChainsaw = false;
				
				// add some chainsaws
				
				if (debugChainsaw || ((activeObstacles & tileObstacles.chainsaws) > 0 && animatedObstacleCount < maxAnimatedObstacles))
				{
					int addToThisTile = questMenu.currentQuest().chainsawInterp.getRand(difficultyInterp);
					
					if (debugChainsaw || addToThisTile == 0){
						
						// Two tries; the first qualifying row gets the chainsaw and breaks, so at
						// most one per tile.
						for (int i=0; i<2; i++)			// max of 2 chainsaws
						{
							int yInx = tiles.getRand (1, 9);
							
							for (int j=0; j<10; j++)
								if (!isPath (obstacleGrid [yInx] [j]) && (int)obstacleGrid [yInx] [j] != 0){			// test for existing pit ready to push a pit return
									yInx = -1;
									break;
								}
							
							// A failed row check sets yInx to -1, and rows are drawn from 1 up, so
							// a value above 0 means a row was found.
							if (yInx > 0){			/// actaully found a space
								
								for (int j=0; j<10; j++){
									if ((int)obstacleGrid [yInx] [j] == 0){		/// not in the path
										// Empty cells become pits and existing path cells become
										// chainsaw track flagged path | pit_corner_right.
										addBlock (yInx, j, "pit_01", obstacle.pit, ref vertInx);
									} else
										addBlock (yInx, j, "path_chainsaw_01", obstacle.path | obstacle.pit_corner_right, ref vertInx);
									
								}
								
								
								// add the chainsaw on top of it - adding to the path will add to the same mesh
								
								
								animatedObstacles [animatedObstacleCount].i = yInx;			/// chainsaw - i.e. entry point
								animatedObstacles [animatedObstacleCount].j = 5;
								animatedObstacles [animatedObstacleCount].trans.position = getTilePos (yInx, 5);
								animatedObstacles [animatedObstacleCount].MR.enabled = true;
								animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild ("obstacle_chainsaw_01").MF.sharedMesh;
								animatedObstacles [animatedObstacleCount].type = animatedObstacleType.chainsaw;
								
								animatedObstacles [animatedObstacleCount].reset ();
								animatedObstacleCount++;
								
								break;
								
							}
						}
						
					}
					
				}
				
				
				// Saws are skipped on tiles that got swords.
				if (!addedSword && ((activeObstacles & tileObstacles.saws) > 0 && animatedObstacleCount < maxAnimatedObstacles))
				{
					int addToThisTile = questMenu.currentQuest().sawsInterp.getRand(difficultyInterp);
					
					if (addToThisTile == 0){
						
						// Lerp from 1 to 5 on the saw interp's difficulty value (Mathf.Lerp clamps
						// t to 0..1), truncated: t = 0.5 gives 3 and t = 1 gives 5. count is then
						// rolled up to that value.
						int maxCount = (int)Mathf.Lerp(1, 5, (questMenu.currentQuest().sawsInterp.getDifficultyInterp(difficultyInterp)));		// 1 - 5
						
						int count = tiles.getRand (1, maxCount + 1);										// 1 - 5
						
						// The first saw row is rolled from getRand(1, 7), and each later one is 1
						// to 4 rows further; a row that fails the check is tried again on the next
						// count.
						int startInx = tiles.getRand (1, 7);													/// min of one, as want greater than an existing pit row.
						
						for (int i=0; i<count; i++){
							
							bool canAddSaw = true;
							
							// check for available space
							
							for (int j=0; j<10; j++)
								if (!isPath (obstacleGrid [startInx] [j]) && (int)obstacleGrid [startInx] [j] != 0){			// test for existing pit ready to push a pit return
									canAddSaw = false;
									break;
								}
							
							
							
							
							if (canAddSaw){
								
								for (int j=0; j<10; j++){

									// The whole row, path cells included, becomes saw track
									// flagged path | scroll.
									addBlock (startInx, j, "path_saw_01", obstacle.path | obstacle.scroll, ref vertInx);
									
								}
								
								animatedObstacles [animatedObstacleCount].i = startInx;
								animatedObstacles [animatedObstacleCount].j = 5;
								animatedObstacles [animatedObstacleCount].trans.position = getTilePos (startInx, 5);
								animatedObstacles [animatedObstacleCount].MR.enabled = true;
								animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild ("obstacle_saw_01").MF.sharedMesh;
								animatedObstacles [animatedObstacleCount].type = animatedObstacleType.saw;
								
								animatedObstacles [animatedObstacleCount].reset ();
								
								animatedObstacleCount++;
								startInx += tiles.getRand (1, 5);			// level them out a bit
								
								if (startInx >= 10 || animatedObstacleCount >= maxAnimatedObstacles)
									break;		// no space left on this tile
							}
						}
						
					}
					
					
				}
				
				
				if ((activeObstacles & tileObstacles.webs) > 0)
				{
					int addToThisTile = questMenu.currentQuest().websInterp.getRand(difficultyInterp);
					
					if (addToThisTile == 0){

						// Each web covers a 2 by 2 block from (webI, webJ), and all four cells
						// must be plain path or empty. The break only leaves the inner loop, but
						// foundSpace stays false.
						int webCount = tiles.getRand(2, 6);
						
						for (int i=0; i<webCount; i++){
							
							int webI = tiles.getRand(0, 9);
							int webJ = tiles.getRand(0, 9);
							
							bool foundSpace = true;
							
							// check whether it can be placed
							
							for (int q=webI; q<=webI+1; q++)
								for (int r=webJ; r<=webJ+1; r++)
									if (!isPath (obstacleGrid [q][r]) && (int)obstacleGrid [q][r] != 0){			// test for existing pit ready to push a pit return
										foundSpace = false;
										break;
									}
							
							
							if (foundSpace && animatedObstacleCount < maxAnimatedObstacles){
								
								for (int q=webI; q<=webI+1; q++)
									for (int r=webJ; r<=webJ+1; r++)
									{
									string pathStr = questMenu.currentQuest().getPathString();

										// The four cells become path | web with the quest's path
										// piece.
										addBlock(q,r , pathStr, obstacle.path | obstacle.web, ref vertInx);
									}
								
								animatedObstacles [animatedObstacleCount].i = webI;
								animatedObstacles [animatedObstacleCount].j = webJ;
								// The offset (0.05, 0, -0.05) is half a cell toward the next
								// column and the next row, which puts the web at the centre of its
								// 2 by 2 block.
								animatedObstacles [animatedObstacleCount].trans.position = getTilePos (webI, webJ) + new Vector3(0.05f, 0, -0.05f);
								animatedObstacles [animatedObstacleCount].MR.enabled = true;
								animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild ("obstacle_web_01").MF.sharedMesh;
								animatedObstacles [animatedObstacleCount].type = animatedObstacleType.web;
								
								animatedObstacles [animatedObstacleCount].reset ();
								animatedObstacleCount += 1;
							}
						}
					}
				}
				
				
				// Gates need two free entries and a zero roll. Rows from a start rolled with
				// getRand(5, 10) down to row 9 are scanned for one that is all plain path or
				// empty.
				if ((activeObstacles & tileObstacles.gates) > 0 && animatedObstacleCount < maxAnimatedObstacles - 1)
				{
					int addToThisTile = questMenu.currentQuest().gatesInterp.getRand(difficultyInterp);
					
					if (addToThisTile == 0){
						
						int gateY = tiles.getRand (5, 10);
						
						// step up the path start looking for space to add a gate
						
						for (int i=gateY; i<10; i++){
							
							bool foundLine = true;
							
							// check if this line in the grid can be used ...
							
							for (int j=0; j<10; j++)
								if (!isPath (obstacleGrid [i][j]) && (int)obstacleGrid [i][j] != 0){			// test for existing pit ready to push a pit return
									foundLine = false;
									break;
								}
							
							
							
							// check if the button can be placed ANYWHERE within this line
							
							
							if (foundLine){
								
								bool foundButton = false;
								int buttonI = -1;
								int buttonJ = -1;					// remember this
								
								int pathJ = -1;						// path in the same Y as button, need to coincide with path to lock
								
								// Up to five tries for a button: a row rolled from getRand(max(0,
								// i - 6), i - 2), a random column, on a cell that is empty or on
								// the main path. pathJ is the first main-path column in that row,
								// and every cell strictly between button and pathJ must be empty.
								// Example: gate row 8 rolls the button row from getRand(2, 6).
								for (int r=0; r<5; r++){
									
									foundButton = false;
									
									int randI = tiles.getRand (Mathf.Max(0, i - 6), i - 2);
									int randJ = tiles.getRand (0, 10);
									
									if ((int)obstacleGrid [randI] [randJ] == 0 || (obstacleGrid [randI] [randJ] & obstacle.path_main) > 0)
									{
										buttonI = randI;
										buttonJ = randJ;
										
										foundButton = true;
										
										for (int j=0; j<10; j++)
											if ((obstacleGrid [buttonI] [j] & obstacle.path_main) > 0)
								{ pathJ = j; break;}
										
										for (int j = Mathf.Min(buttonJ, pathJ); j<=Mathf.Max(buttonJ, pathJ); j++){				// for every space on the lock path ropdiness...
											if (j != buttonJ && j != pathJ && (int)obstacleGrid [buttonI][j] != 0){													// don't allow it to overlap with other objects
												
												foundButton = false;
												break;
											}
											
										}
										
										if (foundButton)
											break;
										
									}
									
								}
								
								
								// The gate row: path cells become gate_block with the gate piece,
								// all others pits flagged gates | pit.
								if (foundButton && pathJ >= 0){					// only place the gate if it actually has a button that unlocks it - shouldn't get down here without a button, but just ensuring goodness
									
									
									// place the barrier, and clear the column path if it's in the way...
									
									for (int j=0; j<10; j++){
										
										if (isPath (obstacleGrid[i][j])){
											
											addBlock(i, j, "path_gate_01", obstacle.gate_block, ref vertInx);
										}
										else
											addBlock(i, j, "pit_01", obstacle.gates | obstacle.pit, ref vertInx);
									}
									
									
									animatedObstacles [animatedObstacleCount].i = i;
									animatedObstacles [animatedObstacleCount].j = 5;		// remember - the gate is always in the centre...
									
									// The gate keeps column 5's world z, with world x set to 0
									// rather than the column offset.
									Vector3 gatePos = getTilePos (i, 5); gatePos.x = 0f;			// x is setup in the script
									animatedObstacles [animatedObstacleCount].trans.position = gatePos;
									animatedObstacles [animatedObstacleCount].MR.enabled = true;
									animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild ("obstacle_gate_01").MF.sharedMesh;
									animatedObstacles [animatedObstacleCount].type = animatedObstacleType.gate;
									
									animatedObstacles [animatedObstacleCount].reset ();
									animatedObstacleCount += 1;
									
									
									
									// relocate the path at the same point on the tile as the button - so that there is a clear path to the button.
									
									for (int j=Mathf.Min (buttonJ, pathJ); j<=Mathf.Max (buttonJ, pathJ); j++)			/// bit sketchy for levels... not properly seeded so as to react to the items position - there may be other items getting in the way.
										if (j != buttonJ)
											if ((obstacleGrid [buttonI] [j] & obstacle.path) <= 0)									// don't modify the main path here
												obstacleGrid [buttonI] [j] = obstacle.path;
									
									
									// Cells between button and main path without the path bit
									// become plain path (their mesh comes from the final fill),
									// then the button cell becomes path | gate_button. Only the
									// first gate found is placed; the loop breaks after it.
									addBlock(buttonI, buttonJ, "path_gate_button_01", obstacle.path | obstacle.gate_button, ref vertInx);
									
									
									
									animatedObstacles [animatedObstacleCount].i = buttonI;
									animatedObstacles [animatedObstacleCount].j = buttonJ;
									
									animatedObstacles [animatedObstacleCount].trans.position = getTilePos (buttonI, buttonJ);
									animatedObstacles [animatedObstacleCount].MR.enabled = true;
									animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild ("obstacle_gate_button_01").MF.sharedMesh;
									animatedObstacles [animatedObstacleCount].type = animatedObstacleType.gate_button;				// just positioning (taken care once button shakes) and text drawing
									
									animatedObstacles [animatedObstacleCount].reset ();
									animatedObstacleCount++;
									
									
									break;
									
								}
								
								
							}
							
						}
						
					}
				}
				
				
				
				
				
				
				// Skeletons: 1 or 2 per tile over five tries, stepping the row by 2 and wrapping
				// to 0 after 9, each at a random column and only on an empty cell. Example: a
				// start at row 7 tries rows 7, 9, 0, 2 and 4.
				if ((activeObstacles & tileObstacles.skeletons) > 0 && animatedObstacleCount < maxAnimatedObstacles)
				{
					int addToThisTile = questMenu.currentQuest().skeletonsInterp.getRand(difficultyInterp);
					
					if (addToThisTile == 0){		// add some skeletons
						
						int maxSkeletons = tiles.getRand (1, 3);				// one or 2 per tile
						
						int skeletonCount = 0;
						
						int yVal = tiles.getRand (0, 10);
						
						for (int i=0; i<5; i++){		// give it 5 attempts...
							
							int skelI = yVal;						// skip a line each time
							int skelJ = tiles.getRand (0, 10);
							
							
							yVal += 2;
							if (yVal > 9)	yVal = 0;						// i.e. backfill all the holes - lower areas
							
							
							if ((int)obstacleGrid[skelI][skelJ] == 0){		// could be pit, path or 0 - only add where there's nothing
								
								// Flagged block | skeletons, so the cell counts as taken for later
								// stages.
								addBlock (skelI, skelJ, "block_skeleton_01", obstacle.block | obstacle.skeletons, ref vertInx);
								
								animatedObstacles [animatedObstacleCount].i = skelI;			// needed for setting the correct shine
								animatedObstacles [animatedObstacleCount].j = skelJ;
								animatedObstacles [animatedObstacleCount].trans.position = getTilePos (skelI, skelJ)  + new Vector3(0, 0.025f, 0);			// slight up to account for lack of shadow glitch
								animatedObstacles [animatedObstacleCount].MR.enabled = true;
								animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild ("obstacle_skeleton_01").MF.sharedMesh;
								animatedObstacles [animatedObstacleCount].type = animatedObstacleType.skeleton;
								
								animatedObstacles [animatedObstacleCount].reset ();
								animatedObstacleCount++;
								
								skeletonCount++;
							}
							
							
							if (skeletonCount >= maxSkeletons || animatedObstacleCount >= maxAnimatedObstacles)
								break;				/// 2 is enough...
						}
						
					}
					
				}
				
				
				
				if ((activeObstacles & tileObstacles.turbine) > 0 && animatedObstacleCount < maxAnimatedObstacles)
				{
					
					int addToThisTile = questMenu.currentQuest().turbineInterp.getRand(difficultyInterp);
					
					if (addToThisTile == 0){
						
						// Three tries at a centre rolled from getRand(2, 8) for row and column;
						// the centre must be empty and its 3 by 3 neighbourhood empty or plain
						// path. The break inside the check only ends the inner loop, but open
						// stays false.
						for (int i=0; i<3; i++){			// try to add it three times
							
							int turbJ = tiles.getRand (2, 8);			// so nice and central.
							int turbI = tiles.getRand (2, 8);
							
							bool open = true;
							
							if ((int)obstacleGrid [turbI][turbJ] == 0){
								
								for (int q=Mathf.Max (0, turbI - 1); q<=Mathf.Min (9, turbI + 1); q++)
									for (int r=Mathf.Max (0, turbJ - 1); r<=Mathf.Min (9, turbJ + 1); r++)
								{
									if ((int)obstacleGrid [q][r] != 0 && !isPath(obstacleGrid[q][r])){
										open = false;
										break;
									}
								}
								
							}
							else
								open = false;
							
							if (open){
								
								// draw a path around the turbine block - it's pretty massive
								
								for (int q=Mathf.Max (0, turbI - 1); q<=Mathf.Min (9, turbI + 1); q++)
									for (int r=Mathf.Max (0, turbJ - 1); r<=Mathf.Min (9, turbJ + 1); r++){
									// Ring cells that are empty or plain path become patterned
									// path flagged path | turbine; other ring cells keep what they
									// had.
									if (q != turbI || r != turbJ){
										
										if ((int)obstacleGrid [q][r] == 0 || isPath(obstacleGrid[q][r]))
											addBlock (q, r, questMenu.currentQuest().getPathPatternString(), obstacle.path | obstacle.turbine, ref vertInx);
										
									}
								}
								
								// remove all pits from the area - is fine now the turbine round is all lined up
								for (int r=0; r<10; r++)
								{
									// Remaining empty cells in the turbine's row become pits.
									if ((int)obstacleGrid [turbI][r] == 0)
										addBlock(turbI, r, "pit_01", obstacle.pit, ref vertInx);
								}
								
								
								// The centre is flagged block with the turbine base piece and gets
								// one entry; the first success breaks out of the tries.
								addBlock(turbI, turbJ, "block_turbine_01", obstacle.block, ref vertInx);
								
								animatedObstacles [animatedObstacleCount].i = turbI;			// needed for setting the correct shine
								animatedObstacles [animatedObstacleCount].j = turbJ;
								animatedObstacles [animatedObstacleCount].trans.position = getTilePos (turbI, turbJ);
								animatedObstacles [animatedObstacleCount].MR.enabled = true;
								animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild ("obstacle_turbine_01").MF.sharedMesh;
								animatedObstacles [animatedObstacleCount].type = animatedObstacleType.turbine;
								
								animatedObstacles [animatedObstacleCount].reset ();
								animatedObstacleCount += 1;
								break;
							}
							
						}
						
					}
					
				}
				
				
				
				if ((activeObstacles & tileObstacles.spitters) > 0 && animatedObstacleCount < maxAnimatedObstacles)
				{
					
					int addToThisTile = questMenu.currentQuest().spittersInterp.getRand(difficultyInterp);
					
					if (addToThisTile == 0){
						
						
						
						// find a location that has a path and where there will be no dangling pits around the flames
						int spitterCount = 0;
						
						// Spitters: up to five rows tried, at most one placed. spitJ is the last
						// plain path column among 1 to 8, and at least one of its four neighbours
						// must also be plain path; rows from getRand(2, 8) and columns 1 to 8 keep
						// every neighbour index inside the grid.
						for (int i=0; i<5; i++){
							
							int spitI = tiles.getRand (2, 8);
							
							int spitJ = -1;
							for (int j=1; j<9; j++)				// get the path
							{	if (isPath(obstacleGrid [spitI] [j]))
								spitJ = j;
							}
							
							if (spitJ >= 0 && isPath(obstacleGrid [spitI][spitJ]))							// don't make it too easy to evade the flames
								if (isPath(obstacleGrid [spitI-1][spitJ]) || isPath(obstacleGrid [spitI + 1][spitJ]) || isPath(obstacleGrid [spitI][spitJ - 1]) || isPath(obstacleGrid [spitI][spitJ + 1])){
								
								// place the object
								addBlock (spitI, spitJ, "path_spitter_01", obstacle.path | obstacle.spitter, ref vertInx);
								
								// The cell becomes path | spitter; its entry is hidden and has no
								// mesh.
								animatedObstacles [animatedObstacleCount].i = spitI;			// needed for setting the correct shine
								animatedObstacles [animatedObstacleCount].j = spitJ;
								animatedObstacles [animatedObstacleCount].trans.position = getTilePos (spitI, spitJ);
								animatedObstacles [animatedObstacleCount].MR.enabled = false;
								
								animatedObstacles [animatedObstacleCount].MF.sharedMesh = null;
								animatedObstacles [animatedObstacleCount].type = animatedObstacleType.spitter;
								
								animatedObstacles [animatedObstacleCount].reset ();
								animatedObstacleCount += 1;
								
								spitterCount++;
								break;
							}
							
						}
						
					}
					
				}
				
				
				
				// Block fire: rows 2 to 6 are tried once each at a column from getRand(2, 7),
				// stopping after maxBlocks placements. Type 1 needs the cells at rows i - 1 and i
				// - 2 empty or carrying the path bit; type 0 needs the two cells to the left.
				// Starting at row 2 and column 2 keeps those indices in range.
				if ((activeObstacles & tileObstacles.blockFire) > 0)
				{
					int fireRand = questMenu.currentQuest().fireInterp.getRand(difficultyInterp);
					
					if (fireRand == 0){
						
						int blockFireCount = 0;
						
						int maxBlocks = tiles.getRand (2, 6);
						
						for (int i=2; i<7; i++){
							
							int fireI = i;
							int fireJ = tiles.getRand (2, 7);
							
							int blockFireType = 0;
							
							if (tiles.getRand (0, 2) == 0)
								blockFireType = 1;			// rotate it
							
							
							bool addFireBlock = false;
							
							
							if (animatedObstacleCount < maxAnimatedObstacles && blockFireType == 1 && (int)obstacleGrid[fireI][fireJ] == 0)
								if ((int)obstacleGrid[fireI-1][fireJ] == 0 || (obstacleGrid[fireI-1][fireJ] & obstacle.path) > 0)		// allow it to coincidie with the path
								if ((int)obstacleGrid[fireI - 2][fireJ] == 0 || (obstacleGrid[fireI - 2][fireJ] & obstacle.path) > 0)
							{
								addFireBlock = true;
							}
							
							if (animatedObstacleCount < maxAnimatedObstacles && blockFireType == 0 && (int)obstacleGrid[fireI][fireJ] == 0)
							{	if ((int)obstacleGrid[fireI][fireJ-1] == 0 || (obstacleGrid[fireI][fireJ-1] & obstacle.path) > 0)		// allow it to coincidie with the path
								if ((int)obstacleGrid[fireI][fireJ-2] == 0 || (obstacleGrid[fireI][fireJ-2] & obstacle.path) > 0)
									addFireBlock = true;
							}
							
							if (addFireBlock){
								
								
								animatedObstacles [animatedObstacleCount].i = fireI;			// needed for setting the correct shine
								animatedObstacles [animatedObstacleCount].j = fireJ;
								animatedObstacles [animatedObstacleCount].trans.position = getTilePos (fireI, fireJ);
								animatedObstacles [animatedObstacleCount].MR.enabled = false;
								animatedObstacles [animatedObstacleCount].MF.sharedMesh = null;
								animatedObstacles [animatedObstacleCount].type = animatedObstacleType.block_fire;
								
								animatedObstacles [animatedObstacleCount].reset ();
								
								// Type 0 uses block_fire_01 with swingInx 0, type 1 block_fire_02
								// with swingInx 1; both flag the cell as block.
								if (blockFireType == 0){
									addBlock (fireI, fireJ, "block_fire_01", obstacle.block, ref vertInx);		// safe ground...
									animatedObstacles [animatedObstacleCount].swingInx = 0;				// block
								}
								else
								{
									addBlock (fireI, fireJ, "block_fire_02", obstacle.block, ref vertInx);		// safe ground...
									animatedObstacles [animatedObstacleCount].swingInx = 1;				// dash
								}
								
								
								animatedObstacleCount += 1;
								
								blockFireCount++;
								
								
							}
							
							
							if (blockFireCount >= maxBlocks)
								break;
							
						}
						
					}
					
				}
				
				
				
				// add some bridges randomly - should be as "gap" or a bridge over a lava river that hides some cracks every other tile - should look pretty awesome.
				
				if (tiles.getRand (0, 3) == 0 && questMenu.currentQuest().t != questType.scroll_sphere){
					
					// Bridges, skipped on sphere quests: rows from bridgeStart up to but not
					// including bridgeEnd, which is at least one row further. A row qualifies if
					// it holds only plain path, empty cells or plain pits.
					int bridgeStart = tiles.getRand (1, 9);
					int bridgeEnd = Mathf.Max (bridgeStart + 1, tiles.getRand (1, 9));
					
					for (int i=bridgeStart; i<bridgeEnd; i++){
						
						bool justPath = true;
						
						for (int j=0; j<10; j++){
							
							if (!isPath(obstacleGrid[i][j]) && (int)obstacleGrid[i][j] != 0 && obstacleGrid[i][j] != obstacle.pit){
								justPath = false;
								break;
							}
							
						}
						
						
						// convert more empty bits into a bridge - has pits under it too, but that's fine
						
						if (justPath){
							for (int j=0; j<10; j++){
								
								if (obstacleGrid[i][j] == obstacle.pit)					// bridge covers pits too
									continue;
								
								// Empty cells under the bridge become pits with no mesh, plain
								// pits stay, and the remaining path cells become cracked bridge
								// tiles while entries last. addBlock skips crack-flagged cells, so
								// the bridge piece shows only through the pool entry.
								if ((int)obstacleGrid[i][j] == 0){			// pit under a bridge is fine - is full illusion
									addBlock (i, j, "pit_01", obstacle.pit, ref vertInx);
								}
								
								else if (animatedObstacleCount < maxAnimatedObstacles){
									
									animatedObstacles [animatedObstacleCount].i = i;
									animatedObstacles [animatedObstacleCount].j = j;
									animatedObstacles [animatedObstacleCount].trans.position = getTilePos (i, j);
									animatedObstacles [animatedObstacleCount].MR.enabled = true;
									
									if (bonuses.looseBlocksExposed())
									{	obstacle ob = obstacle.cracks | obstacle.path;
										if ((obstacleGrid[i][j] & obstacle.path_main) > 0)				/// re-add the main path flag
											ob = ob | obstacle.path_main;

										addBlock(i, j, "path_bridge_cracked_01", ob, ref vertInx);
										animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild ("path_bridge_cracked_01").MF.sharedMesh;
									}
									
									else{
										obstacle ob = obstacle.cracks | obstacle.path;
										if ((obstacleGrid[i][j] & obstacle.path_main) > 0)				/// re-add the main path flag
											ob = ob | obstacle.path_main;

										addBlock(i, j, "path_bridge_01", ob, ref vertInx);
										animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild ("path_bridge_01").MF.sharedMesh;		/// doesn't vanish, and has a different shader.
									}
									
									animatedObstacles [animatedObstacleCount].type = animatedObstacleType.path_cracked;
									
									animatedObstacles [animatedObstacleCount].reset ();
									animatedObstacleCount += 1;
									
								}
								
								
							}
							
						}
						
					}
					
					
				}
				
				
				
				// A zero roll marks a bridge tile: the final fill loop then cuts a pit span into
				// every row.
				int bridgeTile = tiles.getRand(0, 20);
				
				
				// Pits: random edge pits in columns 0 and 9 on empty cells, then up to five
				// rectangles that extend holeWid rows and holeLen columns past a random start,
				// clamped at 9, filling only empty cells.
				if ((activeObstacles & tileObstacles.pits) > 0){
					
					// randomly fill on edges...
					
					for (int i=0; i<10; i++){
						if (tiles.getRand(0, 4) == 0 && (int)obstacleGrid[i][0] == 0)
							addBlock(i,0,"pit_01", obstacle.pit, ref vertInx);
						
						if (tiles.getRand(0, 4) == 0 && (int)obstacleGrid[i][9] == 0)
							addBlock(i,9,"pit_01", obstacle.pit, ref vertInx);
					}
					
					// fill in some of the tile - blocks first as these can be put anywhere and are the simplest.
						for (int i=0; i<5; i++){
							
							if (tiles.getRand (0, 3) != 0){
								
								int holeStartY = tiles.getRand (0, 10);
								int holeStartX = tiles.getRand (0, 10);
								int holeWid = tiles.getRand (0, 4);
								int holeLen = tiles.getRand (0, 4);
								
								for (int j=holeStartY; j<=Mathf.Min (9, holeStartY + holeWid); j++)
									for (int k=holeStartX; k<=Mathf.Min (9, holeStartX + holeLen); k++)
								{	
									if ((int)obstacleGrid[j][k] == 0)
										addBlock(j, k, "pit_01", obstacle.pit, ref vertInx);
								}
							}
						}
						
					
				}
				
				// Cracks: each cell draws a crack roll before its cell is checked, so cells that
				// cannot take a crack still draw. Empty or plain path cells that roll zero become
				// cracked tiles while entries last, keeping path_main and adding no tile mesh.
				if ((activeObstacles & tileObstacles.cracks) > 0)
				{
					// blocks can't remain around a cracked tile - they be mad
					for (int i=0; i<10; i++)
						for (int j=0; j<10; j++){
						
						
						int cracksRand = questMenu.currentQuest().cracksInterp.getRand(difficultyInterp);
						
						if (isPath(obstacleGrid[i][j]) || (int)obstacleGrid[i][j] == 0){
							
							
							
							if (cracksRand == 0 && animatedObstacleCount < maxAnimatedObstacles) {
								// add the animated part too
								
								animatedObstacles [animatedObstacleCount].i = i;
								animatedObstacles [animatedObstacleCount].j = j;
								animatedObstacles [animatedObstacleCount].trans.position = getTilePos (i, j);
								animatedObstacles [animatedObstacleCount].MR.enabled = true;
								
								if (bonuses.looseBlocksExposed())
								{	string crackStr = questMenu.currentQuest().getCracksString();
									
									obstacle ob = obstacle.cracks | obstacle.path;
									if ((obstacleGrid[i][j] & obstacle.path_main) > 0)				/// re-add the main path flag
										ob = ob | obstacle.path_main;

									addBlock(i, j, crackStr, ob, ref vertInx);

									animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild (crackStr).MF.sharedMesh;
								}
								
								else
								{	string pathStr = questMenu.currentQuest().getPathString();
									obstacle ob = obstacle.cracks | obstacle.path;
									if ((obstacleGrid[i][j] & obstacle.path_main) > 0)				/// re-add the main path flag
										ob = ob | obstacle.path_main;

									addBlock(i, j, pathStr, ob, ref vertInx);

									animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild (pathStr).MF.sharedMesh;		/// doesn't vanish, and has a different shader.
								}
								
								animatedObstacles [animatedObstacleCount].type = animatedObstacleType.path_cracked;
								
								animatedObstacles [animatedObstacleCount].reset ();
								animatedObstacleCount += 1;
								
								
								
							}
							
						}
					}
					
				}
				
				
				
				// add blocks, pits and paths based on the above criteria
				
				for (int i=0; i<10; i++){
					
				
					// Bridge tiles, or a zero roll for the row, cut a pit span from a column
					// rolled in getRand(0, 3) to one in getRand(7, 10) across the row's empty
					// cells.
					if ((activeObstacles & tileObstacles.pits) > 0){
						
						if (tiles.getRand(0, 10) == 0 || bridgeTile == 0){
							int pitRowStart = tiles.getRand (0, 3);
							int pitRowEnd = tiles.getRand (7, 10);

							for (int j=pitRowStart; j<=pitRowEnd; j++)
								if ((int)obstacleGrid[i][j] == 0)
									addBlock(i, j, "pit_01", obstacle.pit, ref vertInx);
						}
					}
					
					for (int j=0; j<10; j++){
						
						// Each empty cell first rolls for a block; otherwise, with pits on, a zero
						// pit roll makes a pit except in column 0. Anything left open and every
						// plain path cell is drawn by addPath; other claimed cells are skipped
						// because their stage already drew them.
						obstacle obType = obstacleGrid[i][j];
						
						bool doAddPath = true;
						
						// want to allow multipel tile types per tile
						
						if ((int)obType == 0){

							// setDifficulty sets the blocks bit on every tile, so a zero roll here
							// always yields a block.
							int blockRand = questMenu.currentQuest().blocksInterp.getRand(difficultyInterp);
							
							if (blockRand == 0)
							{	if ((activeObstacles & tileObstacles.blocks) > 0)
								{	

									string blockStr = questMenu.currentQuest().getBlockString();

									addBlock (i, j, blockStr, obstacle.block, ref vertInx);
									doAddPath = false;
								}
								
							}
							else
							{	// add pits randomly if blocks no selected
								if ((activeObstacles & tileObstacles.pits) > 0)
								{
									int pitRand = questMenu.currentQuest().pitsInterp.getRand(difficultyInterp);
									
									if (pitRand == 0 && j > 0){
										
										addBlock (i, j, "pit_01", obstacle.pit, ref vertInx);
										doAddPath = false;
									}
								}
							}	
						}
						else if (!isPath(obType))
							doAddPath = false;
						
						
						
						

						if (doAddPath){

							addPath(inx, i, j, ref vertInx);
							
						}
					}
					
					// One frame per row once 5 or more tiles are loaded.
					if (tiles.loadedTiles >= 5) yield return null;		/// nasty hack to fix some of the slowdown bugs
				}
				
				
				for (int i=0; i<10; i++){
					for (int j=0; j<10; j++){
						
						// Hole list: each cell that is exactly obstacle.pit with a path-bit cell
						// directly before, after or beside it. Pits with extra flags, such as
						// gates | pit or block | pit, are not listed.
						if (obstacleGrid[i][j] == obstacle.pit){
							
							// is there an adjacent path to this hole - dontw anna draw holes where we can;t get to em
							
							holeDir dir = holeDir.none;
							// Loops over the 3 by 3 block clamped to the grid; the k == i || l ==
							// j test keeps only the four orthogonal neighbours, and the centre is
							// skipped below.
							for (int k=Mathf.Max (0, i - 1); k<=Mathf.Min (9, i+1); k++)
								for (int l=Mathf.Max(0, j - 1); l<=Mathf.Min(9, j+1); l++){
								if ((k == i || l == j))
								{
									if (!(k == i && l == j)){
										
										if ((obstacleGrid[k][l] & obstacle.path) > 0){
											// A path in the row before gives front, the row after
											// back, the column before right and the column after
											// left. Example: a pit at (5, 5) with path at (4, 5)
											// and (5, 6) gets front | left.
											if (k < i)
												dir |= holeDir.front;
											else if (k > i)
												dir |= holeDir.back;
											else if (l < j)
												dir |= holeDir.right;
											else if (l > j)
												dir |= holeDir.left;
										}
									}
									
									
								}
							}
							
							
							if (dir != holeDir.none){
								Vector3 pos = getTilePos(i, j);
								
								hole theHole = new hole();
								theHole.pos = pos;
								theHole.dir = dir;
								
								holes.Add (theHole);		// add to the list of holes
							}
						}
						
					}
				}
				
				
				if (questMenu.currentQuest().t == questType.scroll_stone)
				{
					// Every cell in rows 3 to 6 gets the lava flag when any pool entry is lava;
					// the scan covers the whole pool and relies on reset having set unused entries
					// to none.
					for (int i=0; i<animatedObstacles.Count; i++)			/// set the obstacles to have a general lava flag for when ai finds itself in molten trouble
						if (animatedObstacles[i].type == animatedObstacleType.lava)
							for (int j=3; j<=6; j++)
									for (int k=0; k<10; k++)
										obstacleGrid[j][k] |= obstacle.lava;
				}
				
				// Decorations and extra pieces are added only when quality.lowQuality is false.
				if (!quality.lowQuality)
				{
					
					if (tiles.loadedTiles >= 5) yield return null;
					
					
					// Endless: a chandelier on a zero roll, then pots and border torches.
					if (questMenu.currentQuest().t == questType.scroll_endless){
						// add a chandalier
						
						if (tiles.getRand(0, 2) == 0 && animatedObstacleCount < maxAnimatedObstacles){
							
							animatedObstacles [animatedObstacleCount].i = 5;
							animatedObstacles [animatedObstacleCount].j = 5;
							
							// Hung 2.5 above the tile origin and 0.35 along x.
							animatedObstacles [animatedObstacleCount].trans.position = trans.position + new Vector3(0.35f, 2.0f + 0.5f, 0f);			// align on centre...
							animatedObstacles [animatedObstacleCount].MR.enabled = true;
							
							animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild ("details_chandalier").MF.sharedMesh;
							animatedObstacles [animatedObstacleCount].type = animatedObstacleType.none;
							
							animatedObstacles [animatedObstacleCount].reset ();
							animatedObstacleCount += 1;
						}
						
						// add some pots just for slowish decorations, it's just a path object so no impact on gameplay
						
						bool potAdded = false;

						// need a certain amount of pots
						if (tiles.getRand(0, 3) != 0)
							potAdded = true;

						// potAdded starts true unless a roll is zero, so pots are tried only after
						// a zero roll. Then the first all-pit 2 by 2 block ending at (i, j), with
						// i and j above 0, becomes four pot | block cells with one pot entry.
						for (int i=0; i<10; i++){
							for (int j=0; j<10; j++){
								
								if (!potAdded && obstacleGrid[i][j] == obstacle.pit && j > 0 && i > 0)
								{
								
									bool open = true;

									for (int k=i-1; k<=i; k++)
										for (int l=j-1; l<=j; l++)
									{		if (obstacleGrid[k][l] != obstacle.pit)
												open = false;
									}
									
									
									if (open && animatedObstacleCount < maxAnimatedObstacles){
									
										for (int k=i-1; k<=i; k++)
											for (int l=j-1; l<=j; l++)
										{	
											addBlock(k, l, "path_pot", obstacle.pot | obstacle.block, ref vertInx);
										}
										
										
										animatedObstacles [animatedObstacleCount].i = i;
										animatedObstacles [animatedObstacleCount].j = j;
										
										animatedObstacles [animatedObstacleCount].trans.position = getTilePos (i, j); 
										animatedObstacles [animatedObstacleCount].MR.enabled = true;
										
										animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild ("details_pot").MF.sharedMesh;
										animatedObstacles [animatedObstacleCount].type = animatedObstacleType.pot;
										
										animatedObstacles [animatedObstacleCount].reset ();
										animatedObstacleCount++;
										potAdded = true;
									}
								}
								
								else if (obstacleGrid[i][j] == obstacle.block && animatedObstacleCount < maxAnimatedObstacles){
									
									// Torches go on plain block cells in column 0 or 9, except
									// where the cell in row i + 1 has a gate button; rows 0 and 9
									// skip that check.
									if (j < 1 || j > 8){			// add torches on corner blocks
										
										// just check for a button and don't place it ontop
										
										bool obscuringButton = false;
										
										if (i > 0 && i < 9 && (obstacleGrid[i + 1][j] & obstacle.gate_button) > 0)
											obscuringButton = true;
										
										
										if (!obscuringButton){
											animatedObstacles [animatedObstacleCount].i = i;
											animatedObstacles [animatedObstacleCount].j = j;
											
											animatedObstacles [animatedObstacleCount].trans.position = getTilePos (i, j);			// align on the tile so in the correct position
											animatedObstacles [animatedObstacleCount].MR.enabled = true;
											animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild ("details_torch").MF.sharedMesh;
											animatedObstacles [animatedObstacleCount].type = animatedObstacleType.torch;
											
											animatedObstacles [animatedObstacleCount].reset ();
											animatedObstacleCount += 1;
										}
									}
								}
							}
						}					
					}
					
					else if (questMenu.currentQuest().t == questType.scroll_sage)
					{
						// add dead trees to existing cracks
						for (int i=0; i<animatedObstacleCount; i++){
							
							// Sage: on a zero roll, an existing cracked-path entry swaps to the
							// twisted path mesh; entries of other types are left alone.
							if (tiles.getRand(0, 5) == 0)
							{
								if (animatedObstacles[i].type == animatedObstacleType.path_cracked)
								{	// different colour looks better.
									animatedObstacles[i].MF.sharedMesh = tiles.obstacles_01.getChild("details_twistPath").MF.sharedMesh;
								}
							}
						}
						
						// add trees
						
						for (int i=0; i<10; i++){
							
							// Ten tries for a tree at a centre rolled from getRand(1, 9); the
							// whole 3 by 3 around it must be plain pit, and the centre becomes
							// block | pit.
							int randI = tiles.getRand (1, 9);
							int randJ = tiles.getRand (1, 9);
							
							bool open = true;
							
							for (int j=randI-1; j<=randI+1; j++)
								for (int k=randJ-1; k<=randJ+1; k++)
									if (obstacleGrid[j][k] != obstacle.pit)
										open = false;
							
							
							if (open && animatedObstacleCount < maxAnimatedObstacles){
								
								obstacleGrid [randI][randJ] = obstacle.block | obstacle.pit;
								
								
								animatedObstacles [animatedObstacleCount].i = randI;			// needed for setting the correct shine
								animatedObstacles [animatedObstacleCount].j = randJ;
								animatedObstacles [animatedObstacleCount].trans.position = getTilePos (randI, randJ);
								animatedObstacles [animatedObstacleCount].MR.enabled = true;
								
								
								int r = tiles.getRand (0, 3);
								
								if (r == 0)
									animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild ("details_twistTree_01").MF.sharedMesh;
								else if (r == 1)
									animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild ("details_twistTree_02").MF.sharedMesh;
								else
									animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild ("details_twistTree_03").MF.sharedMesh;
								
								animatedObstacles [animatedObstacleCount].type = animatedObstacleType.none;
								animatedObstacles [animatedObstacleCount].reset ();
								animatedObstacleCount += 1;
							}
						}
					}
					
					else if (questMenu.currentQuest().t == questType.scroll_axe)
					{
						// generate some trees
						
						for (int i=1; i<9; i++){
							
							// Axe: rows 1 to 8, column from getRand(7, 10). A sword anywhere in
							// the used entries or a full pool rules out the big tree, and the 3 by
							// 3 around (i, randJ), clamped at column 9, must be plain pit.
							int randI = i;
							int randJ = tiles.getRand (7, 10);
							
							bool open = true;
							
							if (animatedObstacleCount >= maxAnimatedObstacles)
								open = false;
							
							for (int j=0; j<animatedObstacleCount; j++){
								if (animatedObstacles[j].type == animatedObstacleType.sword)
									open = false;
							}
							
							for (int j=randI-1; j<=randI+1; j++)
								for (int k=randJ-1; k<=Mathf.Min(9, randJ+1); k++)
									if (obstacleGrid[j][k] != obstacle.pit)
										open = false;
							
							
							// rather than all over the top, just every third row
							if (i % 3 == 0 )
							{	if (open){		// replace level with pit so it fits in with the route and back
								
								// use for some "big" trees
								
								for (int j=randI-1; j<=randI+1; j++)
									for (int k=randJ-1; k<=Mathf.Min(9, randJ+1); k++)
								{	obstacleGrid[j][k] = obstacle.block | obstacle.pit;			/// classify all these object positions as non-walkable in ai
								}
								
								
								animatedObstacles [animatedObstacleCount].i = randI;			// needed for setting the correct shine
								animatedObstacles [animatedObstacleCount].j = randJ;
								animatedObstacles [animatedObstacleCount].trans.position = getTilePos (randI, randJ);
								animatedObstacles [animatedObstacleCount].MR.enabled = true;
								
								int r = tiles.getRand (0, 3);
								
								if (r == 0)
									animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild ("details_bigTree_01").MF.sharedMesh;
								else if (r == 1)
									animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild ("details_bigTree_02").MF.sharedMesh;
								else
									animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild ("details_bigTree_03").MF.sharedMesh;
								
								animatedObstacles [animatedObstacleCount].type = animatedObstacleType.none;
								
								animatedObstacles [animatedObstacleCount].reset ();
								animatedObstacleCount += 1;
								
								
							} else if (animatedObstacleCount < maxAnimatedObstacles)
							{	// add a small tree close to the big tree level
								
								animatedObstacles [animatedObstacleCount].i = randI;			// needed for setting the correct shine
								animatedObstacles [animatedObstacleCount].j = randJ;
								animatedObstacles [animatedObstacleCount].trans.position = getTilePos (randI, randJ) + new Vector3(0.55f, 0f, 0f);
								animatedObstacles [animatedObstacleCount].MR.enabled = true;
								
								int r = tiles.getRand (0, 3);
								
								if (r == 0)
									animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild ("details_bigTree_01").MF.sharedMesh;
								else if (r == 1)
									animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild ("details_bigTree_02").MF.sharedMesh;
								else
									animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild ("details_bigTree_03").MF.sharedMesh;
								
								animatedObstacles [animatedObstacleCount].type = animatedObstacleType.none;
								
								animatedObstacles [animatedObstacleCount].reset ();
								
								/// spin it randomly xD for variety, 60 degrees
								Vector3 rot = animatedObstacles [animatedObstacleCount].trans.localEulerAngles;
								rot.z = tiles.getRand(0, 5) * 60;			// degrees
								animatedObstacles [animatedObstacleCount].trans.localEulerAngles = rot;
								
								
								animatedObstacleCount += 1;									
								
								
								
							}
							
							
							}
						}
						
						
						// add smaller trees
						
						bool noOrtho = ((saveData.data.settings.getSettingsType() & settingsType.disableOrthoButClose) > 0);

						for (int i=0; i<10; i++){
							for (int j=0; j<10; j++){
								
								// Trees on plain pits at rows and columns 0, 3, 6 and 9, at most
								// one per row because of the break; the pit is covered with a path
								// piece flagged block.
								if (j % 3 == 0 && i % 3 == 0 && obstacleGrid[i][j] == obstacle.pit && animatedObstacleCount < maxAnimatedObstacles){
									
									// and on the pit covering (left hand side so animation works correctly
									addBlock (i, j, questMenu.currentQuest().getPathString(), obstacle.block, ref vertInx);
									
									animatedObstacles [animatedObstacleCount].i = i;
									animatedObstacles [animatedObstacleCount].j = j;
									
									animatedObstacles [animatedObstacleCount].trans.position = getTilePos (i, j); 
									animatedObstacles [animatedObstacleCount].MR.enabled = true;
									
									int r = tiles.getRand (0, 4);
									
									
									// With the disableOrthoButClose setting, only the fourth small
									// tree model is used.
									if (noOrtho && r < 3)
									{
										r = 3;
									}
									
									if (r == 0)
									{
										animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild ("details_smallTree_01").MF.sharedMesh;
										}
									else if (r == 1)
										animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild ("details_smallTree_02").MF.sharedMesh;
									else if (r == 2)
										animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild ("details_smallTree_03").MF.sharedMesh;
									else
										animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild ("details_smallTree_04").MF.sharedMesh;
									
									
									animatedObstacles [animatedObstacleCount].type = animatedObstacleType.none;
									
									animatedObstacles [animatedObstacleCount].reset ();
									
									/// spin it randomly xD for variety
									Vector3 rot = animatedObstacles [animatedObstacleCount].trans.localEulerAngles;
									// Turned in 90-degree steps about z.
									rot.z = tiles.getRand(0, 4) * 90;			// 90 degree angle
									animatedObstacles [animatedObstacleCount].trans.localEulerAngles = rot;
									animatedObstacleCount ++;	
									break;
								}
							}
						}
						
						
						
					}

					else if (questMenu.currentQuest().t == questType.scroll_feather)
					{

						// just collectives some more random trees and plants
						for (int i=0; i<10; i++){
							for (int j=0; j<10; j++){
								
								// Feather: each cell rolls; plain pits get a path piece flagged
								// block plus a bush, and block cells get a bush raised 0.04 with
								// no grid change. Bushes turn in 45-degree steps.
								if (tiles.getRand(0, 5) == 0 && animatedObstacleCount < maxAnimatedObstacles){
									
									// and on the pit covering (left hand side so animation works correctly
									if (obstacleGrid[i][j] == obstacle.pit){
										addBlock (i, j, questMenu.currentQuest().getPathString(), obstacle.block, ref vertInx);
										
										animatedObstacles [animatedObstacleCount].i = i;
										animatedObstacles [animatedObstacleCount].j = j;
										animatedObstacles [animatedObstacleCount].trans.position = getTilePos (i, j); 
										animatedObstacles [animatedObstacleCount].MR.enabled = true;
										
										int r = tiles.getRand (0, 3);
										
										if (r == 0)
											animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild ("details_bush_01").MF.sharedMesh;
										else if (r == 1)
											animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild ("details_bush_02").MF.sharedMesh;
										else
											animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild ("details_bush_03").MF.sharedMesh;
										
										animatedObstacles [animatedObstacleCount].type = animatedObstacleType.none;
										animatedObstacles [animatedObstacleCount].reset ();
										// spin it randomly xD for variety
										Vector3 rot = animatedObstacles [animatedObstacleCount].trans.localEulerAngles;
										rot.z = tiles.getRand(0, 9) * 45;			// degrees
										animatedObstacles [animatedObstacleCount].trans.localEulerAngles = rot;
										animatedObstacleCount += 1;
										
									}
									else
									{
										if ((obstacleGrid[i][j] & obstacle.block) > 0)			// also add on top of blocks
										{
											
											// just add the normal render, mat should already be setup by existing items
											
											animatedObstacles [animatedObstacleCount].i = i;
											animatedObstacles [animatedObstacleCount].j = j;
											animatedObstacles [animatedObstacleCount].trans.position = getTilePos (i, j) + new Vector3(0, 0.04f, 0);
											animatedObstacles [animatedObstacleCount].MR.enabled = true;
											
											
											int r = tiles.getRand (0, 3);

											if (r == 0)
												animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild ("details_bush_01").MF.sharedMesh;
											else if (r == 1)
												animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild ("details_bush_02").MF.sharedMesh;
											else
												animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild ("details_bush_03").MF.sharedMesh;
											
											animatedObstacles [animatedObstacleCount].type = animatedObstacleType.none;
											animatedObstacles [animatedObstacleCount].reset ();
											
											// spin it randomly xD for variety
											Vector3 rot = animatedObstacles [animatedObstacleCount].trans.localEulerAngles;
											rot.z = tiles.getRand(0, 9) * 45;			// degrees
											animatedObstacles [animatedObstacleCount].trans.localEulerAngles = rot;
											animatedObstacleCount += 1;
											
										}
									}
									
									
								}
							}
						}					
						
					}

					else if (questMenu.currentQuest().t == questType.scroll_fang)
					{
						// big spiderweb over the top debuff
						
						if ((inx - 2) % 2 == 0 || tiles.getRand(0, 4) == 0){
							
							// Fang: the big web and its supports (two entries) on even indices, or
							// on a zero roll otherwise; (inx - 2) % 2 is 0 exactly when inx is
							// even.
							if (animatedObstacleCount < maxAnimatedObstacles - 1){
								animatedObstacles [animatedObstacleCount].trans.position = this.trans.position;
								animatedObstacles [animatedObstacleCount].MR.enabled = true;
								
								animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild ("details_bigWeb").MF.sharedMesh;
								animatedObstacles [animatedObstacleCount].type = animatedObstacleType.none;
								
								animatedObstacles [animatedObstacleCount].reset ();
								animatedObstacleCount++;
								
								
								
								animatedObstacles [animatedObstacleCount].trans.position = this.trans.position;
								animatedObstacles [animatedObstacleCount].MR.enabled = true;
								
								animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild ("details_bigWeb_supports").MF.sharedMesh;
								animatedObstacles [animatedObstacleCount].type = animatedObstacleType.none;
								
								animatedObstacles [animatedObstacleCount].reset ();
								animatedObstacleCount += 1;
							}
						}
						
						
						// first crazy od encounter - but is sill fine for earlygame
						
						if (inx <= -3 && ((saveData.data.settings.getSettingsType() & settingsType.disableOrthoButClose) <= 0) && (inx - 2) % 2 != 0 && animatedObstacleCount < maxAnimatedObstacles - 1)
						{
							// Medium web on odd indices from -3 down, unless disableOrthoButClose
							// is set. Example: inx = -3 gives (-5) % 2 = -1, not 0, so it
							// qualifies, while -4 does not.
							animatedObstacles [animatedObstacleCount].trans.position = this.trans.position;
							animatedObstacles [animatedObstacleCount].MR.enabled = true;
							
							animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild ("details_medWeb").MF.sharedMesh;
							animatedObstacles [animatedObstacleCount].type = animatedObstacleType.none;
							
							animatedObstacles [animatedObstacleCount].reset ();
							animatedObstacleCount += 1;
							
							animatedObstacles [animatedObstacleCount].trans.position = this.trans.position;
							animatedObstacles [animatedObstacleCount].MR.enabled = true;
							
							animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild ("details_medWeb_supports").MF.sharedMesh;
							animatedObstacles [animatedObstacleCount].type = animatedObstacleType.none;
							
							animatedObstacles [animatedObstacleCount].reset ();
							animatedObstacleCount += 1;
							
						}
						
					}
					else if (questMenu.currentQuest().t == questType.scroll_stone)
					{
						
						// The lava flag pass from above, repeated for this quest.
						for (int i=0; i<animatedObstacles.Count; i++)			/// set the obstacles to have a general lava flag for when ai finds itself in molten trouble
							if (animatedObstacles[i].type == animatedObstacleType.lava)
								for (int j=3; j<=6; j++)
									for (int k=0; k<10; k++)
										obstacleGrid[j][k] |= obstacle.lava;
						
						// Even indices get up to two lava drains on plain pit cells in rows 4 and
						// 6, columns 7 to 9; the break limits each row to one. Each drain takes
						// two entries, the second using the lava material.
						if (inx % 2 == 0 && animatedObstacleCount < maxAnimatedObstacles - 1){
							
							// add 4, 7 anims around lava, left and right (x)
							int added = 0;
							for (int i=4; i<=6; i++)
								for (int j=7; j<=9; j++)
							{
								if (i % 2 == 0 && added < 2 && obstacleGrid [i][j] == obstacle.pit)
								{
									added++;
									
									animatedObstacles [animatedObstacleCount].trans.position = getTilePos (i, j);
									animatedObstacles [animatedObstacleCount].MR.enabled = true;
									
									animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild ("details_lavaDrain").MF.sharedMesh;
									animatedObstacles [animatedObstacleCount].type = animatedObstacleType.none;
									
									animatedObstacles [animatedObstacleCount].reset ();
									animatedObstacleCount++;
									
									animatedObstacles [animatedObstacleCount].trans.position = getTilePos (i, j);
									animatedObstacles [animatedObstacleCount].MR.enabled = true;
									
									animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild ("details_lavaDrain_lava").MF.sharedMesh;
									animatedObstacles [animatedObstacleCount].type = animatedObstacleType.none;
									
									animatedObstacles [animatedObstacleCount].reset ();
									animatedObstacles [animatedObstacleCount].MR.sharedMaterial = _setup.thisScript.envMat_lava;
									animatedObstacleCount++;
									
									break;
								}
								
							}
							
						}
					} else if (questMenu.currentQuest().t == questType.scroll_bow)
					{
						for (int i=0; i<10; i++){
							
							// Bow: rows where (i + inx) is even may get a skeleton decoration
							// placed from column 9 with a random x and z shift; models 5 and 6 use
							// wider x ranges.
							if (tiles.getRand(0, 3) == 0 && ((i + inx) % 2 == 0) && animatedObstacleCount < maxAnimatedObstacles){
								
								// automatically at the bottom...
								Vector3 offset = new Vector3(tiles.getRand (-0.35f, 0.65f), 0, 0);
								
								
								animatedObstacles [animatedObstacleCount].MR.enabled = true;
								
								string skellyStr = string.Empty;
								
								int r = tiles.getRand(0, 6);
								
								if (r == 0) skellyStr = "details_skelly1";
								else if (r == 1) skellyStr = "details_skelly2";
								else if (r == 2) skellyStr = "details_skelly3";
								else if (r == 3) skellyStr = "details_skelly4";
								else if (r == 4)
								{	skellyStr = "details_skelly5";
									offset = new Vector3(tiles.getRand (-0.65f, 0.65f), 0, 0);
								}								else if (r == 5){
									
									skellyStr = "details_skelly6";
									
									if (tiles.getRand(0, 2) == 0)
									{	
										offset = new Vector3(tiles.getRand (0.1f, 0.65f), 0, 0);
									}
									else
									{	offset = new Vector3(tiles.getRand (-1f, -1.3f), 0, 0);
										
									}
								}
								
								
								offset.z += tiles.getRand(0f, 0.15f);
								
								animatedObstacles [animatedObstacleCount].trans.position = getTilePos (i, 9) + offset;
								
								
								animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild (skellyStr).MF.sharedMesh;
								animatedObstacles [animatedObstacleCount].type = animatedObstacleType.none;
								
								animatedObstacles [animatedObstacleCount].reset ();
								
								// spin it randomly xD for variety
								Vector3 rot = animatedObstacles [animatedObstacleCount].trans.localEulerAngles;
								rot.z = tiles.getRand(0, 4) * 90;			// degrees
								animatedObstacles [animatedObstacleCount].trans.localEulerAngles = rot;
								animatedObstacleCount += 1;
								
							}
							
							
							for (int j=0; j<10; j++){
								// Skull torches on some block cells in columns 0 to 2 or 7 to 9,
								// turned in 90-degree steps.
								if (tiles.getRand(0, 4) == 0 && obstacleGrid[i][j] == obstacle.block && animatedObstacleCount < maxAnimatedObstacles){
									// crate torch
									
									if (j < 3 || j > 6)			// have a mega danger and blocker set of torches in-front of the chests... allow it to fire so as to draw attention
									{
										animatedObstacles [animatedObstacleCount].i = i;
										animatedObstacles [animatedObstacleCount].j = j;
										
										animatedObstacles [animatedObstacleCount].trans.position = getTilePos (i, j);			// align on the tile so in the correct position
										animatedObstacles [animatedObstacleCount].MR.enabled = true;
										animatedObstacles [animatedObstacleCount].MF.sharedMesh = tiles.obstacles_01.getChild ("details_skullTorch").MF.sharedMesh;
										animatedObstacles [animatedObstacleCount].type = animatedObstacleType.torch;
										
										animatedObstacles [animatedObstacleCount].reset ();
										
										// spin it randomly xD for variety
										Vector3 rot = animatedObstacles [animatedObstacleCount].trans.localEulerAngles;
										rot.z = tiles.getRand(0, 4) * 90;			// degrees
										animatedObstacles [animatedObstacleCount].trans.localEulerAngles = rot;
										
										animatedObstacleCount += 1;
									}
								}
							}
							
						}
						
						
					}					
				}
				
				
				
		}
		
		
		// Last frame split before the mesh is refreshed.
		if (tiles.loadedTiles >= 5) yield return null;
		
		/// all the setup - including randomness is now done
		
		obstacleMesh.updateMesh ();
		// updateMesh has run once after every addBlock call of this run; the mesh is shown again
		// and loaded marks the tile as finished. The branches that exit with yield break never get
		// here.
		obstacleMesh.MR.enabled = true;
		
		loaded = true;

	}
	
}
