/*
 * Holds a visual template for a building system, filled from server JSON through the BaseIdentity
 * parsing members it overrides. fieldMap pairs each server key with the name of the property it
 * fills. DEFAULT_API is instead marked with CUSTOM_FIELD_API and is the one key that parseCustom
 * handles here. Thumbnails and ActiveThumbnails have no fieldMap entry.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using com.cyrodor.Access.CoreUtils;
using Newtonsoft.Json;
using System.Collections;

namespace com.cyrodor.Access.Models
{
    public class VisualTemplate : BaseIdentity
    {
        #region Constants

        public const string DEFAULT_API = "IS_DEFAULT";
        public const string BUILDING_SYSTEM_VISUAL_TEMPLATE_KEY = "BUILDING_SYSTEM_VISUAL_TEMPLATE_KEY";
        public const string BUILDING_SYSTEM_KEY = "BUILDING_SYSTEM_KEY";
        public const string PRIORITY = "PRIORITY";

        #endregion

        #region data members

        public const string VISUAL_TEMPLATE_API = "VISUAL_TEMPLATE";
        public const string VISUAL_TEMPLATE_KEY_API = "VISUAL_TEMPLATE_KEY";
        public const string NAME_API = "NAME";
        public const string STATUS_API = "STATUS";

        private long _templateId;
        public long TemplateId { get { return _templateId; } set { _templateId = value; } }

        private string _name;
        public string Name { get { return _name; } set { _name = value; } }

        private string _status;
        public string Status
        {
            get { return _status; }
            set { _status = value; }
        }

        /// <summary>
        /// Neither this list nor ActiveThumbnails appears in fieldMap or parseCustom.
        /// </summary>
        private IList<VisualTemplatePreview> _thumbnails;

        public IList<VisualTemplatePreview> Thumbnails
        {
            get { return _thumbnails; }
            set { _thumbnails = value; }
        }

        private VisualTemplatePreview _activeThumbnails;
        public VisualTemplatePreview ActiveThumbnails
        {
            get { return _activeThumbnails; }
            set { _activeThumbnails = value; }
        }

        private bool _default;
        public bool Default
        {
            get { return _default; }
            set { _default = value; }
        }

        /// <summary>
        /// Filled from BUILDING_SYSTEM_VISUAL_TEMPLATE_KEY, whereas TemplateId takes
        /// VISUAL_TEMPLATE_KEY.
        /// </summary>
        private long _buildingSystemTemplateId;
        public long BuildingSystemTemplateId
        {
            get { return _buildingSystemTemplateId; }
            set { _buildingSystemTemplateId = value; }
        }
        private int _buildingSystemId;
        public int BuildingSystemId
        {
            get { return _buildingSystemId; }
            set { _buildingSystemId = value; }
        }
        private int _priority;

        public int Priority
        {
            get { return _priority; }
            set { _priority = value; }
        }
        #endregion
        #region func members

        override protected IDictionary<string, string> fieldMap()
        {

            var fieldMap = base.fieldMap();

            // Assigning through the indexer overwrites any entry base.fieldMap already holds for
            // the same key, where Add would throw.
            fieldMap[BUILDING_SYSTEM_VISUAL_TEMPLATE_KEY] = "BuildingSystemTemplateId";
            fieldMap[BUILDING_SYSTEM_KEY] = "BuildingSystemId";
            fieldMap[VISUAL_TEMPLATE_KEY_API] = "TemplateId";
            fieldMap[NAME_API] = "Name";
            fieldMap[STATUS_API] = "Status";
            // Each value must match a property name exactly, since it is stored as a string rather
            // than checked by the compiler.
            fieldMap[PRIORITY] = "Priority";
            // Mapping to CUSTOM_FIELD_API instead of a property name is what leads to the
            // DEFAULT_API case in parseCustom.
            fieldMap[DEFAULT_API] = CUSTOM_FIELD_API;

            return fieldMap;
        }

        protected override bool parseCustom(string serverKey, JObject jObj)
        {
            switch (serverKey)
            {
                case DEFAULT_API: 
                    // This case breaks rather than returning, so base.parseCustom still runs for
                    // the key and its result is what gets returned. This differs from DEVICE_TYPE
                    // in VisualTemplatePreview.
                    this.Default = jObj.GetValue(DEFAULT_API, false);
                    break;

            }
            return base.parseCustom(serverKey, jObj);
        }
        #endregion
    }
}
