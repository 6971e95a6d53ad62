/*
 * Describes one access rule as settable properties on top of the ID inherited from BaseIdentity,
 * and declares string API key constants for them. The fieldMap override takes the dictionary built
 * by the base class and adds entries pairing API keys with property names. ACCESS_RULE_KEY
 * therefore resolves to the inherited ID property rather than to a field declared here.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace com.cyrodor.Access.Models
{
    public class AccessRule : BaseIdentity
    {
	    AccessRuleActions mActions;
		ActivationMethod mActivationMethod;
		long mBuildingAccessKey;
		long mBuildingSystemKey;
		long mCardSystemKey;
		GeoFencing mGeofencing;
		/// <summary>
		/// Kept as raw text; nothing in this class parses or checks its format.
		/// </summary>
		String mTimeSpan;
		String mTag;
	    String mType;
	    bool mPushToOpen;

	    public AccessRuleActions Actions
		{
			get => mActions;
		    set => mActions = value;
		}
		public ActivationMethod ActivationMethod
		{
			get => mActivationMethod;
		    set => mActivationMethod = value;
		}
		public long BuildingAccessKey
		{
			get => mBuildingAccessKey;
		    set => mBuildingAccessKey = value;
		}

		public long BuildingSystemKey
		{
			get => mBuildingSystemKey;
		    set => mBuildingSystemKey = value;
		}
		public long CardSystemKey
		{
			get => mCardSystemKey;
		    set => mCardSystemKey = value;
		}
		public GeoFencing Geofencing
		{
			get => mGeofencing;
		    set => mGeofencing = value;
		}
		public string TimeSpan
	    {
			get => mTimeSpan;
			set => mTimeSpan = value;
	    }
	    public String Tag
	    {
		    get => mTag;
		    set => mTag = value;
	    }
	    public string Type {
		    get => mType;
		    set => mType = value;
		}

		public bool PushToOpen {
			get => mPushToOpen;
			set => mPushToOpen = value;
		}

		/// <summary>
		/// Wire-level field names; fieldMap uses these constants as dictionary keys.
		/// </summary>
		public const string ACCESS_RULE_KEY_API = "ACCESS_RULE_KEY";
		public const string ACTIONS_API = "ACTIONS";
		public const string ACTIVATION_METHOD_API = "ACTIVATION_METHOD";
		public const string BUILDING_ACCESS_KEY_API = "BUILDING_ACCESS_KEY";
		public const string BUILDING_SYSTEM_API = "BUILDING_SYSTEM_KEY";
		public const string CARD_SYSTEM_API = "CARD_SYSTEM_KEY";
		public const string DAY_OF_WEEK_API = "DAY_OF_WEEK";
		public const string DATES_API = "DATES";
		public const string GEOFENCING_API = "GEOFENCING";
		public const string LIMIT_API = "LIMIT";
		public const string TAG_API = "TAG";
		public const string TIME_SPAN_API = "TIME_SPAN";
		public const string TYPE_API = "TYPE";
		public const string PUSH_TO_OPEN_API = "PUSH_TO_OPEN";

	    /// <summary>
	    /// Starts from the base mapping and writes entries through the indexer. A key the base
	    /// dictionary already holds is overwritten instead of raising the duplicate-key error that
	    /// Add would.
	    /// </summary>
	    override protected IDictionary<String, String> fieldMap()
	    {
	        IDictionary<String, String> fieldMap = base.fieldMap();
	        // The rule's own key points at the ID property from BaseIdentity.
	        fieldMap[ACCESS_RULE_KEY_API] = "ID";
	        fieldMap[ACTIVATION_METHOD_API] = "ActivationMethod";
	        fieldMap[BUILDING_ACCESS_KEY_API] = "BuildingAccessKey";
	        fieldMap[BUILDING_SYSTEM_API] = "BuildingSystemKey";
	        fieldMap[CARD_SYSTEM_API] = "CardSystemKey";
	        fieldMap[GEOFENCING_API] = "Geofencing";
	        fieldMap[ACTIONS_API] = "Actions";
	        fieldMap[TAG_API] = "Tag";
		    fieldMap[TIME_SPAN_API] = "TimeSpan";
		    fieldMap[TYPE_API] = "Type";
			fieldMap[PUSH_TO_OPEN_API] = "PushToOpen";
	        return fieldMap;
	    }
	}
}
