/*
 * A row keyed by its int Id, with a PlayerTitleType value and two string fields.
 */
using AutoGenerate.Type;

namespace AutoGenerate.DbClass
{
    public class db_title : db_base
    {
        public int Id;
        public PlayerTitleType Type;
        public string MultiLanguage;
        public string TitleColor;
    }
}
