/// <summary>
/// How SetLocalizedText cases its text: title case, upper, lower, or as the table has it.
/// </summary>
public enum CASE_TYPE
{
    UPPER_FIRST,
    UPPER,
    LOWER,
    NONE
}
