/*
 * Runs one character's social behaviour against an SQLite database of characters, opinions and
 * relationships. About every tenth of a second of game time, Update picks a random acquaintance
 * and compares their opinions on one topic. A match or clash goes to Relationship_Update, which
 * adjusts that relationship's counters and then calls Calculate_Favour to rewrite the character's
 * ally and enemy lists. Update then reads those lists back, moves toward each listed character
 * found by tag, and calls ChangeMind. Each method opens and closes its own connection through the
 * db field, so no connection stays open between calls.
 */
using UnityEngine;
using System;
using System.Data;
using System.Collections.Generic;
using Mono.Data.Sqlite;

[Serializable]
public class Character_Behaviour : MonoBehaviour
{
	/// <summary>
	/// Replaced by a fresh connection at the start of every method that touches the database.
	/// </summary>
	public dbAccess db;
	public int character_ID;
	/// <summary>
	/// The acquaintance rolled on the latest interaction tick, from 1 to 4.
	/// </summary>
	public int aquaintance_ID;
	public float time_start;
	/// <summary>
	/// Seconds past time_start that have already been processed, in steps of 0.1.
	/// </summary>
	public float time_tick;

	public virtual void Start()
	{
		// The tag must be an integer string or Convert throws FormatException; other characters
		// are found by tags equal to their IDs.
		character_ID = Convert.ToInt32((gameObject.tag));
		time_start = Time.time;
		time_tick = 0;
	}

	private static string EscapeSql(string value)
	{
		// Doubles quotes so a value can sit inside a single-quoted SQL literal, e.g. it's becomes
		// it''s; null stays null and concatenates as empty text.
		return value == null ? null : value.Replace("'", "''");
	}

	public virtual bool Update()
	{
		// With time_start 2.0, the first tick fires once Time.time passes 2.0 and the next after
		// 2.1. At most one tick runs per frame, so slow frames make ticks fire on consecutive
		// frames until the 0.1 steps catch up.
		if(Time.time > (time_start + time_tick))
		{
			time_tick += 0.1f;
			// Integer Range excludes the upper bound, so IDs 1 to 4; rolling the character's own
			// ID skips the interaction.
			aquaintance_ID = UnityEngine.Random.Range(1, 5);

			if(aquaintance_ID != character_ID)
			{
				db = new dbAccess();
				db.OpenDB("InteractionDB.sqdb");

				IDataReader reader = db.BasicQuery(("SELECT relationship_ID FROM relationships WHERE character_ID = " + character_ID) + (" AND aquaintance_ID = " + aquaintance_ID), true);
				UnityScript.Lang.Array relationship_IDs = new UnityScript.Lang.Array();
				while(reader.Read())
				{
					relationship_IDs.Push(reader.GetValue(0));
				}
				// Picks one of the pair's relationship rows at random, again with an exclusive
				// upper bound.
				int relationship_ID = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(relationship_IDs[UnityEngine.Random.Range(0, relationship_IDs.length)]);

				IDataReader opinion_reader = db.BasicQuery((("SELECT topic, likes, dislikes FROM opinions WHERE opinion_ID = (SELECT opinion_ID FROM relationships WHERE relationship_ID = " + relationship_ID) + ")"), true);
				string topic = null;
				string likes = null;
				string dislikes = null;
				// If several rows come back, the last row's values win.
				while(opinion_reader.Read())
				{
					topic = Convert.ToString((opinion_reader.GetValue(0)));
					likes = Convert.ToString((opinion_reader.GetValue(1)));
					dislikes = Convert.ToString((opinion_reader.GetValue(2)));
				}
				IDataReader aquaintance_reader = db.BasicQuery((((("SELECT likes, dislikes FROM opinions WHERE topic = '" + EscapeSql(topic)) + "' AND character_ID = ") + aquaintance_ID)), true);
				string aquaintance_likes = null;
				string aquaintance_dislikes = null;
				while(aquaintance_reader.Read())
				{
					aquaintance_likes = Convert.ToString((aquaintance_reader.GetValue(0)));
					aquaintance_dislikes = Convert.ToString((aquaintance_reader.GetValue(1)));
				}
				db.CloseDB();

				string impact = null;
				// Ordinary string equality, where two nulls compare equal. Likes "rain" on both
				// sides gives positive; one liking what the other dislikes gives negative.
				if(((likes == aquaintance_likes) || (dislikes == aquaintance_dislikes)))
				{
					impact = "positive";
				}
				else
				{
					if(((likes == aquaintance_dislikes) || (dislikes == aquaintance_likes)))
					{
						impact = "negative";
					}
					else
					{
						// Returns before the movement and ChangeMind steps below on ticks where
						// the opinions neither match nor clash.
						return false;
					}
				}
				Relationship_Update(relationship_ID, impact);
			}
		}
		db = new dbAccess();
		db.OpenDB("InteractionDB.sqdb");
		IDataReader reader2 = db.BasicQuery(("SELECT allies, enemies FROM characters WHERE character_ID = " + character_ID), true);
		UnityScript.Lang.Array allies = new UnityScript.Lang.Array();
		UnityScript.Lang.Array enemies = new UnityScript.Lang.Array();
		while(reader2.Read())
		{
			if((Boo.Lang.Runtime.RuntimeServices.EqualityOperator(reader2.GetValue(0), null)))
			{
				// Splitting an empty string yields one empty element, so a list grown from a null
				// column keeps that empty entry at index 0.
				allies = (UnityScript.Lang.Array)string.Empty.Split((new char[] {','}));
			}
			else
			{
				allies = (UnityScript.Lang.Array)reader2.GetValue(0).ToString().Split((new char[] {','}));
			}
			if((Boo.Lang.Runtime.RuntimeServices.EqualityOperator(reader2.GetValue(1), null)))
			{
				enemies = (UnityScript.Lang.Array)string.Empty.Split((new char[] {','}));
			}
			else
			{
				enemies = (UnityScript.Lang.Array)reader2.GetValue(1).ToString().Split((new char[] {','}));
			}
		}
		db.CloseDB();
		Vector3 direction = default(Vector3);
		// Index 0 is skipped, so more than one element means at least one listed ID.
		if((allies.length > 1))
		{
			for(int i = 1; i < allies.length; i++)
			{
				object ally_tag = allies[i];
				GameObject ally = (GameObject.FindWithTag(Convert.ToString(ally_tag)));
				direction = ((ally.transform.position - transform.position)).normalized;
				// Moves at one unit per second toward each ally in turn.
				transform.Translate(((direction) * Time.deltaTime));
			}
		}
		if((enemies.length > 1))
		{
			for(int j = 1; j < enemies.length; j++)
			{
				object enemy_tag = enemies[j];
				GameObject enemy = (GameObject.FindWithTag(Convert.ToString(enemy_tag)));
				direction = ((enemy.transform.position - transform.position)).normalized;
				// Enemies use the same toward-the-target direction as allies.
				transform.Translate(((direction) * Time.deltaTime));
			}
		}
		ChangeMind(character_ID);

		return false;
	}

	/// <summary>
	/// A negative impact adds one tick and a positive one subtracts one; any other text is logged
	/// and nothing is written.
	/// </summary>
	public virtual bool Relationship_Update(int relationship_ID, string impact)
	{
		db = new dbAccess();
		db.OpenDB("InteractionDB.sqdb");
		float tick = default(float);
		if((impact== "negative"))
		{
			tick = 1;
		}
		else
		{
			if((impact== "positive"))
			{
				tick = -1;
			}
			else
			{
				UnityEngine.Debug.Log("Not a valid impact");
				return false;
			}
		}
		// Captures the pair before the update so Calculate_Favour can run after the connection
		// closes; with no row both stay 0.
		IDataReader reader = db.BasicQuery(("SELECT character_ID, aquaintance_ID FROM relationships WHERE relationship_ID = " + relationship_ID), true);
		int character = default(int);
		int aquaintance = default(int);
		while(reader.Read())
		{
			character = Boo.Lang.Runtime.RuntimeServices.UnboxInt32((reader.GetValue(0)));
			aquaintance = Boo.Lang.Runtime.RuntimeServices.UnboxInt32((reader.GetValue(1)));
		}
		string ramp = "SELECT ramp FROM opinions WHERE opinion_ID = relationships.opinion_ID";
		// The built expression is aggravation + (ticks+t+abs(ticks+t)*(ramp subquery)). SQLite
		// evaluates it with the pre-update ticks, and the subquery follows the row's own
		// opinion_ID. With ticks 2, t 1 and ramp 0.5, ticks becomes 3 and aggravation gains 3 +
		// 1.5 = 4.5; with ticks -2 and t -1 it gains -3 + 1.5 = -1.5.
		string changes = ((((((((("ticks = ticks + " + tick) + ", latest_impact = '" + impact) + "', aggravation = aggravation + (ticks+") + tick) + "+abs(ticks+") + tick) + ")*(") + ramp) + "))");
		db.BasicQuery((((("UPDATE relationships SET " + changes) + " WHERE relationship_ID = ") + relationship_ID)), false);
		db.CloseDB();
		Calculate_Favour(character, aquaintance);

		return false;
	}

	/// <summary>
	/// Loads the character's lists and thresholds, then for each of its opinions reads each ally's
	/// opinion on the same topic, from index 1 onward.
	/// </summary>
	public  virtual  void  ChangeMind(int character_ID) {
		db = new dbAccess();		
		db.OpenDB("InteractionDB.sqdb");
		IDataReader reader = db.BasicQuery(("SELECT allies, enemies, tolerance_level, leeway FROM characters WHERE character_ID = " + character_ID), true);
		UnityScript.Lang.Array allies = new UnityScript.Lang.Array();		
		UnityScript.Lang.Array enemies = new UnityScript.Lang.Array();		
		float tolerance_level = default(float);				
		float leeway = default(float);				
		while(reader.Read()) {
			if ((reader.GetValue(0) == null)) {
				allies =  (UnityScript.Lang.Array) string.Empty.Split((new char[] {','}));			
			} else {
				allies =  (UnityScript.Lang.Array) reader.GetValue(0).ToString().Split((new char[] {','}));			
			}
			if ((reader.GetValue(1) == null)) {
				enemies =  (UnityScript.Lang.Array) string.Empty.Split((new char[] {','}));			
			} else {
				enemies =  (UnityScript.Lang.Array) reader.GetValue(1).ToString().Split((new char[] {','}));			
			}
			tolerance_level = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(reader.GetValue(2));						
			
			leeway = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(reader.GetValue(3));						
			
		}		
		IDataReader reader1 = db.BasicQuery(("SELECT opinion_ID, topic, likes, dislikes, ramp, tolerance, enjoyment FROM opinions WHERE character_ID = " + character_ID), true);
		while(reader1.Read()) {
			int opinion_ID = (Boo.Lang.Runtime.RuntimeServices.UnboxInt32(reader1.GetValue(0)));						
			string topic = Convert.ToString(reader1.GetValue(1));			
			string likes = Convert.ToString(reader1.GetValue(2));			
			string dislikes = Convert.ToString(reader1.GetValue(3));			
			float ramp = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(reader1.GetValue(4));						
			float tolerance = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(reader1.GetValue(5));						
			float enjoyment = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(reader1.GetValue(6));						
			
			for(int index = 1; index<allies.length; index++) {
				object ally = allies[index];					
				// The topic is escaped because it goes inside a quoted literal; the ally ID is
				// joined in unquoted.
				IDataReader reader2 = db.BasicQuery((((("SELECT likes, dislikes, ramp, tolerance, enjoyment FROM opinions WHERE character_ID = " + ally) + " AND topic = '") + EscapeSql(topic)) + "'"), true);
				object likes2;
				object dislikes2;
				object ramp2;
				object tolerance2;
				object enjoyment2;
				while(reader2.Read()) {
					likes2 = reader2.GetValue(0);
		
					dislikes2 = reader2.GetValue(1);
		
					ramp2 = reader2.GetValue(2);
		
					tolerance2 = reader2.GetValue(3);
		
					enjoyment2 = reader2.GetValue(4);					
				}
			}
		}
		db.CloseDB();
	}

	/// <summary>
	/// Turns every relationship row from the character to the acquaintance into a score, averages
	/// the scores and moves the acquaintance between the ally and enemy lists.
	/// </summary>
	public  virtual  void  Calculate_Favour(int character_ID, int aquaintance_ID) {
		db = new dbAccess();		
		db.OpenDB("InteractionDB.sqdb");
		IDataReader reader = db.BasicQuery(("SELECT tolerance_level, leeway, allies, enemies FROM characters WHERE character_ID = " + character_ID), true);		
		float tolerance_level = default(float);		
		float leeway = default(float);		
		UnityScript.Lang.Array allies = new UnityScript.Lang.Array();		
		UnityScript.Lang.Array enemies = new UnityScript.Lang.Array();		
		while(reader.Read()) {
			tolerance_level = Boo.Lang.Runtime.RuntimeServices.UnboxSingle((reader.GetValue(0)));
			leeway = Boo.Lang.Runtime.RuntimeServices.UnboxSingle((reader.GetValue(1)));
			if((reader.GetValue(2) == null)) {				
				allies =  (UnityScript.Lang.Array) string.Empty.Split((new char[] {','}));
			} else {
				allies =  (UnityScript.Lang.Array) reader.GetValue(2).ToString().Split((new char[] {','}));
			}
			if((reader.GetValue(3) == null)) {				
				enemies =  (UnityScript.Lang.Array) string.Empty.Split((new char[] {','}));
			} else {
				enemies =  (UnityScript.Lang.Array) reader.GetValue(3).ToString().Split((new char[] {','}));
			}
		}		
		string tolerance_1 = "SELECT tolerance FROM opinions WHERE opinion_ID = relationships.opinion_ID";
		string enjoyment_1 = "SELECT enjoyment FROM opinions WHERE opinion_ID = relationships.opinion_ID";
		// Produces three columns per row: aggravation, then the tolerance and enjoyment of the
		// opinion that row links to.
		string modifier = (((("aggravation, (" + tolerance_1) + "), (") + enjoyment_1) + ")");
		IDataReader reader2 = db.BasicQuery(("SELECT " + modifier + " FROM relationships WHERE character_ID = " + character_ID + " AND aquaintance_ID = " + aquaintance_ID), true);
		UnityScript.Lang.Array results = new UnityScript.Lang.Array();
		while(reader2.Read()) {
			UnityScript.Lang.Array row = new UnityScript.Lang.Array();		
			for(int field = 0; field < reader2.FieldCount; field++) {
				row.Push((reader2.GetValue(field)));			
			}
			results.Push(row);
		}
		
		float result_numb = default(float);
		for(int index = 0; index < results.length; index++)
		{
			float aggravation = Boo.Lang.Runtime.RuntimeServices.UnboxSingle((((UnityScript.Lang.Array)results[index])[0]));			
			float tolerance = Boo.Lang.Runtime.RuntimeServices.UnboxSingle((((UnityScript.Lang.Array)results[index])[1]));			
			float enjoyment = Boo.Lang.Runtime.RuntimeServices.UnboxSingle((((UnityScript.Lang.Array)results[index])[2]));			
			// A row adds aggravation/tolerance once aggravation reaches tolerance, otherwise
			// aggravation/enjoyment if it is no more than enjoyment, otherwise nothing.
			// Aggravation 6 with tolerance 4 adds 1.5.
			if(!(aggravation < tolerance)) {
				result_numb += (aggravation / tolerance);				
			} else if(!(aggravation > enjoyment)) {
				result_numb += (aggravation / enjoyment);				
			}
		}		
		// An average at or above tolerance_level+leeway makes an enemy. With level 1 and leeway
		// 0.2, 1.5 qualifies. With no rows the average is 0/0, which is NaN and fails every
		// comparison, so the negated test takes this branch.
		if(!(((result_numb / results.length)) < (tolerance_level + leeway))) {
			// The membership checks keep each ID in a list at most once.
			if(!Boo.Lang.Runtime.RuntimeServices.op_Member((aquaintance_ID.ToString()), (enemies))) {
				enemies.Push((aquaintance_ID.ToString()));			
			}
			if(Boo.Lang.Runtime.RuntimeServices.op_Member((aquaintance_ID.ToString()), (allies))) {
				allies.Remove((aquaintance_ID.ToString()));			
			}
		} else {
			// At or below tolerance_level-leeway, e.g. 0.5 against 0.8, the acquaintance becomes
			// an ally.
			if(!(((result_numb / results.length)) > (tolerance_level - leeway))) {
				if(!Boo.Lang.Runtime.RuntimeServices.op_Member((aquaintance_ID.ToString()), (allies))) {
					allies.Push((aquaintance_ID.ToString()));				
				}
				if(Boo.Lang.Runtime.RuntimeServices.op_Member((aquaintance_ID.ToString()), (enemies))) {
					enemies.Remove((aquaintance_ID.ToString()));				
				}
			} else {
				// In the band between the thresholds, one step back toward neutral: the ID leaves
				// enemies if present, otherwise allies.
				if(Boo.Lang.Runtime.RuntimeServices.op_Member((aquaintance_ID.ToString()), (enemies))) {
					enemies.Remove((aquaintance_ID.ToString()));				
				} else {
					if(Boo.Lang.Runtime.RuntimeServices.op_Member((aquaintance_ID.ToString()), (allies))) {
						allies.Remove((aquaintance_ID.ToString()));					
					}
				}
			}
		}
		
		// Replaces both stored columns with the lists' string forms, including any leading empty
		// entry.
		string write = (((("allies = '" + allies.ToString()) + "', enemies = '") + enemies.ToString()) + "'");
		db.BasicQuery(("UPDATE characters SET " + write + " WHERE character_ID = " + character_ID), false);
		db.CloseDB();
	}


	public  virtual  void  Main() {
	}
}
