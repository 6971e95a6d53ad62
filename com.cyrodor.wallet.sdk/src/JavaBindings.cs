// The company's Java libraries that the async sign-in wrapper imports; nothing of them is used yet.
namespace Com.Cyteno.Core.Sdk
{
    internal static class Sdk
    {
    }
}

namespace Js.Util
{
    internal static class Util
    {
    }
}

namespace Com.Cyrodor.BeaconAndroidLib
{
    internal static class Service
    {
    }
}

namespace Com.Cyrodor.Beacon
{
    internal static class Device
    {
    }
}
