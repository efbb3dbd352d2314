/*
 * Lists field kinds whose implicit values count up from zero in declaration order, so inserting or
 * reordering members renumbers them.
 */
namespace TORVIDEX.SharePointPlugin.SPAccessLib.SPObject.SPField
{
    /// <summary>
    /// フィールドの型（名前は CAML の Type 属性の値）
    /// </summary>
    public enum FieldType
    {
        Attachments,
        Boolean,
        Choice,
        DateTime,
        File,
        Lookup,
        /// <summary>
        /// LookupMulti and MultiLookup are separate members with the values 6 and 8.
        /// </summary>
        LookupMulti,
        MultiChoice,
        MultiLookup,
        Number,
        User,
        UserMulti
    }
}
