/*
 * Lists language-region codes as a lowercase part, an underscore and an uppercase part, with
 * implicit values from zero in declaration order, so de_DE is 0.
 */
namespace VelvoNia.Common
{
	/// <summary>
	/// Language Enumeration
	/// </summary>
	public enum LangCode
	{
		de_DE,
		de_CH,
		en_US,
		fr_FR,
		fr_CH,
		nl_NL,
		it_IT,
		es_ES,
		pt_PT,
		pl_PL,
		tr_TR,
		hu_HU,
		cz_CZ,
		sk_SK,
		ro_RO,
		ru_RU,
		ua_UA,
		ae_AE,
		hr_HR,
		zh_CN,
		da_DK,
		sv_SE,
	}
}
