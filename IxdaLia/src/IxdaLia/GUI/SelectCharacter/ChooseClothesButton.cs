/*
 * One clothes option for a given row, chest or legs depending on isChest. Clicks send the row to
 * the parent controller. UpdateData disables the button and shows the marker when the row is
 * current, and sets the button's tween-target sprite to that row's clothing.
 */
using IxdaLia.Manager;
using UnityEngine;

namespace IxdaLia.GUI.SelectCharacter
{
	public class ChooseClothesButton : MonoBehaviour
	{
		public UISprite selected;
	    public bool isChest;
	    public int row;

		private void OnClick()
		{
            NGUITools.FindInParents<ChooseCharacterController>(gameObject).OnChangeClothes(row, isChest);
		}

	    public void UpdateData()
	    {
            UIButton button = GetComponent<UIButton>();
            UISprite targetSprite = button.tweenTarget.GetComponent<UISprite>();
		    var data = GameManager.Character;
			if(isChest)
			{
				button.isEnabled = row != data.CurrentChest;
				selected.enabled = row == data.CurrentChest;
                targetSprite.spriteName = GameManager.GameInfo.GetChest(row);
            }
			else
			{
				button.isEnabled = row != data.CurrentLegs;
				selected.enabled = row == data.CurrentLegs;
                targetSprite.spriteName = GameManager.GameInfo.GetLegs(row);
            }
            // Resizes the target sprite to the native size of its new sprite.
            targetSprite.MakePixelPerfect();
	    }
	}
}
