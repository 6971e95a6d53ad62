/*
 * Holds a person's name parts for exchange through Base, mapping FIRST_NAME, MIDDLE_NAME,
 * LAST_NAME and SALUTATION to properties. It also renders the parts as text from a token format.
 */
using com.cyrodor.Access;
using System;
using System.Collections.Generic;

namespace com.cyrodor.Access.Models
{
    public class FullName : Base
    {
        protected const string FIRST_API = "FIRST_NAME";
        protected const string LAST_API = "LAST_NAME";
        protected const string MIDDLE_API = "MIDDLE_NAME";


        protected const string SALUTATION_API = "SALUTATION";
		
		private string first;
		private string last;
		private string middle;
		private string salutation;
        public string First
        {
            get
            {
				
				
				return first;
            }
            set
            {
				
				
				// First and Last are trimmed on assignment, and null stays null. Middle and
				// Salutation are stored as given.
				first =  value == null ? null : value.Trim();
            }
        }
        public string Last
        {
            get
            {
				
				
				return last;
            }
            set
            {
				
				last =  value == null ? null : value.Trim();
            }
        }
        public string Middle
        {
            get
            {
				
				
				return middle;
            }
            set
            {
				
				
				middle=  value;
            }
        }

        public string Salutation
        {
            get
            {
				
				
				return salutation;
            }
            set
            {
				
				
				salutation=  value;
            }
        }

        public FullName() : base() { }
        /// <summary>
        /// Goes through the property setters, so first and last are trimmed here as well.
        /// </summary>
        public FullName(String first, String middle, String last)
        {
            this.First = first;
            this.Middle = middle;
            this.Last = last;
        }
        protected override IDictionary<string, string> fieldMap()
        {
            IDictionary<string, string> map = base.fieldMap();
            map[FIRST_API] = "First";
            map[MIDDLE_API] = "Middle";
            map[LAST_API] = "Last";
            map[SALUTATION_API] = "Salutation";
            return map;
        }

        /// <summary>
        /// Replaces {L}, {F} and {M} with the parts, and a null part simply removes its token. With
        /// First "Ann", no Middle and Last "Lee", the default gives "Ann  Lee", and one pass over
        /// double spaces makes "Ann Lee". Salutation is not used. Because this is an overload
        /// rather than an override, ToString() with no arguments binds to object.ToString.
        /// </summary>
        public string ToString(String format = "{F} {M} {L}")
        {
            return format
                .Replace("{L}", Last)
                .Replace("{F}", First)
                .Replace("{M}", Middle)
                .Replace("  ", " ") // Clean up spaces
                .Trim();
        }
    }
}
