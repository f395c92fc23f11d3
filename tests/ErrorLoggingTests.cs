/*
 * Checks the three log4net setups that ErrorLogging offers: one log file taking every level from
 * Debug, a daily file named by date with a minimum level, and a database appender writing to a
 * SQLite log table. xUnit creates a new instance per test, so each test gets its own temporary
 * folder, and Dispose resets log4net's global configuration afterwards. Each test also resets the
 * configuration itself before reading results, which closes the appenders so files and rows are
 * complete.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using log4net;
using log4net.Core;
using Xunit;

namespace ShareUtilities.Tests
{
    public class ErrorLoggingTests : IDisposable
    {
        /// <summary>
        /// Assembly-qualified name of Mono's SQLite connection; the test loads this same type to
        /// create the table and read the rows, and the appender is given it to write them.
        /// </summary>
        private const string SqliteConnectionType = "Mono.Data.Sqlite.SqliteConnection, Mono.Data.Sqlite, Version=4.0.0.0, Culture=neutral, PublicKeyToken=0738eb9f132ed756";
        private static readonly ILog log = LogManager.GetLogger(typeof(ErrorLoggingTests));
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public ErrorLoggingTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            // log4net's configuration is global: close this test's appenders before the next test
            LogManager.ResetConfiguration();
        }

        [Fact]
        public void FileAppenderWritesEveryLevelFromDebug()
        {
            string logFile = Path.Combine(folder, "app.log");
            ErrorLogging.ConfigureFileAppender(logFile);
            log.Debug("debug message");
            log.Error("error message");
            // Resetting here closes the file appender, so its writes are on disk before the file
            // is read.
            LogManager.ResetConfiguration();

            string text = File.ReadAllText(logFile);
            Assert.Contains("DEBUG ShareUtilities.Tests.ErrorLoggingTests - debug message", text);
            Assert.Contains("ERROR ShareUtilities.Tests.ErrorLoggingTests - error message", text);
        }

        [Fact]
        public void DailyFileAppenderWritesFromTheLevelInAFileNamedByDate()
        {
            ErrorLogging.ConfigureFileAppender(folder, "app", Level.Warn);
            log.Info("info message");
            log.Warn("warn message");
            LogManager.ResetConfiguration();

            DateTime today = DateTime.Now;
            // The expected name joins year, month and day without zero padding, so month 3 gives
            // -3- rather than -03-, and uses a backslash separator.
            string text = File.ReadAllText(folder + @"\app-" + today.Year + "-" + today.Month + "-" + today.Day + ".log");
            Assert.Contains("warn message", text);
            Assert.DoesNotContain("info message", text);
        }

        [Fact]
        public void DatabaseAppenderInsertsEventsIntoTheLogTable()
        {
            string connectionString = "Data Source=" + Path.Combine(folder, "log.db");
            using (DbConnection connection = Open(connectionString))
            using (DbCommand create = connection.CreateCommand())
            {
                // Creates the log table from the script deployed with the library, run as a single
                // command.
                create.CommandText = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ShareUtilities", "ErrorLogging.sql"));
                create.ExecuteNonQuery();
            }

            ErrorLogging.ConfigureDBAppender(connectionString, SqliteConnectionType, Level.Info);
            // Debug is below the Info level and writes no row, so four Info events and one Error
            // make the five rows.
            log.Debug("below the level");
            for (int i = 1; i <= 4; i++)
            {
                log.Info("event " + i);
            }
            log.Error("failed", new InvalidOperationException("boom"));
            LogManager.ResetConfiguration();

            var rows = new List<string>();
            using (DbConnection connection = Open(connectionString))
            using (DbCommand select = connection.CreateCommand())
            {
                select.CommandText = "SELECT [Level], [Logger], [Message], [Exception], [Date] FROM log ORDER BY rowid";
                using (DbDataReader reader = select.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Column 3 holds the exception; Info rows have it empty, which leaves the
                        // trailing space in rows[0].
                        rows.Add(reader.GetString(0) + " " + reader.GetString(1) + " " + reader.GetString(2) + " " + reader.GetString(3));
                        // Each row's date must fall within the last minute, so the appender has to
                        // store a timestamp for every event.
                        Assert.InRange(reader.GetDateTime(4), DateTime.Now.AddMinutes(-1), DateTime.Now);
                    }
                }
            }
            Assert.Equal(5, rows.Count);
            Assert.Equal("INFO ShareUtilities.Tests.ErrorLoggingTests event 1 ", rows[0]);
            Assert.StartsWith("ERROR ShareUtilities.Tests.ErrorLoggingTests failed System.InvalidOperationException: boom", rows[4]);
        }

        private static DbConnection Open(string connectionString)
        {
            // Passing true makes Type.GetType throw when the SQLite provider cannot be loaded,
            // instead of returning null.
            var connection = (DbConnection)Activator.CreateInstance(Type.GetType(SqliteConnectionType, true));
            connection.ConnectionString = connectionString;
            connection.Open();
            return connection;
        }
    }
}
