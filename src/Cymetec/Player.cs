/*
 * Holds a player's turn flag, device flag, ID, name and image URL; the default constructor fills
 * placeholder values and the second copies every field from another player.
 */
namespace Cymetec
{
    public class Player
    {
        public bool IsPlayersTurn;
        public bool IsDevice;
        public string PlayerId;
        public string PlayerName;
        public string ImageUrl;

        public Player()
        {
            IsPlayersTurn = false;
            IsDevice = false;
            PlayerId = "-1";
            PlayerName = "Unknown";
            ImageUrl = string.Empty;
        }

        public Player(Player player)
        {
			IsPlayersTurn = player.IsPlayersTurn;
			IsDevice = player.IsDevice;
			PlayerId = player.PlayerId;
			PlayerName = player.PlayerName;
			ImageUrl = player.ImageUrl;
		}
    }
}
