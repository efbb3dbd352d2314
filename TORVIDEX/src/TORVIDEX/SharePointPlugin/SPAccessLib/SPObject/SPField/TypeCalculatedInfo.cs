namespace TORVIDEX.SharePointPlugin.SPAccessLib.SPObject.SPField
{
    /// <summary>
    /// 集計値型のフィールド情報
    /// </summary>
    public class TypeCalculatedInfo : FieldInformation
    {
    }
}
