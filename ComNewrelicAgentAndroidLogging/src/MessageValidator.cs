namespace Com.Newrelic.Agent.Android.Logging {
	/// <summary>
	/// The constants holder of the Java MessageValidator interface; MessageValidatorConsts derives
	/// from it.
	/// </summary>
	[global::Android.Runtime.Register ("com/newrelic/agent/android/logging/MessageValidator", DoNotGenerateAcw=true)]
	public abstract class MessageValidator : global::Java.Lang.Object
	{
	}
}
