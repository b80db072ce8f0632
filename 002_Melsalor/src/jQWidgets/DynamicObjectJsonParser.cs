namespace jQWidgets
{
    using System.Collections.Generic;

    /// <summary>
    /// Dynamic JSON object parser that simplfies adding properties.
    /// </summary>
    public class DynamicObjectJsonParser
    {
        private Dictionary<string, string> properties;

        /// <summary>
        /// Gets the currently saved properties.
        /// </summary>
        public Dictionary<string, string> Properties
        {
            get { return this.properties; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DynamicObjectJsonParser"/> class.
        /// </summary>
        public DynamicObjectJsonParser()
        {
            this.properties = new Dictionary<string, string>();
        }

        /// <summary>
        /// Converts the present dictionary list to the respective JSON string format.
        /// </summary>
        /// <returns>The constructed JSON string.</returns>
        public string ToJsonString()
        {
            string properties = string.Empty;

            foreach (var property in this.properties)
            {
                // Every property is written with a trailing comma, so the last one is stripped
                // below; with no properties the result is "{}".
                properties += this.GetJsonObjectProperty(property.Key, property.Value);
            }

            // Remove last comma
            if (properties.Length > 0)
            {
                // Only runs when something was written, since Remove with a negative index would
                // throw on an empty string.
                properties = properties.Remove(properties.Length - 1);
            }

            return "{" + properties + "}";
        }

        /// <summary>
        /// Sets a value on the object and overrides existing properties.
        /// </summary>
        /// <param name="id">The id of the property. Case sensitive.</param>
        /// <param name="value">The value of the propeprty. Case sensitive.</param>
        public void SetValue(string id, string value)
        {
            // Indexer assignment adds a missing key or overwrites an existing one, unlike the Add
            // calls in ReserveObjectAmount.
            this.properties[id] = value;
        }

        /// <summary>
        /// Prepopulates the object with the provided <see cref="int"/> array.
        /// Defaults the values with 0.
        /// </summary>
        /// <param name="Ids">The <see cref="int"/> array that is used its its lenght and values.</param>
        public void ReserveObjectAmount(int[] Ids)
        {
            foreach (var id in Ids)
            {
                // Add throws on a key that already exists, so a duplicate id, or an id already
                // reserved or set, fails here; a null array throws before the loop.
                this.properties.Add("LB" + id, "0");
            }
        }

        private string GetJsonObjectProperty(string property, string value)
        {
            // Key and value go in verbatim and always as strings, so quotes or backslashes inside
            // them are not escaped and numbers come out quoted, e.g. "LB3":"0".
            return string.Format("\"{0}\":\"{1}\",", property, value);
        }
    }
}
