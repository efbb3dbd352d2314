namespace TORVIDEX.SharePointPlugin.SPAccessLib.SPObject.SPField
{
    /// <summary>
    /// はい/いいえ型のフィールド情報
    /// </summary>
    public class TypeBooleanInfo : FieldInformation
    {
    }
}
