// Stand-in for XNA 4.0's Microsoft.Xna.Framework.GamerServices (Xbox LIVE sign-in and the
// marketplace), which MonoGame does not have. It is not a rebuild of those services: nobody is
// ever signed in, the marketplace and sign-in screens change nothing, and the game stays a trial.
// Only a test's own call to Guide.SimulateTrialMode may turn trial mode off.
namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide
    {
        public static bool SimulateTrialMode = true;

        public static bool IsTrialMode
        {
            get { return SimulateTrialMode; }
        }

        public static void ShowMarketplace(PlayerIndex player)
        {
        }

        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
        }
    }

    public class SignedInGamer
    {
        public bool IsSignedInToLive { get { return false; } }
        public bool IsGuest { get { return false; } }
    }

    public class SignedInGamerCollection
    {
        public SignedInGamer this[PlayerIndex index]
        {
            get { return null; }
        }
    }

    public static class Gamer
    {
        public static readonly SignedInGamerCollection SignedInGamers = new SignedInGamerCollection();
    }

    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }
    }
}
