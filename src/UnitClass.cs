/*
 * Runs one game unit on the board: its stats, spawning and pricing, tile-by-tile movement,
 * attacks, and the matching sounds and animations. SpawnAt charges the player and calls
 * SpawnUnbuffedAt, which creates the unit and runs Setup; SpawnAt then applies BuffUnitWith.
 * MoveUnitTo checks that the target is reachable and starts UnitMoveCoroutine. That coroutine
 * walks the path, triggers opportunity attacks from adjacent enemy Swordsmen and can start a
 * queued attack at the end. StartAttack stores the defender and plays the animation, and
 * FinishAttack later applies the damage from that stored state. The board, the sound library and
 * the owner of the path cache are static, so every unit shares them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;



public class UnitClass : NetworkBehaviour {
	#region Fields

	/// <summary>
	/// Each Stat keeps current points and a maximum. Setup fills all five to their maximum, and
	/// most getters below read the maximum rather than the current value.
	/// </summary>
	[SerializeField] Stat Health = new Stat("Health");
	[SerializeField] Stat Armor = new Stat("Armor");
	[SerializeField] Stat MovRange  = new Stat("MovRange");
	[SerializeField] Stat AtkRange  = new Stat("AtkRange");
	[SerializeField] Stat Attack = new Stat("Attack");
	/// <summary>
	/// A spawn costs basicCosts plus buffCosts per buff point (see GetCost). SpawnAt also uses
	/// basicCosts as the threshold below which the player can't afford another unit.
	/// </summary>
	public static int basicCosts = 4;
	public static int buffCosts = 3;
	[Space]
	public PlayerState owner = PlayerState.None;

	/// <summary>
	/// it´s for attackAnimation mostly 
	/// </summary>
	[Space]
	public Arrow arrowPrefab;
	public GameObject hitEffect;
	public GameObject slashEffect;

	public UnitType type;
	[SerializeField]
		UnitRotation currentRotation;

	/// <summary>
	/// Every new unit starts with this set. ResetSummonSick plays the recovery vocal only the first
	/// time it clears the flag.
	/// </summary>
	private bool summonSickness = true;
	/// <summary>
	/// StartAttack sets this on every attack it performs. While it is set, StartAttack refuses
	/// further non-opportunity attacks.
	/// </summary>
	public bool hasAttacked;
	/// <summary>
	/// Counts tiles stepped since the last finished attack or ResetCharge. A Rider adds half of it
	/// (integer division) to its attack, so 5 tiles give +2.
	/// </summary>
	private int chargeFactor = 0;

	/// <summary>
	/// Set by MoveUnitTo, cleared when the move coroutine ends or the unit dies. MoveUnitTo refuses
	/// a new move while it is true.
	/// </summary>
	public bool isMoving {
		get;
		private set;
	} // so we cannot border the movement later on
	GameObject StatsOverlayInstance;



	/// <summary>
	/// Cached result of Board.FindPaths for this unit. It is treated as valid only while
	/// LastUsedUnit is this unit.
	/// </summary>
	Dictionary<Tile, Tile> ReachablePaths;
	/// <summary>
	/// Shared by all units, so only one unit's path cache counts as live at a time. Moving, buffing
	/// or a kill sets it to null, which forces the next GetMyPath to recompute.
	/// </summary>
	private static UnitClass LastUsedUnit;
	/// <summary>
	/// Assigned in SpawnUnbuffedAt. Instance methods that read the board rely on at least one spawn
	/// having happened first.
	/// </summary>
	private static Board board;
	//SoundStuff
	public AudioSource actionSoundPlayer;
	public AudioSource movementSoundPlayer;
	public AudioSource VocalsSoundPlayer;
	/// <summary>
	/// Shared sound library taken from the parent GameSoundHolder in Setup and SetUpSound. It is
	/// used by every unit's sound calls.
	/// </summary>
	private static GameSoundHolder SoundBox;
	#endregion Fields

	//DefendData:
	Quaternion lookDirectionMemory;
	/// <summary>
	/// Attack state written by StartAttack and read by ShootArrow and FinishAttack, which take no
	/// defender parameter of their own.
	/// </summary>
	UnitClass defenderMemory;
	/// <summary>
	/// When true, FinishAttack skips the defender's armor entirely.
	/// </summary>
	bool rememberOportunity;

	#region Properties

	/// <summary>
	/// Make a New struc to pass all the data so no mixups occour lateron
	/// </summary>
	public struct MovementMemory
	{
		/// <summary>
		/// targetTile input.
		/// </summary>
		public Tile TargetTile;
		/// <summary>
		/// The moving player. The coroutine reads its team for enemy checks, its UnitMovementSpeed,
		/// and its queued attack target.
		/// </summary>
		public Player owner;

		/// <summary>
		/// Unit input.
		/// </summary>
		UnitClass Unit;

		/// <summary>
		/// ReachableTiles input.
		/// </summary>
		public List<Tile> ReachableTiles;
		public MovementMemory(UnitClass unit, Tile targetTile, List<Tile> reachableTiles, Player parent){
			Unit = unit;
			ReachableTiles = reachableTiles;
			TargetTile = targetTile;
			owner = parent;
		}
		/// <summary>
		/// Gets Unit.
		/// </summary>
		/// <returns>The Unit.</returns>
		public UnitClass GetUnit(){
			return Unit;
		}
	}
	#endregion Properties

	#region GettersAndSetters
	/// <summary>
	/// Get and Set Atk shit
	/// </summary>
	/// <returns>The movement range.</returns>
	public int GetMovRange(){
		// Returns remaining movement points, while attack, armor and range getters return
		// maximums.
		return MovRange.currentPoints;
	}
	/// <summary>
	/// An Archer standing on a HighGround tile gets one extra range, so a max of 3 becomes 4. This
	/// needs the static board set and the unit placed on a tile.
	/// </summary>
	public int GetAtkRange(){
		Tile own = board.GetTileOfUnit(this);
		if (own != null && type == UnitType.Archer && own.tileProp == TilePropertys.HighGround)
			return AtkRange.GetMax() + 1;
		return AtkRange.GetMax();
	}
	public int GetHealth(){
		return Health.currentPoints;
	}

	/// <summary>
	/// Rider charge bonus: with Attack max 4 after moving 3 tiles, this returns 4 + 3/2 = 5.
	/// </summary>
	public int GetAttack(){
		if (type == UnitType.Rider)
			return Attack.GetMax() + (chargeFactor / 2);

		return Attack.GetMax();
	}

	public int GetArmor(){
		return Armor.GetMax();
	}

	/// <summary>
	/// FinishAttack treats a false result as the unit having been killed.
	/// </summary>
	public bool UseHealth(int amount){
		return Health.UsePoints(amount);
	}
	public bool UseMovRange(int amount){
		return MovRange.UsePoints(amount);
	}

	public void ResetMovementPoints(){
		MovRange.ResetAtTurnEnd();
	}

	/// <summary>
	/// Assegns Rotation based on player state yesnow nmoe it happens.
	/// </summary>
	public void SetUpRotation(){
		// Player 1 units face right and Player 2 units face left. Any other owner leaves the
		// current rotation untouched.
		switch (owner) {
		case PlayerState.Player1:
			SetNewRotation (UnitRotation.Right);
			break;
		case PlayerState.Player2:
			SetNewRotation (UnitRotation.Left);
			currentRotation = UnitRotation.Left;
			break;
		}
	}

	/// <summary>
	/// Gets the current rotation.
	/// </summary>
	/// <returns>The current rotation.</returns>
	public UnitRotation GetCurrentRotation(){
		return currentRotation;
	}

	/// <summary>
	/// Sets the movement rotation.
	/// </summary>
	/// <param name="oldTile">Old tile.</param>
	/// <param name="nextTile">Next tile.</param>
	public void SetMovementRotation(Tile oldTile, Tile nextTile){
		// coordinates[0] is the column and coordinates[1] the row. The checks are not exclusive,
		// so on a diagonal step the row checks run last and win: moving from (2,2) to (3,3) ends
		// facing Up.
		int startRow = oldTile.coordinates[1];
		int startColumn = oldTile.coordinates[0];
		int endRow = nextTile.coordinates[1];
		int endColumn = nextTile.coordinates[0];
		// moves left;
		if (startColumn > endColumn)
			SetNewRotation (UnitRotation.Left);
		if (startColumn < endColumn)
		// moves right;
			SetNewRotation (UnitRotation.Right);		
		// Moves down
		if (startRow > endRow)
			SetNewRotation (UnitRotation.Down);
		// moes up
		if (startRow < endRow)
			SetNewRotation (UnitRotation.Up);
	}

	/// <summary>
	/// Sets the new rotation.
	/// </summary>
	/// <param name="direction">The direction you want to Look at.</param>
	public void SetNewRotation(UnitRotation direction)
	{
		// Maps each direction to a yaw about the y axis: Up 0, Right 90, Down 180, Left -90. The
		// stored value is the facing that IsFlanked and ResetRotation use.
		this.currentRotation = direction;
		switch (direction) {
		case UnitRotation.Right:
			this.transform.rotation = Quaternion.Euler (0, 90, 0);
			break;
		case UnitRotation.Left:
			this.transform.rotation = Quaternion.Euler (0, -90, 0);
			break;
		case UnitRotation.Up:
			this.transform.rotation = Quaternion.Euler (0, 0, 0);
			break;
		case UnitRotation.Down:
			this.transform.rotation = Quaternion.Euler (0, 180, 0);
			break;
		}
		this.currentRotation = direction;
	}


	#endregion GettersAndSetters


	/// <summary>
	/// Animates a move along the board's path one tile at a time, updating tile occupancy, movement
	/// points and charge after each completed step.
	/// </summary>
	IEnumerator UnitMoveCoroutine (MovementMemory UnitMemory)
	{
		// SetUpSound leaves a looping clip paused on this player, so UnPause resumes it for the
		// walk.
		if (movementSoundPlayer != null) {
			if (movementSoundPlayer.clip != null)
				movementSoundPlayer.UnPause ();
			else
				print ("movement Sound not found");
		} else
			print ("movement sound player not found");
		
		// Picks a random move vocal for the unit's type. Any other type keeps whatever clip the
		// vocals player already had.
		switch (type) {
		case UnitType.Swordsman:
			VocalsSoundPlayer.clip = SoundBox.GetRandomOf( SoundBox.MoveVocalSwordsman );
			break;
		case UnitType.Archer:
			VocalsSoundPlayer.clip = SoundBox.GetRandomOf( SoundBox.MoveVocalArcher);
			break;
		case UnitType.Rider:
			VocalsSoundPlayer.clip = SoundBox.GetRandomOf(SoundBox.MoveVocalRider );
			break;
		case UnitType.Chieftain:
			VocalsSoundPlayer.clip = SoundBox.GetRandomOf (SoundBox.MoveVocalWarchief );
			break;
		}
		if (VocalsSoundPlayer != null && VocalsSoundPlayer.clip != null)
			VocalsSoundPlayer.Play ();
		else
			print ("der vocal sound player wurde nicht zugewiesen oder hat keinen vocal sound für "+type.ToString() );

		UnitClass unit = UnitMemory.GetUnit ();
		List<Tile> Path = board.GetPath (UnitMemory);
		Tile oldTile = board.GetTileOfUnit( unit) ;

		unit.PlayMoveAnimation ();
		bool deathForceStop = false;
		//iterate through all the tiles left in the path:
		while (Path.Count>0){
			// Before each step, every adjacent enemy Swordsman around the current tile gets an
			// opportunity attack on the mover. The opportunity flag bypasses its range and
			// hasAttacked checks.
			foreach (Tile tile in board.GetTilesSurounding(oldTile.coordinates[0], oldTile.coordinates[1])){
				if (tile.unit != null && tile.unit.owner != UnitMemory.owner.team && tile.unit.type == UnitType.Swordsman){
					tile.unit.StartAttack(unit,true);
				}
			}
			Tile nextTile = Path[0];
			//declare Variables
			float distanceToTarget = Vector3.Distance(unit.gameObject.transform.position, nextTile.transform.position + new Vector3(0,1,0)); // distacen between 2 points of the tiles yes just w8 a second
			unit.SetMovementRotation (oldTile, nextTile);
			// Moves toward the next tile at the owner's speed per second. The last step is clamped
			// to the remaining distance so it does not overshoot, and the loop ends within 0.01
			// units.
			while (0.01f < distanceToTarget) {
				Vector3 directionVector = nextTile.transform.position - unit.gameObject.transform.position + new Vector3(0,0.5f,0);
				directionVector.Normalize ();
				float distanceThisTurn = UnitMemory.owner.UnitMovementSpeed * Time.deltaTime;
				Vector3 movementThisTurn;
				if ( distanceToTarget > distanceThisTurn)
					movementThisTurn = distanceThisTurn*directionVector;
				else
					movementThisTurn = distanceToTarget * directionVector;
				unit.transform.position += movementThisTurn;
				yield return new WaitForSeconds (0.01f);
				//in Case this unit Was killed by oppotunity Attack of priorly moved unit behaviour
				if (Health.currentPoints <= 0) {
					deathForceStop = true;
					break;
				}
				distanceToTarget = Vector3.Distance(unit.gameObject.transform.position, nextTile.transform.position + new Vector3(0,0.5f,0));
			}

			// Occupancy, charge and movement points change only for a completed step: each tile
			// costs one movement point and adds one charge. LastUsedUnit is cleared because the
			// cached paths no longer fit the new position.
			if (!deathForceStop){
				oldTile.unit = null;
				nextTile.unit = unit;
				LastUsedUnit = null;
				chargeFactor++;
				unit.MovRange.UsePoints (1);
				// When the player has no unit actions left, the end-phase button starts blinking.
				if (GetComponentInParent<Player> ().HasUnitActionsLeft () == false)
				GetComponentInParent<GamePhases> ().EndPhaseButtonBlink ();

				oldTile = nextTile;
				Path.Remove (nextTile);
				UpdateMyStatoverlay ();}
		}
		// A unit killed mid-walk skips all of this, so it is neither reselected nor set back to
		// idle.
		if (!deathForceStop) {
			// so wann der typ bewegt wird wird geschaut ob ein Ai ein ziel hat
			if (UnitMemory.owner.QueuedEnemyToAttack != null)
				StartAttack (UnitMemory.owner.QueuedEnemyToAttack, false);
			//turns of moving state
			isMoving = false;
			unit.PlayIdleAnimation ();
			board.GetComponent<BoardHighlight> ().RefreshHighlighting ();
			GetComponentInParent<Player> ().SelectUnit (unit);
			GetComponentInParent<Player> ().updateCurrencyUI ();
		}
	}


	/// <summary>
	/// Picks a random move clip for the type, then starts and immediately pauses it so the move
	/// coroutine can resume it with UnPause. The movement clip loops; action sounds play once.
	/// </summary>
	void SetUpSound ()
	{
		//SoundStuff
		SoundBox = GetComponentInParent<GameSoundHolder>();
		switch (type) {
		case UnitType.Swordsman:
			movementSoundPlayer.clip = SoundBox.GetRandomOf( SoundBox.MoveVocalSwordsman );
			break;
		case UnitType.Archer:
			movementSoundPlayer.clip = SoundBox.GetRandomOf( SoundBox.MoveVocalArcher);
			break;
		case UnitType.Rider:
			movementSoundPlayer.clip = SoundBox.GetRandomOf(SoundBox.MoveVocalRider );
			break;
		case UnitType.Chieftain:
			movementSoundPlayer.clip = SoundBox.GetRandomOf (SoundBox.MoveVocalWarchief );
			break;
		}
		if (movementSoundPlayer.clip != null){
			movementSoundPlayer.Play ();
			movementSoundPlayer.Pause ();
		}
		movementSoundPlayer.loop = true;
		actionSoundPlayer.loop = false;
	}

	/// <summary>
	/// Yields in a fixed order: Health, Armor, MovRange, AtkRange, Attack. Buff arrays are matched
	/// against this order.
	/// </summary>
	public IEnumerable<Stat> GetAllStats(){
		
		yield return Health;
		yield return Armor;
		yield return MovRange;
		yield return AtkRange;
		yield return Attack;
	}
	/// <summary>
	/// Filters GetAllStats by Buffable and keeps the same order.
	/// </summary>
	public IEnumerable<Stat> GetAllBuffableStats(){
		foreach (Stat element in GetAllStats ()) {
			if (element.Buffable)
				yield return element;
		}
	}

	/// <summary>
	/// buffs[i] goes to the i-th buffable stat, so the array needs at least as many entries as
	/// there are buffable stats; a shorter one throws IndexOutOfRangeException. If only Health and
	/// Attack were buffable, {2,1} would add 2 to Health and 1 to Attack.
	/// </summary>
	public void BuffUnitWith(int[] buffs){
		// Clears the shared path cache so the next GetMyPath recomputes with the buffed stats.
		LastUsedUnit = null;
		int i = 0;
		foreach (Stat item in GetAllBuffableStats()) {
			item.BuffMe (buffs [i]);
			i++;
		}
		UnitsOverlay units = GetComponentInChildren<UnitsOverlay> ();
		if (units != null)
			UpdateMyStatoverlay ();
		else
			print ("missingOverlay");
	}

	#region FunctionStuff

	/// <summary>
	/// Gets my reachable Tiles in the "Dic" needs to be redone to a dic 
	/// </summary>
	/// <returns>The my path.</returns>
	public Dictionary<Tile, Tile> GetMyPath(){
		// Recomputes only when nothing is cached or another unit used the shared cache last;
		// otherwise the same dictionary is returned.
		if (ReachablePaths == null || LastUsedUnit != this) {
			ReachablePaths = Board.Instace.FindPaths (this);
			LastUsedUnit = this;
		}
		return ReachablePaths;
	}

	/// <summary>
	/// Determines whether this instance has path.
	/// </summary>
	/// <returns><c>true</c> if this instance has path; otherwise, <c>false</c>.</returns>
	public bool HasPath ()
	{
		// Reports only whether this unit currently owns a cached path; it never computes one.
		if (ReachablePaths == null || LastUsedUnit != this)
			return false;
		else
			return true;
	}

	/// <summary>
	/// just sets the last Used Unit to null so you can be sure to get a working path of the unit
	/// </summary>
	public static void ResetUnitsPath (){
		LastUsedUnit = null;
	}

	/// <summary>
	/// Setup this instance.
	/// </summary>
	public void Setup(){
		
		
		// Needs the unit under a Game and a GameSoundHolder in the hierarchy. It builds the stats
		// overlay, fills every stat to its maximum, and then plays the summon sound and the type's
		// summon vocal.
		this.GetComponent<UnitShader> ().SetUp ();
		// Spawn Overlay
		StatsOverlayInstance = Instantiate (GetComponentInParent<Game>().UnitStatsOverlay);
		AtkRange.currentPoints = AtkRange.GetMax ();
		MovRange.currentPoints = MovRange.GetMax ();
		Attack.currentPoints = Attack.GetMax ();
		Health.currentPoints = Health.GetMax ();
		Armor.currentPoints = Armor.GetMax ();


		// Parenting the overlay under the unit is what lets UpdateMyStatoverlay find it with
		// GetComponentInChildren.
		StatsOverlayInstance.transform.parent = this.transform;
		StatsOverlayInstance.transform.localPosition = new Vector3 (0, 0, 0);
		UpdateMyStatoverlay ();



		SoundBox = GetComponentInParent<GameSoundHolder> ();
		// The summoning sound goes through the action player, and the type-specific summon vocal
		// goes through the vocals player below.
		if (SoundBox.SummSickSound != null)
			actionSoundPlayer.clip = SoundBox.GetRandomOf(SoundBox.SummSickSound);
		else
			print (" no summoning sicnes sound declared");

		if (actionSoundPlayer != null) {
			if (actionSoundPlayer.clip != null) {
				actionSoundPlayer.Play ();
			} else {
				print ("no sound selected");
			}
		} else {
			print ("the action sound player in the inspector is not set");
		}
		if (VocalsSoundPlayer != null) {
			switch (type) {
			case UnitType.Swordsman:
				VocalsSoundPlayer.clip = SoundBox.GetRandomOf (SoundBox.SummonVocalSwordsman);
				break;
			case UnitType.Archer:
				VocalsSoundPlayer.clip = SoundBox.GetRandomOf (SoundBox.SummonVocalArcher);
				break;
			case UnitType.Rider:
				VocalsSoundPlayer.clip = SoundBox.GetRandomOf (SoundBox.SummonVocalRider);
				break;
			case UnitType.Chieftain:
				VocalsSoundPlayer.clip = SoundBox.GetRandomOf (SoundBox.SummonVocalChieftain);
				break;
			}
		}
		VocalsSoundPlayer.Play ();
	}
		
	public void ResetSummonSick(){
		if (summonSickness) {
			VocalsSoundPlayer.clip = SoundBox.GetRandomOf (SoundBox.RecovFromSumSick);
			VocalsSoundPlayer.Play ();
		}
		summonSickness = false;
	}

	public bool GetSummonSick(){
		return summonSickness;
	}

	public void StartAttack(UnitClass defender, bool opportunity){
		// A normal attack needs the defender within GetAtkRange and no earlier attack; an
		// opportunity attack skips both checks. No damage is dealt here: the defender and the flag
		// are stored for FinishAttack.
		if ((board.GetDistanceBetweenTiles (board.GetTileOfUnit (this), board.GetTileOfUnit (defender)) <=GetAtkRange () && !hasAttacked) || opportunity  ) {
			// Clears the owner's queued target so the end of a move does not start the same attack
			// again.
			GetComponentInParent<Player> ().QueuedEnemyToAttack = null;
			defenderMemory = defender;

			rememberOportunity = opportunity;
			hasAttacked = true;
			// LookAt turns the model toward the defender without changing currentRotation, so
			// ResetRotation can later restore the logical facing.
			this.transform.LookAt (defender.transform);
			PlayAttackAnimation ();

			if (VocalsSoundPlayer != null) {
				switch (type) {
				case UnitType.Swordsman:
					VocalsSoundPlayer.clip = SoundBox.GetRandomOf (SoundBox.AttackVocalSwordsman);
					break;
				case UnitType.Archer:
					VocalsSoundPlayer.clip = SoundBox.GetRandomOf (SoundBox.AttackVocalArcher);
					break;
				case UnitType.Rider:
					VocalsSoundPlayer.clip = SoundBox.GetRandomOf (SoundBox.AttackVocalRider);
					break;
				case UnitType.Chieftain:
					VocalsSoundPlayer.clip = SoundBox.GetRandomOf (SoundBox.AttackVocalWarchief);
					break;
				}
				if (VocalsSoundPlayer.clip != null)
					VocalsSoundPlayer.Play ();
			} else
				print ("vocal Sound player is not set in the inspector");
		}
	}

	public void ShootArrow(){
		// The arrow starts at the unit's position and is parented to the unit's parent, not to the
		// unit. It is given this attacker and the stored defender.
		Arrow arrow = Instantiate (arrowPrefab, this.transform.position, this.transform.rotation, this.transform.parent);
		arrow.SetupArrow (this, defenderMemory);
		if (actionSoundPlayer != null) {
			actionSoundPlayer.clip = SoundBox.GetRandomOf(SoundBox.BowAtkSound);
			if (actionSoundPlayer.clip != null)
				actionSoundPlayer.Play ();
		}
	}

	/// <summary>
	/// Finishs the Attack when the atakingMAn Attacks
	/// </summary>
	public void FinishAttack(){
		//if the Ddefender is not dead 
		if ( defenderMemory.GetHealth() > 0 ) {
			// If the defender is already dead, no effect, damage or sound happens. Charge reset,
			// the win check and the rotation reset below still run.
			Instantiate ( hitEffect, defenderMemory.transform.position, this.transform.rotation, defenderMemory.transform.parent );
			defenderMemory.PlayHitAnimation ();
			switch (type) {
			case UnitType.Swordsman:
				actionSoundPlayer.clip = SoundBox.GetRandomOf(SoundBox.SwordAtkSound);
				break;
			case UnitType.Archer:
				actionSoundPlayer.clip = SoundBox.GetRandomOf(SoundBox.ArrowHitSound);
				break;
			case UnitType.Rider:
				actionSoundPlayer.clip = SoundBox.GetRandomOf(SoundBox.SpearAtkSound);
				break;
			case UnitType.Chieftain:
				actionSoundPlayer.clip = SoundBox.GetRandomOf(SoundBox.AxeAtkSound);
				break;
			}
			actionSoundPlayer.Play ();
			// Damage is attack minus armor, and armor counts only when the defender is not flanked
			// and this is not an opportunity attack. For example, attack 5 against armor 2 deals 3
			// from the front and 5 from behind.
			int Dmg = GetAttack();
			int Def = 0;
			if (!IsFlanked ( defenderMemory ) && !rememberOportunity) {
				//His armor value applies
				Def = defenderMemory.GetArmor();
				rememberOportunity = false;
			}

			if (defenderMemory.actionSoundPlayer != null) {
				// The hit sound depends on the defender's type and plays only when damage gets
				// through. A fully blocked hit replaces it with the block sound.
				switch (defenderMemory.type) {
				case UnitType.Swordsman:
					defenderMemory.actionSoundPlayer.clip = SoundBox.GetRandomOf (SoundBox.GetHitSwordSound);
					break;
				case UnitType.Archer:
					defenderMemory.actionSoundPlayer.clip = SoundBox.GetRandomOf (SoundBox.GetHitBowSound);
					break;
				case UnitType.Rider:
					defenderMemory.actionSoundPlayer.clip = SoundBox.GetRandomOf (SoundBox.GetHitSwordSound);
					break;
				case UnitType.Chieftain:
					defenderMemory.actionSoundPlayer.clip = SoundBox.GetRandomOf (SoundBox.GetHitSwordSound);
					break;
				}
			}
			// The overlay gets damage taken and damage absorbed: attack 3 against armor 5 shows 0
			// taken and 3 absorbed.
			defenderMemory.StatsOverlayInstance.GetComponent<UnitsOverlay> ().PlayDamageInfo (Mathf.Max(Dmg - Def,0), Mathf.Min(Def,Dmg) );
			// When armor absorbs the whole hit, no health is used and the defender's movement
			// sound is paused.
			if ((Dmg - Def) <= 0){
				if (defenderMemory.movementSoundPlayer.clip != null)
					defenderMemory.movementSoundPlayer.Pause ();
				defenderMemory.actionSoundPlayer.clip = SoundBox.GetRandomOf(SoundBox.BlockSound);
				if (defenderMemory.actionSoundPlayer != null && defenderMemory.actionSoundPlayer.clip != null)
					defenderMemory.actionSoundPlayer.Play ();}// mesg no dmg done
			else{
				// If UseHealth reports the defender dead, its health is drained to zero and
				// UnitDies runs. The shared path cache is then reset because its tile is now free.
				bool alive = defenderMemory.UseHealth (Dmg - Def);
				UpdateMyStatoverlay ();
				// wenn defending Unit stirbt
				if (!alive ){
					defenderMemory.UseHealth (defenderMemory.GetHealth ());
					defenderMemory.UnitDies();
					ResetUnitsPath ();
				}
				else
					defenderMemory.UpdateMyStatoverlay ();//Do When not Killed

				if (defenderMemory.actionSoundPlayer != null && defenderMemory.actionSoundPlayer.clip != null)
					defenderMemory.actionSoundPlayer.Play ();
			}
		}
		// Any finished attack spends the charge, so a Rider's bonus applies only to its first
		// attack after moving.
		chargeFactor = 0;
		// The win check runs after every attack, even one that dealt no damage.
		GetComponentInParent<Game> ().CheckForWinners ();

		if (GetComponentInParent<Player> ().HasUnitActionsLeft () == false)
			GetComponentInParent<GamePhases> ().EndPhaseButtonBlink ();
		
		//turn to what is next going to be set in an idle position 
		Invoke("ResetRotation",1);
	}
	/// <summary>
	/// Requires a UnitsOverlay among the children, which Setup creates.
	/// </summary>
	public void UpdateMyStatoverlay(){
		GetComponentInChildren<UnitsOverlay> ().UpdateMe (this);
	}
	/// <summary>
	/// DeselectAllUnits is reached through the parent Player, so it runs before the unit is
	/// reparented to the scene root. After that, parent and child lookups no longer find the unit,
	/// and its tile is empty.
	/// </summary>
	private void UnitDies(){
		Health.currentPoints = 0;
		GetComponentInParent<Player>().DeselectAllUnits();
		UseHealth ( GetHealth() ); // to get the animation
		//Yeah not Using this Unit to do anything
		isMoving = false;
		//Set Tilemarker
		board.GetTileOfUnit (this).unit = null;
		//unit cannot be found up or down the tree of the gameobject
		this.transform.SetParent (this.transform.root);
		// Stopping by name works because MoveUnitTo starts the coroutine by name. CancelInvoke
		// drops a pending ResetRotation or Delete.
		StopCoroutine("UnitMoveCoroutine");
		CancelInvoke ();
		if (VocalsSoundPlayer != null) {
			switch (type) {
			case UnitType.Swordsman:
				VocalsSoundPlayer.clip = SoundBox.GetRandomOf (SoundBox.DeathVocalSwordsman);
				break;
			case UnitType.Archer:
				VocalsSoundPlayer.clip = SoundBox.GetRandomOf (SoundBox.DeathVocalArcher);
				break;
			case UnitType.Rider:
				VocalsSoundPlayer.clip = SoundBox.GetRandomOf (SoundBox.DeathVocalRider);
				break;
			case UnitType.Chieftain:
				VocalsSoundPlayer.clip = SoundBox.GetRandomOf (SoundBox.DeathVocalWarchief);
				break;
			}
			if (VocalsSoundPlayer.clip != null)
				VocalsSoundPlayer.Play ();
		}
		PlayDeathAnimation ();
	}

	/// <summary>
	/// Spawns the unbuffed At.
	/// </summary>
	/// <returns>The unbuffed at.</returns>
	/// <param name="tile">Tile.</param>
	/// <param name="unitType">Unit type.</param>
	/// <param name="player">Player.</param>
	public static GameObject SpawnUnbuffedAt(Tile tile,UnitType unitType, Player player){
		// Also sets the shared board from the object tagged Board. An occupied tile returns null
		// without spawning. The owner is assigned before SetUpRotation and the shader setup, since
		// both read it.
		board =  GameObject.FindGameObjectWithTag("Board").GetComponent<Board>();
		if (tile.unit == null) {
			GameObject created = Instantiate (player.GetComponentInParent<Game> ().GetUnitPrefabOfType (unitType));
			tile.unit = created.GetComponent<UnitClass> ();
			created.transform.parent = player.transform;
			created.transform.position = tile.transform.position+Vector3.up*0.5f;
			created.GetComponent<UnitClass> ().owner = player.team;
			created.GetComponent<UnitClass> ().SetUpRotation ();
			created.GetComponent<UnitShader> ().SetUp ();
			created.GetComponent<UnitClass> ().Setup ();
			return created;
		}
		return null;
	}

	/// <summary>
	/// Spawns At.
	/// </summary>
	/// <param name="tile">Tile.</param>
	/// <param name="unitType">Unit type.</param>
	/// <param name="buffsOnStats">Buffs on stats.</param>
	/// <param name="player">Player.</param>
	public static void SpawnAt (Tile tile, UnitType unitType, int[] buffsOnStats, Player player){
		// The price is checked before spawning and deducted only when a unit is created; an
		// occupied tile costs nothing.
		if (GetCost (buffsOnStats) <= player.currency) {
			GameObject created = SpawnUnbuffedAt (tile, unitType, player);
			if (created != null) {
				created.GetComponent<UnitClass> ().BuffUnitWith (buffsOnStats);
				player.currency -= GetCost (buffsOnStats);
			}
			// The currency UI, the phase gold check and the captured-tile highlights refresh
			// whenever the price was affordable, even if the tile turned out to be occupied.
			player.updateCurrencyUI ();
			player.GetComponentInParent<GamePhases>().CheckPhaseGold ();
			board.GetComponent<BoardHighlight> ().HighlightCapturedTiles (board.GetCapturedTiles (player.team));
			// Once the player can't afford even an unbuffed unit, every highlight is removed.
			if (player.currency < basicCosts)
				board.GetComponent<BoardHighlight> ().DeleteAllHighlightEffects ();
		}
	}

	/// <summary>
	/// With the defaults basicCosts 4 and buffCosts 3, buffs {1,0,2} cost 3*3 + 4 = 13, and an
	/// empty array costs 4.
	/// </summary>
	public static int GetCost(int[] buffsOnStats){
		int sum = 0;

		foreach (int element in buffsOnStats) {
			sum += element;
		}
		return sum*buffCosts + basicCosts;	}

	/// <summary>
	/// Defendings Unit Def
	/// </summary>
	/// <param name="defender">Defender.</param>
	public bool IsFlanked (UnitClass defender)
	{
		// A non-Swordsman is flanked unless the attacker is strictly ahead on its facing axis. A
		// Swordsman is flanked only when the attacker is behind or level on both axes for its
		// facing: facing Right at column 4, row 2, an attack from column 3, row 2 flanks it, while
		// one from column 3, row 5 does not.
		Tile attackingTile = board.GetTileOfUnit(this);
		Tile defendingTile = board.GetTileOfUnit(defender);
		int defendingTileColumn = defendingTile.coordinates[0];
		int defendingTileRow = defendingTile.coordinates[1];
		int attackingTileColumn = attackingTile.coordinates[0];
		int attackingTileRow = attackingTile.coordinates[1];
		// if f behind than there is no def bonus for him
		if (defender.type == UnitType.Swordsman) {
			switch (defender.GetCurrentRotation ()) {
			case UnitRotation.Right:
				if (defendingTileColumn >= attackingTileColumn && defendingTileRow >= attackingTileRow)
					return true;
				break;
			case UnitRotation.Left:
				if (defendingTileColumn <= attackingTileColumn && defendingTileRow <= attackingTileRow)
					return true;
				break;
			case UnitRotation.Down:
				if (defendingTileColumn >= attackingTileColumn && defendingTileRow <= attackingTileRow)
					return true;
				break;
			case UnitRotation.Up:
				if (defendingTileColumn <= attackingTileColumn && defendingTileRow >= attackingTileRow)
					return true;
				break;
			}
		} 
		else {
			switch (defender.GetCurrentRotation()) {
			case UnitRotation.Right:
				if (defendingTileColumn >= attackingTileColumn )
					return true;
				break;
			case UnitRotation.Left:
				if (defendingTileColumn <= attackingTileColumn )
					return true;
				break;
			case UnitRotation.Down:
				if (defendingTileRow <= attackingTileRow )
					return true;
				break;
			case UnitRotation.Up:
				if (defendingTileRow >= attackingTileRow )
					return true;
				break;
			}
		}
		return false;
	}

	/// <summary>
	/// Rotates the unit towards.
	/// </summary>
	/// <param name="targetTile">Target tile.</param>
	public void RotateUnitTowards(Tile targetTile){
		// Turning costs one movement point and only works toward a tile from GetTilesForRotation;
		// with no points left, nothing happens. A successful turn counts as using the unit.
		if (MovRange.currentPoints > 0) {
			foreach (Tile tile in board.GetTilesForRotation(board.GetTileOfUnit( this ))) {
				if (tile == targetTile) {
					SetMovementRotation (board.GetTileOfUnit (this), targetTile);
					MovRange.UsePoints (1);
					if (GetComponentInParent<Player> ().HasUnitActionsLeft () == false)
						GetComponentInParent<GamePhases> ().EndPhaseButtonBlink ();
					GetComponentInParent<Player> ().UseUnit (this);
					board.GetComponent<BoardHighlight> ().RefreshHighlighting ();
					break;
				}
			}
		}
	}

	/// <summary>
	/// Plays the foot step sound for the players soldier by calling coresponding Animation clip.
	/// </summary>
	public void PlayFootStep(){
		// Replaces the movement player's clip with a random footstep, so the clip SetUpSound chose
		// is no longer the one on that player.
		movementSoundPlayer.clip = SoundBox.GetRandomOf(SoundBox.Footsteps);
		movementSoundPlayer.Play ();
	}

	public void PlayFootStepWolf(){
		movementSoundPlayer.clip = SoundBox.GetRandomOf(SoundBox.FootstepsWolf);
		movementSoundPlayer.Play ();
	}

	/// <summary>
	/// Plays the hit ground.
	/// </summary>
	public void PlayHitGround(){
		movementSoundPlayer.clip = SoundBox.GetRandomOf(SoundBox.UnitHitsGround);
		movementSoundPlayer.Play ();
	}

	/// <summary>
	/// Moves the unit to.
	/// </summary>
	/// <param name="targetTile">Target tile.</param>
	/// <param name="player">Player.</param>
	public void MoveUnitTo(Tile targetTile, Player player){
		// Targets outside GetReachableTiles are ignored silently, and a second move while isMoving
		// is refused with a message. Starting the coroutine by name is what allows UnitDies to
		// stop it by name.
		MovementMemory memory = new MovementMemory (this, targetTile,board.GetReachableTiles(this),player);
		//comupte in FOr loop in CoRoutine Movement
		if (memory.ReachableTiles.Contains (targetTile)) {
			if (!isMoving) {// cant move with 2 units at 1
				GetComponentInParent<Player> ().UseUnit (this);
				isMoving = true;
				StartCoroutine ("UnitMoveCoroutine", memory);
				board.GetComponent<BoardHighlight> ().SetClickedUnitEffect (targetTile);
			} else
				print ("you currently already move a unit");
		}
	}

	public void ResetCharge(){
		chargeFactor = 0;
	}

	public string GetStatsString()
	{
		// Shows effective attack and range, which include the Rider charge and the Archer
		// high-ground bonus. Movement is shown as the maximum rather than what is left.
		string stats = "Life: " + GetHealth () + "\n" +
		               "Armor: " + GetArmor () + "\n" +
		               "Damage: " + GetAttack () + "\n" +
		               "Attack Range: " + GetAtkRange () + "\nMovement: "+MovRange.GetMax()+"\n";
		switch (type)
		{
			case UnitType.Swordsman:
				stats += InfoPanels.SoldirAbilityStc;
				break;
			case UnitType.Archer:
				stats += InfoPanels.ArcherAbilityStc;
				break;
			case UnitType.Rider:
				stats += InfoPanels.RiderAbilityStc;
				break;
			case UnitType.Chieftain:
				stats += InfoPanels.ChieftainAbilityStc;
				break;
		}
		return stats;
	}
		/// <summary>
		/// Returns the unit back to its station after attack loop.
		/// </summary>
		public void ResetRotation()
		{
			// Reapplies the stored facing to the transform, which undoes the LookAt from
			// StartAttack. FinishAttack invokes this one second after an attack.
			SetNewRotation(currentRotation);
		}

	#endregion FunctionStuff

	#region Animations
	/// <summary>
	/// The move coroutine toggles the isMoving Animator bool, while the attack, hit and death
	/// states are played by name.
	/// </summary>
	public void PlayIdleAnimation(){
		GetComponent<Animator>().SetBool("isMoving", false);
	}
	public void PlayMoveAnimation(){
		GetComponent<Animator>().SetBool("isMoving", true);
	}
	public void PlayAttackAnimation(){
		GetComponent<Animator>().Play("Attack");
	}
	public void PlayHitAnimation(){
		GetComponent<Animator>().Play("TakesDamage");
	}
	public void PlayDeathAnimation(){
		GetComponent<Animator>().Play("Death");
	}
	#endregion Animations
	#region SlashEffect
	/// <summary>
	/// Sets the slash particle effect via animation event.
	/// </summary>
	public void SetSlashVFX(GameObject effect)
	{
		Instantiate(slashEffect, transform.position, transform.rotation, transform);
	}
	/// <summary>
	/// Sets the slash particle effect.
	/// </summary>
	public void SetSlashVFX()
	{
		Instantiate(slashEffect, transform.position, transform.rotation, transform);
	}
	#endregion SlashEffect

	public void Dissolve(){
		// Delete, and with it the GameObject's destruction, follows half a second later unless
		// CancelInvoke removes it first.
		Invoke("Delete",0.5f);
	}

	public void Delete(){
		Destroy (this.gameObject);
	}

	#region UNetSHit

	private void UNetVersion(){
	}
	#endregion UNetSHit

}
