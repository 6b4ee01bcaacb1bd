/*
 * Parameter object that carries a game result to a UI, made of the strings strTitle,
 * strHistoryText and strDec and a set of int and byte values.
 */
namespace GarviTor.UI
{
    public class UI_GameResult_Info : UIParameterBase
    {
        public string strTitle;
        public int nHistory;
        public int nCurrentValue;
        public byte bHistory;
        public byte yJiluType;
        public string strHistoryText;
        public byte bSort;
        public byte bResutl;
        public string strDec;
        public int nGetMoney;
        public int nSortID;
        public byte ySortChildType;

        /// <summary>
        /// Every string field starts as empty and every numeric field as zero, so fields left unset
        /// hold no nulls.
        /// </summary>
        public UI_GameResult_Info()
        {
            strTitle = string.Empty;
            nHistory = 0;
            bHistory = 0;
            yJiluType = 0;
            strHistoryText = string.Empty;
            bSort = 0;
            strDec = string.Empty;
            nGetMoney = 0;
            nSortID = 0;
            ySortChildType = 0;
            bResutl = 0;
            nCurrentValue = 0;
        }

    }
}
