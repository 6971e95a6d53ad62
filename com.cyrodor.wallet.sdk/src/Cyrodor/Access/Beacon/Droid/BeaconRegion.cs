using System;
using System.Collections.Generic;
using Org.Altbeacon.Beacon;

namespace Cyrodor.Access.Beacon.Droid
{
    /// <summary>
    /// A region the beacon service watches: the beacons of one UUID, and of one major and minor when given.
    /// </summary>
    public class BeaconRegion : IItem
    {
        internal BeaconRegion(Guid uuid, string name, int? major, int? minor)
        {
            Uuid = uuid;
            Region = new Region(name, Identifier.Parse(uuid.ToString()),
                major == null ? null : Identifier.FromInt(major.Value), minor == null ? null : Identifier.FromInt(minor.Value));
        }

        public string Name => Region.UniqueId;

        internal Guid Uuid { get; }

        public IList<string> Tags { get; } = new List<string>();

        internal Region Region { get; }

        internal bool Monitored { get; set; }

        internal bool Ranged { get; set; }
    }
}
