public class EncryptManager
{
    private static EncryptManager instance;

    public static EncryptManager getInstance()
    {
        if (instance == null)
        {
            instance = new EncryptManager();
        }
        return instance;
    }

    // Hands its argument back unchanged: the hidden strings stay encoded by project rule.
    public string decode(string s)
    {
        return s;
    }
}
