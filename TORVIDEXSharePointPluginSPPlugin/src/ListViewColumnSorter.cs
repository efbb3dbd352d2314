/*
 * Orders ListView items by the text of one sub-item column, ascending or descending. Assigning
 * CurrentColumn picks the column, and assigning the same column again flips the direction.
 */
using System.Collections;
using System.Windows.Forms;

namespace TORVIDEX.SharePointPlugin.SPPlugin
{
  //##################################################################################################################
  //
  // ListViewColumnSorter クラス
  //
  //##################################################################################################################
  class ListViewColumnSorter : IComparer
  {
    /* ソート昇降フラグ */
    private bool asc = true;

    //---------------------------------
    //
    // CurrentColumn プロパティ
    //
    //---------------------------------
    private int column;
    public int CurrentColumn
    {
      get
      {
        return this.column;
      }

      // Switching to another column keeps the current direction. Because column starts at 0,
      // assigning 0 before any other column flips straight to descending.
      set
      {
        // 同じ列が指定されたとき
        if( this.column == value )
        {
          /* 昇順と降順を反転させる */
          this.asc = ! this.asc;
        }
        else
        {
          /* ソートする列が変化した場合 */
          this.column = value;
        }
      }
    }
    // 比較用の値を返す
    public int Compare( object x, object y )
    {
      // Both arguments must be ListViewItems that have a sub-item at CurrentColumn. The comparison
      // is culture-sensitive text, so '10' sorts before '9'.
      ListViewItem lviX = (ListViewItem)x;
      ListViewItem lviY = (ListViewItem)y;

      // 同じ時には0 一致しないとき、負 / 正
      int comparison_b  = string.Compare( lviX.SubItems[CurrentColumn].Text
                                        , lviY.SubItems[CurrentColumn].Text );

      if( this.asc )
      {
        return comparison_b;
      }
      else
      {
        return (comparison_b * (-1));
      }
    }
  }
}
