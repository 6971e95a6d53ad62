/*
 * Holds criteria for filtering users on top of BaseFilterInfo: a user name plus lists of roles,
 * statuses and tags, all of which stay null until assigned.
 */
using System.Collections.Generic;
using com.cyrodor.Access.Models;
using com.cyrodor.Access.Sessions;

namespace com.cyrodor.Access.Models
{
    public class FilterInfo : BaseFilterInfo
    {
        #region Fields
        private string userName;
        private IList<UserRole> roles;
        private IList<UserStatus> status;
        private IList<string> tags;
        #endregion

        #region Construct

        public FilterInfo()
        {
        }

        #endregion
        #region Properties

        public string UserName { get => userName; set => userName = value; }
        public IList<UserRole> Roles { get => roles; set => roles = value; }
        public IList<UserStatus> Status { get => status; set => status = value; }

        public IList<string> Tags { get => tags; set => tags = value; }
        #endregion

        #region Methods

        /// <summary>
        /// Returns the inherited Name, so wherever the filter is turned into text it shows as its
        /// name rather than its type.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
        #endregion
    }
}
