/*
 * Pairs a lookup name with display text; a ComboBox shows ToString, so users see Text while code
 * matches ItemName.
 */
namespace FaceAndLips
{
    /// <summary>
    /// 名前変更コンボボックスの項目
    /// </summary>
    internal sealed class ComboBoxItem
    {
        public string ItemName;
        public string Text;

        public ComboBoxItem(string name, string text)
        {
            ItemName = name;
            Text = text;
        }

        public override string ToString()
        {
            return Text;
        }
    }
}
