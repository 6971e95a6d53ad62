using System;

namespace com.cyrodor.Access.Models
{
	/// <summary>
	/// <c>DestinationObjectMapping</c> class of the <c>com.cyrodor.Access.Models</c> module. This class represents the data mapping between object property name
	/// and property value converter.
	/// </summary>
	public class DestinationObjectMapping
	{
		/// <summary>
		/// Property name of the corresponding property
		/// </summary>
		/// <value>Name of the property.</value>
		public string PropertyName { get; set; }
		/// <summary>
		/// Converter to convert value between the original value and custom value
		/// </summary>
		/// <value>The property value converter.</value>
		public Func<Object, Object> PropertyValueConverter { get; set; }
		/// <summary>
		/// Initializes a new instance of the <see cref="DestinationObjectMapping"/> class.
		/// </summary>
		public DestinationObjectMapping ()
		{

		}
	}
}
