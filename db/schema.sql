-- Settings database for CvrtJalmelio: sqlite3 settings.db < db/schema.sql
-- Machine settings are TEXT: the code reads each with ToString and parses leading digits.
CREATE TABLE Master (AA_ID INTEGER PRIMARY KEY, TrickleConst INTEGER);
INSERT INTO Master (AA_ID, TrickleConst) VALUES (1, 0);

CREATE TABLE Job (AA_ID INTEGER PRIMARY KEY, Dt TEXT, Dn TEXT, Fn TEXT, Mc INTEGER, Nm TEXT,
    Pb INTEGER, Py INTEGER, Wn TEXT, Quarantine INTEGER);

CREATE TABLE Clients (AA_ID INTEGER PRIMARY KEY, Nm TEXT);

CREATE TABLE MAZATROL (AA_CNC_ID INTEGER PRIMARY KEY, Nm TEXT, Dc TEXT, Md TEXT, Cp TEXT, Br TEXT,
    Bf TEXT, Extn TEXT, Switch TEXT, AutoPort TEXT, ParaJulian TEXT, Tp TEXT, SaveFolder TEXT,
    Excel TEXT);

CREATE TABLE ISO (AA_CNC_ID INTEGER PRIMARY KEY, Nm TEXT, Dc TEXT, Md TEXT, Cp TEXT, Br TEXT, Db TEXT,
    Pr TEXT, Sb TEXT, Bf TEXT, SaveFolder TEXT, Ld TEXT, Cd TEXT, Tp TEXT, Fw TEXT, Fp TEXT, Li TEXT,
    Lo TEXT, No TEXT, Zo TEXT, El TEXT, Le TEXT, Scan TEXT, Probe TEXT, Extn TEXT, Switch TEXT,
    AutoPort TEXT, ParaJulian TEXT, Excel TEXT);
