/*
 * Maps the Java BootstrapNotifier interface to C#, adding an ApplicationContext getter to the
 * members inherited from IMonitorNotifier.
 */
using Android.Content;
using Android.Runtime;
using Java.Interop;
using System;

namespace Org.Altbeacon.Beacon.Startup {
	/// <summary>
	/// Marked Obsolete, so any C# code that references this interface gets a build warning.
	/// </summary>
	[Obsolete ("This class is obsoleted in this android platform")]
	[Register ("org/altbeacon/beacon/startup/BootstrapNotifier", "", "Org.Altbeacon.Beacon.Startup.IBootstrapNotifierInvoker")]
	public interface IBootstrapNotifier : IMonitorNotifier, IJavaObject, IDisposable, global::Java.Interop.IJavaPeerable {

		Context ApplicationContext {
			[Register ("getApplicationContext", "()Landroid/content/Context;", "GetGetApplicationContextHandler:Org.Altbeacon.Beacon.Startup.IBootstrapNotifierInvoker, com.cyrodor.access.beacon.AndroidBeaconLibrary")] get;
		}
	}
}
