-- The table that ErrorLogging's database appender writes to (SQL Server; SQLite takes it too).
CREATE TABLE log (
    [Date] DATETIME NOT NULL,
    [Level] VARCHAR(50) NOT NULL,
    [Logger] VARCHAR(255) NOT NULL,
    [Message] VARCHAR(4000) NOT NULL,
    [Exception] VARCHAR(4000) NULL
);
