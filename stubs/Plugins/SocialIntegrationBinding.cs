// Plain stand-in of the social sharing plug-in (Facebook and Twitter sign-in and posting): no service is
// reached; a post is printed.
public class SocialIntegrationBinding
{
    static public void FaceBookWallPost(string text) { System.Console.WriteLine("facebook post: " + text); }
    static public void TwitterWallPost(string text) { System.Console.WriteLine("twitter post: " + text); }
}
