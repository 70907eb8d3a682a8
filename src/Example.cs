/*
 * Builds the SQLite database from InteractionDB.sql when it is missing, places four characters at
 * the corners of a 10-unit square, then steps them frame by frame. At the end it prints each
 * character's position with its allies and enemies as read back from the database. Main sets
 * Time.deltaTime before any frame runs, because RunFrames adds it to Time.time on each frame.
 */
using UnityEngine;
using System;
using System.Data;
using System.IO;

// Does the engine's part for the scene: makes its four characters, attaches Character_Behaviour to each and runs the frames.
public class Example
{
	public static void MakeDB()
	{
		// An existing file is kept as it is, so the script runs only on a fresh database.
		if(File.Exists("InteractionDB.sqdb"))
		{
			return;
		}
		dbAccess db = new dbAccess();
		db.OpenDB("InteractionDB.sqdb");
		// The script is read from the program's folder, while the database path is relative to the
		// working directory.
		db.BasicQuery(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "InteractionDB.sql")), false);
		db.CloseDB();
	}

	public static Character_Behaviour[] MakeScene()
	{
		Vector3[] positions = {new Vector3(0, 0, 0), new Vector3(10, 0, 0), new Vector3(0, 10, 0), new Vector3(10, 10, 0)};
		Character_Behaviour[] characters = new Character_Behaviour[positions.Length];
		for(int i = 0; i < positions.Length; i++)
		{
			GameObject character = new GameObject();
			character.tag = (i + 1).ToString();
			character.transform.position = positions[i];
			characters[i] = character.AddComponent<Character_Behaviour>();
			characters[i].Start();
		}
		return characters;
	}

	public static void RunFrames(Character_Behaviour[] characters, int frames)
	{
		for(int frame = 0; frame < frames; frame++)
		{
			// With Main's 0.02 and 500 frames, Time.time grows by about 10.
			Time.time += Time.deltaTime;
			foreach(Character_Behaviour character in characters)
			{
				character.Update();
			}
		}
	}

	public static void Main()
	{
		MakeDB();
		Time.deltaTime = 0.02f;
		Character_Behaviour[] characters = MakeScene();
		RunFrames(characters, 500);

		dbAccess db = new dbAccess();
		db.OpenDB("InteractionDB.sqdb");
		foreach(Character_Behaviour character in characters)
		{
			IDataReader reader = db.BasicQuery("SELECT allies, enemies FROM characters WHERE character_ID = " + character.character_ID, true);
			reader.Read();
			Console.WriteLine("Character " + character.character_ID + " at " + character.transform.position + ": allies '" + reader.GetValue(0) + "', enemies '" + reader.GetValue(1) + "'");
		}
		db.CloseDB();
	}
}
