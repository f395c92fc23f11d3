using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Core;
using log4net.Layout;
using System;

namespace ShareUtilities
{
    /// <summary>
    /// Sets up log4net from code. The root level set after each Configure is what filters events,
    /// since the file appender's threshold is always Debug.
    /// </summary>
    public class ErrorLogging
    {
        /// <summary>
        /// configures a logFile
        /// </summary>
        public static void ConfigureFileAppender(string logFile)
        {
            IAppender appender = GetFileAppender(logFile);
            // Configure adds to the root's appenders rather than replacing them, so repeated calls
            // write each event to every configured target. The cast that follows assumes the
            // default repository is a log4net Hierarchy.
            BasicConfigurator.Configure(appender);
            ((log4net.Repository.Hierarchy.Hierarchy)LogManager.GetRepository()).Root.Level = Level.Debug;
        }

        /// <summary>
        /// Configures the Rolling File Appender with a new file everyday
        /// </summary>
        /// <param name="logFolder">Where your directory will be i.e d:\\app\\Logs\\</param>
        /// <param name="logFile">The base name for your log file - additional information will be added to make the file unique</param>
        /// <param name="logLevel">The trigger level for logging i.e. Level.DEBUG</param>
        public static void ConfigureFileAppender(string logFolder, string logFile, Level logLevel)
        {
            // The file name is appended directly, so the folder needs a trailing backslash.
            if (!logFolder.EndsWith(@"\"))
            {
                logFolder += @"\";
            }

            // The date is read at configuration time. Month and day are not zero-padded, which
            // gives names shaped like "app-YYYY-M-D.log".
            logFolder = logFolder + logFile + "-" + DateTime.Now.Year + "-" + DateTime.Now.Month + "-" + DateTime.Now.Day + ".log";

            IAppender appender = GetFileAppender(logFolder);
            BasicConfigurator.Configure(appender);
            ((log4net.Repository.Hierarchy.Hierarchy)LogManager.GetRepository()).Root.Level = logLevel ;
        }

        private static IAppender GetFileAppender(string logFile)
        {
            PatternLayout patternLayout = new PatternLayout();
            patternLayout.ConversionPattern = "%date %-5level %logger - %message%newline";
            patternLayout.ActivateOptions();

            RollingFileAppender roller = new RollingFileAppender();
            roller.File = logFile;
            roller.Encoding = System.Text.Encoding.UTF8;
            roller.Threshold = Level.Debug;
            roller.MaximumFileSize = "10MB";
            roller.MaxSizeRollBackups = 10;
            // Composite rolls on both date and size. Each file rolls at 10 MB, and at most 10 size
            // backups are kept.
            roller.RollingStyle = RollingFileAppender.RollingMode.Composite;
            roller.Layout = patternLayout;
            // Properties take effect only through ActivateOptions, so it must come after every
            // setter. The layout is likewise activated before it is assigned.
            roller.ActivateOptions();
            return roller;
        }

        /// <summary>
        /// Configures the database appender.
        /// </summary>
        /// <param name="connectionString">Connection string to be used for db logging</param>
        public static void ConfigureDBAppender(string connectionString, string connectionType, Level logLevel)
        {
            AdoNetAppender appender = GetDBAppender(connectionString, connectionType, logLevel);
            BasicConfigurator.Configure(appender); /* Assigns the appender to the application. */
            ((log4net.Repository.Hierarchy.Hierarchy)LogManager.GetRepository()).Root.Level = logLevel;
        }

        /// <summary>
        /// Instantiates the database appender.
        /// </summary>
        /// <param name="connectionString">Connection string to be used for db logging</param>
        private static AdoNetAppender GetDBAppender(string connectionString, string connectionType, Level logLevel)
        {
            AdoNetAppender dbAppender = new AdoNetAppender(); /* Creates a new database appender. */
            PatternLayout pattern = new PatternLayout();  /* Creates a new layout for the appender. */
            pattern.ConversionPattern = "%date %-5level %logger - %message%newline";
            pattern.ActivateOptions();  /* Activates the layout options. */

            /* Assigns the values to the appender. */
            dbAppender.Layout = pattern;
            // Type name of the ADO.NET connection class that the appender instantiates.
            dbAppender.ConnectionType = connectionType;
            dbAppender.ConnectionString = connectionString;
            dbAppender.Threshold = logLevel;
            // Events are written in batches of 5, so up to 4 recent events wait in memory until
            // the buffer fills or the appender closes.
            dbAppender.BufferSize = 5;
            // The placeholders here must match the ParameterName values added below.
            dbAppender.CommandText = @"INSERT INTO log ([Date],[Level],[Logger],[Message],[Exception]) VALUES (@log_date, @log_level, @logger, @message,@exception)";

            /* Assigns the date parameter its value. */
            AdoNetAppenderParameter parameter1 = new AdoNetAppenderParameter();
            parameter1.DbType = System.Data.DbType.DateTime;
            parameter1.ParameterName = "@log_date";
            parameter1.Size = 50;
            // Quoted separators stay literal regardless of culture, so the DateTime parameter text
            // always has the shape "yyyy-MM-dd HH:mm:ss.fff".
            parameter1.Layout = new RawLayoutConverter().ConvertFrom(new PatternLayout("%date{yyyy'-'MM'-'dd HH':'mm':'ss'.'fff}")) as IRawLayout;
            dbAppender.AddParameter(parameter1);

            /* Assigns the log-level parameter its value. */
            AdoNetAppenderParameter parameter3 = new AdoNetAppenderParameter();
            parameter3.DbType = System.Data.DbType.String;
            parameter3.ParameterName = "@log_level";
            parameter3.Size = 50;
            parameter3.Layout = new RawLayoutConverter().ConvertFrom(new PatternLayout("%level")) as IRawLayout;
            dbAppender.AddParameter(parameter3);

            /* Assigns the logger parameter its value. */
            AdoNetAppenderParameter parameter4 = new AdoNetAppenderParameter();
            parameter4.DbType = System.Data.DbType.String;
            parameter4.ParameterName = "@logger";
            parameter4.Size = 50;
            parameter4.Layout = new RawLayoutConverter().ConvertFrom(new PatternLayout("%logger")) as IRawLayout;
            dbAppender.AddParameter(parameter4);

            /* Assigns the message parameter its value. */
            AdoNetAppenderParameter parameter5 = new AdoNetAppenderParameter();
            parameter5.DbType = System.Data.DbType.String;
            parameter5.ParameterName = "@message";
            parameter5.Size = 4000;
            parameter5.Layout = new RawLayoutConverter().ConvertFrom(new PatternLayout("%message")) as IRawLayout;
            dbAppender.AddParameter(parameter5);

            /* Assigns the exception parameter its value. */
            AdoNetAppenderParameter parameter6 = new AdoNetAppenderParameter();
            parameter6.DbType = System.Data.DbType.String;
            parameter6.ParameterName = "@exception";
            parameter6.Size = 4000;
            parameter6.Layout = new RawLayoutConverter().ConvertFrom(new ExceptionLayout()) as IRawLayout;
            dbAppender.AddParameter(parameter6);
            // Must follow the AddParameter calls and the other setters, since settings are applied
            // only when options are activated.
            dbAppender.ActivateOptions(); /* Activates the appender's options. */

            return dbAppender;
        }
    }
}
