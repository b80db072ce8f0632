/*
 * Keeps sync permissions as bits of one unsigned integer, with each PermissionType mapped to one
 * bit by a lookup table filled during construction. Enable, Disable and SetEnable change bits,
 * IsEnabled tests one, and GetFlags returns the raw value.
 */
using System.Collections.Generic;

namespace Ixvirio.Source.Android.Source.Model
{
	public class SyncPermission 
	{	
		private uint _permission;

		public SyncPermission(): this(0)
		{
		}

		private Dictionary<PermissionType, uint> _typeValues = new Dictionary<PermissionType, uint>();

		public SyncPermission(uint permissionFlags) 
		{
			_permission = permissionFlags;
			// The table must be filled before any Enable, Disable or IsEnabled call looks a type
			// up; a type missing from it makes those lookups throw KeyNotFoundException.
			InitTypeValues();
		}

		protected void InitTypeValues()
		{
			 // Clearing first lets this run again without Add throwing on a key that is already
			 // present.
			 _typeValues.Clear();
             _typeValues.Add(PermissionType.Timeframe, 0x01);
             _typeValues.Add(PermissionType.Section, 0x02);
             _typeValues.Add(PermissionType.Questionairy, 0x04);
             _typeValues.Add(PermissionType.Evaluation, 0x08);
			 _typeValues.Add(PermissionType.DailyEvaluation, 0x10);
		}

		/// <summary>
		/// Alters the specified permission to enabled (true) or disabled (false).
		/// </summary>
		/// <param name="type">Permission</param> 
		/// <param name="on">True for enabled, false for disabled.</param> 
		public void SetEnable(PermissionType type, bool on)
		{
			if (on) {
				Enable(type);
				return;
			}
            Disable(type);
		}

		public void Enable(PermissionType type)
		{
			_permission |= _typeValues[type];
		}

		public void Disable(PermissionType type)
		{
            // With flags 0x05, disabling Questionairy gives 0x05 & ~0x04 = 0x01; clearing a bit
            // that is already off leaves the flags unchanged.
            _permission &= ~_typeValues[type];
		}

		public bool IsEnabled(PermissionType type)
		{
			return ((_permission & _typeValues[type]) > 0); 
		}

		public uint GetFlags()
		{
			return _permission;
		}
	}
}
