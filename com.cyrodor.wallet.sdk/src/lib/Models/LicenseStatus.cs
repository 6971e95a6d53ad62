/*
 * Four license states numbered 0 to 3; an unset field holds APPROVE, value 0.
 */
namespace com.cyrodor.wallet.sdk.lib.Models
{
    public enum LicenseStatus {
        APPROVE,
        PENDING,
        DECLINE,
        UNKNOW
    }
}
