namespace TORVIDEX.SharePointPlugin.SPAccessLib.SPObject.SPField
{
    /// <summary>
    /// 未対応の型のフィールド情報
    /// </summary>
    public class UnknownTypeInfo : FieldInformation
    {
    }
}
