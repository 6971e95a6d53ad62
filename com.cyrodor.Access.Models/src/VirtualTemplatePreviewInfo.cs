/*
 * Holds the user, card and template values shown in a virtual template preview and ties each one
 * to an upper-case API key. The fieldMap override extends the base class's map from API key to
 * property name with one entry per key. ToJson builds a JObject under the same keys from the
 * current property values. Both methods share the constants below, so a renamed key changes in
 * both directions together.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace com.cyrodor.Access.Models
{
    public class VirtualTemplatePreviewInfo : BaseIdentity
    {
        /// <summary>
        /// Wire names shared by fieldMap and ToJson; 13 keys, one per property except Effective.
        /// </summary>
        private const string AVATAR_U_R_L_API = "AVATAR_U_R_L";
        private const string BUILDING_SYSTEM_KEY_API = "BUILDING_SYSTEM_KEY";
        private const string CARD_NUMBER_API = "CARD_NUMBER";
        private const string DEVICE_CANVAS_ORIENTATION_API = "DEVICE_CANVAS_ORIENTATION";
        private const string EXPIRY_API = "EXPIRY";
        private const string FIRST_NAME_API = "FIRST_NAME";
        private const string ISSUE_DATE_API = "ISSUE_DATE";
        private const string LAST_NAME_API = "LAST_NAME";
        private const string USER_INFO_API = "USER_INFO";
        private const string USER_INFO_1_API = "USER_INFO_1";
        private const string USER_INFO_2_API = "USER_INFO_2";
        private const string USER_INFO_3_API = "USER_INFO_3";
        private const string VISUAL_TEMPLATE_KEY_API = "VISUAL_TEMPLATE_KEY";
        private string mAvatarUrl;
        private long mBuildingSystemKey;
        private long mCardNumber;
        private string mDeviceOrientation;
        private long mExpiry;
        /// <summary>
        /// Effective has no API constant, so it appears in neither fieldMap nor ToJson's output.
        /// </summary>
        private long mEffective;
        private string mFirstName;
        private long mIssueDate;
        private string mLastName;
        private string mUserInfo;
        private string mUserInfo1;
        private string mUserInfo2;
        private string mUserInfo3;
        private long mVisualTemplateKey;
        public string AvatarUrl { get { return mAvatarUrl; } set { mAvatarUrl = value; } }
        public long BuildingSystemKey { get { return mBuildingSystemKey; } set { mBuildingSystemKey = value; } }
        public long CardNumber { get { return mCardNumber; } set { mCardNumber = value; } }
        public string DeviceOrientation { get { return mDeviceOrientation; } set { mDeviceOrientation = value; } }
        public long Expiry { get { return mExpiry; } set { mExpiry = value; } }
        public long Effective { get { return mEffective; } set { mEffective = value; } }
        public string FirstName { get { return mFirstName; } set { mFirstName = value; } }
        /// <summary>
        /// The property is named IssuesDate while its field and key say IssueDate; fieldMap reaches
        /// it through nameof, so the ISSUE_DATE entry follows the property name.
        /// </summary>
        public long IssuesDate { get { return mIssueDate; } set { mIssueDate = value; } }
        public string LastName { get { return mLastName; } set { mLastName = value; } }
        public string UserInfo { get { return mUserInfo; } set { mUserInfo = value; } }
        public string UserInfo1 { get { return mUserInfo1; } set { mUserInfo1 = value; } }
        public string UserInfo2 { get { return mUserInfo2; } set { mUserInfo2 = value; } }
        public string UserInfo3 { get { return mUserInfo3; } set { mUserInfo3 = value; } }
        public long VisualTemplateKey { get { return mVisualTemplateKey; } set { mVisualTemplateKey = value; } }

        /// <summary>
        /// Starts from the base class map and writes through the indexer, so a key that already
        /// exists in the base map is overwritten with this class's property name rather than
        /// throwing.
        /// </summary>
        protected override IDictionary<string, string> fieldMap()
        {
			var lRetVal = base.fieldMap();
			lRetVal[AVATAR_U_R_L_API] = nameof(AvatarUrl);
			lRetVal[BUILDING_SYSTEM_KEY_API] = nameof(BuildingSystemKey);
			lRetVal[CARD_NUMBER_API] = nameof(CardNumber);
			lRetVal[DEVICE_CANVAS_ORIENTATION_API] = nameof(DeviceOrientation);
			lRetVal[EXPIRY_API] = nameof(Expiry);
			lRetVal[FIRST_NAME_API] = nameof(FirstName);
			lRetVal[ISSUE_DATE_API] = nameof(IssuesDate);
			lRetVal[LAST_NAME_API] = nameof(LastName);
			lRetVal[USER_INFO_API] = nameof(UserInfo);
			lRetVal[USER_INFO_1_API] = nameof(UserInfo1);
			lRetVal[USER_INFO_2_API] = nameof(UserInfo2);
			lRetVal[USER_INFO_3_API] = nameof(UserInfo3);
			// Values are property names from nameof, e.g. VISUAL_TEMPLATE_KEY maps to
			// "VisualTemplateKey", so renaming a property keeps the map in step.
			lRetVal[VISUAL_TEMPLATE_KEY_API] = nameof(VisualTemplateKey);

            return lRetVal;
        } 

		/// <summary>
		/// Creates a new JObject on each call and writes only the 13 keys declared in this class,
		/// without calling the base class, so no inherited fields are included.
		/// </summary>
		public JObject ToJson()
		{
			var lRetVal = new JObject();
            // Strings and longs are stored through JToken's implicit conversions into JValue
            // tokens.
            lRetVal[AVATAR_U_R_L_API] = AvatarUrl;
            lRetVal[BUILDING_SYSTEM_KEY_API] = BuildingSystemKey;
            lRetVal[CARD_NUMBER_API] = CardNumber;
            lRetVal[DEVICE_CANVAS_ORIENTATION_API] = DeviceOrientation;
            lRetVal[EXPIRY_API] = Expiry;
            lRetVal[FIRST_NAME_API] = FirstName;
            lRetVal[ISSUE_DATE_API] = IssuesDate;
            lRetVal[LAST_NAME_API] = LastName;
            lRetVal[USER_INFO_API] = UserInfo;
            lRetVal[USER_INFO_1_API] = UserInfo1;
            lRetVal[USER_INFO_2_API] = UserInfo2;
            lRetVal[USER_INFO_3_API] = UserInfo3;
            lRetVal[VISUAL_TEMPLATE_KEY_API] = VisualTemplateKey;
            // The keys match those added by fieldMap, so output from this method uses the same
            // names that fieldMap maps back to properties.
            return lRetVal;
		}
    }
}
