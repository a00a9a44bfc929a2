/*
 * A trigger zone that tracks whether the hero object named "BobHero" is inside it, whether a
 * knocked-out "Body" or a walking enemy overlaps it, and the names of objects tagged "Enemies" or
 * "Robot" that entered it. Each frame, while the hero is inside and his bobShocker flag is up, it
 * feeds BobScript a target distance: the zone's far or near edge when no walking enemy is present,
 * or the nearest listed enemy's distance and name otherwise. Other scripts read the flags and call
 * the clearing and list methods.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemiesSensorScript : MonoBehaviour 
{
	public bool bobHere;
	public bool bobHereForDetective;
	public bool enemyHere;
	public bool enemyWalkingHere;
	BobScript bob;
	Transform bobHero;
	public List<string> enemies_names = new List<string>();
	/// <summary>
	/// Latch so the nearest-enemy search runs once per "shocker2" action instead of every frame.
	/// </summary>
	bool bob_shocker;

	void Start () 
	{
		bob = GameObject.Find("BobHero").GetComponent<BobScript>();
		bobHero = GameObject.Find("BobHero").transform;
	}
	

	void Update () 
	{
		//Назначаем расстояние до врага для опрделения реакции
		if(bobHere && bob.GetComponent<BobScript>().bobShocker && enemyWalkingHere == false)
		{
			// Hero facing the zone centre gets the far edge: zone at x 5, width 2, hero at 4
			// facing right gives 1 + 1 = 2; facing left gives 1 - 1 = 0, the near edge.
			if((bobHero.position.x < this.transform.position.x && bob.getDirection() == "right") || 
				(bobHero.position.x > this.transform.position.x && bob.getDirection() == "left"))
			{
				bob.setEnemyDistance(Mathf.Abs(this.transform.position.x - bobHero.position.x) + (this.GetComponent<BoxCollider2D>().size.x) * 0.5f);
			}
			else
			{
				bob.setEnemyDistance(this.GetComponent<BoxCollider2D>().size.x * 0.5f - Mathf.Abs(this.transform.position.x - bobHero.position.x));
			}
			// Consumes the request, so the distance is sent once per bobShocker raise.
			bob.bobShocker = false;
			enemyWalkingHere = false;
		}


		//Определение бегущего врага

		if(bobHere && bob.GetComponent<BobScript>().bobShocker && enemyWalkingHere && bob_shocker == false && enemies_names.Count > 0){
			bob_shocker = true;
			getNearestEnemyName();
		}
		// One pick per shot: the latch opens again once the hero's shot is over.
		if(bob.currentAction != "shocker2")
		{
			bob_shocker = false;
		}
	}

	void OnTriggerEnter2D(Collider2D coll)
	{
		if(coll.gameObject.tag == "Enemies" || coll.gameObject.tag == "Robot"){
			// Names are added on each entry and not dropped on exit here, so a re-entering enemy
			// can appear twice.
			enemies_names.Add(coll.gameObject.name);
		}
		if(coll.gameObject.name == "BobHero")
		{
			bob.current_sensor = this.name;
		}
	}

	void OnTriggerStay2D(Collider2D coll)
	{
		if(coll.gameObject.name == "Body")
		{
			enemyHere = true;
		}
		else if(coll.gameObject.tag == "Enemies" || coll.gameObject.tag == "Robot")
		{
			enemyWalkingHere = true;
		}
		// A hidden or finished hero is not counted; the check below runs after this one and can
		// set bobHere back to true.
		if(bob.bobInShadow || bob.bobFinish)
		{
			if(coll.gameObject.name == "BobHero")
			{
				bobHere = false;
			}
		}
		else
		{
			if(coll.gameObject.name == "BobHero")
			{
				bobHere = true;
			}
		}
		if(bob.bobFinish && GlobalGameSettings.SharedInstance.skin17Splinter && bob.currentAction == "bobShock")
		{
			if(coll.gameObject.name == "BobHero")
			{
				bobHere = true;
			}
		}

		// bobHereForDetective ignores shadow and is cleared only at level end or on exit outside
		// shadow.
		if(bob.endLevel)
		{
			if(coll.gameObject.name == "BobHero")
			{
				bobHereForDetective = false;
			}
		}
		else
		{
			if(coll.gameObject.name == "BobHero")
			{
				bobHereForDetective = true;
			}
		}
	}

	void OnTriggerExit2D(Collider2D coll)
	{
		if(coll.gameObject.name == "BobHero")
		{
			bobHere = false;
		}
		if(coll.gameObject.name == "BobHero" && !bob.bobInShadow)
		{
			bobHereForDetective = false;
		}
		if(coll.gameObject.name == "Body")
		{
			enemyHere = false;
		}
		else if(coll.gameObject.tag == "Enemies" || coll.gameObject.tag == "Robot")
		{
			enemyWalkingHere = false;
		}
	}

	void getNearestEnemyName()
	{
		// Starts at 100, so with no valid result the hero gets 100 and an empty name; results of
		// -1 or less are skipped and ties keep the first.
		float min = 100f, distance = 0;
		string nearestName = "";
		GameObject enemy;
		for(int i = 0; i < enemies_names.Count; i++){
			enemy = GameObject.Find(enemies_names[i]);
			distance = bob.GetComponent<BobScript>().checkGuardPosition(enemy.transform.position);
			if(distance > -1 && distance < min){
				min = distance;
				nearestName = enemy.name;
			}
		}
		bob.GetComponent<BobScript>().setEnemyDistance(min);
		bob.GetComponent<BobScript>().shock_enemy_name = nearestName;
	}
	public void ClearEnemy()
	{
		enemyHere = false;
	}
	public void ClearEnemyWalk()
	{
		enemyWalkingHere = false;
	}

	/// <summary>
	/// Keeps the last matching index, so only one copy of a duplicated name is removed per call.
	/// </summary>
	public void RemoveEnemyFromList(string ename){
		int index = -1;
		for(int i = 0; i < enemies_names.Count; i++){
			if(ename == enemies_names[i]){
				index = i;
			}
		}
		if(index >= 0){
			enemies_names.RemoveAt(index);
		}
	}

	/// <summary>
	/// Returns "none" unless exactly one name is listed.
	/// </summary>
	public string GetLoneEnemy(){
		string r = "none";
		if(enemies_names.Count == 1){
			r = enemies_names[0];
		}
		return r;
	}
}
