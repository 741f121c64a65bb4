/*
 * Newtonsoft.Json target types for the application's configuration. ConfigMain is the root: it
 * holds two Device entries under the literal keys shown, user options, timer settings, alerts and
 * a launch counter. Device data nests arrays inside small wrapper classes whose string indexers
 * return the first element with a matching id or name, or null when none matches. The JsonProperty
 * strings fix the JSON keys, so renaming a C# property leaves the file format unchanged, while
 * editing an attribute string changes which key is read.
 */
using JalriLix.Models;
using JalriLix.ViewModel;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace JalriLix.Configuration
{
    #region Config JSON Desearalization
    public class ConfigMain
    {
        [JsonProperty("0x6b503")]
        public Device Spotlight { get; set; }
        [JsonProperty("0x6b505")]
        public Device Baffin { get; set; }
        [JsonProperty("useroptions")]
        public Useroptions Useroptions { get; set; }

        [JsonProperty("Timer")]
        public TimerEnum Timer { get; set; }

        [JsonProperty("CustomTimerValue")]
        public int CustomTimerValue { get; set; }

        /// <summary>
        /// Each TimerEnum value can carry its own alert array; a timer with no entry simply has no
        /// key in the dictionary.
        /// </summary>
        [JsonProperty("CountdownAlerts")]
        public Dictionary<TimerEnum, CountdownAlert[]> CountdownAlerts { get; set; }

        [JsonProperty("ClockAlerts")]
        public ClockAlert[] ClockAlerts { get; set; }

        [JsonProperty("AdvancedSettings")]
        public AdvancedSettingsViewModel AdvancedSettings { get; set; }

        [JsonProperty("LaunchCount")]
        public int LaunchCount { get; set; }
    }

    /// <summary>
    /// Separate root holding a task list; ConfigMain has no member of this type.
    /// </summary>
    public class Defaults
    {
        [JsonProperty("tasks")]
        public Tasks Tasks { get; set; }
    }
    public class Tasks
    {
        [JsonProperty("task")]
        public Task[] Task { get; set; }

        /// <summary>
        /// Linear scan using string ==, so matching is exact and case-sensitive. A duplicate Class
        /// after the first is never returned, and no match gives null. The Task array must be
        /// present, since foreach over a null array throws NullReferenceException.
        /// </summary>
        public Task this[string name]
        {
            get
            {
                Task retVal = null;
                foreach (var item in this.Task)
                {
                    if (item.Class == name)
                    {
                        retVal = item;
                        break;
                    }
                }
                return retVal;
            }
        }
    }

    /// <summary>
    /// Shares its name with System.Threading.Tasks.Task, so a file that imports both namespaces has
    /// to qualify one of them.
    /// </summary>
    public class Task
    {
        [JsonProperty("params")]
        public Dictionary<string, string> TaskParams { get; set; }

        [JsonProperty("_class")]
        public string Class { get; set; }

        [JsonProperty("_id")]
        public string Id { get; set; }
    }
    public class Device
    {

        [JsonProperty("image")]
        public string Image { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("bustype")]
        public string Bustype { get; set; }

        [JsonProperty("pairingmethod")]
        public string Pairingmethod { get; set; }

        [JsonProperty("devicetype")]
        public string Devicetype { get; set; }

        [JsonProperty("osversion")]
        public string Osversion { get; set; }

        [JsonProperty("features")]
        public Features Features { get; set; }
    }

    public class Features
    {
        [JsonProperty("feature")]
        public Feature[] Feature { get; set; }

        /// <summary>
        /// Same first-match lookup as Tasks, comparing Feature.Id; it also needs a non-null Feature
        /// array.
        /// </summary>
        public Feature this[string name]
        {
            get
            {
                Feature retVal = null;
                foreach (var item in this.Feature)
                {
                    if (item.Id == name)
                    {
                        retVal = item;
                        break;
                    }
                }
                return retVal;
            }
        }
    }

    public class Feature
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// With NullValueHandling.Ignore, a null value is left out when writing, and an explicit
        /// null in the input leaves the property unset.
        /// </summary>
        [JsonProperty("params", NullValueHandling = NullValueHandling.Ignore)]
        public FeatureParams Params { get; set; }

        [JsonProperty("controlids", NullValueHandling = NullValueHandling.Ignore)]
        public Controlids Controlids { get; set; }
    }

    public class Controlids
    {
        [JsonProperty("controlid")]
        public Controlid[] Controlid { get; set; }
        /// <summary>
        /// First-match lookup by Controlid.Id; null when absent.
        /// </summary>
        public Controlid this[string name]
        {
            get
            {
                Controlid retVal = null;
                foreach (var item in this.Controlid)
                {
                    if (item.Id == name)
                    {
                        retVal = item;
                        break;
                    }
                }
                return retVal;
            }
        }
    }

    /// <summary>
    /// Reprogrammable and Rawxy stay raw strings, so any boolean or numeric meaning is up to the
    /// code that reads them.
    /// </summary>
    public class Controlid
    {

        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("reprogrammable")]
        public string Reprogrammable { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("rawxy")]
        public string Rawxy { get; set; }

        [JsonProperty("generic", NullValueHandling = NullValueHandling.Ignore)]
        public string Generic { get; set; }

        [JsonProperty("task")]
        public ControlidTask ControlidTask { get; set; }
    }

    public class ControlidTask
    {
        [JsonProperty("class")]
        public string Class { get; set; }

        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// Free-form name/value pairs for the task; keys are not checked here.
        /// </summary>
        [JsonProperty("params")]
        public Dictionary<string, string> Params { get; set; }
    }

    public class FeatureParams
    {
        [JsonProperty("param")]
        public Param[] Param { get; set; }

        /// <summary>
        /// First-match lookup by Param.Name, returning the Param object rather than its Value
        /// string.
        /// </summary>
        public Param this[string name]
        {
            get
            {
                Param retVal = null;
                foreach (Param item in this.Param)
                {
                    if (item.Name == name)
                    {
                        retVal = item;
                        break;
                    }
                }
                return retVal;
            }
        }
    }
    public class Param
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("value")]
        public string Value { get; set; }
    }
    /// <summary>
    /// The enabled flag and the time are both kept as strings, not as bool or time types.
    /// </summary>
    public class Alert
    {
        [JsonProperty("IsAlertEnabled")]
        public string IsAlertEnabled { get; set; }

        [JsonProperty("AlertTime")]
        public string AlertTime { get; set; }
    }
    /// <summary>
    /// Fixed-field form with one array per timer key. ConfigMain instead stores CountdownAlerts as
    /// a Dictionary keyed by TimerEnum of CountdownAlert arrays, so this class is not part of that
    /// root.
    /// </summary>
    public class CountdownAlerts
    {
        [JsonProperty("min15")]
        public Alert[] Min15 { get; set; }

        [JsonProperty("min30")]
        public Alert[] Min30 { get; set; }

        [JsonProperty("min60")]
        public Alert[] Min60 { get; set; }
        [JsonProperty("Custom")]
        public Alert[] Custom { get; set; }
    }
    public class Useroptions
    {
        [JsonProperty("useroption")]
        public Useroption[] Useroption { get; set; }
        /// <summary>
        /// First-match lookup by Useroption.Name, case-sensitive; null when absent or when no name
        /// matches.
        /// </summary>
        public Useroption this[string name]
        {
            get
            {
                Useroption retVal = null;
                foreach (Useroption item in this.Useroption)
                {
                    if (item.Name == name)
                    {
                        retVal = item;
                        break;
                    }
                }
                return retVal;
            }
        }
    }

    /// <summary>
    /// The JSON keys carry a leading underscore, "_name" and "_value", which the attributes map to
    /// plain property names.
    /// </summary>
    public class Useroption
    {
        [JsonProperty("_name")]
        public string Name { get; set; }

        [JsonProperty("_value")]
        public string Value { get; set; }
    }
    #endregion
}
