using System;

namespace com.cyrodor.Access.Models
{
    /// <summary>
    /// <c>IgnoreComparisionAttribute</c> attribute annotation that used in some Access object comparators to diffrentiate between the objects
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
    public sealed class IgnoreComparisionAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IgnoreComparisionAttribute"/> class.
        /// </summary>
		public IgnoreComparisionAttribute()
        {

        }
    }
    /// <summary>
    /// <c>JsonBoolean</c> attribute annotation that indicates the member in an Access object represents a json boolean.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
    public sealed class JsonBooleanAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="JsonBooleanAttribute"/> class.
        /// </summary>
		public JsonBooleanAttribute()
        {

        }
    }
}
