/*
 * Describes one media file on the device by a path, a MIME-type string, an optional GPS position,
 * a CRC-32 and an owning user id. GetFullPath turns the stored Path or RelativePath into an
 * absolute location under the access content folder, and both the checksum test and LocalStoreId
 * build on that result. The constructor sets up the checksum test as a lazy value, so it runs at
 * most once per instance, on the first FileValid call, and it may delete the file on disk when it
 * fails.
 */
using ICSharpCode.SharpZipLib.Checksum;
using System;
using System.IO;
using System.Text;

namespace com.cyrodor.Access.Models
{
    public class MediaFile : BaseIdentity, HasParent
    {
        public const string MEDIA_FOLDER = "cyrodor_access";
        /// <summary>
        /// Sentinel for "no checksum known"; with it the lazy check only tests that the file
        /// exists.
        /// </summary>
        public const long NONE_CRC32_INFO = long.MinValue;
        private const string DEFAULT_FILE_TYPE = "image/jpeg";

        private byte[] data;
        private readonly string fileType = DEFAULT_FILE_TYPE;
        private GeoPoint gpsPos;

        private string path;
        private string RelativePatch;
        private bool isExternal;
        private long crc32;

        private long userId;
        public string FileType => fileType;

        [Newtonsoft.Json.JsonIgnore]
        public byte[] BytesData { get => data; set => data = value; }

        public GeoPoint GPSPos { get => gpsPos; set { this.gpsPos = value; } }

        /// <summary>
        /// - path of the media file inside the cyrodor_access folder (without the file:/...)
        /// </summary>
        [Obsolete]
        public string Path { get => path; set { this.path = value; } }


        /// <summary>
        /// - path of the media file inside the cyrodor_access folder (without the file:/...)
        /// </summary>
        public string RelativePath { get => RelativePatch; set => RelativePatch = value; }


        /// <summary>
        /// - if the file is created/reside inside the external storage device
        /// </summary>
        public bool Local { get => isExternal; set => isExternal = value; }


        public long CRC32 { get => crc32; set => crc32 = value; }
        public long UserID { get => userId; set => userId = value; }


        /// <summary>
        /// Cases are tried in order: an empty Path falls back to RelativePath, a Path already
        /// inside the access content folder is returned as is, a Path with "/cyrodor_access/" after
        /// its start is rebased on this device's folder, and anything else yields an empty string.
        /// </summary>
        public string GetFullPath()
        {
            if (StringUtils.IsEmpty(Path))
                return DeviceCacher.ContentFolder(ContentFolderType.Access, RelativePath);

            if (Path.Contains(DeviceCacher.ContentFolder(ContentFolderType.Access)))
                return Path;

            int pos;
            // A match at index zero is ignored. Substring(pos + 1) keeps the folder name, e.g.
            // "/x/cyrodor_access/a.jpg" gives "cyrodor_access/a.jpg", which is also stored into
            // RelativePath.
            if ((pos = Path.IndexOf("/cyrodor_access/")) > 0)
            {
                // As a side effect, calling GetFullPath can overwrite RelativePath.
                RelativePath = Path.Substring(pos + 1);
                Logger.i("MediaFile", "Patch = " + Path + ", Relative Path =  " + RelativePath);

                return DeviceCacher.ContentFolder(ContentFolderType.Access, RelativePath);
            }

            return "";
        }

        public MediaFile(string path, string fileType,
                         GeoPoint gpsPos = null,
                         long crc32 = NONE_CRC32_INFO)
        {
            this.Path = path;
            this.fileType = fileType;
            this.GPSPos = gpsPos;

            this.CRC32 = crc32;

            // The lambda reads Path, RelativePath and CRC32 when it first runs, not at
            // construction, and later changes to them do not rerun the check.
            CrcCheck = new Lazy<bool>(() =>
            {
                long crc;
                bool res = false;
                string fullpath = GetFullPath();

                try
                {
                    if (!File.Exists(fullpath))
                        return false;

                    if (CRC32 == NONE_CRC32_INFO)
                        return true;

                    // Calculate
                    Crc32 checksum = new Crc32();
                    checksum.Update(File.ReadAllBytes(fullpath));
                    crc = checksum.Value;

                    // A computed value of zero never matches, so the file is then deleted like any
                    // other mismatch.
                    if (crc > 0 && crc == CRC32)
                    {
                        res = true;
                    }
                    else
                    {
                        File.Delete(fullpath);
                    }
                }
                catch (Exception ex)
                {
                    Logger.f("Media", $"Got exception {ex}");
                    // Any failure, including a read error, also removes the file; an error during
                    // that delete is swallowed so the result stays false.
                    try
                    {
                        File.Delete(fullpath);
                    }
                    catch { } // Hide this exception!
                    res = false;
                }

                return res;
            });
        }


        private readonly Lazy<bool> CrcCheck;

        /// <summary>
        /// Returns the cached lazy result, so only the first call does file I/O and may delete the
        /// file.
        /// </summary>
        public bool FileValid(bool isImage = true)
        {
            return CrcCheck.Value;
        }

        /// <summary>
        /// The same full path gives the same id; BitConverter reads the first eight hash bytes in
        /// machine byte order, so the hash needs at least eight bytes.
        /// </summary>
        public override long LocalStoreId()
        {
            string fid = GetFullPath();
            byte[] hash = HashChecksums.GetInstance().hash32(Encoding.UTF8.GetBytes(fid));

            return BitConverter.ToInt64(hash, 0);
        }

        public override string CacheId() => LocalStoreId().ToString();

        public long GetParentID() => UserID;
    }
}
