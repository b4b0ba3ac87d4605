/// <summary>
/// The NG words ("Ng_Word" table): the word, and its category (1: name, comment and chat; 2: name
/// only).
/// </summary>
public class Ng_WordTableAccessor : TableAccessor
{
    public Ng_WordTableAccessor() : base("Ng_Word")
    {
    }

    public float getCategory(string id) { return (float)getNumber(id, "category"); }
    public string getText(string id) { return getString(id, "text"); }
}
