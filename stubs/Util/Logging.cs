// Stand-in for the platform utility library's logging (the library cannot be had here): writes to stderr.
using System;

namespace JetBrains.Util
{
  public enum LoggingLevel
  {
    Verbose,
    Info,
    Warn,
    Error
  }

  public interface ILogger
  {
    void Log(LoggingLevel level, string message, Exception exception = null);
  }

  public static class LoggerEx
  {
    public static void Info(this ILogger logger, string message) => logger.Log(LoggingLevel.Info, message);

    public static void Warn(this ILogger logger, string message) => logger.Log(LoggingLevel.Warn, message);

    public static void Error(this ILogger logger, Exception exception, string message = null) =>
      logger.Log(LoggingLevel.Error, message ?? exception.Message, exception);

    /// <summary>
    /// Runs the action; an exception is logged as an error and goes no further.
    /// </summary>
    public static void Catch(this ILogger logger, Action action)
    {
      try
      {
        action();
      }
      catch (Exception e)
      {
        logger.Error(e);
      }
    }

    /// <summary>
    /// Runs the function; an exception is logged only at verbose level and gives default.
    /// </summary>
    public static T CatchSilent<T>(this ILogger logger, Func<T> function)
    {
      try
      {
        return function();
      }
      catch (Exception e)
      {
        logger.Log(LoggingLevel.Verbose, e.Message, e);
        return default;
      }
    }
  }
}

namespace JetBrains.Util.Logging
{
  public static class Logger
  {
    public static ILogger GetLogger(string category) => new StderrLogger(category);

    private sealed class StderrLogger : ILogger
    {
      private readonly string myCategory;

      public StderrLogger(string category)
      {
        myCategory = category;
      }

      /// <summary>
      /// Messages below Warn are dropped.
      /// </summary>
      public void Log(LoggingLevel level, string message, Exception exception = null)
      {
        if (level < LoggingLevel.Warn)
          return;
        Console.Error.WriteLine($"[{level}] {myCategory}: {message}");
        if (exception != null && level >= LoggingLevel.Error)
          Console.Error.WriteLine(exception);
      }
    }
  }
}
