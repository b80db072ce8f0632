using System.Collections.Generic;

namespace Ixvirio.DbWatcher
{
	/// <summary>
	/// Donates the system sections "Melsalor" and "Externer Kalender": version 1 inserts them
	/// (colour 1, not deleted, no reminder, not evaluated) and gives them the signed-in user's id,
	/// version 2 marks them as system sections. Booleans are given as 0/1, because the values are
	/// stored as text and come back as strings.
	/// </summary>
	public class SectionDonator : IDonator
	{
		private const string Table = "Section";

		private static readonly string[] SystemSections = { "Melsalor", "Externer Kalender" };

		public List<Instruction> GetInstructions()
		{
			var instructions = new List<Instruction>();

			foreach (var name in SystemSections)
			{
				instructions.Add(new Instruction
				{
					Type = InstructionType.Insert,
					Table = Table,
					Version = 1.0,
					Values = GetValues(1, new object[] { name, 1, 0, 0, 0 })
				});

				instructions.Add(new Instruction
				{
					Type = InstructionType.InsertUserId,
					Table = Table,
					Version = 1.1,
					Values = GetValues(2, new object[] { name }),
					Additional = new Dictionary<Keywords, object> { { Keywords.ValueColumn, "IdUser" }, { Keywords.WhereColumn, "Bezeichnung" } }
				});

				instructions.Add(new Instruction
				{
					Type = InstructionType.SetAsSystemSection,
					Table = Table,
					Version = 2.0,
					Values = GetValues(2, new object[] { name })
				});
			}

			return instructions;
		}

		/// <summary>
		/// Version 1: the columns of an inserted section; version 2: the column a section is found by.
		/// </summary>
		public string[] GetStructure(int version)
		{
			if (version == 1)
			{
				return new[] { "Bezeichnung", "IdColor", "Deleted", "Remind", "DefaultEvaluate" };
			}

			return new[] { "Bezeichnung" };
		}

		/// <summary>
		/// Pairs the columns of GetStructure(version) with the parameters, in order.
		/// </summary>
		public Dictionary<string, object> GetValues(int version, object[] parameters)
		{
			var values = new Dictionary<string, object>();
			var structure = GetStructure(version);

			for (int i = 0; i < structure.Length; i++)
			{
				values.Add(structure[i], parameters[i]);
			}

			return values;
		}
	}
}
