/*
 * Registers an abstract Logger subclass under the Java Logger name; Obsolete with error set to
 * true makes every reference to it a compile error.
 */
using System;
using Android.Runtime;

using Android.Views;
using Android.Webkit;

namespace Com.Newrelic.Agent.Android.Logging {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.newrelic.agent.android.logging']/class[@name='Logger']"
	[global::Android.Runtime.Register ("com/newrelic/agent/android/logging/Logger", DoNotGenerateAcw=true)]
	[global::System.Obsolete ("Use the 'Logger' type. This type will be removed in a future release.", true)]
	public abstract class LoggerConsts : global::Com.Newrelic.Agent.Android.Logging.Logger
	{

		/// <summary>
		/// Private, so nothing outside this class can construct or subclass it.
		/// </summary>
		private LoggerConsts() {}
	}
}
