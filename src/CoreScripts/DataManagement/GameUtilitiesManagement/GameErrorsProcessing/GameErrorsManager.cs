/*
 * Collects each error and exception that Unity logs after construction into a growing list of log
 * type, message and stack trace; warnings and plain logs are ignored.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CoreScripts.DataManagement.GameUtilitiesManagement.GameErrorsProcessing {
  public class GameErrorData {
    public LogType ErrorType;
    public string Condition;
    public string StackTrace;

    public GameErrorData(LogType logType, string condition, string stackTrace) {
      ErrorType = logType;
      Condition = condition;
      StackTrace = stackTrace;
    }
  }

  public class GameErrorsManager {
    public List<GameErrorData> GameErrors;

    public GameErrorsManager() {
      GameErrors = new List<GameErrorData>();
      // This class has no unsubscribe, so every instance keeps receiving log messages once it is
      // created.
      Application.logMessageReceived += ApplicationOnLogMessageReceived;
    }

    private void ApplicationOnLogMessageReceived(string condition, string stackTrace, LogType type) {
      if ( type == LogType.Error || type == LogType.Exception ) {
        var gameErrorData = new GameErrorData(type, condition, stackTrace);
        GameErrors.Add(gameErrorData);
      }
    }
  }
}
