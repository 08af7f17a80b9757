/*
 * Key/value pair; applyToProfile maps known keys to profile switches.
 */
using Newtonsoft.Json;
using System;

namespace TeldaVik.Qualatia.Api.Model
{
    public class QualatiaConfigEntry
    {
        public String key { get; set; }
        public String value { get; set; }
    }

}
