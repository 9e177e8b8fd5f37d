-- Stand-in for the plant database (PlantApps, on SQL Server) that the VelleVo plug-in asks: a table of
-- entry codes with their event codes (tambors), and its two stored procedures as PostgreSQL functions
-- whose OUT parameters are the procedures' Output parameters. Status: 0 accepted, 1 unknown entry code,
-- 2 event code not of that entry code.
CREATE TABLE entry_code (
    entry_code_nr varchar(50) PRIMARY KEY,
    description   text NOT NULL
);

CREATE TABLE event_code (
    entry_code_nr varchar(50) NOT NULL REFERENCES entry_code,
    event_code_nr varchar(50) NOT NULL,
    description   text NOT NULL,
    PRIMARY KEY (entry_code_nr, event_code_nr)
);

CREATE FUNCTION spLocal_VIX_Entry_Code_Validation(InputCodeNr varchar,
    OUT ReturnStatus int, OUT ReturnMessage varchar) LANGUAGE plpgsql AS $$
DECLARE d text;
BEGIN
    SELECT description INTO d FROM entry_code WHERE entry_code_nr = InputCodeNr;
    IF FOUND THEN
        ReturnStatus := 0;
        ReturnMessage := format('Kod wejścia %s przyjęty: %s', InputCodeNr, d);
    ELSE
        ReturnStatus := 1;
        ReturnMessage := format('Nieznany kod wejścia %s', InputCodeNr);
    END IF;
END $$;

CREATE FUNCTION spLocal_VIX_Entry_Code_Event_Code_Validation(InputCodeNr varchar, EventCodeNr varchar,
    OUT ReturnStatus int, OUT ReturnMessage varchar) LANGUAGE plpgsql AS $$
DECLARE d text;
BEGIN
    SELECT v.ReturnStatus, v.ReturnMessage INTO ReturnStatus, ReturnMessage
        FROM spLocal_VIX_Entry_Code_Validation(InputCodeNr) v;
    IF ReturnStatus <> 0 THEN
        RETURN;
    END IF;
    SELECT description INTO d FROM event_code WHERE entry_code_nr = InputCodeNr AND event_code_nr = EventCodeNr;
    IF FOUND THEN
        ReturnMessage := format('Kod zdarzenia %s przyjęty dla %s: %s', EventCodeNr, InputCodeNr, d);
    ELSE
        ReturnStatus := 2;
        ReturnMessage := format('Kod zdarzenia %s nie należy do kodu wejścia %s', EventCodeNr, InputCodeNr);
    END IF;
END $$;

-- Sample codes (used by examples/PlantAppsHost and the tests).
INSERT INTO entry_code VALUES
    ('E100', 'Linia 1, wejście surowca'),
    ('E200', 'Linia 2, nawijak'),
    ('E900', repeat('Opis dłuższy niż 255 znaków. ', 12));
INSERT INTO event_code VALUES
    ('E200', 'T7', 'Tambor 7');
