using UnityEngine;

public class GameOverPopup : PopupBase {

	public Numbers scoreTF;
	public Numbers metersTF;
	public Numbers bestTF;

	/// <summary>
	/// Shows the run's score, metres and the best; banks the score and posts the metres.
	/// </summary>
	public void DrawResult (int score, int meters) {
		scoreTF.DrawDigits(score.ToString());
		metersTF.DrawDigits(meters.ToString());
		bestTF.DrawDigits(Model.instance.BestMeters.ToString());

		UIController.instance.AddToTotalCoinsAmount(score);
		SocialService.instance.PostScore(meters);
	}
}
