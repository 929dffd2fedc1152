/*
 * Enumerations used by the localization code: plural categories, spreadsheet update modes, term
 * types and per-language data flags.
 */
using System;
using UnityEngine;

namespace I2.Loc
{
	public enum ePluralType {
						Zero, 
						One, 
						Two, 
						Few, 
						Many, 
						Plural
					}

	public enum eSpreadsheetUpdateMode
	{
		None,
		Replace,
		Merge,
		AddNewTerms
	}
	
	public enum eTermType
	{
		Text,
		Font,
		Texture,
		AudioClip,
		GameObject,
		Sprite,
		Material,
		Child,
		Object	
	}

    /// <summary>
    /// Each flag value is a distinct power of two, so the flags can be combined and tested bitwise.
    /// </summary>
    public enum eLanguageDataFlags {DISABLED = 0x01, 
                                    KEEP_LOADED = 0x02, 
                                    NOT_LOADED= 0x04
    }
}
