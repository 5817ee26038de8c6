using System;

[Flags]
internal enum OptionFlags
{
	Mask = 7,
	None = 0,
	First = 1,
	Second = 2,
	Third = 3,
	Fourth = 4,
	Fifth = 5,
	Sixth = 6,
	Extended16 = 0x10,
	Extended32 = 0x20,
	Extended64 = 0x40,
	Extended128 = 0x80,
	Extended256 = 0x100,
	Extended512 = 0x200
}
