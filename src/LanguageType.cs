/// <summary>
/// 语言类型，名字与 I2 的语言名一致
/// </summary>
public enum LanguageType
{
    Chinese,
    English
}
