-- Schema of the template database prinevia.db, which is made from this file:
--   sqlite3 prinevia.db < prinevia.sql
-- Times are Unix seconds; values are stored in mg/dL. A unit's ConversionFactor turns a value
-- in that unit into mg/dL.

CREATE TABLE Unit (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    Name VARCHAR(25) NOT NULL UNIQUE,
    ConversionFactor REAL NOT NULL
);

CREATE TABLE Monitor (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    Name VARCHAR(25) NOT NULL UNIQUE
);

-- AUTOINCREMENT: an Average row outlives its deleted reading, so reading ids are never reused
CREATE TABLE Reading (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    Time INTEGER NOT NULL,
    Value_mgdl REAL NOT NULL,
    UnitId INTEGER NOT NULL REFERENCES Unit(Id),
    MonitorId INTEGER REFERENCES Monitor(Id)
);

CREATE TABLE Average (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    RelatedReadingId INTEGER NOT NULL,
    Created INTEGER NOT NULL,
    NoSourceEntries INTEGER,
    Average_mgdl REAL,
    StandardDeviation_mgdl REAL
);

INSERT INTO Unit (Name, ConversionFactor) VALUES ('mg/dL', 1);
INSERT INTO Unit (Name, ConversionFactor) VALUES ('mmol/L', 18);
