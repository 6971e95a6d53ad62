namespace com.cyrodor.Access.Models
{
    public class UserFilter
    {
        //Attributes
        private string username = string.Empty;
        /// <summary>
        /// -1 is the default company id when none is set.
        /// </summary>
        private long companyId = -1;
        //[18 JUNE 2021] Overriding statuses will more made available to filter on all users' statuses not just employees'
        private string[] statuses;
        private string[] roles;
        /// <summary>
        /// UserStatuses is a public field, not a property, and sits apart from the Statuses filter.
        /// </summary>
        public string[] UserStatuses;
        /// <summary>
        /// IsVirtualCredential, OrderBy and Order are strings defaulting to empty rather than null,
        /// with text values such as TRUE or DESC.
        /// </summary>
        private string isVirtualCredential = string.Empty;
        private string orderBy = string.Empty;
        private string order = string.Empty;
        /// <summary>
        /// Start and Limit both default to 0.
        /// </summary>
        private int start;
        private int limit;

        //Properties
        /// <summary>
        /// Filters users based on their usernames
        /// </summary>
        public string Username { get => username; set => username = value; }

        /// <summary>
        /// Filters users based on the company that own them
        /// </summary>
        public long CompanyId { get => companyId; set => companyId = value; }

        /// <summary>
        /// Filters employees based on their statuses e.g PENDING, APPROVED, DECLINED
        /// Note: [26 JULY 2021] Applies to employees only
        /// </summary>
        public string[] Statuses { get => statuses; set => statuses = value; }

        /// <summary>
        /// Filters users based on their roles
        /// [18 JUNE 2021] With this, all statuses defined will filter users not just employees 
        /// </summary>
        public string[] Roles { get => roles; set => roles = value; }

        /// <summary>
        /// Filters users based on their ownership of a virtual credential tag e.g TRUE or FALSE
        /// </summary>
        public string IsVirtualCredential { get => isVirtualCredential; set => isVirtualCredential = value; }
        //Filter sorting
        /// <summary>
        /// Sorts the users by columns
        /// </summary>
        public string OrderBy { get => orderBy; set => orderBy = value; }

        /// <summary>
        /// Specifies the direction of the sorting e.g DESC or ASC
        /// </summary>
        public string Order { get => order; set => order = value; }

        /// <summary>
        /// Limits the starting blocks of the pagination
        /// </summary>
        public int Start { get => start; set => start = value; }

        /// <summary>
        /// Specifies the records that are served per page
        /// </summary>
        public int Limit { get => limit; set => limit = value; }
    }
}
