/*
 * Checks the AltBeacon distance binding from managed code. It covers a managed calculator, a
 * calculator made on the Java side and reached through GetObject, and a Java object of the wrong
 * type. It also checks CacheFacade when nothing provides ICacheService.
 */
using System;
using Android.Runtime;
using Java.Interop;
using Org.Altbeacon.Beacon.Distance;
using Xunit;

public class BeaconTests
{
    [Fact]
    public void CalculateDistance_WeakerRssiIsFarther()
    {
        var calculator = new ModelSpecificDistanceCalculator(null, null);

        double near = calculator.CalculateDistance(-59, -60);
        double far = calculator.CalculateDistance(-59, -80);

        // With the same tx power of -59, a signal 20 dB weaker must come out more than three times
        // as far.
        Assert.True(far > 3 * near);
    }

    [Fact]
    public void DistanceCalculatorInvoker_WrapsAJavaCalculator()
    {
        // A calculator that the Java side made, with no managed peer yet, as AltBeacon hands one over.
        var javaCalculator = JavaVM.NewRef(new Org.Altbeacon.Beacon.Distance.JavaSide.ModelSpecificDistanceCalculator(null, null));

        // DoNotTransfer leaves the reference with the test; with no managed peer yet, the lookup
        // builds the invoker wrapper.
        var calculator = Java.Lang.Object.GetObject<IDistanceCalculator>(javaCalculator, JniHandleOwnership.DoNotTransfer);

        Assert.Equal("IDistanceCalculatorInvoker", calculator.GetType().Name);
        Assert.Equal(new ModelSpecificDistanceCalculator(null, null).CalculateDistance(-59, -75), calculator.CalculateDistance(-59, -75));
    }

    [Fact]
    public void DistanceCalculatorInvoker_RefusesAnotherJavaObject()
    {
        var handle = JavaVM.NewRef(new Org.Altbeacon.Beacon.Distance.AndroidModel("13", "TQ1A", "Pixel", "Google"));

        // The handle points at an AndroidModel, which the cast must reject naming the Java
        // interface.
        var error = Assert.Throws<InvalidCastException>(() => Java.Lang.Object.GetObject<IDistanceCalculator>(handle, JniHandleOwnership.DoNotTransfer));

        Assert.Contains("org.altbeacon.beacon.distance.DistanceCalculator", error.Message);
    }

    [Fact]
    public void CacheFacade_WithoutService_RaisesItsMessage()
    {
        // Forms is started, but no ICacheService is registered.
        Xamarin.Forms.Forms.Init(null, null);

        var error = Assert.Throws<Exception>(() => CacheFacade.GetCount());

        Assert.Equal("ICacheService is not implemented or injected.", error.Message);
    }
}
