namespace TORVIDEX.SharePointPlugin.SPAccessLib.SPObject.SPField
{
    /// <summary>
    /// ハイパーリンク型のフィールド情報
    /// </summary>
    public class TypeURLInfo : FieldInformation
    {
    }
}
