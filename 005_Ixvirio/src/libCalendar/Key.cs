/*
 * Holds a name and a string value attached to an Entry, with conversions through Convert and XML
 * written as Name then Value. Equality and hash use Name only, so two keys with the same name but
 * different values are equal.
 */
namespace libCalendar
{
	using System;
    using System.Xml;

	// Key-Value-Pair - Container
	public class Key
	{
		public string Name { get; set; }
		public string Value { get; set; }

		#region Override

		public override bool Equals(object obj)
		{
			Key key = obj as Key;

			return (key != null && key.Name == Name);
		}

		public override int GetHashCode()
		{
			return Name.GetHashCode();
		}

		public override string ToString()
		{
			return string.Format("{0} : {1}", Name, Value);
		}

		#endregion

		#region Convert
		public string ValueToString()
		{
			return Value;
		}

		public bool ValueToBool()
		{
			return Convert.ToBoolean(Value);
		}

		public int ValueToInt32()
		{
			return Convert.ToInt32(Value);
		}
		#endregion

		#region XML
		public void WriteXml(XmlWriter writer)
		{
			writer.WriteStartElement("Key");
			writer.WriteElementString("Name", Name);
			writer.WriteElementString("Value", Value);
			writer.WriteEndElement();
		}

		public void ReadXml(XmlReader reader)
		{
			// Read moves from the Key start onto Name; each ReadElementContentAsString consumes
			// one element, leaving the reader on the Key end tag.
			reader.Read();
			Name = reader.ReadElementContentAsString();
			Value = reader.ReadElementContentAsString();
		}
		#endregion
	}
}
