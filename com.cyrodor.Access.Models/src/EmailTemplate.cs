/*
 * Describes an email template as four strings (content, subject, type and subject type) on top of
 * BaseIdentity. It also extends the inherited field map so that each key constant below names the
 * property that holds its value.
 */
using System;
using System.Collections;
using com.cyrodor.Access.CoreUtils;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace com.cyrodor.Access.Models
{
    public class EmailTemplate : BaseIdentity
    {
        #region KEY_API
        public const string CONTENT_API = "CONTENT";
        public const string SUBJECT_API = "SUBJECT";
        public const string TYPE_API = "TYPE";
        public const string SUBJECT_TYPE_API = "SUBJECT_TYPE";
        #endregion

        #region Fields
        private string content;
        private string subject;
        private string type;
        private string subjectType;
        #endregion

        #region Constructor
        public EmailTemplate() : base()
        {
        }
        #endregion

        #region Properties
        public string Content { get => content; set => content = value; }
        public string Subject { get => subject; set => subject = value; }
        public string Type { get => type; set => type = value; }
        public string SubjectType { get => subjectType; set => subjectType = value; }
        #endregion

        #region Methods

        /// <summary>
        /// Takes the map built by the base class and adds one entry per key constant, each pointing
        /// at the matching property name. Assigning through the indexer replaces an entry the base
        /// may already hold under the same key instead of throwing. The same map object is
        /// returned.
        /// </summary>
        protected override IDictionary<string, string> fieldMap()
        {
            var baseMap = base.fieldMap();
            baseMap[CONTENT_API] = nameof(Content);
            baseMap[SUBJECT_API] = nameof(Subject);
            baseMap[TYPE_API] = nameof(Type);
            baseMap[SUBJECT_TYPE_API] = nameof(SubjectType);

            return baseMap;
        }
        #endregion
    }
}
