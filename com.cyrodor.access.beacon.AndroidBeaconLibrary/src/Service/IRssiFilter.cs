/*
 * Declares the C# side of the Java interface org/altbeacon/beacon/service/RssiFilter, so .NET code
 * can call or implement it. Values go in through AddMeasurement and are read back through
 * MeasurementCount, CalculateRssi and NoMeasurementsAvailable.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Org.Altbeacon.Beacon.Service {
	[Register ("org/altbeacon/beacon/service/RssiFilter", "", "Org.Altbeacon.Beacon.Service.IRssiFilterInvoker")]
	public interface IRssiFilter : IJavaObject, IDisposable, global::Java.Interop.IJavaPeerable {

		int MeasurementCount {
			[Register ("getMeasurementCount", "()I", "GetGetMeasurementCountHandler:Org.Altbeacon.Beacon.Service.IRssiFilterInvoker, com.cyrodor.access.beacon.AndroidBeaconLibrary")] get;
		}

		/// <summary>
		/// The Java signature takes a boxed java.lang.Integer rather than a primitive int, so
		/// callers must pass a Java.Lang.Integer object.
		/// </summary>
		[Register ("addMeasurement", "(Ljava/lang/Integer;)V", "GetAddMeasurement_Ljava_lang_Integer_Handler:Org.Altbeacon.Beacon.Service.IRssiFilterInvoker, com.cyrodor.access.beacon.AndroidBeaconLibrary")]
		void AddMeasurement (global::Java.Lang.Integer p0);

		[Register ("calculateRssi", "()D", "GetCalculateRssiHandler:Org.Altbeacon.Beacon.Service.IRssiFilterInvoker, com.cyrodor.access.beacon.AndroidBeaconLibrary")]
		double CalculateRssi ();

		[Register ("noMeasurementsAvailable", "()Z", "GetNoMeasurementsAvailableHandler:Org.Altbeacon.Beacon.Service.IRssiFilterInvoker, com.cyrodor.access.beacon.AndroidBeaconLibrary")]
		bool NoMeasurementsAvailable ();
	}
}
