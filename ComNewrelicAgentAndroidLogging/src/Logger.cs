namespace Com.Newrelic.Agent.Android.Logging {
	/// <summary>
	/// The constants holder of the Java Logger interface; LoggerConsts derives from it.
	/// </summary>
	[global::Android.Runtime.Register ("com/newrelic/agent/android/logging/Logger", DoNotGenerateAcw=true)]
	public abstract class Logger : global::Java.Lang.Object
	{
	}
}
