/*
 * Drives the shared return button and money display across menu screens. SetUp hooks handlers onto
 * IM's delegates: showing customize, the tournament list or a tournament animates both in, and
 * showing the main menu animates them out. The object itself switches off one second after the
 * main menu, the tournament list or a tournament is shown, and showing customize cancels that
 * pending shutdown.
 */
using UnityEngine; 
using System.Collections.Generic; 

public class InterfaceMenu : MonoBehaviour
{
	public OptionsController controller;
	public ShowAndHideAnim returnButton;
	public ShowAndHideAnim money;
	public GameObject menuButtons;

	public List<ShowAndHideAnim> anims = new List<ShowAndHideAnim>();

	public void SetUp ()
	{
		IM.ShowMainMenu += EndAnim;
		IM.ShowMainMenu += HideMoneyReturn;
		IM.ShowCustomize += InitAnim;
		IM.ShowCustomize += ShowMoneyReturnS;
		IM.ShowTournamentList += ShowMoneyReturn;
		IM.ShowTournament += ShowMoneuReturnT;
		IM.ShowTournamentList += EndAnim;
		IM.ShowTournament += EndAnimT;

		foreach(ShowAndHideAnim a in anims){
			a.HideImd();
		}

		returnButton.HideImd();
		money.HideImd();

		menuButtons.SetActive(true);
		returnButton.gameObject.SetActive(false);
		money.gameObject.SetActive(false);
		
		controller.SetUp();
	}

	void OnDestroy ()
	{
		// Removes the same eight handlers SetUp added, so the delegates no longer call into this
		// destroyed component.
		IM.ShowMainMenu -= EndAnim;
		IM.ShowMainMenu -= HideMoneyReturn;
		IM.ShowCustomize -= InitAnim;
		IM.ShowCustomize -= ShowMoneyReturnS;
		IM.ShowTournamentList -= ShowMoneyReturn;
		IM.ShowTournament -= ShowMoneuReturnT;
		IM.ShowTournamentList -= EndAnim;
		IM.ShowTournament -= EndAnimT;
	}

	void InitAnim (OptionsController.CustomState state)
	{
		// Cancels a Die still pending from EndAnim; without this, returning here within one second
		// would switch the object off again.
		CancelInvoke("Die");
		gameObject.SetActive(true);
		
	}

	void EndAnimT (TournamentMode.TournamentDesc obj)
	{
		EndAnim();
	}

	void EndAnim ()
	{
		
		Invoke("Die", 1f);
	}

	void Die ()
	{
		gameObject.SetActive(false);
	}

	void ShowMoneyReturnS(OptionsController.CustomState hstate){
		ShowMoneyReturn();
	}

	void ShowMoneuReturnT(TournamentMode.TournamentDesc obj){
		ShowMoneyReturn();
	}

	void ShowMoneyReturn ()
	{
		// The objects are activated before Show because SetUp left them inactive.
		returnButton.gameObject.SetActive(true);
		money.gameObject.SetActive(true);
		returnButton.Show();
		money.Show();
	}

	void HideMoneyReturn ()
	{
		returnButton.Hide();
		money.Hide();
	}
}
