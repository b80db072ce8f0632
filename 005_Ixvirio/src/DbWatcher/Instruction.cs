/*
 * Describes one stored instruction and converts its dictionaries to and from the 'key:value;' text
 * kept in the Instruction table.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Ixvirio.DbWatcher
{
    public class Instruction
    {
        public int? Id { get; set; }

        public InstructionType Type { get; set; }

        public string Table { get; set; }

        public Dictionary<string, object> Values { get; set; }

        public Dictionary<Keywords, object> Additional { get; set; }

        public double Version { get; set; }

        public bool Done { get; set; }

        /// <summary>
        /// Example: {Name: "A", Pos: null} becomes "Name:A;Pos:;", and a null dictionary yields an
        /// empty string. Pairs follow the dictionary's key enumeration order.
        /// </summary>
        public static string ConvertValues(Dictionary<string, object> values)
        {
            var sb = new StringBuilder();

            if (values != null)
            {
                foreach (var item in values.Keys)
                {
                    object value = values[item];

                    sb.AppendFormat("{0}:{1};", item, value == null ? string.Empty : value.ToString());
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Keys are written as the enum's integer value, so ConvertAdditional can rebuild them with
        /// int.Parse.
        /// </summary>
        public static string ConvertValues(Dictionary<Keywords, object> values)
        {
            var sb = new StringBuilder();

            if (values != null)
            {
                foreach (var item in values.Keys)
                {
                    object value = values[item];

                    sb.AppendFormat("{0}:{1};", (int)item, value == null ? string.Empty : value.ToString());
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Reverses ConvertValues: "Name:A;Pos:;" gives Name = "A" and Pos = null, and the empty
        /// piece after the last ';' has no colon and is skipped. Values stay strings, and a
        /// repeated key makes Dictionary.Add throw ArgumentException.
        /// </summary>
        public static Dictionary<string, object> ConvertValues(string valuesString)
        {
            var values = new Dictionary<string, object>();

            var hold = valuesString.Split(';');

            if (hold.Length > 0)
            {
                foreach (var item in hold)
                {
                    var pair = item.Split(':');
                    if (pair.Length > 1)
                    {
                        string value = pair[1].Length > 0 ? pair[1] : null;
                        values.Add(pair[0], value);
                    }
                }
            }

            return values;
        }

        /// <summary>
        /// Parses each key as an integer cast to Keywords, so a non-numeric key makes int.Parse
        /// throw FormatException. Empty values stay empty strings rather than null.
        /// </summary>
        public static Dictionary<Keywords, object> ConvertAdditional(string valuesString)
        {
            var values = new Dictionary<Keywords, object>();

            var hold = valuesString.Split(';');

            if (hold.Length > 0)
            {
                foreach (var item in hold)
                {
                    var pair = item.Split(':');
                    if (pair.Length > 1)
                    {
                        values.Add((Keywords)int.Parse(pair[0]), pair[1]);
                    }
                }
            }

            return values;
        }
    }
}
