#define AVATAR_LOG_ENABLED
#define AVATAR_LOG_NORMAL_ENABLED
#define AVATAR_LOG_MISC_ENABLED
#define AVATAR_LOG_TEST_ENABLED
#define AVATAR_LOG_WARNING_ERROR_ENABLED

using System.Collections.Generic;
using UnityEngine;
#if UNITY_5
using UnityEngine.Rendering;
#endif
using System;

using System.Diagnostics;
using System.Text;
using System.IO;
using Debug = UnityEngine.Debug;

public class DebugHelper : MonoBehaviour
{
	public static LogLevel CurLevel = LogLevel.Max;//控制日志等级,最大等级输出所有级别
	public static bool IsShowErrorLogToScreenFromGM = true;//GM控制下，是否展示日志
	public static bool IsShowWhiteLogToScreenFromGM = false;//GM控制下，是否展示日志

	//定义日志登记
	public enum LogLevel
	{
		None = 0, //不显示
		Error,//显示Error
		Warning,//显示Warning
		Normal,//显示全部等级
		Max//显示
	}

	public static void InitLogLevel()
	{
		string configPath = UnityEngine.Application.streamingAssetsPath + "/Logconfig/LogLevel.json";
		if (File.Exists(configPath))
		{
			StreamReader reader = File.OpenText(configPath);
			string json = reader.ReadToEnd();
			reader.Close();
			LogLevelConfig config = new LogLevelConfig();
			JsonUtility.FromJsonOverwrite(json, config);
			if (config != null)
			{
				if (config.loglevel >= 0)
				{
					CurLevel = (LogLevel)config.loglevel;
				}
			}
		}
	}

	[Serializable]
	private class LogLevelConfig
	{
		public int loglevel = -1;
	}

	public static void SetLogLevel(int lv)
	{
		Debug.LogFormat("当前日志等级 = {0}", lv);
		if (lv > (int)LogLevel.Max)
		{
			Debug.LogErrorFormat("{0}超过最大日志等级 ", lv);
			return;
		}
		if (lv < (int)LogLevel.None)
		{
			Debug.LogErrorFormat("{0}日志等级小于0", lv);
			return;
		}
		CurLevel = (LogLevel)lv;
	}

	public static readonly string Str_LogType_Error = LogType.Error.ToString();
	public static readonly string Str_LogType_Assert = LogType.Assert.ToString();
	public static readonly string Str_LogType_Warning = LogType.Warning.ToString();
	public static readonly string Str_LogType_Log = LogType.Log.ToString();
	public static readonly string Str_LogType_Exception = LogType.Exception.ToString();
	public static string GetLogTypeStrByLogType(LogType logType)
	{
		switch (logType)
		{
			case LogType.Error:
				return Str_LogType_Error;
			case LogType.Assert:
				return Str_LogType_Assert;
			case LogType.Warning:
				return Str_LogType_Warning;
			case LogType.Log:
				return Str_LogType_Log;
			case LogType.Exception:
				return Str_LogType_Exception;
		}

		return Str_LogType_Log;
	}
	///--------单例实现--------///
	static DebugHelper m_instance = null;
	public static DebugHelper Instance
	{
		get
		{
			return m_instance;
		}
	}
	public static bool IsValid
	{
		get
		{
			return (m_instance != null);
		}
	}

	static int LogCategoryCount = Enum.GetValues(typeof(LogCategory)).Length;
	static int LoggerCategoryCount = Enum.GetValues(typeof(LoggerCategory)).Length;
	static bool loggerMasterSwitch = true;
	static bool[,] m_isLoggerAllowed = new bool[Enum.GetValues(typeof(LogCategory)).Length, Enum.GetValues(typeof(LoggerCategory)).Length];
	static ILogger[,] s_logers = new ILogger[Enum.GetValues(typeof(LogCategory)).Length, Enum.GetValues(typeof(LoggerCategory)).Length];
	static System.Text.StringBuilder m_commonStrBuilder = new System.Text.StringBuilder(1024);

	public void Awake()
	{
		m_instance = this;
		InitEnv();
	}
	void InitEnv()
	{
		_InitLogiFileRootEnv();
	}
	public void OnDestroy()
	{
		m_instance = null;
		HoldLoggerExecutions(true);
	}
	public void OnApplicationQuit()
	{
		loggerMasterSwitch = false;
		HoldLoggerExecutions(true);
	}
	public void OnApplicationPause(bool pause)
	{
		loggerMasterSwitch = !pause;
		if (pause)
			HoldLoggerExecutions(false);
		else
			ResumeLoggerExecutions();
	}
	private void ResumeLoggerExecutions()
	{
		for (int iLogCategory = 0; iLogCategory < LogCategoryCount; iLogCategory++)
		{
			for (int iLoggerCategory = 0; iLoggerCategory < LoggerCategoryCount; iLoggerCategory++)
			{
				var loger = s_logers[iLogCategory, iLoggerCategory];
				if (loger != null)
				{
					loger.Start();
					loger.Open();
				}
			}
		}
	}
	public void HoldLoggerExecutions(bool releaseLogger)
	{
		for (int iLogCategory = 0; iLogCategory < LogCategoryCount; iLogCategory++)
		{
			for (int iLoggerCategory = 0; iLoggerCategory < LoggerCategoryCount; iLoggerCategory++)
			{
				if (s_logers[iLogCategory, iLoggerCategory] == null)
					continue;
				var loger = s_logers[iLogCategory, iLoggerCategory];
				if (loger != null)
				{
					loger.Close();
					loger.Stop();
				}
				if (releaseLogger)
				{
					s_logers[iLogCategory, iLoggerCategory] = null;
				}
			}
		}
	}

	///--------环境变量--------///
	static string m_logFileRootPath = null;
	public static string LogFileRootPath
	{
		get
		{
			return m_logFileRootPath;
		}
	}
	private void _InitLogiFileRootEnv()
	{
		//Log文件根目录
		m_logFileRootPath = string.Format("{0}/AvatarLog", UnityEngine.Application.persistentDataPath);
		//创建文件夹
		if (!Directory.Exists(m_logFileRootPath))
		{
			try
			{
				Directory.CreateDirectory(m_logFileRootPath);
			}
			catch (Exception)
			{
				m_logFileRootPath = null;
			}
		}
	}

	//Unity日志输出的callback
	[Conditional("AVATAR_LOG_ENABLED")]
	public static void UnityLogCallback(string condition, string stackTrace, LogType type)
	{
		//输出Normal类型的日志到文件
		for (int iLoggerCategory = 0; iLoggerCategory < LoggerCategoryCount; iLoggerCategory++)
		{
			if (!m_isLoggerAllowed[(int)LogCategory.Normal, iLoggerCategory])
				continue;
			if (!string.IsNullOrEmpty(condition))
			{
				LoggerHandle(LogCategory.Normal, (LoggerCategory)iLoggerCategory, GetLogTypeStrByLogType(type));
			}
			if (!string.IsNullOrEmpty(condition))
			{
				LoggerHandle(LogCategory.Normal, (LoggerCategory)iLoggerCategory, condition);
			}
			if (!string.IsNullOrEmpty(stackTrace))
			{
				LoggerHandle(LogCategory.Normal, (LoggerCategory)iLoggerCategory, stackTrace);
			}
		}
	}
	public static string openId = null;
	public static ILoggerGenerator LoggerGenerator { get; set; }
	static void LoggerHandle(LogCategory logCategory, LoggerCategory loggerCategory, string logmsg)
	{
		if (!loggerMasterSwitch)
			return;
		int iLogCategory = (int)logCategory;
		int iLoggerCategory = (int)loggerCategory;
		var loger = s_logers[iLogCategory, iLoggerCategory];
		if (m_instance != null && loger == null && m_isLoggerAllowed[iLogCategory, iLoggerCategory])
		{
			//创建Logger
			if (LoggerGenerator != null)
			{
				s_logers[iLogCategory, iLoggerCategory] = LoggerGenerator.GetLogger((LoggerCategory)iLoggerCategory, (LogCategory)iLogCategory, openId);
			}
			loger = s_logers[iLogCategory, iLoggerCategory];
			//可能创建失败
			if (loger != null)
			{
				loger.Start();
				loger.Open();
			}
		}
		if (loger != null)
		{
			loger.WriteLine(logmsg);
		}
	}
	public static bool IsLoggerAllowed(LogCategory logCategory, LoggerCategory loggerCategory)
	{
		int iLogCategory = (int)logCategory;
		int iLoggerCategory = (int)loggerCategory;
		return m_isLoggerAllowed[iLogCategory, iLoggerCategory];
	}
	public static void AllowLogger(LogCategory logCategory, LoggerCategory loggerCategory)
	{
		int iLogCategory = (int)logCategory;
		int iLoggerCategory = (int)loggerCategory;
		m_isLoggerAllowed[iLogCategory, iLoggerCategory] = true;
	}
	public static void DisallowLogger(LogCategory logCategory, LoggerCategory loggerCategory)
	{
		int iLogCategory = (int)logCategory;
		int iLoggerCategory = (int)loggerCategory;
		m_isLoggerAllowed[iLogCategory, iLoggerCategory] = false;
		if (s_logers[iLogCategory, iLoggerCategory]!=null)
		{
			var loger = s_logers[iLogCategory, iLoggerCategory];
			loger.Close();
			loger.Stop();
		}
		s_logers[iLogCategory, iLoggerCategory] = null;
	}
	public static string TryToGetLogFilePathByType(LogCategory logType)
	{
		string logFilepath = null;
		var loger = s_logers[(int)logType, (int)LoggerCategory.LocalFile];
		if (loger != null)
		{
			logFilepath = loger.GetFileName();
		}
		return logFilepath;
	}


	//ERROR/WARNING日志总是开启
	[Conditional("AVATAR_LOG_WARNING_ERROR_ENABLED"), Conditional("AVATAR_LOG_ERROR_ENABLED")]
	public static void LogError(string content, params object[] args)
	{
		if (!CanLogOut(LogLevel.Error))
		{
			return;
		}
		if (string.IsNullOrEmpty(content))
		{
			return;
		}
		if (args.Length == 0)
		{
			Debug.LogError(content);
			return;
		}
		strBuilderForUnityLog.Append("unityerror ==   ");
		strBuilderForUnityLog.AppendFormat(content, args);
		Debug.LogError(strBuilderForUnityLog.ToString());
		strBuilderForUnityLog.Length = 0;

	}

	[Conditional("AVATAR_LOG_WARNING_ERROR_ENABLED"), Conditional("AVATAR_LOG_ERROR_ENABLED")]
	public static void LogError(object obj)
	{
		if (!CanLogOut(LogLevel.Error))
		{
			return;
		}
		if (obj == null)
		{
			return;
		}
		Debug.LogError(obj.ToString());
	}

	[Conditional("AVATAR_LOG_WARNING_ERROR_ENABLED")]
	public static void LogErrorEd(string content, params object[] args)
	{
		if (!CanLogOut(LogLevel.Error))
		{
			return;
		}
	}

	[Conditional("AVATAR_LOG_WARNING_ERROR_ENABLED")]
	public static void LogErrorEd(object obj)
	{
		if (!CanLogOut(LogLevel.Error))
		{
			return;
		}
	}
	
	[Conditional("AVATAR_LOG_NORMAL_ENABLED")]
	public static void Log(string content, params object[] args)
	{
		if (!CanLogOut(LogLevel.Normal))
		{
			return;
		}
		if (string.IsNullOrEmpty(content))
		{
			return;
		}
		if (args.Length == 0)
		{
			Debug.Log(content.ToString());
			return;
		}
		strBuilderForUnityLog.AppendFormat(content, args);
		Debug.Log(strBuilderForUnityLog.ToString());
		strBuilderForUnityLog.Length = 0;
	}

	
	[Conditional("AVATAR_LOG_NORMAL_ENABLED")]
	public static void Log(object content)
	{
		if (!CanLogOut(LogLevel.Normal))
		{
			return;
		}
		if (content == null)
		{
			return;
		}
		Debug.Log(content.ToString());
	}
	
	public static System.Text.StringBuilder strBuilderForUnityLog=new System.Text.StringBuilder(1024);

	[Conditional("AVATAR_LOG_MISC_ENABLED")]
	public static void LogMisc(string content)
	{
		if (!CanLogOut(LogLevel.Normal))
		{
			return;
		}
		if (string.IsNullOrEmpty(content))
		{
			return;
		}
		//输出Misc类型的日志到文件
		for (int iLoggerCategory = 0; iLoggerCategory < LoggerCategoryCount; iLoggerCategory++)
		{
			if (!m_isLoggerAllowed[(int)LogCategory.Misc, iLoggerCategory])
				continue;

			LoggerHandle(LogCategory.Misc, (LoggerCategory)iLoggerCategory, content);
		}
	}

	[Conditional("AVATAR_LOG_TEST_ENABLED")]
	public static void LogTest(string content)
	{
		if (!CanLogOut(LogLevel.Normal))
		{
			return;
		}
		if (string.IsNullOrEmpty(content))
		{
			return;
		}
		//输出Test类型的日志到文件
		for (int iLoggerCategory = 0; iLoggerCategory < LoggerCategoryCount; iLoggerCategory++)
		{
			if (!m_isLoggerAllowed[(int)LogCategory.Test, iLoggerCategory])
				continue;
			LoggerHandle(LogCategory.Test, (LoggerCategory)iLoggerCategory, content);
		}
	}

	public static void ReportCriticalException(Exception e, string message)
	{
	}
	public static void ReportCriticalException(string message, params object[] args)
	{
		if (args != null && args.Length > 0)
		{
			strBuilderForUnityLog.AppendFormat(message, args);
		}
		
		strBuilderForUnityLog.Length = 0;
	}

	//指定播出的信息
	[Conditional("AVATAR_LOG_WARNING_ERROR_ENABLED")]
	public static void LogWarning(string content, params object[] args)
	{
		if (!CanLogOut(LogLevel.Warning))
		{
			return;
		}
		if (string.IsNullOrEmpty(content))
		{
			return;
		}
		if (args.Length == 0)
		{
			Debug.LogWarning(content);
			return;
		}
		strBuilderForUnityLog.AppendFormat(content, args);
		Debug.LogWarning(strBuilderForUnityLog.ToString());
		strBuilderForUnityLog.Length = 0;
	}

	[Conditional("AVATAR_PROFILE_LOG")]
	public static void LogWarningProfile(string content, params object[] args)
	{
		if (!CanLogOut(LogLevel.Warning))
		{
			return;
		}
		if (string.IsNullOrEmpty(content))
		{
			return;
		}
		if (args.Length == 0)
		{
			Debug.LogWarning(content);
			return;
		}
		strBuilderForUnityLog.AppendFormat(content, args);
		Debug.LogWarning(strBuilderForUnityLog.ToString());
		strBuilderForUnityLog.Length = 0;
	}

	[Conditional("AVATAR_LOG_WARNING_ERROR_ENABLED")]
	public static void LogWarning(object obj)
	{
		if (!CanLogOut(LogLevel.Warning))
		{
			return;
		}
		if (obj == null)
		{
			return;
		}
		Debug.LogWarning(obj.ToString());
	}

	
	[Conditional("AVATAR_LOG_NORMAL_ENABLED")]
	public static void ConsoleLog(string content, params object[] args)
	{
		if (!CanLogOut(LogLevel.Normal))
		{
			return;
		}
		if (string.IsNullOrEmpty(content))
		{
			return;
		}
		if (args.Length == 0)
		{
			UnityEngine.Debug.Log(content);
			return;
		}
		strBuilderForUnityLog.AppendFormat(content, args);
		Debug.Log(strBuilderForUnityLog.ToString());
		strBuilderForUnityLog.Length = 0;
	}

	[Conditional("AVATAR_LOG_NORMAL_ENABLED")]
	public static void ConsoleLogInternational(string content, params object[] args)
	{
		if (!CanLogOut(LogLevel.Normal))
		{
			return;
		}
		if (string.IsNullOrEmpty(content))
		{
			return;
		}
		if (args.Length == 0)
		{
			UnityEngine.Debug.Log(content);
			return;
		}
		strBuilderForUnityLog.AppendFormat(content, args);
		Debug.Log(strBuilderForUnityLog.ToString());
		strBuilderForUnityLog.Length = 0;
	}

	[Conditional("AVATAR_LOG_WARNING_ERROR_ENABLED")]
	public static void ConsoleLogError(string content, params object[] args)
	{
		if (!CanLogOut(LogLevel.Error))
		{
			return;
		}
		if (string.IsNullOrEmpty(content))
		{
			return;
		}
		if (args.Length == 0)
		{
			Debug.LogError(content);
			return;
		}
		strBuilderForUnityLog.AppendFormat(content, args);
		Debug.LogError(strBuilderForUnityLog.ToString());
		strBuilderForUnityLog.Length = 0;
	}

	[Conditional("AVATAR_LOG_WARNING_ERROR_ENABLED")]
	public static void ConsoleLogWarning(string content, params object[] args)
	{
		if (!CanLogOut(LogLevel.Warning))
		{
			return;
		}
		if (string.IsNullOrEmpty(content))
		{
			return;
		}
		if (args.Length == 0)
		{
			Debug.LogWarning(content);
			return;
		}
		strBuilderForUnityLog.AppendFormat(content, args);
		Debug.LogWarning(strBuilderForUnityLog.ToString());
		strBuilderForUnityLog.Length = 0;
    }
	[Conditional("AVATAR_LOG_WARNING_ERROR_ENABLED")]
	public static void EditorAssert(bool InCondition, string InFormat=null, params object[] InParameters)
	{
	}
	[Conditional("AVATAR_LOG_WARNING_ERROR_ENABLED")]
	public static void Assert(bool InCondition)
	{
	}
	[Conditional("AVATAR_LOG_WARNING_ERROR_ENABLED")]
	public static void Assert(bool InCondition, string InFormat)
	{
	}

	[Conditional("AVATAR_LOG_WARNING_ERROR_ENABLED")]
	public static void Assert(bool InCondition, string InFormat, params object[] InParameters)
	{
		if (!InCondition)
		{
			try
			{ //在lua里 InFormat参数有可能为nil，这种情况下不能在LogString里做string.format
				string AssertStackTrace=null;
				if (!string.IsNullOrEmpty(InFormat))
				{
					try
					{
						if (InParameters != null)
							AssertStackTrace = string.Format(InFormat, InParameters);
						else
							AssertStackTrace = InFormat;
					}
					catch (System.Exception){}
				}
			}
			catch (System.Exception)
			{
			}
		}
	}

	[Conditional("AVATAR_LOG_NORMAL_ENABLED")]
	public static void CustomLog(string str, params object[] InParameters)
	{
		try
		{
			if (InParameters != null)
				str = string.Format(str, InParameters);

			str = System.DateTime.Now.ToString("yyyyMMdd_HHmmss ") + str;
		}
		catch (System.Exception)
		{
			
		}
	}

	[Conditional("AVATAR_LOG_NORMAL_ENABLED")]
	public static void CustomLog(string str)
	{
	}


	///--------消息过滤--------///
	static bool CanLogOut(LogLevel lv)
	{
		if ((int)CurLevel >= (int)lv)
		{
			return true;
		}
		return false;
	}



}//DebugHelper以上//

///--------屏幕调试--------///
public class DebugPrinter : MonoBehaviour
{
	static bool mHasException = false;
	static bool mHasError = false;
	static List<string> mLines = new List<string>();
	static List<string> mLinesError = new List<string>();
	static DebugPrinter mInstance = null;
	static DebugHelper mDebugHelperInstance = null;

	static GUIStyle errorStyle = new GUIStyle();
    static string[] mFilterOutKey = new string[] {
	};

	private Vector2 scrollPosition;
	private string mPlayerOpenID = "";
	private string mFPS = "";

	public static bool HasException
	{
		get
		{
			return mHasException;
		}
	}
	
	public static bool HasError
	{
		get
		{
			return mHasError;
		}
	}


	[Conditional("AVATAR_LOG_TO_SCREEN_ENABLED")]
	public static void CreateInstance()
	{
		if (mInstance == null)
		{
			GameObject debugHelpergo = new GameObject("DebugHelper");
			mDebugHelperInstance = debugHelpergo.AddComponent<DebugHelper>();
			GameObject.DontDestroyOnLoad(debugHelpergo);

			GameObject go = new GameObject("DebugPrinter");
			mInstance = go.AddComponent<DebugPrinter>();
			GameObject.DontDestroyOnLoad(go);

			errorStyle.normal.textColor = new Color(1.0f,0.0f,0.0f);
		}
	}

	public static bool FilterOut(string text)
	{
		for (int i = 0; i < mFilterOutKey.Length; i++)
		{
			if (text.Contains(mFilterOutKey[i]))
			{
				return true;
			}
		}

		return false;
	}

	static void LogString(string text, bool bAsError)
	{
		if (Application.isPlaying)
		{
			if (bAsError && !FilterOut(text))
			{
				mLinesError.Add(text);
				mHasError = true;
			}
            else
            {
                mLines.Add(text);
            }
        }
	}

	[Conditional("AVATAR_LOG_TO_SCREEN_ENABLED")]
	public static void Log(params object[] objs)
	{
		if (!DebugHelper.IsShowErrorLogToScreenFromGM) return;

		LogString(DebugPrinter.Concat(objs), false);
	}

	[Conditional("AVATAR_LOG_TO_SCREEN_ENABLED")]
	public static void LogFormat(string format, params object[] args)
	{
		if (!DebugHelper.IsShowErrorLogToScreenFromGM) return;

		Debug.LogFormat(format, args);	
	}
	
	[Conditional("AVATAR_LOG_TO_SCREEN_ENABLED")]
	public static void LogWarning(object message)
	{
		if (!DebugHelper.IsShowErrorLogToScreenFromGM) return;

		UnityEngine.Debug.LogWarning(message);
	}
	
	[Conditional("AVATAR_LOG_TO_SCREEN_ENABLED")]
	public static void LogErrorFormat(string format, params object[] args)
	{
		if (!DebugHelper.IsShowErrorLogToScreenFromGM) return;

		Debug.LogErrorFormat(format, args);	
	}
	
	[Conditional("AVATAR_LOG_TO_SCREEN_ENABLED")]
	public static void LogWarningFormat(string format, params object[] args)
	{
		if (!DebugHelper.IsShowErrorLogToScreenFromGM) return;

		UnityEngine.Debug.LogWarningFormat(format, args);
	}

	[Conditional("AVATAR_LOG_TO_SCREEN_ENABLED")]
	public static void LogError(params object[] objs)
	{
		if (!DebugHelper.IsShowErrorLogToScreenFromGM) return;

		LogString(DebugPrinter.Concat(objs), true);
	}

	[Conditional("AVATAR_LOG_TO_SCREEN_ENABLED")]
	public static void LogException(params object[] objs)
	{
		if (!DebugHelper.IsShowErrorLogToScreenFromGM) return;
		//先清除通过LogError添加的错误
		if (HasError)
			ClearError(false);
		mHasException = true;
	}

	public static void ClearError(bool hasError)
	{
		mHasError = hasError;
		mHasException = HasError;
	}

	static string Concat(params object[] objs)
	{
		string text = "";
		for (int i = 0; objs != null && i < objs.Length; i++)
		{
			if (i == 0)
				text += Convert.ToString(objs[i]);
			else
				text = text + ", " + Convert.ToString(objs[i]);
		}
		return text;
	}

	[Conditional("AVATAR_LOG_TO_SCREEN_ENABLED")]
    void OnGUI()
    {
		if (DebugHelper.IsShowErrorLogToScreenFromGM)
		{
			scrollPosition = GUILayout.BeginScrollView(scrollPosition, GUILayout.Width(Screen.width), GUILayout.Height(Screen.height - 100));
			for (int i = 0; i < mLinesError.Count; i++)
			{
				GUILayout.Label(mLinesError[i], errorStyle);
			}

			for (int i = 0; i < mLines.Count; i++)
			{
				GUILayout.Label(mLines[i]);
			}

			GUILayout.EndScrollView();
		}

        int lineIndex = 1;
		lineIndex++;
		if (!string.IsNullOrEmpty(mFPS))
		{
			GUI.Label(new Rect(0, Screen.height - lineIndex * 20, 600, 20), "FPS: " + mFPS);
		}
		lineIndex++;
		GUI.Label(new Rect(0, Screen.height - lineIndex * 20, 600, 20), "DeviceModel: " + SystemInfo.deviceModel);
		lineIndex++;
	}
	
	[Conditional("AVATAR_LOG_TO_SCREEN_ENABLED")]
	public static void TryToEnableLog()
	{
		DebugHelper.IsShowWhiteLogToScreenFromGM = true;
	}

	[Conditional("AVATAR_LOG_TO_SCREEN_ENABLED")]
	public static void ShowDebuger(string curLanguage)
	{

	}

	public static string PlayerOpenID()
	{
		return mInstance.mPlayerOpenID;
	}

	[Conditional("AVATAR_LOG_TO_SCREEN_ENABLED")]
	public static void ShowPlayerOpenID(string playerOpenID)
	{
		mInstance.mPlayerOpenID = playerOpenID;
	}

	[Conditional("AVATAR_LOG_TO_SCREEN_ENABLED")]
	public static void ShowFPS(float fsp)
	{
		mInstance.mFPS = fsp.ToString();
	}

	public struct MEMORY_INFO
	{
		public uint dwLength;
		public uint dwMemoryLoad;
		public ulong dwTotalPhys;
		public ulong dwAvailPhys;
		public ulong dwTotalPageFile;
		public ulong dwAvailPageFile;
		public ulong dwTotalVirtual;
		public ulong dwAvailVirtual;
	}

	public static long StartGameMemory = 0;

	public static long GetMemoryStatus()
	{
		return 0;
	}

	[Conditional("AVATAR_LOG_TO_SCREEN_ENABLED")]
	public static void ShowMemoryStatus()
	{
	}
}


public interface ILogCommand
{
	bool Execute();
}
public enum LoggerCategory
{
	LocalFile = 0,
	Remote = 1,
}
public enum LogCategory
{
	Normal = 0,
	Msg = 1,
	Misc = 2,
	Test = 3,
}
public enum LoggerStatus
{
	On = 0,
	Off = 1,
}
public interface ILogger
{
	//日志文件
	string GetFileName();
	LoggerCategory Category { get; }
	LoggerStatus Status { get; set; }
	void Start();
	void Stop();
	void Open();
	void Close();
	void WriteLine(string line);
}
public interface ILoggerGenerator
{
	ILogger GetLogger(LoggerCategory loggerCategory, LogCategory logCategory, string openId);
}//ILogger//ILoggerGenerator//

public static class CMemoryChecker
{
	public static HashSet<string> whitelist;

	private static long PreMemorySize = 0;
	
	[Conditional("AVATAR_MEM_CHECK_ENABLED")]
	public static void SnapBegin()
	{
		PreMemorySize = System.GC.GetTotalMemory(false);
	}
	
	[Conditional("AVATAR_MEM_CHECK_ENABLED")]
	public static void SnapReport(string strDesc)
	{
		PreMemorySize = System.GC.GetTotalMemory(false);
	}

	[Conditional("AVATAR_MEM_CHECK_ENABLED")]
	public static void SnapReport(string strTag, string desc)
	{
		PreMemorySize = System.GC.GetTotalMemory(false);
	}
}
