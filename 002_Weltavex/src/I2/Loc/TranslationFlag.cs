/*
 * A byte-sized marker that tags a translation as normal or auto-translated.
 */
namespace I2.Loc
{
	public enum TranslationFlag : byte
	{
		Normal = 1,
		AutoTranslated = 2
	}
}
