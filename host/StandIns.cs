// Resets the stand-ins of the outside services for a fresh start of the player (a new save folder).
namespace Host
{
    public static class StandIns
    {
        public static void Reset()
        {
            Firebase.Database.StandIn.Server.Reset();
            PhotonNetwork.ResetStandIn();
        }
    }
}
