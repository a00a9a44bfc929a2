/*
 * Runs a sliding-marker puzzle. Start builds a random 11 by 14 grid of blocks with one target,
 * rebuilding it until it passes the generation checks and the slide test. It then spawns the
 * blocks, the target and the marker as children of this object. Update turns clicks, on-screen
 * buttons or arrow keys into a direction, and the marker slides one cell every 0.08 seconds until
 * a block stops it. Leaving the board fails the hack, and landing on the target opens the door
 * named through addDoorName, so that call must come before a win; 0.4 seconds after either end
 * this object destroys itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class HackerKitScript : MonoBehaviour
{
	
	
	/// <summary>
	/// Result of the per-frame point raycast at the input position; only the collider's name is
	/// read.
	/// </summary>
	RaycastHit2D hit; 
	Vector3 inputPos;
	Vector3 mousePos;
	/// <summary>
	/// Delay in seconds between the marker winning or failing and this object being destroyed.
	/// </summary>
	float _timerStop = 0.4f;
	/// <summary>
	/// Seconds per one-cell marker step while sliding.
	/// </summary>
	float _timerMarkerStop = 0.08f;
	bool _targetReach;
	float _timer;
	float _timerMarker;
	/// <summary>
	/// Marker world position, kept apart from the transform and changed by whole cells of
	/// blockDelta.
	/// </summary>
	float _markerPosX;
	float _markerPosY;
    /// <summary>
    /// World position of grid cell (0,0); cell (x,y) sits at x*blockDelta+deltaX,
    /// y*blockDelta+deltaY.
    /// </summary>
    float deltaX = -1.95f;
	float deltaY = -2.3f;
	/// <summary>
	/// Puzzle grid indexed [column 0..10, row 0..13]: 0 empty, -1 start, 1 cell walked by the
	/// generator, 2 block, 3 target.
	/// </summary>
	int[,] grid = new int[11,14];
	/// <summary>
	/// Cells where the generator's walk stopped: index 0 is the start, then one entry per leg.
	/// </summary>
	List<int> markersPosX = new List<int> ();
	List<int> markersPosY = new List<int> ();
	/// <summary>
	/// Spawned block transforms, searched by checkBlocks for collisions.
	/// </summary>
	List<Transform> blocks = new List<Transform> ();
	float blockDelta = 0.355f;
	bool _isMarkerMove;
	string _markerDirection;
	public LayerMask layerMask;
	Camera guiCamera;
	/// <summary>
	/// Generator cursor, moved by moveGenMarker and read by the leg and target steps.
	/// </summary>
	int idx;
	int idy;
	string direction;
	int steps;
	float currentX;
	float currentY;
	/// <summary>
	/// Start cell chosen by generateGame, where the player's marker is placed.
	/// </summary>
	int markerX;
	int markerY;
	int[] gridLine = new int[11];
	int turnCount;
	bool isGo;
	/// <summary>
	/// Set by any generation step or slide test that rejects the layout; Start loops until a pass
	/// leaves it false.
	/// </summary>
	bool regenerate;
	GameObject marker;
	GameObject markerAlpha;
	GameObject target;
	string doorName;
	string stairName;
	/// <summary>
	/// Marker rotation at spawn; each direction choice resets to this before rotating, so turns
	/// never add up.
	/// </summary>
	Quaternion defaultRot;
	/// <summary>
	/// Stop cells found by testWinTripleStep; tempMarkerPos holds a snapshot copy of it.
	/// </summary>
	List<Vec2> checkMarkerPos = new List<Vec2>(); 
	List<Vec2> tempMarkerPos = new List<Vec2>(); 
	int checkMarkerX;
	int checkMarkerY;
	public AudioClip markerSound;
	Vec2 tempMarkerCoor;
	/// <summary>
	/// Becomes "win" only when the marker reaches the target; Update reads it once the end delay
	/// runs out.
	/// </summary>
	string hack_result = "fail";
	
	// Use this for initialization
	void Start ()
	{
		// Without mobile control, the on-screen arrows and close button are removed, so only keys
		// and clicks near the marker steer.
		if (!GlobalGameSettings.SharedInstance.mobileControl) {
			Destroy (GameObject.Find ("mobileUp"));
			Destroy (GameObject.Find ("mobileDown"));
			Destroy (GameObject.Find ("mobileLeft"));
			Destroy (GameObject.Find ("mobileRight"));
			Destroy (GameObject.Find ("closeComputer"));
		}
		guiCamera = GameObject.Find ("MainCamera").GetComponent<Camera> ();
		turnCount = 7;
		regenerate = true;
		// Generation and the slide test both set regenerate; the slide test is skipped when
		// generation already failed, and the loop repeats with a fresh grid until a pass sets
		// nothing.
		while (regenerate) {
			regenerate = false;
			generateGame ();
			if (!regenerate) {
				testWinTripleStep ();
			}
		}
		
		// Objects are spawned only after a layout is accepted, so nothing from rejected attempts
		// exists; setTarget runs for the one cell marked 3.
		for (int i=0; i<11; i++) {
			for(int j=0; j<14; j++){
				if(grid[i,j] == 2){
					setBlock(i,j);
				}
				if(grid[i,j] == 3){
					setTarget(i,j);
				}
			}
		}
		// markerX and markerY still hold the start cell of the accepted generateGame pass.
		setMarker (markerX, markerY);
		
		 _timer = _timerStop;
		 _timerMarker = _timerMarkerStop;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Destroy takes effect after this frame, so the rest of Update still runs once.
		if(GlobalGameSettings.SharedInstance.gameover){ Destroy(gameObject); }
		
		
		// Input is read only until the marker has won, failed or been closed.
		if (!_targetReach) {

			mousePos = GetInputPosition ();
			inputPos = guiCamera.ScreenToWorldPoint (mousePos);
			inputPos.z = 0;
			// With a zero direction the ray only finds colliders under the input point, filtered
			// by layerMask.
			hit = Physics2D.Raycast (inputPos, new Vector2(0f,0f), 1.5f, layerMask);
			if (HasInput ()) {
				Debug.Log(inputPos);
				if (hit.collider != null) {				
					// Closing exits without a win: the hero is unfrozen with false and everything
					// is destroyed at once, with no end delay.
					if(hit.collider.name == "closeComputer"){					
						GameObject.Find("BobHero").GetComponent<BobScript>().UnFreezeBob(false);
						_isMarkerMove = false;
						_targetReach = true;		
						
						Destroy(marker);
						Destroy(markerAlpha);
						Destroy(gameObject);
					}
					
					// Every direction branch needs the marker to be idle, so a slide can't be
					// redirected and the first matching input in a frame wins. Rotation resets to
					// defaultRot and then turns: up 0, left 90, down 180, right -90 degrees.
					if (hit.collider.name == "mobileUp" && !_isMarkerMove) {				
						_markerDirection = "up";
						_isMarkerMove = true;
						marker.transform.rotation = defaultRot;
					}
					
					if (hit.collider.name == "mobileDown" && !_isMarkerMove) {				
						_markerDirection = "down";
						_isMarkerMove = true;
						marker.transform.rotation = defaultRot;
						marker.transform.Rotate (0, 0, 180);
					}
					
					if (hit.collider.name == "mobileLeft" && !_isMarkerMove) {				
						_markerDirection = "left";
						_isMarkerMove = true;
						marker.transform.rotation = defaultRot;
						marker.transform.Rotate (0, 0, 90);
					}
					
					if (hit.collider.name == "mobileRight" && !_isMarkerMove) {				
						_markerDirection = "right";
						_isMarkerMove = true;
						marker.transform.rotation = defaultRot;
						marker.transform.Rotate (0, 0, -90);
					}
				}
				// A click also steers when it lies within 0.2 units of the marker's row or column.
				// E.g. with the marker at (-0.53,-0.525), a click at (1.0,-0.4) is 0.125 off the
				// row and to the right, so the marker heads right.
				if (inputPos.x < marker.transform.position.x && Mathf.Abs(inputPos.y - marker.transform.position.y) < 0.2f && !_isMarkerMove) {				
					_markerDirection = "left";
					_isMarkerMove = true;
					marker.transform.rotation = defaultRot;
					marker.transform.Rotate (0, 0, 90);
				}
				
				if (inputPos.x > marker.transform.position.x && Mathf.Abs(inputPos.y - marker.transform.position.y) < 0.2f && !_isMarkerMove) {				
					_markerDirection = "right";
					_isMarkerMove = true;
					marker.transform.rotation = defaultRot;
					marker.transform.Rotate (0, 0, -90);
				}
				
				if (inputPos.y > marker.transform.position.y && Mathf.Abs(inputPos.x - marker.transform.position.x) < 0.2f && !_isMarkerMove) {				
					_markerDirection = "up";
					_isMarkerMove = true;
					marker.transform.rotation = defaultRot;
				}
				
				if (inputPos.y < marker.transform.position.y && Mathf.Abs(inputPos.x - marker.transform.position.x) < 0.2f && !_isMarkerMove) {				
					_markerDirection = "down";
					_isMarkerMove = true;
					marker.transform.rotation = defaultRot;
					marker.transform.Rotate (0, 0, 180);
				}
				
				
				
				
				
			}
			
			// Arrow keys give the same four choices and are read every frame, apart from mouse
			// input.
			if(Input.GetKeyDown("left") && !_isMarkerMove){
				
				_markerDirection = "left";
				_isMarkerMove = true;
				marker.transform.rotation = defaultRot;
				marker.transform.Rotate (0, 0, 90);
			}
			if(Input.GetKeyDown("right") && !_isMarkerMove){
				
				_markerDirection = "right";
				_isMarkerMove = true;
				marker.transform.rotation = defaultRot;
				marker.transform.Rotate (0, 0, -90);
			}
			if(Input.GetKeyDown("up") && !_isMarkerMove){
				_markerDirection = "up";
				_isMarkerMove = true;
				marker.transform.rotation = defaultRot;
			}
			
			if(Input.GetKeyDown("down") && !_isMarkerMove){
				_markerDirection = "down";
				_isMarkerMove = true;
				marker.transform.rotation = defaultRot;
				marker.transform.Rotate (0, 0, 180);
			}
		}
		
		// While sliding, one cell step happens each time the 0.08 second timer runs out;
		// MoveMarker clears _isMarkerMove when a block is next.
		if (_isMarkerMove) {
			_timerMarker -= Time.deltaTime;
			if (_timerMarker <= 0) {
				_timerMarker = _timerMarkerStop;
				MoveMarker();
			}
		}
		// After the end delay, only a win unfreezes the hero with true and clears the stair that
		// addDoorName looked up; a fail just destroys this object.
		if (_targetReach) {
			_timer -= Time.deltaTime;
			
			if(_timer <= 0){
				if(hack_result == "win"){
					GameObject.Find("BobHero").GetComponent<BobScript>().UnFreezeBob(true);
					GameObject.Find("BobHero").GetComponent<BobScript>().clearNearHackerDoor(stairName);
				}
				Destroy(gameObject);
			}
		}
		
		
	}
	
	/// <summary>
	/// Simulates the player's slides from the start: all four directions, then four more from each
	/// stop found, then four more from a range of later stops. Each checkPath call adds the cells
	/// where a slide halts against a block to checkMarkerPos. It flags regenerate if a slide
	/// crosses the target, so a layout solvable within these slides is thrown away.
	/// </summary>
	void testWinTripleStep(){
		
		int a =0;
		// checkPath moves the shared cursor, so the cursor is reset to the origin cell before each
		// direction.
		checkMarkerPos.Clear();
		checkMarkerX = markerX;
		checkMarkerY = markerY;
		checkPath (1);
		checkMarkerX = markerX;
		checkMarkerY = markerY;
		checkPath (2);
		checkMarkerX = markerX;
		checkMarkerY = markerY;
		checkPath (3);
		checkMarkerX = markerX;
		checkMarkerY = markerY;
		checkPath (4);
		
		tempMarkerPos.Clear();
		for (int i =0; i< checkMarkerPos.Count; i++) {
			tempMarkerPos.Add(checkMarkerPos[i]);
		}
		
		// j freezes the first-level count, so stops added in this pass are not expanded again
		// here.
		int j = tempMarkerPos.Count;
			
		for (int k =0; k < j; k++) {
			checkMarkerX = tempMarkerPos[k].x;
			checkMarkerY = tempMarkerPos[k].y;
			checkPath (1);
			checkMarkerX = tempMarkerPos[k].x;
			checkMarkerY = tempMarkerPos[k].y;
			checkPath (2);
			checkMarkerX = tempMarkerPos[k].x;
			checkMarkerY = tempMarkerPos[k].y;
			checkPath (3);
			checkMarkerX = tempMarkerPos[k].x;
			checkMarkerY = tempMarkerPos[k].y;
			checkPath (4);
		}
		
		// The third pass starts at index j-1, the last first-level stop, and runs to the count
		// after the second pass. E.g. with 3 first-level stops and 5 more found, it walks indexes
		// 2 through 7.
		a = j - 1;
		tempMarkerPos.Clear();
		for (int tm =0; tm< checkMarkerPos.Count; tm++) {
			tempMarkerPos.Add(checkMarkerPos[tm]);
		}
		j = tempMarkerPos.Count;
		for (int k =a; k < j; k++) {
			checkMarkerX = checkMarkerPos[k].x;
			checkMarkerY = checkMarkerPos[k].y;
			checkPath (1);
			checkMarkerX = checkMarkerPos[k].x;
			checkMarkerY = checkMarkerPos[k].y;
			checkPath (2);
			checkMarkerX = checkMarkerPos[k].x;
			checkMarkerY = checkMarkerPos[k].y;
			checkPath (3);
			checkMarkerX = checkMarkerPos[k].x;
			checkMarkerY = checkMarkerPos[k].y;
			checkPath (4);
			a++;
		}
		a = j - 1;
		
	}
	
	/// <summary>
	/// Slides the cursor one cell at a time: 1 lowers x, 2 raises x, 3 raises y, 4 lowers y. A
	/// block on the first step means no move and records nothing. A later block records the cell
	/// just before it, and running past x 1..10 or y 1..13 records nothing.
	/// </summary>
	void checkPath(int dir){
		if (dir == 1) {
			for (int i= 0; i < 11; i++){
				
				checkMarkerX--;
				if (checkMarkerX < 1) {
					break;
				}		
				
				if(grid[checkMarkerX,checkMarkerY] == 2 && i == 0){
					break;
				}
				
				if(grid[checkMarkerX,checkMarkerY] == 2){
					tempMarkerCoor = new Vec2();
					tempMarkerCoor.setXY(checkMarkerX + 1, checkMarkerY);
					checkMarkerPos.Add(tempMarkerCoor);
					
					break;
				}
				// Crossing the target means a slide in this sequence already reaches it, so the
				// layout is rejected; the slide goes on and can still record a stop.
				if(grid[checkMarkerX,checkMarkerY] == 3){
					regenerate = true;
				}
			}	
		}
		if (dir == 2) {
			for (int i= 0; i < 11; i++){
				checkMarkerX++;
				if (checkMarkerX > 10) {
					break;
				}
				if(grid[checkMarkerX,checkMarkerY] == 2 && i == 0){
					break;
				}
				if(grid[checkMarkerX,checkMarkerY] == 2){
					tempMarkerCoor = new Vec2();
					tempMarkerCoor.setXY(checkMarkerX - 1, checkMarkerY);
					checkMarkerPos.Add(tempMarkerCoor);
					break;
				}
				if(grid[checkMarkerX,checkMarkerY] == 3){
					regenerate = true;
				}
			}	
		}
		if (dir == 3) {
			for (int i= 0; i < 14; i++){
				checkMarkerY++;
				if (checkMarkerY > 13) {
					break;
				}
				if(grid[checkMarkerX,checkMarkerY] == 2 && i == 0){
					break;
				}
				if(grid[checkMarkerX,checkMarkerY] == 2){
					tempMarkerCoor = new Vec2();
					tempMarkerCoor.setXY(checkMarkerX, checkMarkerY - 1);
					checkMarkerPos.Add(tempMarkerCoor);
					break;
				}
				if(grid[checkMarkerX,checkMarkerY] == 3){
					regenerate = true;
				}
			}	
		}
		if (dir == 4) {
			for (int i= 0; i < 14; i++){
				checkMarkerY--;
				if (checkMarkerY < 1) {
					break;
				}
				if(grid[checkMarkerX,checkMarkerY] == 2 && i == 0){
					break;
				}
				if(grid[checkMarkerX,checkMarkerY] == 2){
					tempMarkerCoor = new Vec2();
					tempMarkerCoor.setXY(checkMarkerX, checkMarkerY + 1);
					checkMarkerPos.Add(tempMarkerCoor);
					break;
				}
				if(grid[checkMarkerX,checkMarkerY] == 3){
					regenerate = true;
				}
			}	
		}
	}
	
	void MoveMarker(){
		// Leaves a trail copy at the cell being left, before the step; the field keeps only the
		// newest copy, and older copies stay children of this object.
		setMarkerAlpha (_markerPosX, _markerPosY);
		if (_markerDirection == "left") {
			// A block in the next cell ends the slide with the marker left in place; otherwise it
			// moves one cell with a click sound.
			if(checkBlocks(_markerPosX - blockDelta,_markerPosY)){
				_isMarkerMove=false;
			}else{
				_markerPosX -= blockDelta;
				GetComponent<AudioSource>().PlayOneShot(markerSound);
			}
		}
		if (_markerDirection == "right") {
			if(checkBlocks(_markerPosX + blockDelta,_markerPosY)){
				_isMarkerMove=false;
			}else{
				_markerPosX += blockDelta;
				GetComponent<AudioSource>().PlayOneShot(markerSound);
			}
		}
		if (_markerDirection == "up") {
			if(checkBlocks(_markerPosX,_markerPosY + blockDelta)){
				_isMarkerMove=false;
			}else{
				_markerPosY += blockDelta;
				GetComponent<AudioSource>().PlayOneShot(markerSound);
			}
		}
		if (_markerDirection == "down") {
			if(checkBlocks(_markerPosX,_markerPosY - blockDelta)){
				_isMarkerMove=false;
			}else{
				_markerPosY -= blockDelta;
				GetComponent<AudioSource>().PlayOneShot(markerSound);
			}
		}
		
		marker.transform.position = new Vector2 (_markerPosX, _markerPosY);
		
		// The bounds reach one cell past the grid, so columns -1..11 and rows -1..14 still count
		// as inside. E.g. x above 11*0.355-1.95 = 1.955 fails. This fail unfreezes the hero at
		// once and leaves hack_result as "fail".
		if (_markerPosX < deltaX - blockDelta || _markerPosX > 11 * blockDelta + deltaX || 
		    _markerPosY < deltaY - blockDelta || _markerPosY > 14 * blockDelta + deltaY) {
			GameObject.Find("topBar").GetComponent<SoundsCollectionsScript>().playSound("hackerFailSound");
			GameObject.Find("BobHero").GetComponent<BobScript>().UnFreezeBob(false);
			_isMarkerMove = false;
			_targetReach = true;
			
			Destroy(marker);
			Destroy(markerAlpha);
		}
		
		// Landing means within 0.15 of the target on both axes; cells are 0.355 apart, so only the
		// target cell matches. The door lookup needs doorName from addDoorName.
		if (Mathf.Abs (_markerPosX - target.transform.position.x) < 0.15f &&
		     Mathf.Abs (_markerPosY - target.transform.position.y) < 0.15f) {
			_isMarkerMove = false;
			_targetReach = true;
			hack_result = "win";
			GameObject.Find(doorName).GetComponent<DoorScript>().openDoor();
			Destroy(marker);
			Destroy(markerAlpha);
			
			// Code 2 goes to the reached target; at spawn, blocks got 0, the target 1 and the
			// marker 3.
			target.GetComponent<HackerBlock>().setBlock(2);
			
			GameObject.Find("topBar").GetComponent<SoundsCollectionsScript>().playSound("hackerDoneSound");
			
		}
	}
	
	/// <summary>
	/// True when a block lies within 0.3 of (x, y) on both axes. That is below the 0.355 cell size,
	/// so only a block in that very cell counts, with room for float drift from repeated additions.
	/// </summary>
	bool checkBlocks(float x, float y){
		
		for (int i =0, j = blocks.Count; i < j; i++) {
			if (Mathf.Abs (x - blocks[i].transform.position.x) < 0.3f
			     && Mathf.Abs (y - blocks[i].transform.position.y) < 0.3f) {
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Random walk: places the start, makes turnCount turns, each ending in a block that stops the
	/// slide, then puts the target at the end.
	/// </summary>
	void generateGame ()
	{
		blocks.Clear ();
		markersPosX.Clear ();
		markersPosY.Clear ();
		
		for (int i = 0; i < 11; i++) {
			for (int j = 0; j < 14; j++) {
				grid [i, j] = 0;
			}
		}
		
		// Integer Random.Range excludes its upper bound, so the start column is 2..9 and the row
		// 2..11.
		idx = Random.Range (2, 10);
		idy = Random.Range (2, 12);
		markerX = idx;
		markerY = idy;
		grid [idx, idy] = -1;
		
		markersPosX.Add (idx);
		markersPosY.Add (idy);
		
		// Values 0..7 map two each onto the four directions; 3 and 5 fall through to down.
		direction = getDirection (Random.Range(0,8));
		
		// changeDirection always switches axis, so the legs alternate between horizontal and
		// vertical.
		for (int i = 1, j = turnCount; i <= j; i++) {
			newDirection ();
			changeDirection ();
		}
		
		newTarget ();

	}
	
	/// <summary>
	/// Walks one last leg of 2..6 cells and marks its end as the target. The end must not be a
	/// block and must lie more than 3 columns and more than 3 rows from the start, e.g. start (3,4)
	/// and end (8,9); otherwise the layout is rejected.
	/// </summary>
	void newTarget(){
		
		steps = Random.Range(2, 7);
		
		// These checks flip the direction when the planned steps would cross an edge, and they run
		// in order, so a flip can be undone. E.g. idx 5, steps 5, left: 0 < 2 gives right, then 10
		// > 9 gives left again.
		if (direction == "left" && (idx - steps) < 2) {
			direction = "right";
		}
		
		
		if (direction == "right" && (idx + steps) > 9) {
			direction = "left";
		}
		
		if (direction == "up" && (idy - steps) < 2) {
			direction = "down";
		}
		
		if (direction == "down" && (idy + steps) > 12) {
			direction = "up";
		}
		
		isGo = true;
		
		for (int i =0; i < steps; i++) {
			moveGenMarker ();	
			if(!isGo){break;}
		}
		
		if ((checkPlace (idx, idy) < 2) && (checkPlace (idx, idy) != -1) && 
			 Mathf.Abs (markerX - idx) > 3 && Mathf.Abs (markerY - idy) > 3) {
			grid [idx, idy] = 3;
		} else {
			regenerate = true;
		}
		
		// Rejects a layout where a recorded stop lines up with the target. The first two stops may
		// not share its row or column at all; later ones are rejected only if they also share a
		// row or column with the start.
		int k = markersPosX.Count;
		int lineX = markersPosX[0];
		int lineY = markersPosY[0];
		if(!regenerate){
			for(int v = 1; v < k; v++){
				lineX = markersPosX[v];
				lineY = markersPosY[v];
				if(v < 3){
					if(markersPosX[v] == idx || markersPosY[v] == idy){
						regenerate = true;
					}
				}else{
					if(markersPosX[v] == idx || markersPosY[v] == idy){
						if(markersPosX[v] == markerX || markersPosY[v] == markerY){
							regenerate = true;
						}
					}
				}
				// A stop on the target's row is walked cell by cell toward it, and a block on the
				// way rejects the layout; the target cell itself reads as 1, not 2. The column
				// case below does the same vertically.
				if(markersPosY[v] == idy){
					
					string direction1;
					if(markersPosX[v] < idx){
						direction1 = "right";
					}else{
						direction1 = "left";
					}
					for (int i = 0, step = Mathf.Abs (markersPosX[v] - idx); i < step;i++){
						if(direction1 == "right"){lineX++;}
						else {lineX--;}
						if(checkPlace(lineX,idy) == 2){
							regenerate = true;
							break;
						}
					}
				}
				if(markersPosX[v] == idx){
					
					
					string direction2;
					if(markersPosY[v] < idy){
						direction2 = "up";
					}else{
						direction2 = "down";
					}
					for (int i = 0, step = Mathf.Abs (markersPosY[v] - idy); i < step;i++){
						if(direction2 == "up"){lineY++;}
						else {lineY--;}
						if(checkPlace(idx,lineY) == 2){
							regenerate = true;
							break;
						}
					}
				}
				if(regenerate){break;}
			}
		}
		
	}
	
	void setChoice(){
		
		
		
		if (direction == "left") {
			steps = Random.Range (1, Random.Range (2, idx - 1));
			
			if ((checkPlace (idx - steps, idy)) == 0) {
				grid [idx - steps, idy] = 2;
			} else {
				
				regenerate = true;
				
			}
			
		}
		
		if (direction == "right") {
			steps = Random.Range (1, Random.Range (2, 9 - idx));
			
			if ((checkPlace (idx + steps, idy)) == 0) {
				grid [idx + steps, idy] = 2;
			} else {
				
				regenerate = true;
				
			}
			
		}
		
		if (direction == "up") {
			steps = Random.Range (1, Random.Range (2, idy - 1));
			
			if ((checkPlace (idx, idy - steps)) == 0) {
				grid [idx, idy - steps] = 2;
			} else {
				
				regenerate = true;
				
			}
			
		}
		
		if (direction == "down") {
			steps = Random.Range (1, Random.Range (2, 12 - idy));
			
			if ((checkPlace (idx, idy + steps)) == 0) {
				grid [idx, idy + steps] = 2;
			} else {
				
				regenerate = true;
				
			}
			
		}
		
	}
	
	/// <summary>
	/// Always switches to the other axis, with even odds between its two directions.
	/// </summary>
	void changeDirection(){
		if (direction == "left" || direction == "right") {
			if (Random.Range (0, 10) < 5) {
				direction = "up";
			} else {
				direction = "down";
			}
		} else if (direction == "up" || direction == "down") {
			if (Random.Range (0, 10) < 5) {
				direction = "left";
			} else {
				direction = "right";
			}
		}
	}
	
	string getDirection(int num){
		if (num == 0 || num == 4) {
			return "left";
		} else if (num == 1 || num == 6) {
			return "right";
		} else if (num == 2 || num == 7) {
			return "up";
		} else {
			return "down";
		}
		
	}
	
	/// <summary>
	/// One generator leg picks a length (2..5 horizontally, 1..6 vertically), applies the same edge
	/// flips as newTarget, walks and records where it stopped. It then puts a block on the next
	/// cell, so a slide along this leg halts exactly there; an occupied next cell rejects the
	/// layout.
	/// </summary>
	void newDirection ()
	{
		if (direction == "left" || direction == "right") {
			steps = Random.Range (2, 6);
		} else {
			steps = Random.Range (1, 7);
		}
		
		if (direction == "left" && (idx - steps) < 2) {
			direction = "right";
		}
		
		if (direction == "right" && (idx + steps) > 9) {
			direction = "left";
		}
		
		if (direction == "up" && (idy - steps) < 2) {
			direction = "down";
		}
		
		if (direction == "down" && (idy + steps) > 12) {
			direction = "up";
		}
		
		isGo = true;
		
		for (int i =0; i < steps; i++) {
			moveGenMarker ();	
			if(!isGo){break;}
		}
		
		// The stop is recorded even when the walk ended early at an edge or a block.
		markersPosX.Add (idx);
		markersPosY.Add (idy);
		
		if (direction == "left") {
			
			if ((checkPlace (idx - 1, idy)) == 0) {
				grid [idx - 1, idy] = 2;
			} else {
				
				regenerate = true;
				
			}
			
			
		}
		
		if (direction == "right") {
			
			if ((checkPlace (idx + 1, idy)) == 0) {
				grid [idx + 1, idy] = 2;
			} else {
				
				regenerate = true;
				
			}
			
		}
		
		if (direction == "up") {
			
			if ((checkPlace (idx, idy - 1)) == 0) {
				grid [idx, idy - 1] = 2;
			} else {
				
				regenerate = true;
				
			}
			
		}
		
		if (direction == "down") {
			
			if ((checkPlace (idx, idy + 1)) == 0) {
				grid [idx, idy + 1] = 2;
			} else {
				
				regenerate = true;
				
			}
			
		}
	}
	
	/// <summary>
	/// Collapses grid values to three classes: 0 empty, 2 block, and 1 for anything else (start,
	/// walked cell, target).
	/// </summary>
	int checkPlace (int x, int y)
	{
		if (grid [x, y] == 0) {
			return 0;
		} else if (grid [x, y] == 2) {
			return 2;
		} else {
			return 1;
		}

	}

	/// <summary>
	/// Moves the cursor one cell only if the new cell stays within columns 3..8 and rows 3..11 and
	/// is not a block, marking it walked. Otherwise it clears isGo, which ends the leg's loop.
	/// </summary>
	void moveGenMarker ()
	{   
		if (direction == "left") {
			if (idx - 1 > 2 && checkPlace(idx - 1, idy) < 2) {
				idx--;
				grid [idx, idy] = 1;
				setDot (idx, idy);
			}else{
				isGo = false;
			}
		}
		
		if (direction == "right") {
			if (idx + 1 < 9 && checkPlace(idx + 1, idy) < 2) {
				idx++;
				grid [idx, idy] = 1;
				setDot (idx, idy);
			}else{
				isGo = false;
			}
		}
		
		if (direction == "up") {
			if (idy - 1 > 2 && checkPlace(idx, idy - 1) < 2) {
				idy--;
				grid [idx, idy] = 1;
				setDot (idx, idy);
			}else{
				isGo = false;
			}
		}
		
		if (direction == "down") {
			if (idy + 1 < 12 && checkPlace(idx, idy + 1) < 2) {
				idy++;
				grid [idx, idy] = 1;
				setDot (idx, idy);
			}else{
				isGo = false;
			}
		}

	}
	
	/// <summary>
	/// Converts the cell to world space, e.g. (4,5) gives 4*0.355-1.95 = -0.53 and 5*0.355-2.3 =
	/// -0.525. The object spawns at a rounded x and is given the exact position before parenting;
	/// MoveMarker uses target for its landing test.
	/// </summary>
	void setTarget(int x, int y){
		
		currentX = x * blockDelta + deltaX;
		currentY = y * blockDelta + deltaY;
		
		target = Instantiate (Resources.Load ("HackerBlock"), new Vector3(NormalDigit(currentX), currentY, 0), transform.rotation) as GameObject;
		target.transform.localPosition = new Vector2 (currentX, currentY);
		target.transform.parent = gameObject.transform;
		target.name = "target";
		target.GetComponent<HackerBlock>().setBlock(1);
		
	}
	
	/// <summary>
	/// Same placement as setTarget, for a block; its transform goes into blocks for checkBlocks.
	/// </summary>
	void setBlock(int x, int y){
		
		float X = x * blockDelta + deltaX;
		float Y = y * blockDelta + deltaY;
		GameObject block = Instantiate (Resources.Load ("HackerBlock"), new Vector3(NormalDigit(X), Y, 0), transform.rotation) as GameObject;
		block.transform.localPosition = new Vector2 (X, Y);
		block.transform.parent = gameObject.transform;
		block.name = "block";
		block.GetComponent<HackerBlock> ().setBlock (0);
		
		blocks.Add (block.transform);
		
	}
	
	/// <summary>
	/// Places the marker on the start cell and seeds _markerPosX and _markerPosY, which MoveMarker
	/// changes from then on.
	/// </summary>
	void setMarker (int x, int y)
	{
		
		_markerPosX = x * blockDelta + deltaX;
		_markerPosY = y * blockDelta + deltaY;
		
		
		marker = Instantiate (Resources.Load ("HackerBlock"), new Vector3(NormalDigit(_markerPosX), _markerPosY, 0), transform.rotation) as GameObject;
		marker.transform.localPosition = new Vector2 (_markerPosX, _markerPosY);
		marker.transform.parent = gameObject.transform;
		marker.name = "marker";
		marker.GetComponent<HackerBlock> ().setBlock (3);
		defaultRot = marker.transform.rotation;
		
	}
	
	/// <summary>
	/// Spawns a trail copy at (x, y) with the marker's current rotation.
	/// </summary>
	void setMarkerAlpha (float x, float y)
	{
		
		markerAlpha = Instantiate (Resources.Load ("HackerBlock"), new Vector3(NormalDigit(x), y, 0), transform.rotation) as GameObject;
		markerAlpha.transform.localPosition = new Vector2 (x, y);
		markerAlpha.transform.parent = gameObject.transform;
		markerAlpha.name = "markerAlpha";
		markerAlpha.GetComponent<HackerBlock> ().setBlock (3);
		markerAlpha.transform.rotation = marker.transform.rotation;
		
	}
	
	void setDot(int x, int y){
	}
	
    /// <summary>
    /// Rounds to two decimals, e.g. -0.5325 to -0.53.
    /// </summary>
    float NormalDigit(float digit){
		
		return Mathf.Round(digit * 100)/100;
		
	}
	
	/// <summary>
	/// Stores the door this kit opens and reads its stairName at once, so that door must already
	/// exist; by default it also removes the hint object.
	/// </summary>
	public void addDoorName (string dname, bool withoutTip = true)
	{
		if (withoutTip) {
			Destroy (GameObject.Find ("hackerKitTip"));
		}
		
		doorName = dname;
		stairName = GameObject.Find (doorName).GetComponent<DoorScript> ().stairName;


	}
	
	/// <summary>
	/// Counts only a fresh press of the left button, not a held one.
	/// </summary>
	bool HasInput(){
		return Input.GetMouseButtonDown(0);
	}
	
	bool InputReleased() {
		return Input.GetMouseButtonUp (0);
	}
	
	Vector3 GetInputPosition(){
		
		return Input.mousePosition;
		
	}
	
}
