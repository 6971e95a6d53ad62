/*
 * Maps the Java NonBeaconLeScanCallback interface to C#. Its single method takes a
 * BluetoothDevice, an int and a byte array.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Org.Altbeacon.Beacon.Service.Scanner {
	[Register ("org/altbeacon/beacon/service/scanner/NonBeaconLeScanCallback", "", "Org.Altbeacon.Beacon.Service.Scanner.INonBeaconLeScanCallbackInvoker")]
	public interface INonBeaconLeScanCallback : IJavaObject, IDisposable, global::Java.Interop.IJavaPeerable {

		/// <summary>
		/// Unlike OnLeScan in ICycledLeScanCallback, this signature has no trailing long argument.
		/// </summary>
		[Register ("onNonBeaconLeScan", "(Landroid/bluetooth/BluetoothDevice;I[B)V", "GetOnNonBeaconLeScan_Landroid_bluetooth_BluetoothDevice_IarrayBHandler:Org.Altbeacon.Beacon.Service.Scanner.INonBeaconLeScanCallbackInvoker, com.cyrodor.access.beacon.AndroidBeaconLibrary")]
		void OnNonBeaconLeScan (global::Android.Bluetooth.BluetoothDevice p0, int p1, byte[] p2);
	}
}
