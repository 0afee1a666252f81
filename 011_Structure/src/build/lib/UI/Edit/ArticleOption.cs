using System;

namespace Structure
{
	[Flags]
	public enum ArticleStatus : int
	{
		Upgrade = 0x1,
		Update = 0x2,
		SpecialLuminaire = 0x4,
		Untested = 0x8,
		Deleted = 0x10,
		Flag1 = 0x20,	// for future use
		Flag2 = 0x40,	// for future use
		Flag3 = 0x80,	// for future use
		Flag4 = 0x100,	// for future use
    }
}
