/*
 * Holds details about a third-party package: name, version, licence, import type, source code,
 * usage, modification, distribution and two link fields, all as strings. FromJsonObject fills
 * every property from the JObject entry whose key matches that property's name exactly, reading
 * each one through the ValueOf extension from CoreUtils. Callers therefore need JSON keys spelled
 * like the property names. Failures are logged rather than thrown, so the object may end up only
 * partly filled.
 */
using System;
using com.cyrodor.Access.CoreUtils;
using Newtonsoft.Json.Linq;


namespace com.cyrodor.Access.Models
{
    public class ThirdPartyData
    {
        private string packageName, packageVersion, packageLicense, importType, sourceCode, packageUsage, packageModification, packageDistribution, directLinkToLicenseWithinThePackage, directLinkToSourceCode;
        public string PackageName { get => packageName; set => packageName = value; }
        public string PackageVersion { get => packageVersion; set => packageVersion = value; }
        public string PackageLicense { get => packageLicense; set => packageLicense = value; }
        public string ImportType { get => importType; set => importType = value; }
        public string SourceCode { get => sourceCode; set => sourceCode = value; }
        public string PackageUsage { get => packageUsage; set => packageUsage = value; }
        public string PackageModification { get => packageModification; set => packageModification = value; }
        public string PackageDistribution { get => packageDistribution; set => packageDistribution = value; }
        public string DirectLinkToLicenseWithinThePackage { get => directLinkToLicenseWithinThePackage; set => directLinkToLicenseWithinThePackage = value; }
        public string DirectLinkToSourceCode { get => directLinkToSourceCode; set => directLinkToSourceCode = value; }

        public void FromJsonObject(JObject jObject)
        {
            // Any exception from the reads is logged through AppLogger.Error and swallowed, and
            // the caller gets no signal. Because the assignments run in order, properties set
            // before the failing read keep their new values, and the rest keep whatever they held
            // before.
            try
            {
                // nameof ties each JSON key to its property's name, so renaming a property also
                // changes the key that is read.
                PackageName = jObject.ValueOf(nameof(PackageName));
                PackageVersion = jObject.ValueOf(nameof(PackageVersion));
                PackageLicense = jObject.ValueOf(nameof(PackageLicense));
                ImportType = jObject.ValueOf(nameof(ImportType));
                SourceCode = jObject.ValueOf(nameof(SourceCode));
                PackageUsage = jObject.ValueOf(nameof(PackageUsage));
                PackageModification = jObject.ValueOf(nameof(PackageModification));
                PackageDistribution = jObject.ValueOf(nameof(PackageDistribution));
                DirectLinkToLicenseWithinThePackage = jObject.ValueOf(nameof(DirectLinkToLicenseWithinThePackage));
                DirectLinkToSourceCode = jObject.ValueOf(nameof(DirectLinkToSourceCode));
            }
            catch (Exception e)
            {
                AppLogger.Error(nameof(FromJsonObject), "Got Exception", e);
            }
        } //End of Method FromJsonObject
    }
}
