-- InteractionDB: the characters, their opinions and their relationships, as Character_Behaviour reads and writes them.
-- allies and enemies are lists as the script writes them: an empty first item, then IDs, e.g. '' or ',2,4'.
CREATE TABLE characters (
	character_ID INTEGER PRIMARY KEY,
	allies TEXT NOT NULL DEFAULT '',
	enemies TEXT NOT NULL DEFAULT '',
	tolerance_level REAL NOT NULL,
	leeway REAL NOT NULL
);

CREATE TABLE opinions (
	opinion_ID INTEGER PRIMARY KEY,
	character_ID INTEGER NOT NULL REFERENCES characters(character_ID),
	topic TEXT NOT NULL,
	likes TEXT NOT NULL,
	dislikes TEXT NOT NULL,
	ramp REAL NOT NULL,
	tolerance REAL NOT NULL,
	enjoyment REAL NOT NULL
);

CREATE TABLE relationships (
	relationship_ID INTEGER PRIMARY KEY,
	character_ID INTEGER NOT NULL REFERENCES characters(character_ID),
	aquaintance_ID INTEGER NOT NULL REFERENCES characters(character_ID),
	opinion_ID INTEGER NOT NULL REFERENCES opinions(opinion_ID),
	ticks INTEGER NOT NULL DEFAULT 0,
	latest_impact TEXT,
	aggravation REAL NOT NULL DEFAULT 0
);

INSERT INTO characters (character_ID, tolerance_level, leeway) VALUES
	(1, 0.5, 0.25), (2, 0.5, 0.25), (3, 0.5, 0.25), (4, 0.5, 0.25);

-- Character 4 holds no view on food.
INSERT INTO opinions (opinion_ID, character_ID, topic, likes, dislikes, ramp, tolerance, enjoyment) VALUES
	(1, 1, 'music', 'jazz', 'rock', 0.5, 5, 5),
	(2, 1, 'food', 'pasta', 'fish', 0.5, 5, 5),
	(3, 2, 'music', 'jazz', 'rock', 0.5, 5, 5),
	(4, 2, 'food', 'fish', 'pasta', 0.5, 5, 5),
	(5, 3, 'music', 'rock', 'jazz', 0.5, 5, 5),
	(6, 3, 'food', 'pasta', 'fish', 0.5, 5, 5),
	(7, 4, 'music', 'rock', 'pop', 0.5, 5, 5);

-- Agreeing pairs meet positively, clashing ones negatively, and 1 meets 4 on food, where 4 holds no view.
INSERT INTO relationships (relationship_ID, character_ID, aquaintance_ID, opinion_ID) VALUES
	(1, 1, 2, 1), (2, 1, 3, 1), (3, 1, 4, 2),
	(4, 2, 1, 3), (5, 2, 3, 4), (6, 2, 4, 3),
	(7, 3, 1, 6), (8, 3, 2, 5), (9, 3, 4, 5),
	(10, 4, 1, 7), (11, 4, 2, 7), (12, 4, 3, 7);
