/*
 * Language choices, where Default (0) is separate from the three named languages.
 */
namespace ZenteTo.EnumType
{
    /// <summary>
    /// Language type.
    /// </summary>
    public enum LanguageType
    {
        Default = 0,
        English,
        SimplifiedChinese,
        TraditionalChinese
    }
}
