/*
 * Represents one character choice. Clicks pass its type to the parent ChooseCharacterController.
 * UpdateData disables the button and shows the selected marker when this type is the current one.
 */
using IxdaLia.Data;
using IxdaLia.Manager;
using UnityEngine;

namespace IxdaLia.GUI.SelectCharacter
{
	[RequireComponent(typeof(UIButton))]
	public class ChooseCharacterButton : MonoBehaviour
	{
		public UISprite selected;
		public CharacterType type;

		private void OnClick()
		{
		    NGUITools.FindInParents<ChooseCharacterController>(gameObject).OnChangeCharacter(type);
		}

		public void UpdateData()
		{
		    UIButton button = GetComponent<UIButton>();
			button.isEnabled = GameManager.Character.Type != type;
			selected.enabled = GameManager.Character.Type == type;
		}
	}
}
