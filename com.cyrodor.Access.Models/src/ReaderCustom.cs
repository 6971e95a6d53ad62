/*
 * Describes a reader's custom settings, mapping the server key LEASHING_DISTANCE onto
 * LeashingDistance for Base's generic parsing.
 */
using System.Collections.Generic;

namespace com.cyrodor.Access.Models
{
    public class ReaderCustom : Base
    {
        protected string LEASHING_DISTANCE_API = "LEASHING_DISTANCE";
        public ReaderCustom()
        {

        }


        public long LeashingDistance { get; set; }

        protected override IDictionary<string, string> fieldMap()
        {
            var fieldMaps = base.fieldMap();
            fieldMaps[LEASHING_DISTANCE_API] = "LeashingDistance";
            return fieldMaps;
        }

    }
}
