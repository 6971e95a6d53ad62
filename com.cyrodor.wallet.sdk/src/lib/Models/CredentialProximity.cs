/*
 * Three proximity states; an unset field of this type defaults to AuthenticationZone, value 0.
 */
namespace com.cyrodor.wallet.sdk.lib.Models
{
    public enum CredentialProximity
    {
        AuthenticationZone,
        DeviceZone,
        Unknown
    }
}
