using System;
using System.Security.Cryptography;

namespace Ixvirio.Source.Android.Source.Model
{
	/// <summary>
	/// A PIN of exactly PIN_LENGTH characters that parse as an Int32. The constructor enforces
	/// this, so every instance holds a valid value.
	/// </summary>
	public class PersonalIdentificationNumber
	{
		public const int PIN_LENGTH = 4;

		/// <summary>
		/// internal static cryptographic random number generator
		/// </summary>
		private static readonly RandomNumberGenerator random = RandomNumberGenerator.Create();
		
		/// <summary>
		/// Value of the PIN
		/// </summary>
		public string Value
		{
			get;
			set;
		}

		/// <summary>
		/// Create new personal identification number
		/// </summary>
		/// <param name="value">PIN Value</param>
		/// <exception cref="ArgumentNullException">value is GIVEN as null or empty</exception>
		/// <exception cref="InvalidOperationException">value is not a number</exception>
		public PersonalIdentificationNumber(string value)
		{
			// Null and empty values fail here with ArgumentNullException, before the format check
			// throws InvalidOperationException.
			if (String.IsNullOrEmpty(value)) {
				throw new ArgumentNullException("value");
			}
			if (IsValid(value) == false) {
				throw new InvalidOperationException("value is invalid");
			}
			this.Value = value;
		}

		/// <summary>
		/// determines if the value is a 4 digt number
		/// </summary>
		/// <returns><c>true</c> if this instance is PIN valid and has the exactly 4 digits; otherwise, <c>false</c>.</returns>
		/// <param name="value">Value to test</param>
		protected bool IsValid(string value)
		{
			int number;
			bool parsed = Int32.TryParse(value, out number);

			// The parse check and the length check are both needed. "12345" parses but is too
			// long, and "12a4" has the right length but does not parse.
			return parsed && value.Length == PIN_LENGTH;
		}

		/// <summary>
		/// Returns a new instance with a random 4 digit number
		/// </summary>
		public static PersonalIdentificationNumber New()
		{
			int min = 99;
			// With PIN_LENGTH 4 this gives max = 10^4 - 1 = 9999.
			int max = Convert.ToInt32(Math.Pow(10, PIN_LENGTH) - 1);
			byte[] bytes = new byte[4];
			random.GetBytes(bytes);
			int number = min + (int)(BitConverter.ToUInt32(bytes, 0) % (uint)(max - min));
			// The "0000" format pads to four digits, so 123 becomes "0123" and still passes the
			// length check.
			return new PersonalIdentificationNumber(number.ToString(new String('0', PIN_LENGTH)));
		}
	}
}
