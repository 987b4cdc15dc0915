// Stand-in for the Fabric Twitter kit (Fabric.Twitter): the types the game's ITwitter names; no job calls them.
namespace Fabric.Twitter
{
    public class TwitterSession
    {
    }

    public class Card
    {
    }
}
