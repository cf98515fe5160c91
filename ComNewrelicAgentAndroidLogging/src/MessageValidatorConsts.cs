/*
 * Registers an abstract MessageValidator subclass under the Java MessageValidator name;
 * DoNotGenerateAcw means no Java callable wrapper is created for it, and any reference fails to
 * compile.
 */
using System;
using Android.Runtime;

using Android.Views;
using Android.Webkit;

namespace Com.Newrelic.Agent.Android.Logging {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.newrelic.agent.android.logging']/class[@name='MessageValidator']"
	[global::Android.Runtime.Register ("com/newrelic/agent/android/logging/MessageValidator", DoNotGenerateAcw=true)]
	[global::System.Obsolete ("Use the 'MessageValidator' type. This type will be removed in a future release.", true)]
	public abstract class MessageValidatorConsts : global::Com.Newrelic.Agent.Android.Logging.MessageValidator
	{

		/// <summary>
		/// The only constructor is private, so no instance or outside subclass can exist.
		/// </summary>
		private MessageValidatorConsts() {}
	}
}
