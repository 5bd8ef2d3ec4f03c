// Plain stand-in of the app store's purchase plug-in: no store is reached and every purchase answers unpaid.
// Only a test's own call sets `pays` to make it answer paid.
public class StoreBinding
{
    static public bool pays;

    static public bool Purchase(string productId) { return pays; }
}
