/*
 * Maps the Java CycledLeScanCallback interface to C#, with OnCycleEnd taking no arguments and
 * OnLeScan receiving a BluetoothDevice along with the values listed in its signature.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Org.Altbeacon.Beacon.Service.Scanner {
	[Register ("org/altbeacon/beacon/service/scanner/CycledLeScanCallback", "", "Org.Altbeacon.Beacon.Service.Scanner.ICycledLeScanCallbackInvoker")]
	public interface ICycledLeScanCallback : IJavaObject, IDisposable, global::Java.Interop.IJavaPeerable {

		[Register ("onCycleEnd", "()V", "GetOnCycleEndHandler:Org.Altbeacon.Beacon.Service.Scanner.ICycledLeScanCallbackInvoker, com.cyrodor.access.beacon.AndroidBeaconLibrary")]
		void OnCycleEnd ();

		/// <summary>
		/// The JNI signature (Landroid/bluetooth/BluetoothDevice;I[BJ)V fixes the argument order as
		/// device, int, byte array, long, with a void return.
		/// </summary>
		[Register ("onLeScan", "(Landroid/bluetooth/BluetoothDevice;I[BJ)V", "GetOnLeScan_Landroid_bluetooth_BluetoothDevice_IarrayBJHandler:Org.Altbeacon.Beacon.Service.Scanner.ICycledLeScanCallbackInvoker, com.cyrodor.access.beacon.AndroidBeaconLibrary")]
		void OnLeScan (global::Android.Bluetooth.BluetoothDevice p0, int p1, byte[] p2, long p3);
	}
}
