using System;
using com.cyrodor.Access.CoreUtils;

namespace com.cyrodor.Access.Models
{
    public static class SensorTypeConverter
    {
        /// <summary> Converts string to enum type
        /// when the value was not found the type is set to NOT_SET
        /// </summary>
        /// <param name="value"> sensor type </param>
        /// <returns> SensorType </returns>
        public static SensorType From(string value)
        {
            SensorType result = SensorType.NOT_SET;
            try
            {
                switch (value)
                {
                    case null:
                    case "":
                        break;
                    default:
                        // Enum.Parse is case-sensitive and throws on any name SensorType lacks,
                        // which lands in the catch and keeps NOT_SET.
                        result = (SensorType)Enum.Parse(typeof(SensorType), value);
                        break;
                }
            }
            catch(Exception ex)
            {
                Log.i("SensorTypeConverter", "New sensor type from server: " + value);
                Log.e("SensorTypeConverter", "From convert exception", ex);
            }
            return result;
        }

        /// <summary> Converts enum type to value
        /// </summary>
        /// <param name="type"> sensor type </param>
        /// <returns> string </returns>
        public static string To(SensorType type)
        {
            // Gives the enum member name, the same text From accepts back.
            return type.ToString();
        }
    }
}
