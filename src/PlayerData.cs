/// <summary>
/// One player's entry in the shared match data.
/// </summary>
public class PlayerData {

	public string NickName ;
	public long Score ;

	public PlayerData () {
	}

	public PlayerData (string nickName, long score) {
		NickName = nickName;
		Score = score;
	}
}
