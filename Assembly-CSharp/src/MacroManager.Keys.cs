// PlayerPrefs keys of the chat macros (slot name and three lines per slot) and their default labels.
public partial class MacroManager
{
	private const string KEYS_MACRO_SLOT_PREFIX = "MacroSlot";
	private const string KEY_MACRO_SLOT = "{0}{1}";
	private const string KEY_MACRO_STRING = "{0}_{1}";
	private const string KEY_LABEL_MACRO_SLOT = "{0} {1}";
	private const string KEY_LABEL_MACRO_SLOT_POSTFIX = "label_macro_slot";
	private const string KEY_LABEL_MACRO_STRING_DEFAULT = "label_macro_default_{0}";
}
