/*
 * Maps the Java BeaconSimulator interface to C#, exposing one read-only property backed by the
 * Java getBeacons method.
 */
using Android.Runtime;
using Java.Interop;
using System;
using System.Collections.Generic;

namespace Org.Altbeacon.Beacon.Simulator {
	[Register ("org/altbeacon/beacon/simulator/BeaconSimulator", "", "Org.Altbeacon.Beacon.Simulator.IBeaconSimulatorInvoker")]
	public interface IBeaconSimulator : IJavaObject, IDisposable, global::Java.Interop.IJavaPeerable {

		IList<Beacon> Beacons {
			// Java returns a java.util.List, which is surfaced here as IList<Beacon>.
			[Register ("getBeacons", "()Ljava/util/List;", "GetGetBeaconsHandler:Org.Altbeacon.Beacon.Simulator.IBeaconSimulatorInvoker, com.cyrodor.access.beacon.AndroidBeaconLibrary")] get;
		}
	}
}
