using UnityEngine;

/// <summary>
/// Laser that waits, slides to one end, waits again and returns, forever. For vertical lasers
/// "left" means moving up and "right" moving down.
/// </summary>
public class LaserMovingScript : MonoBehaviour {

private float idleTimer;
private float idleStopTime=2;

public string currentAction="stay";
private float laserSpeed=0.4f; //скорость движения лазера

public string direction;

/// <summary>
/// For vertical lasers this is the upper y limit and rightEnd the lower.
/// </summary>
public float leftEnd; //левый конец пути движения лазера
public float rightEnd; 

public bool vertical;

	
	// Use this for initialization
	void Start () {

if(vertical){	
	// Vertical lasers wait longer at each end.
	idleStopTime = 3.1f;
}
		idleTimer=idleStopTime;
		
	}
	
	// Update is called once per frame
	void Update () {
		
		if (currentAction=="stay"){
			
			idleTimer-=Time.deltaTime;
			if(idleTimer<=0){
				idleTimer=idleStopTime;
				startMove();
			}
			
		}
		
		if(currentAction== "move" && vertical==false){
			
				if(transform.position.x<leftEnd && direction =="left"){
					stopMove();
				}else if(transform.position.x>rightEnd && direction =="right"){
					stopMove();
				}
				
		}
		
if(currentAction== "move" && vertical){
			
				if(transform.position.y>leftEnd && direction =="left"){ //т.к., нужно проверить вертикально, то transform.position.y
					stopMove();
				}else if(transform.position.y<rightEnd && direction =="right"){
					stopMove();
				}
				
		}

// On game over the laser halts in a distinct "stop" state, resuming its way once game over
// clears.
if(GlobalGameSettings.SharedInstance.gameover && currentAction == "move" ){
currentAction = "stop";
} 

if(!GlobalGameSettings.SharedInstance.gameover && currentAction == "stop" ){
startMove();
} 
		
	}
	
	void FixedUpdate(){
		if(currentAction == "move" && vertical == false){
		if(direction=="right"){
			// Moved in FixedUpdate, where Time.deltaTime is the fixed step, so speed is 0.4 units
			// per second.
			transform.position= new Vector2(transform.position.x+laserSpeed*Time.deltaTime, transform.position.y);
		} 
		
		if(direction=="left"){
				transform.position= new Vector2(transform.position.x-laserSpeed*Time.deltaTime, transform.position.y);
			}
			
		}
		
		
		//если вертикально
		if(currentAction == "move" && vertical == true){
			
			if(direction=="right"){
				transform.position= new Vector2(transform.position.x, transform.position.y-laserSpeed*Time.deltaTime);
			} 
			
			if(direction=="left"){
				transform.position= new Vector2(transform.position.x, transform.position.y+laserSpeed*Time.deltaTime);
			}
			
		}
		
	}
	
	private void startMove(){ //начать движение
		currentAction="move";
	}
	
	/// <summary>
	/// Stopping always reverses direction, so the next start heads back toward the other end.
	/// </summary>
	private void stopMove(){ //остановить движение
		currentAction="stay";
		if(direction=="left"){
			direction="right"; 
		}else{
			direction="left"; 
		}
		
	}
	
}
