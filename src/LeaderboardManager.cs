using UnityEngine;


public class LeaderboardManager : MonoBehaviour
{

    private int score;
    private int oldScore;
    bool connected;

	void Start ()
	{
		Connect ();
	}

	//Connect to GooglePlay Games
	public void Connect ()
	{
        if (Application.internetReachability != NetworkReachability.NotReachable) {

			//Connect to google play games
			if (GooglePlayConnection.State != GPConnectionState.STATE_CONNECTED) {
				//As connect is an asynchronous function, we need to wait until connection is completed, if you need register for connection result use Connect class callbacks.
				GooglePlayConnection.Instance.Connect ();
			}
			if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED) {
				connected = true;
			} else {
				connected = false;
			}
        }
	}

	public void ShowLeaderboard ()
	{
		//Show Leaderboard Window by ID
        if (connected) {
			GooglePlayManager.Instance.ShowLeaderBoard ("leaderboard_drift_kings");
        }
	}

	public void SubmitScores()
	{

        oldScore = Mathf.CeilToInt(PlayerPrefs.GetFloat("oldScore"));
        score = Mathf.CeilToInt(PlayerPrefs.GetFloat("maxScore"));
        if (score > oldScore && connected)
        {
            oldScore = score;
            PlayerPrefs.SetFloat("oldScore", oldScore);
            PlayerPrefs.Save();
            GooglePlayManager.Instance.SubmitScore ("leaderboard_drift_kings", score);
        }
    }

}
