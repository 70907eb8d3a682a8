/*
 * Checks the character script against a real SQLite file. Each test runs in its own temporary
 * folder, made the working directory, with a database freshly built by Example.MakeDB. Rows and
 * Run each open and close their own connection, so every check reads what the script left in the
 * file. The tests cover relationship rows after a full run, tick and aggravation counting, the
 * ally and enemy lists, and movement.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Xunit;

// One class, so that the tests run one at a time: the stand-ins keep static state and the script opens
// InteractionDB.sqdb in the working folder. Each test has a fresh database in a folder of its own.
public class Character_BehaviourTests : IDisposable
{
	private readonly string start = Directory.GetCurrentDirectory();
	private readonly string folder = Directory.CreateTempSubdirectory().FullName;

	public Character_BehaviourTests()
	{
		// This must come before MakeDB so that the relative database path lands in this folder.
		Directory.SetCurrentDirectory(folder);
		Example.MakeDB();
	}

	public void Dispose()
	{
		Directory.SetCurrentDirectory(start);
		Directory.Delete(folder, true);
	}

	private static List<object[]> Rows(string query)
	{
		dbAccess db = new dbAccess();
		db.OpenDB("InteractionDB.sqdb");
		IDataReader reader = db.BasicQuery(query, true);
		List<object[]> rows = new List<object[]>();
		while(reader.Read())
		{
			// Values come in column order with SQLite's types, so integers arrive as long.
			object[] row = new object[reader.FieldCount];
			reader.GetValues(row);
			rows.Add(row);
		}
		db.CloseDB();
		return rows;
	}

	private static void Run(string statement)
	{
		dbAccess db = new dbAccess();
		db.OpenDB("InteractionDB.sqdb");
		db.BasicQuery(statement, false);
		db.CloseDB();
	}

	private static int OpenHandles()
	{
		string path = Path.GetFullPath("InteractionDB.sqdb");
		// Counts this process's descriptors that point at the database file; this reads /proc and
		// so needs Linux.
		return Directory.GetFiles("/proc/self/fd").Count(fd => new FileInfo(fd).LinkTarget == path);
	}

	[Fact]
	public void Meetings_turn_relationships_by_the_views_on_their_topic()
	{
		int handles = OpenHandles();
		Time.deltaTime = 0.1f;
		Example.RunFrames(Example.MakeScene(), 150);

		// Equal counts before and after the run show that every connection opened during the
		// frames was closed.
		Assert.Equal(handles, OpenHandles());
		foreach(object[] row in Rows("SELECT relationship_ID, ticks, latest_impact FROM relationships"))
		{
			long relationship_ID = (long)row[0];
			long ticks = (long)row[1];
			// Relationship 3 is expected to stay untouched, with no ticks and no latest impact.
			if(relationship_ID == 3)
			{
				Assert.Equal(0, ticks);
				Assert.Equal(DBNull.Value, row[2]);
			}
			else if(new long[] {1, 4, 7, 9, 12}.Contains(relationship_ID))
			{
				Assert.True(ticks < 0);
				Assert.Equal("positive", row[2]);
			}
			else
			{
				Assert.True(ticks > 0);
				Assert.Equal("negative", row[2]);
			}
		}
	}

	[Fact]
	public void Relationship_Update_counts_ticks_and_ramps_aggravation()
	{
		Character_Behaviour character = Example.MakeScene()[0];
		character.Relationship_Update(2, "negative");
		character.Relationship_Update(2, "negative");
		character.Relationship_Update(2, "positive");
		string query = "SELECT ticks, aggravation, latest_impact FROM relationships WHERE relationship_ID = 2";
		// After two negative impacts and one positive, the expected row has ticks 1, aggravation 6
		// and positive as latest impact.
		Assert.Equal(new object[] {1L, 6f, "positive"}, Rows(query)[0]);

		TextWriter output = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		Assert.False(character.Relationship_Update(2, "neutral"));
		Console.SetOut(output);
		Assert.Contains("Not a valid impact", log.ToString());
		Assert.Equal(new object[] {1L, 6f, "positive"}, Rows(query)[0]);
	}

	[Fact]
	public void Calculate_Favour_moves_the_acquaintance_between_allies_and_enemies()
	{
		Character_Behaviour character = Example.MakeScene()[0];
		Run("UPDATE characters SET enemies = ',3' WHERE character_ID = 1");
		// tolerance_level 0.5 and leeway 0.25; aggravation is divided by 5, the opinion's tolerance and enjoyment.
		string[][] cases = {
			new[] {"3.75", "", ",3,2"},
			new[] {"1.25", ",2", ",3"},
			new[] {"3.75", "", ",3,2"},
			new[] {"2.5", "", ",3"},
			new[] {"1.25", ",2", ",3"},
			new[] {"2.5", "", ",3"},
		};
		// Divided by 5, aggravation 3.75 gives 0.75, which is 0.5 plus 0.25, and adds 2 to the
		// enemies. 1.25 gives 0.25 and makes 2 an ally. 2.5 gives 0.5 and leaves 2 in neither
		// list.
		foreach(string[] each in cases)
		{
			Run("UPDATE relationships SET aggravation = " + each[0] + " WHERE relationship_ID = 1");
			character.Calculate_Favour(1, 2);
			Assert.Equal(new object[] {each[1], each[2]}, Rows("SELECT allies, enemies FROM characters WHERE character_ID = 1")[0]);
		}
	}

	[Fact]
	public void Update_moves_the_character_toward_its_allies_and_enemies()
	{
		Run("UPDATE characters SET allies = ',2', enemies = ',3' WHERE character_ID = 1");
		Character_Behaviour[] characters = Example.MakeScene();
		Time.deltaTime = 0.5f;
		characters[0].Update();
		characters[3].Update();

		// Character 1 starts at the origin with ally 2 on the x axis and enemy 3 on the y axis;
		// character 4 has neither and stays put.
		Assert.Equal(0.475, characters[0].transform.position.x, 3);
		Assert.Equal(0.499, characters[0].transform.position.y, 3);
		Assert.Equal(new Vector3(10, 10, 0), characters[3].transform.position);
	}
}
