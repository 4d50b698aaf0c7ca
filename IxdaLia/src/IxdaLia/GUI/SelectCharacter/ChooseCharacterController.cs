/*
 * Drives the character screen. Clicks on character and clothes buttons arrive here, add to the
 * touch count on the parent SelectCharacterAnalytics, and write the choice to
 * GameManager.Character. UpdateData then refreshes the car tint, both kid models and every button
 * from that shared data.
 */
using IxdaLia.Data;
using IxdaLia.Manager;
using UnityEngine;

namespace IxdaLia.GUI.SelectCharacter
{
	public class ChooseCharacterController : MonoBehaviour
	{
		public UISprite carTint;
		public KidModelController boyModel, girlModel;
		public ChooseCharacterButton boyButton, girlButton;
		public FacebookLikeController likeController;
		
		private ChooseClothesButton[] clotheButtons;

		private void Awake()
		{
		    Time.timeScale = 1f;
			// The buttons must be collected before UpdateData, which iterates over them.
			clotheButtons = GetComponentsInChildren<ChooseClothesButton>();
		    UpdateData();
		}

		public void OnChangeCharacter(CharacterType type)
		{
			NGUITools.FindInParents<SelectCharacterAnalytics>(gameObject).OnTouch();
			GameManager.Character.Type = type;
			// The type change is saved right away, before the refresh.
			GameManager.Character.Save();
			UpdateData();
		}

		public void OnChangeClothes(int row, bool isChest)
		{
			NGUITools.FindInParents<SelectCharacterAnalytics>(gameObject).OnTouch();
			if(isChest) GameManager.Character.CurrentChest = row;
			else GameManager.Character.CurrentLegs = row;
			UpdateData();
		}

		public void UpdateData()
		{
		    carTint.color = GameManager.Character.GetCarColor();

		    // Passing false keeps only the model whose type matches the current character active.
		    boyModel.UpdateData(false);
		    girlModel.UpdateData(false);

		    boyButton.UpdateData();
		    girlButton.UpdateData();
			foreach(ChooseClothesButton button in clotheButtons)
			    button.UpdateData();
		}
	}
}
