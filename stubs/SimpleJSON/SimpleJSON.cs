// Stand-in for SimpleJSON: a JSON value held as its text, read as a number on demand. The game
// names the namespace in three files and reads only AsInt (DancePodium).
namespace SimpleJSON
{
    public class JSONNode
    {
        /// <summary>The value's text, e.g. "3" for the number 3.</summary>
        public virtual string Value { get; set; } = string.Empty;

        /// <summary>The value as an int; 0 when the text is not a number, as in SimpleJSON.</summary>
        public virtual int AsInt
        {
            get
            {
                double v;
                return double.TryParse(Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v) ? (int)v : 0;
            }
            set { Value = value.ToString(); }
        }
    }
}
