/*
 * Extends User with a languages string, a ContactOther value and a working-hours string, each
 * listed in the field map under its API key alongside the entries inherited from User.
 * getDescription combines the inherited Phone and Email into one string.
 */
using System.Collections.Generic;
using com.cyrodor.Access.CoreUtils;
namespace com.cyrodor.Access.Models
{
    public class Contact : User
    {
        public const string LANGUAGES_API = "LANGUAGES";

        public const string OTHER_API = "OTHER";

        public const string WORKING_HOURS_API = "WORKING_HOURS";

        private string languages;
        public string Languages
        {
            get
            {
                return languages;
            }
            set
            {
                languages = value;
            }
        }

        private ContactOther other;
        public ContactOther Other
        {
            get
            {
                return other;
            }
            set
            {
                other = value;
            }
        }

        private string workingHours;
        public string WorkingHours
        {
            get
            {
                return workingHours;
            }
            set
            {
                workingHours = value;
            }
        }

        protected override IDictionary<string, string> fieldMap()
        {
            IDictionary<string, string> dictionary = base.fieldMap();
            // Entries from User stay in place, and these three keys add to them or overwrite them.
            dictionary[LANGUAGES_API] = "Languages";
            dictionary[OTHER_API] = "Other";
            dictionary[WORKING_HOURS_API] = "WorkingHours";
            return dictionary;
        }

        public string getDescription()
        {
            string text = Phone;
            // With Phone null or empty the result is Email alone; otherwise it is Phone, a
            // newline, then Email, so Phone "1" and Email "e" give "1\ne".
            if (string.IsNullOrEmpty(text))
            {
                text = Email;
            }
            else
            {
                text += "\n" + Email;
            }
            return text;
        }
    }
}
