namespace TORVIDEX.SharePointPlugin.SPAccessLib.SPObject.SPField
{
    /// <summary>
    /// ファイル型（ファイル名）のフィールド情報
    /// </summary>
    public class TypeFileInfo : FieldInformation
    {
    }
}
