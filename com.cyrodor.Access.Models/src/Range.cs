namespace com.cyrodor.Access.Models
{
    /// <summary>
    /// Range
    /// </summary>
    public class Range
    {
        /// <summary>
        /// Min
        /// </summary>
        public long? Min { get; set; }

        /// <summary>
        /// Max
        /// </summary>
        public long? Max { get; set; }

        /// <summary>
        /// IsEmpty
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                // A range with only one bound set is not empty.
                if (Min == null && Max == null) {
                    return true;
                } else {
                    return false;
                }

            }
        }

        /// <summary>
        /// Range
        /// </summary>
        public Range()
        {

        }

        /// <summary>
        /// FromJsonValue
        /// </summary>
        /// <param name="value">value</param>
        /// <param name="separate">separate</param>
        public void FromJsonValue(string value, string separate = "-")
        {
            if (!string.IsNullOrEmpty(value)) {

                // Values without the separator leave Min and Max unchanged.
                if (value.IndexOf(separate) != -1) {

                    // RemoveEmptyEntries drops a leading separator, so "-5-10" splits into two
                    // parts and gives 5 to 10, not -5.
                    var array = value.Split(new[] { separate }, System.StringSplitOptions.RemoveEmptyEntries);
                     
                    // Anything other than exactly two parts, such as "1-2-3", is ignored.
                    if (array != null && array.Length == 2) {
                         
                        long min;

                        long max;

                        // Both bounds are set only if both parse; otherwise the earlier values
                        // stay.
                        if (long.TryParse(array[0], out min) && long.TryParse(array[1], out max)) {

                            Min = min;
                            Max = max;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// ToJsonValue
        /// </summary>
        /// <param name="separate">separate</param>
        /// <returns></returns>
        public string ToJsonValue(string separate = "-")
        {

            if (IsEmpty) {
                return string.Empty;
            }

            // An unset bound is written as nothing: 5 and 10 give "5-10", 5 alone gives "5-".
            return Min + separate + Max;
        }

    }
}
