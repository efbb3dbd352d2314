using System.Collections.Generic;

namespace TORVIDEX.SharePointPlugin.SPAccessLib.SPObject.SPField
{
    /// <summary>
    /// 選択肢型のフィールド情報
    /// </summary>
    public class TypeChoiceInfo : FieldInformation
    {
        /// <summary> 表示形式（"Dropdown"/"RadioButtons"/それ以外はチェックボックス） </summary>
        public string Format { get; set; }

        /// <summary> 値の入力を許可するか </summary>
        public string FillInChoice { get; set; }

        /// <summary> 選択肢のリスト </summary>
        public List<string> ChoiceMenuList { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TypeChoiceInfo()
        {
            this.Format = string.Empty;
            this.FillInChoice = string.Empty;
            this.ChoiceMenuList = new List<string>();
        }
    }
}
