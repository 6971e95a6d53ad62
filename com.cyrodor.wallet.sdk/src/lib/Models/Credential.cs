/*
 * Holds one wallet credential as plain settable properties: identity and credential system ids and
 * names, contact and organization details, card image paths, license status, sensor connection
 * state and three dates. Each date setter also recomputes a matching tick value through
 * TimeHelper.TimeTicks. The tick properties have private setters, so in this class only the date
 * setters write them, which keeps each tick value tied to its date. No property checks its input;
 * every string, null included, is stored as given.
 */
using System;

namespace com.cyrodor.wallet.sdk.lib.Models
{
    public class Credential
    {
        string id;
        public string Id
        {
            get { return id; }
            set { id = value; }
        }

        string username;
        public string Username
        {
            get { return username; }
            set { username = value; }
        }

        string userIdentifier;
        public string UserIdentifier
        {
            get { return userIdentifier; }
            set { userIdentifier = value; }
        }

        string identitySystemId;
        public string IdentitySystemId
        {
            get { return identitySystemId; }
            set { identitySystemId = value; }
        }

        string identitySystemName;
        public string IdentitySystemName
        {
            get { return identitySystemName; }
            set { identitySystemName = value; }
        }

        string credentialSystemId;
        public string CredentialSystemId
        {
            get { return credentialSystemId; }
            set { credentialSystemId = value; }
        }

        string credentialIdentifier;
        public string CredentialIdentifier
        {
            get { return credentialIdentifier; }
            set { credentialIdentifier = value; }
        }

        string contactEmail;
        public string ContactEmail
        {
            get { return contactEmail; }
            set { contactEmail = value; }
        }

        string organizationName;
        public string OrganizationName
        {
            get { return organizationName; }
            set { organizationName = value; }
        }

        /// <summary>
        /// Starts at DateTime.MinValue while LastUseTimeTicks starts at 0, and the two are linked
        /// only once this setter runs, so a date never assigned keeps ticks at 0 whatever
        /// TimeHelper.TimeTicks would return for MinValue.
        /// </summary>
        DateTime lastUseDate = DateTime.MinValue;
        public DateTime LastUseDate
        {
            get { return lastUseDate; }
            set 
            { 
                lastUseDate = value;
                // Runs after the field is stored because the tick value is computed from
                // lastUseDate, so swapping these two lines would convert the previous date instead
                // of the new one.
                LastUseTimeTicks = global::TimeHelper.TimeTicks(lastUseDate);
            }
        }

        /// <summary>
        /// Same pairing as LastUseDate: until assigned, the date reads MinValue and ExpireTimeTicks
        /// reads 0.
        /// </summary>
        DateTime expireDate = DateTime.MinValue;
        public DateTime ExpireDate
        {
            get { return expireDate; }
            set 
            { 
                expireDate = value;
                // Depends on expireDate already holding the new value, as in the LastUseDate
                // setter.
                ExpireTimeTicks = global::TimeHelper.TimeTicks(expireDate);
            }
        }

        /// <summary>
        /// Same pairing again: EffectiveTimeTicks stays 0 until this property is assigned at least
        /// once.
        /// </summary>
        DateTime effectiveDate = DateTime.MinValue;
        public DateTime EffectiveDate
        {
            get { return effectiveDate; }
            set 
            { 
                effectiveDate = value;
                EffectiveTimeTicks = global::TimeHelper.TimeTicks(effectiveDate);
            }
        }

        string autoAuthenticate;
        public string AutoAuthenticate
        {
            get { return autoAuthenticate; }
            set { autoAuthenticate = value; }
        }

        bool autoAuthenticateChangeable;
        public bool AutoAuthenticateChangeable
        {
            get { return autoAuthenticateChangeable; }
            set { autoAuthenticateChangeable = value; }
        }

        string frontImagePath;
        public string FrontImagePath
        {
            get { return frontImagePath; }
            set { frontImagePath = value; }
        }

        string backImagePath;
        public string BackImagePath
        {
            get { return backImagePath; }
            set { backImagePath = value; }
        }

        bool isSupportPassDesign = false;
        public bool IsSupportPassDesign
        {
            get { return isSupportPassDesign; }
            set { isSupportPassDesign = value; }
        }

        /// <summary>
        /// The private setter means only the LastUseDate setter in this class writes this value.
        /// </summary>
        long lastUseTimeTicks = 0;
        public long LastUseTimeTicks
        {
            get { return lastUseTimeTicks; }
            private set { lastUseTimeTicks = value; }
        }

        /// <summary>
        /// Written only by the ExpireDate setter, so it changes whenever ExpireDate is assigned.
        /// </summary>
        long expireTimeTicks = 0;
        public long ExpireTimeTicks
        {
            get { return expireTimeTicks; }
            private set { expireTimeTicks = value; }
        }

        /// <summary>
        /// Written only by the EffectiveDate setter, so it changes whenever EffectiveDate is
        /// assigned.
        /// </summary>
        long effectiveTimeTicks = 0;
        public long EffectiveTimeTicks
        {
            get { return effectiveTimeTicks; }
            private set { effectiveTimeTicks = value; }
        }

        LicenseStatus licenseStatus;
        public LicenseStatus LicenseStatus
        {
            get { return licenseStatus; }
            set { licenseStatus = value; }
        }

        /// <summary>
        /// Backing field for IsSenSorConnected, declared apart from its property, and it starts
        /// false.
        /// </summary>
        bool isSenSorConnected = false;

        string connectedSensorName;
        public string ConnectedSensorName
        {
            get { return connectedSensorName; }
            set { connectedSensorName = value; }
        }

        public bool IsSenSorConnected {
        get { return isSenSorConnected; }
            set { isSenSorConnected = value; }
        }
    }
}
