// Stand-in for TextMesh Pro, which is not on this machine: the guess field's text.
namespace TMPro
{
    public class TMP_Text
    {
        public string text = "";
    }
}
